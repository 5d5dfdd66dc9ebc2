/*
 * Helpers shared by client and server: a folder's full path and a file's SHA-256 as hex, the form
 * both sides compare.
 */
using System;
using System.IO;
using System.Security.Cryptography;

namespace FileSync.Lib
{
    public static class Utils
    {
        /// <summary>The folder's full path, ending with a directory separator.</summary>
        public static string Path(string folder)
        {
            string path = System.IO.Path.GetFullPath(folder);
            // With the trailing separator, a prefix check against "files" cannot match a sibling
            // such as "files2".
            return System.IO.Path.EndsInDirectorySeparator(path) ? path : path + System.IO.Path.DirectorySeparatorChar;
        }

        internal static string FileHash(string file)
        {
            using (var stream = File.OpenRead(file))
            {
                return Convert.ToHexString(SHA256.HashData(stream));
            }
        }
    }
}
