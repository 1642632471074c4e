/*
 * Tests LockConfigHelper.LockConfig. It takes filters, expression stats, HUD profiles and popup
 * profiles saved under the current directory, stamps them with pack settings, encrypts them with a
 * key and IV read from environment variables, and writes them into a "PackName[PackId]" directory.
 * Each test runs in its own temporary directory set as the current directory, with a fresh random
 * key and IV; Dispose restores the directory and deletes the folder. A last test checks the field
 * validation of LockDialogViewModel.
 */
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using ClientServerCommon;
using Common;
using LockConfig;
using ZenreVex.Common;
using ZenreVex.Model;
using Xunit;

namespace CalsaLia.Tests
{
    public class LockConfigTests : IDisposable
    {
        /// <summary>
        /// xUnit makes a new instance for each test, so every test gets its own GUID-named folder.
        /// </summary>
        readonly string workingDir = Path.Combine(Path.GetTempPath(), "lockconfig-" + Guid.NewGuid().ToString("N"));
        readonly string previousDir = Environment.CurrentDirectory;
        /// <summary>
        /// Both key and IV are filled with random bytes in the constructor and then published in
        /// base64.
        /// </summary>
        readonly byte[] key = new byte[32];
        readonly byte[] iv = new byte[16];

        public LockConfigTests()
        {
            WpfTypesUnderMono.Install();
            using (var random = RandomNumberGenerator.Create())
            {
                random.GetBytes(key);
                random.GetBytes(iv);
            }
            // LockConfig reads the key and IV from these variables, and ReadLocked decrypts with
            // the same arrays.
            Environment.SetEnvironmentVariable(PacksProvider.KeySettingName, Convert.ToBase64String(key));
            Environment.SetEnvironmentVariable(PacksProvider.IVSettingName, Convert.ToBase64String(iv));
            Directory.CreateDirectory(workingDir);
            // The assertions look for the pack directory under workingDir, so saved entities and
            // the output are resolved against the current directory.
            Environment.CurrentDirectory = workingDir;
        }

        public void Dispose()
        {
            // Restores the previous directory before the recursive delete, so the process is no
            // longer inside the folder being removed.
            Environment.CurrentDirectory = previousDir;
            Directory.Delete(workingDir, true);
        }

        /// <summary>
        /// Writes an entity with SaveLoadObjectProto into the directory PathsProvider gives its
        /// type, creating the directory first and using the type's extension.
        /// </summary>
        static void Save<T>(string name, T entity) where T : MultiEntity
        {
            var dir = PathsProvider.GetAbsoluteDir<T>();
            DirectoryHelper.CreateIfNotExists(dir);
            new SaveLoadObjectProto().SaveObject(Path.Combine(dir, name + PathsProvider.GetExtension<T>()), entity);
        }

        /// <summary>
        /// Reverses the locking: decrypts with the test key and IV, then deserializes the result
        /// with ProtoHelper.
        /// </summary>
        T ReadLocked<T>(string path)
        {
            return ProtoHelper.Deserialize<T>(SymmetricCryptHelper.Decrypt(File.ReadAllBytes(path), key, iv));
        }

        [Fact]
        public void LockingAPackStampsAndEncryptsTheSavedEntities()
        {
            Save("vpip", new Filter { Id = 1, Name = "VPIP" });
            // Of the four filters only one is locked: this copy repeats Id 1, "base" has IsBase
            // set, and "other pack" already has a different PackId, so the locked filter is
            // "VPIP".
            Save("vpip copy", new Filter { Id = 1, Name = "VPIP copy" });
            Save("base", new Filter { Id = 2, Name = "Base", IsBase = true });
            Save("other pack", new Filter { Id = 3, Name = "Other", PackId = "someone_else" });
            Save("stat", new ExpressionStat { Id = 4, Name = "Stat" });
            var table = new StatsTable();
            table.Cells.Add(new StatsTableCell());
            var hud = new HudProfile { Id = 5, Name = "Hud" };
            // The HUD's popup holds a table with one cell, which gives
            // HideDisplayOptionsInHudEditor a cell to mark.
            hud.Popup.StatPages.Add(new StatPage { StatPageItems = { new StatPageItem { Content = table } } });
            Save("hud", hud);
            Save("popup", new PopupProfile { Id = 6, Name = "Popup" });

            var result = LockConfigHelper.LockConfig(new LockConfigOptions
            {
                PackId = "auth_pack", PackName = "Pro", MaxBb = 0.25, HideFiltersInEditor = true,
                HideDisplayOptionsInHudEditor = true, RemoveIfNotPurchased = true
            });

            Assert.Equal(1, result.FiltersLocked);
            Assert.Equal(1, result.ExpressionStatsLocked);
            Assert.Equal(1, result.HudProfilesLocked);
            Assert.Equal(1, result.PopupProfilesLocked);
            // The output directory name is PackName followed by PackId in brackets.
            var packDir = Path.Combine(workingDir, "Pro[auth_pack]");
            var files = Directory.GetFiles(packDir, "*", SearchOption.AllDirectories).Select(Path.GetExtension).OrderBy(x => x);
            // One file of each kind is written, and every extension gains an "l" prefix.
            Assert.Equal(new[] { ".lestat", ".lfilter", ".lhud", ".lpopup" }, files);

            var filter = ReadLocked<Filter>(Directory.GetFiles(packDir, "*.lfilter", SearchOption.AllDirectories).Single());
            Assert.Equal("VPIP", filter.Name);
            Assert.Equal("auth_pack", filter.PackId);
            Assert.Equal("Pro", filter.PackName);
            Assert.True(filter.IsLocked);
            Assert.True(filter.IsHiddenInEditor);
            // The MaxBb option ends up in each locked filter's HandOptions.
            Assert.Equal(0.25, filter.HandOptions[HandOptionParameters.MaxBb]);

            var lockedHud = ReadLocked<HudProfile>(Directory.GetFiles(packDir, "*.lhud", SearchOption.AllDirectories).Single());
            Assert.True(lockedHud.ShouldBeRemovedIfNotPurchased);
            Assert.True(lockedHud.Popup.GetAllCells().Single().IsDisplayOptionsHidden);
            // Decrypting with a different key fails with CryptographicException.
            Assert.Throws<CryptographicException>(() => SymmetricCryptHelper.Decrypt(File.ReadAllBytes(Directory.GetFiles(packDir, "*.lhud", SearchOption.AllDirectories).Single()), new byte[32], iv));
        }

        [Fact]
        public void LockingWithoutAPackKeyIsRefused()
        {
            Save("vpip", new Filter { Id = 1, Name = "VPIP" });
            // Removing only the key variable is enough for LockConfig to refuse.
            Environment.SetEnvironmentVariable(PacksProvider.KeySettingName, null);

            Assert.Throws<InvalidOperationException>(() => LockConfigHelper.LockConfig(new LockConfigOptions { PackId = "a_b", PackName = "P" }));
        }

        [Fact]
        public void LockDialogChecksItsFields()
        {
            // The indexer returns an error message for the named property: empty or
            // whitespace-only gives "Can not be empty", and a space in AuthorId gives "Contains
            // spaces".
            var dialog = new LockDialogViewModel { PackId = "", AuthorId = "my author", PackTitle = " " };

            Assert.Equal("Can not be empty", dialog["PackId"]);
            Assert.Equal("Contains spaces", dialog["AuthorId"]);
            Assert.Equal("Can not be empty", dialog["PackTitle"]);

            dialog.PackId = "pack";
            dialog.AuthorId = "author";
            dialog.PackTitle = "My pack";
            // Valid values give null for every field.
            Assert.Null(dialog["PackId"]);
            Assert.Null(dialog["AuthorId"]);
            Assert.Null(dialog["PackTitle"]);
            Assert.True(dialog.LockCommand.CanExecute(null));
            // A dialog whose fields were never set cannot run LockCommand.
            Assert.False(new LockDialogViewModel().LockCommand.CanExecute(null));
        }
    }
}
