/*
 * Runs ModelModule.Initialize against an empty temp working folder and checks the default HUD
 * profile, popup profile and filters it produces. It then builds stats from those filters through
 * DatabaseTests. Workflow is a shared registry, so the badge repository captured at construction
 * is registered again after each model load and in Dispose. A second test saves a font template
 * before loading and checks that a cell refers to it by id.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Common;
using ZenreVex.Common;
using ZenreVex.DataModel;
using ZenreVex.DataView;
using ZenreVex.Hud;
using ZenreVex.Model;
using Xunit;

namespace CalsaLia.Tests
{
    /// <summary>
    /// The entities ModelModule loads, or makes, in a working folder of the test's own.
    /// </summary>
    public class DefaultProfilesTests : IDisposable
    {
        readonly string workingDir = Path.Combine(Path.GetTempPath(), "profiles-" + Guid.NewGuid().ToString("N"));
        readonly string previousDir = Environment.CurrentDirectory;
        // BadgesCache keeps the badge repository it first finds: the one the other tests use stays.
        readonly Repository<Badge> badges = Workflow.Get<Repository<Badge>>() ?? new Repository<Badge>();

        public DefaultProfilesTests()
        {
            WpfTypesUnderMono.Install();
            Directory.CreateDirectory(workingDir);
            Environment.CurrentDirectory = workingDir;
        }

        public void Dispose()
        {
            Workflow.RegisterInstance(badges);
            Environment.CurrentDirectory = previousDir;
            Directory.Delete(workingDir, true);
        }

        /// <summary>
        /// Registering the field's repository right after Initialize keeps it the registered badge
        /// repository after every load.
        /// </summary>
        void LoadModel()
        {
            new ModelModule().Initialize();
            Workflow.RegisterInstance(badges);
        }

        [Fact]
        public async Task AFreshWorkingFolderGetsAHudAndAPopupOfVpipAndPfrWhoseStatsAreBuilt()
        {
            LoadModel();
            // The next start loads what the first saved and makes nothing more.
            LoadModel();
            var profiles = new ProfileForGametypeProvider();
            HudProfile hud = profiles.GetHudProfile(null);
            var filters = Workflow.Get<Repository<Filter>>().ListObjects;

            // After two loads there is still one HUD profile and two filters, so the second load
            // added nothing. The popup cells point by ContentFilterId to VPIP and PFR, in that
            // order.
            Assert.Single(Workflow.Get<Repository<HudProfile>>().ListObjects);
            Assert.Equal(2, filters.Count);
            Assert.Equal(new[] { "VPIP", "PFR" }, hud.Popup.GetAllCells().Select(x => x.ContentFilterId.Value.GetFilter().Name));
            Assert.Equal(new[] { "VPIP", "PFR" }, profiles.GetPopupProfile(null).Popup.StatPages.Single().FirstTable.TextCellsSorted.Select(x => x.TextContent.Text));
            // A default profile is expected to be editable, not blocked.
            Assert.False(new MultiEntityViewModel<HudProfile>(hud).IsEditingBlocked);

            using (var database = new DatabaseTests())
            {
                // Ann raises on the button, the blinds fold.
                await database.BuildStats(filters, DatabaseTests.Hand(1001), DatabaseTests.Hand(1002));
                // Looks up a stat by nickname and by the id of the filter with the given name.
                // Single throws if that name is missing or repeated.
                StatData Stat(string nickname, string filter) => DatabaseTests.Stat(nickname, filters.Single(x => x.Name == filter).Id);

                // Over both hands, Ann has 2 cases out of 2 opportunities for both VPIP and PFR,
                // while Cid had two chances and took none.
                Assert.Equal((2, 2, 2, 2), (Stat("Ann", "VPIP").Cases, Stat("Ann", "VPIP").Opportunities, Stat("Ann", "PFR").Cases, Stat("Ann", "PFR").Opportunities));
                Assert.Equal((0, 2, 0, 2), (Stat("Cid", "VPIP").Cases, Stat("Cid", "VPIP").Opportunities, Stat("Cid", "PFR").Cases, Stat("Cid", "PFR").Opportunities));
            }
        }

        [Fact]
        public void ACellWhoseFontIsATemplateIsShownInTheSavedTemplatesFont()
        {
            // Template 7 is saved before the model loads, so it is read from disk like the other
            // entities.
            new Template<FontOptions> { Id = 7, Name = "Red", Value = new FontOptions("Red", 14) }.SaveEntity();
            LoadModel();
            // The cell holds only TemplateId 7 and no font of its own. The rendered text block
            // must still show the template's Red at size 14.
            var cell = new StatsTableCell(0, 0, new TextCellContent("VPIP") { TemplatableFontOptions = new Templatable<FontOptions> { TemplateId = 7 } });
            var data = new StatisticsViewData();
            var context = new StatisticsViewContext();

            var text = (TextBlockLogical)new StatsTableViewLogical(data, context).GetContentLogicalView(cell, data, context);

            Assert.Equal(("Red", 14d), (text.FontOptions.Foreground, text.FontOptions.FontSize));
        }
    }
}
