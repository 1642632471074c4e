using Microsoft.Practices.Prism.Events;

namespace ZenreVex.Database
{
    /// <summary>
    /// Published with the repository when the players have been read again from the database.
    /// </summary>
    public class PlayersrRepositoryReloaded : CompositePresentationEvent<PlayersRepository>
    {
    }
}
