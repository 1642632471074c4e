/*
 * Builds a pack folder for the current pack and fills it with copies of the saved filters,
 * expression stats, HUD profiles and popup profiles, each stamped with the pack id, pack name and
 * the chosen hiding and limit options. The four loops follow one pattern: list the type's files
 * recursively under its absolute directory, load each one, skip it or change it, then write it to
 * the matching relative folder inside the pack. Filters and expression stats are always
 * serialized, encrypted with PacksProvider's key and IV, and given the locked extension. HUD and
 * popup profiles are encrypted and renamed that way only when RemoveIfNotPurchased is set.
 * Otherwise they are saved through SaveLoadObjectProto under their original extension. The counts
 * of written objects are returned for the dialog to report.
 */
using Common;
using ClientServerCommon;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ZenreVex;
using ZenreVex.Common;
using ZenreVex.Model;

namespace LockConfig
{
    public class LockConfigHelper
    {
        public static LockConfigResult LockConfig(LockConfigOptions options)
        {
            // The output folder is "<current dir>\<PackName>[<PackId>]", so PackName "Cash" with
            // PackId "a7_p1" gives "...\Cash[a7_p1]". It is deleted first so that a rerun starts
            // from an empty pack instead of mixing in files from an earlier run.
            string outputDir = string.Format("{0}\\{1}[{2}]", Environment.CurrentDirectory, options.PackName, options.PackId);
            DirectoryHelper.DeleteIfExists(outputDir);

            // Each type's relative directory is appended to the output folder, so that inside the
            // pack every type keeps its own subfolder.
            string filterDir = string.Format("{0}{1}", outputDir, PathsProvider.GetRelativeDir<Filter>());
            string statsDir = string.Format("{0}{1}", outputDir, PathsProvider.GetRelativeDir<ExpressionStat>());
            string hudsDir = string.Format("{0}{1}", outputDir, PathsProvider.GetRelativeDir<HudProfile>());
            string popupsDir = string.Format("{0}{1}", outputDir, PathsProvider.GetRelativeDir<PopupProfile>());

            // Only the filter folder is created here. The other folders are created per file from
            // Path.GetDirectoryName just before each write, which also covers nested subfolders.
            DirectoryHelper.CreateIfNotExists(filterDir);
            // The proto metadata is loaded before any LoadObject or SerializeToBytes call in the
            // loops below.
            ModelModule.LoadProtoMetadata();
            {
                int filtersLocked = 0;
                // Holds the ids already written. When two files carry the same id, only the first
                // one returned by Directory.GetFiles goes into the pack.
                var filterIds = new HashSet<int>();
                var filterFiles = Directory.GetFiles(PathsProvider.GetAbsoluteDir<Filter>(), "*" + PathsProvider.GetExtension<Filter>(), SearchOption.AllDirectories);
                for (int i = 0; i < filterFiles.Length; ++i)
                {
                    var filterFile = filterFiles[i];
                    var filter = new SaveLoadObjectProto().LoadObject<Filter>(filterFile);
                    // Files that fail to load, base objects, objects that are already locked and
                    // repeated ids are all skipped and not counted.
                    if (filter == null || filter.IsBase || filter.IsLocked || filterIds.Contains(filter.Id)) continue;

                    filter.PackId = options.PackId;
                    filter.PackName = options.PackName;

                    // A limit is added to the filter's hand options only when the dialog passed a
                    // value; null leaves the hand options untouched.
                    if (options.MaxBb.HasValue)
                    {
                        filter.HandOptions.Add(HandOptionParameters.MaxBb, options.MaxBb.Value);
                    }
                    if (options.MaxBuyIn.HasValue)
                    {
                        filter.HandOptions.Add(HandOptionParameters.MaxBuyIn, options.MaxBuyIn.Value);
                    }
                    if (options.HideAutoDescriptions)
                    {
                        filter.IsAutoDescriptionHidden = true;
                    }
                    if (options.HideFiltersInEditor)
                    {
                        filter.IsHiddenInEditor = true;
                    }

                    // Moves the path from the filter source directory into the pack's filter
                    // folder and switches to the locked extension.
                    var newFileName = GetEncryptedFileName<Filter>(filterFile, filterDir);
                    DirectoryHelper.CreateIfNotExists(Path.GetDirectoryName(newFileName));
                    // The file on disk holds the encrypted proto bytes, not the plain serialized
                    // object.
                    File.WriteAllBytes(newFileName, SymmetricCryptHelper.Encrypt(ProtoHelper.SerializeToBytes(filter), PacksProvider.Key, PacksProvider.IV));

                    filterIds.Add(filter.Id);

                    ++filtersLocked;
                }
                // The length of this list becomes ExpressionStatsLocked, because an id is added
                // only after its stat has been written.
                var statIds = new List<int>();
                var statFiles = Directory.GetFiles(PathsProvider.GetAbsoluteDir<ExpressionStat>(), "*" + PathsProvider.GetExtension<ExpressionStat>(), SearchOption.AllDirectories);
                for (int i = 0; i < statFiles.Length; ++i)
                {
                    var statFile = statFiles[i];
                    var stat = new SaveLoadObjectProto().LoadObject<ExpressionStat>(statFile);

                    if (stat == null || stat.IsBase || stat.IsLocked || statIds.Contains(stat.Id)) continue;

                    stat.PackId = options.PackId;
                    stat.PackName = options.PackName;

                    // This follows HideFiltersInEditor, because the option class derives it from
                    // that flag.
                    if (options.HideExpressionStatsInEditor)
                    {
                        stat.IsHiddenInEditor = true;
                    }

                    var newFileName = GetEncryptedFileName<ExpressionStat>(statFile, statsDir);
                    DirectoryHelper.CreateIfNotExists(Path.GetDirectoryName(newFileName));
                    File.WriteAllBytes(newFileName, SymmetricCryptHelper.Encrypt(ProtoHelper.SerializeToBytes(stat), PacksProvider.Key, PacksProvider.IV));

                    statIds.Add(stat.Id);
                }
                var hudIds = new HashSet<int>();
                int hudProfilesLocked = 0;
                var hudFiles = Directory.GetFiles(PathsProvider.GetAbsoluteDir<HudProfile>(), "*" + PathsProvider.GetExtension<HudProfile>(), SearchOption.AllDirectories);
                for (int i = 0; i < hudFiles.Length; ++i)
                {
                    var hudFile = hudFiles[i];
                    var hud = new SaveLoadObjectProto().LoadObject<HudProfile>(hudFile);
                    if (hud == null || hud.IsBase) continue;
                    if (hud.IsLocked || hudIds.Contains(hud.Id)) continue;
                    hud.PackId = options.PackId;
                    hud.PackName = options.PackName;
                    // Hiding the whole profile takes precedence. Display options on cells and stat
                    // page items are hidden only when the profile itself stays visible in the
                    // editor.
                    if (options.HideHudsPopupsInEditor)
                    {
                        hud.IsHiddenInEditor = true;
                    }
                    else if (options.HideDisplayOptionsInHudEditor)
                    {
                        hud.Popup.GetAllCells().ForEach(x => x.IsDisplayOptionsHidden = true);
                        hud.Popup.GetAllStatPageItems().ForEach(x => x.IsDisplayOptionsHidden = true);
                    }

                    // The target path is made by swapping the HUD source directory for the pack's
                    // HUD folder. The extension is kept unless the branch below changes it.
                    var newFileName = hudFile.Replace(PathsProvider.GetAbsoluteDir<HudProfile>(), hudsDir);
                    DirectoryHelper.CreateIfNotExists(Path.GetDirectoryName(newFileName));
                    if (options.RemoveIfNotPurchased)
                    {
                        // The flag is set before serializing, so it is stored in the encrypted
                        // bytes.
                        hud.ShouldBeRemovedIfNotPurchased = true;
                        newFileName = newFileName.Replace(PathsProvider.GetExtension<HudProfile>(), PathsProvider.GetExtensionLocked<HudProfile>());
                        File.WriteAllBytes(newFileName, SymmetricCryptHelper.Encrypt(ProtoHelper.SerializeToBytes(hud), PacksProvider.Key, PacksProvider.IV));
                    }
                    else
                    {
                        // Without RemoveIfNotPurchased the profile goes through SaveObject instead
                        // of the encrypt-and-write path, and it keeps its normal extension.
                        new SaveLoadObjectProto().SaveObject<HudProfile>(newFileName, hud);
                    }

                    hudIds.Add(hud.Id);
                    ++hudProfilesLocked;
                }
                var popupIds = new HashSet<int>();
                int popupProfilesLocked = 0;
                var popupFiles = Directory.GetFiles(PathsProvider.GetAbsoluteDir<PopupProfile>(), "*" + PathsProvider.GetExtension<PopupProfile>(), SearchOption.AllDirectories);
                for (int i = 0; i < popupFiles.Length; ++i)
                {
                    var popupFile = popupFiles[i];
                    var popup = new SaveLoadObjectProto().LoadObject<PopupProfile>(popupFile);
                    if (popup == null || popup.IsBase || popup.IsLocked || popupIds.Contains(popup.Id)) continue;

                    popup.PackName = options.PackName;
                    popup.PackId = options.PackId;
                    // This is the same precedence as for HUD profiles: hiding the whole popup
                    // profile wins over hiding display options.
                    if (options.HideHudsPopupsInEditor)
                    {
                        popup.IsHiddenInEditor = true;
                    }
                    else if (options.HideDisplayOptionsInHudEditor)
                    {
                        popup.Popup.GetAllCells().ForEach(x => x.IsDisplayOptionsHidden = true);
                        popup.Popup.GetAllStatPageItems().ForEach(x => x.IsDisplayOptionsHidden = true);
                    }

                    var newFileName = popupFile.Replace(PathsProvider.GetAbsoluteDir<PopupProfile>(), popupsDir);
                    DirectoryHelper.CreateIfNotExists(Path.GetDirectoryName(newFileName));

                    if (options.RemoveIfNotPurchased)
                    {
                        // As with HUDs, the flag is set before encrypting, and the locked
                        // extension marks the file.
                        popup.ShouldBeRemovedIfNotPurchased = true;
                        newFileName = newFileName.Replace(PathsProvider.GetExtension<PopupProfile>(), PathsProvider.GetExtensionLocked<PopupProfile>());
                        File.WriteAllBytes(newFileName, SymmetricCryptHelper.Encrypt(ProtoHelper.SerializeToBytes(popup), PacksProvider.Key, PacksProvider.IV));
                    }
                    else
                    {
                        new SaveLoadObjectProto().SaveObject<PopupProfile>(newFileName, popup);
                    }

                    popupIds.Add(popup.Id);
                    ++popupProfilesLocked;
                }
                // Filters, HUDs and popups use their running counters. Stats use the id list,
                // whose length grows in step with each write.
                return new LockConfigResult
                {
                    FiltersLocked = filtersLocked,
                    HudProfilesLocked = hudProfilesLocked,
                    PopupProfilesLocked = popupProfilesLocked,
                    ExpressionStatsLocked = statIds.Count,
                };
            }
        }
        /// <summary>
        /// Maps a source file path to its pack path with two String.Replace calls, each of which
        /// swaps every occurrence. The first turns "&lt;abs dir&gt;\sub\x&lt;ext&gt;" into
        /// "&lt;outputDir&gt;\sub\x&lt;ext&gt;". The second turns that into
        /// "&lt;outputDir&gt;\sub\x&lt;locked ext&gt;".
        /// </summary>
        public static string GetEncryptedFileName<T>(string initialFileName, string outputDir)
            where T : MultiEntity
        {
            return initialFileName.Replace(PathsProvider.GetAbsoluteDir<T>(), outputDir)
                .Replace(PathsProvider.GetExtension<T>(), PathsProvider.GetExtensionLocked<T>());
        }
    }
}
