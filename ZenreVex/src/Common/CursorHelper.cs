/*
 * Builds WPF cursors: a lazily loaded hand cursor read from a .cur file beside the executable, and
 * cursors made from .ico resources by turning the icon header into a cursor header with a chosen
 * hotspot. GetCursorFromUri uses the header-rebuilding variant and wraps its stream in a Cursor.
 */
using System;
using System.Windows.Input;
using System.Linq.Expressions;
using System.IO;
using System.Windows;

namespace ZenreVex.Common
{
    public class CursorHelper
    {
        /// <summary>
        /// Null until HandCursor is first read; later reads return this same instance.
        /// </summary>
        private static Cursor? handCursor = null;
        public static Cursor HandCursor
        {
            get
            {
                if (CursorHelper.handCursor == null)
                {
                    // The path is built from the application's base directory, so the file is found
                    // regardless of the current working directory.
                    CursorHelper.handCursor = new System.Windows.Input.Cursor(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Cursor1.cur"));
                }
                return CursorHelper.handCursor;
            }
        }

        /// <summary>
        /// Copies the whole resource into memory and patches it in place: offset 2 holds the file
        /// type, where 2 marks a cursor, and offsets 10 and 12 of the first directory entry receive
        /// the hotspot x and y.
        /// </summary>
        public static Stream GetCursorFromICO(Uri uri, byte hotspotx, byte hotspoty)
        {
            Stream stream = Application.GetResourceStream(uri).Stream;
            int offset = 0;
            byte[] streamByteCache = new byte[stream.Length];

            stream.Read(streamByteCache, 0, (int)stream.Length);
            MemoryStream memoryStreamResult = new MemoryStream();

            streamByteCache[2] = 2;
            streamByteCache[(2 * 4) + 2] = hotspotx;
            streamByteCache[(2 * 4) + 4] = hotspoty;

            memoryStreamResult.Write(streamByteCache, offset, (int)stream.Length);

            memoryStreamResult.Position = 0;

            return memoryStreamResult;
        }

        /// <summary>
        /// Rebuilds the header: six bytes declaring one cursor image, the entry's four size and
        /// colour bytes from offset 6, the hotspot as two little-endian 16-bit values in place of
        /// planes and bit count, then the remaining bytes.
        /// </summary>
        public static Stream GetCURFromICOAlternativeMethod(Uri uri, byte hotspotx, byte hotspoty)
        {
            Stream stream = Application.GetResourceStream(uri).Stream;           
            int offset = 0;

            byte[] streamByteCache = new byte[stream.Length];
            MemoryStream memoryStreamResult = new MemoryStream();

            //Write values of ICO header            
            memoryStreamResult.WriteByte(0);
            memoryStreamResult.WriteByte(0);
            memoryStreamResult.WriteByte(2);
            memoryStreamResult.WriteByte(0);
            memoryStreamResult.WriteByte(1);
            memoryStreamResult.WriteByte(0);

            stream.Position = 6;
            stream.Read(streamByteCache, 0, 4);
            memoryStreamResult.Write(streamByteCache, 0, 4);
            memoryStreamResult.WriteByte(hotspotx);
            memoryStreamResult.WriteByte(0);
            memoryStreamResult.WriteByte(hotspoty);
            memoryStreamResult.WriteByte(0);
            stream.Position = stream.Position + 4;
            // After reading 4 bytes from offset 6 and skipping 4, the source sits at 14; a
            // 1150-byte icon leaves 1136 bytes to copy.
            int count = ((int)stream.Length) - 14;
            stream.Read(streamByteCache, 0, count);
            memoryStreamResult.Write(streamByteCache, offset, count);
            memoryStreamResult.Position = 0;

            return memoryStreamResult;
        }

        public static Cursor? GetCursorFromUri(string uriPath)
        {
            // The hotspot is fixed at (15, 15) for every cursor made here.
            return new Cursor(CursorHelper.GetCURFromICOAlternativeMethod(new Uri(uriPath), 15, 15));
        }
    }
}
