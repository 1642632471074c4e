using System;
using System.IO;
using Common;
using ZenreVex.Config;
using ZenreVex.DataModel;
using ZenreVex.DataView;
using Xunit;

namespace CalsaLia.Tests
{
    public class StatTableTests : IDisposable
    {
        readonly string configDir = Path.Combine(Path.GetTempPath(), "config-" + Guid.NewGuid().ToString("N"));
        readonly string previousDir = SingleFileObject.ConfigDirectory;

        public StatTableTests()
        {
            Directory.CreateDirectory(configDir);
            SingleFileObject.ConfigDirectory = configDir;
        }

        public void Dispose()
        {
            SingleFileObject.ConfigDirectory = previousDir;
            if (Directory.Exists(configDir))
                Directory.Delete(configDir, true);
        }

        [Fact]
        public void CellValuesAreRoundedAndSingleDigitsGetALeadingZeroInTheHudOnly()
        {
            Assert.Equal("--", StatValueHelper.GetStatValue(0, 0).ValueString);
            Assert.Equal("33", StatValueHelper.GetStatValue(1, 3).ValueString);
            Assert.Equal("6.7", StatValueHelper.GetStatValue(1, 15).ValueString);
            Assert.Equal("99", StatValueHelper.GetStatValue(12, 12).ValueString);

            ConfigHudDataView.I.AddLeadingZeroToSingleDigitStats = true;
            ConfigPopupDataView.I.AddLeadingZeroToSingleDigitStats = false;
            var hud = new StatisticsViewContext { IsHud = true };
            var popup = hud.Clone(c => c.IsHud = false, c => c.IsMainPopup = true);

            Assert.Equal("06.7", StatValueHelper.AddPrecedingZeroIfNeeded("6.7", hud));
            Assert.Equal("33", StatValueHelper.AddPrecedingZeroIfNeeded("33", hud));
            Assert.Equal("--", StatValueHelper.AddPrecedingZeroIfNeeded("--", hud));
            Assert.Equal("6.7", StatValueHelper.AddPrecedingZeroIfNeeded("6.7", popup));
            Assert.True(hud.IsHud);
        }
    }
}
