using System;
using System.IO;
using PELRIMEX.Interface;

namespace PELRIMEX.IO
{
    public static class Paths
    {
        /// <summary>The folder of a path, without a trailing separator.</summary>
        public static string GetDir(string path) => Path.GetDirectoryName(path);

        /// <summary>The folder of a path, with a trailing separator.</summary>
        public static string GetDirDS(string path) => Str.AddDS(GetDir(path));

        public static string GetName(string path) => Path.GetFileName(path);

        public static string GetNameWithoutExt(string path) => Path.GetFileNameWithoutExtension(path);

        /// <summary>The extension with its leading dot.</summary>
        public static string GetExtWithDot(string path) => Path.GetExtension(path);

        public static string GetExt(string path) => GetExtWithDot(path);

        /// <summary>
        /// Parents sort before their children; otherwise the first differing folder name decides.
        /// </summary>
        public static int CompareDirs(string a, string b)
        {
            string[] x = a.Split(new[] { PathChars.DS }, Str.RemEmpty);
            string[] y = b.Split(new[] { PathChars.DS }, Str.RemEmpty);
            for (int i = 0; i < x.Length && i < y.Length; i++)
            {
                int c = Str.Compare(x[i], y[i]);
                if (c != 0) return c;
            }
            return x.Length.CompareTo(y.Length);
        }
    }

    public static class Folders
    {
        /// <summary>True when the folder exists afterwards.</summary>
        public static bool Create(string dir, Err showErr = Err.Dialog)
        {
            try
            {
                Directory.CreateDirectory(dir);
                return true;
            }
            catch (Exception ex)
            {
                UI.Say(ex, showErr);
            }

            return false;
        }
    }
}
