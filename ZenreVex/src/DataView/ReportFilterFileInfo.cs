using System.Collections.Generic;
using System.IO;
using System.Linq;
using Common;
using ZenreVex.Common;

namespace ZenreVex.DataView
{
    /// <summary>
    /// A report filter saved to a file; FileName is the file's full path.
    /// </summary>
    public class ReportFilterFileInfo
    {
        public const string Extension = ".rfilter";

        /// <summary>
        /// Where report filters are saved unless the user opens one from elsewhere.
        /// </summary>
        public static string Directory => Path.Combine(SingleFileObject.ConfigDirectory, "ReportFilters");

        public ReportFilterFileInfo(string fileName, ReportFilter filter)
        {
            FileName = fileName;
            Filter = filter;
        }

        public string FileName { get; set; }

        public ReportFilter Filter { get; set; }

        public string Name => Path.GetFileNameWithoutExtension(FileName);

        public void Save()
        {
            System.IO.Directory.CreateDirectory(Path.GetDirectoryName(FileName));
            File.WriteAllBytes(FileName, ProtoHelper.SerializeToBytes(Filter));
        }

        /// <summary>
        /// Null when the file can't be read, as when it was deleted or moved.
        /// </summary>
        public static ReportFilterFileInfo Load(string fileName)
        {
            try
            {
                return new ReportFilterFileInfo(fileName, ProtoHelper.Deserialize<ReportFilter>(File.ReadAllBytes(fileName)));
            }
            catch (IOException)
            {
                return null;
            }
        }

        /// <summary>
        /// The files that could be read, in the given order.
        /// </summary>
        public static List<ReportFilterFileInfo> Load(IEnumerable<string> fileNames)
        {
            return fileNames.Select(Load).Where(x => x != null).ToList();
        }
    }
}
