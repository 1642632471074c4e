using Common;

namespace ZenreVex.Database
{
    public class DatabaseModule
    {
        /// <summary>
        /// Registers the database services that the rest of the program gets through Workflow.
        /// </summary>
        public void Initialize()
        {
            Workflow.RegisterInstance(new PsdCache());
            var playersBaseStatsRepository = new PlayersBaseStatsRepository();
            Workflow.RegisterInstance(playersBaseStatsRepository);
            Workflow.RegisterInstance<IColorMarkersProvider>(new ColorMarkersProvider());
            Workflow.RegisterInstance<IRegHelper>(new RegHelper(playersBaseStatsRepository));
            Workflow.RegisterInstance(new PlayersRepository());
            Workflow.RegisterInstance(new TournamentInfoRepository());
            Workflow.RegisterInstance(new ProcessedSummariesProvider());
            Workflow.RegisterInstance(new HandsSaveService());
            Workflow.RegisterInstance(new BadgesCache());
            Workflow.RegisterInstance(new ZenreVex.Common.ImageCache());
        }

        /// <summary>
        /// Loads the registered players and their base stats from the database, for the players list.
        /// </summary>
        public static void LoadPlayers()
        {
            Workflow.Get<PlayersBaseStatsRepository>().WaitLoadingPlayers();
            Workflow.Get<PlayersRepository>().Load();
        }
    }
}
