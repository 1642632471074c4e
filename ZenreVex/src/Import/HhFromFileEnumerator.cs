using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace ZenreVex.Import
{
    /// <summary>
    /// Reads the hand histories of a text file one by one; hands are separated by empty lines.
    /// The file stays open, shared for writing so a poker client can go on appending, until
    /// Dispose.
    /// </summary>
    public class HhFromFileEnumerator : IDisposable
    {
        private readonly StreamReader reader;

        public HhFromFileEnumerator(string file)
        {
            reader = new StreamReader(new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.ReadWrite | FileShare.Delete), Encoding.UTF8, true);
        }

        public IEnumerable<HhStrokes> ToHhStrokesEnumeration()
        {
            var strokes = new List<string>();
            string line;

            while ((line = reader.ReadLine()) != null)
            {
                line = line.TrimEnd().Trim('\uFEFF');

                if (line.Length == 0)
                {
                    if (strokes.Count > 0)
                    {
                        yield return ToHhStrokes(strokes);
                        strokes.Clear();
                    }
                }
                else
                {
                    strokes.Add(line);
                }
            }

            if (strokes.Count > 0)
                yield return ToHhStrokes(strokes);
        }

        private static HhStrokes ToHhStrokes(List<string> strokes)
        {
            return new HhStrokes(string.Join("\r\n", strokes));
        }

        public void Dispose()
        {
            reader.Dispose();
        }
    }
}
