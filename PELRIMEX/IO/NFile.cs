using System.Collections.Generic; // List
using System.Text; // StringBuilder
using System.IO; // Path
using PELRIMEX;       // Str, PathChars

namespace PELRIMEX.IO
{
    /// <summary>Class to represent saved file on computer drive using <see cref="PELRIMEX.IO.DirList"/> Directory manager<br />
    /// This class can save up to 2147483648 unique files on your computer</summary>
    public sealed class NFile
    {
        /// <summary>Directory index stored in <see cref="PELRIMEX.IO.DirList"/></summary>
        public int DirID { get; set; }
        /// <summary>Only file name [or full file path without extension]</summary>
        public string Name { get; set; }


        /// <summary>File extension with '<see cref="PathChars.DOT"/>' at the beginning</summary>
        public string Ext => Paths.GetExt(Name);

        /// <summary>Return current file involved <see cref="PELRIMEX.IO.DirList"/> directory file count [write <see cref="DirList.CurrentID"/> to set directory object for one of the next methods]</summary>
        public int DirFileCount
        {
            // Indexed by DirID straight into the shared list, so an ID outside its range throws.
            get => DirList.FileCounts[DirID];
            set => DirList.FileCounts[DirID] = value;
        }

        /// <summary>Return directory path of <see cref="PELRIMEX.IO.DirList"/> item [write <see cref="DirList.CurrentID"/> to set directory object for one of the next methods]</summary>
        public string DirPath => DirList.Get(DirID);
        /// <summary>Return full path of <see cref="PELRIMEX.IO.DirList"/> item [write <see cref="DirList.CurrentID"/> to set directory object for one of the next methods]</summary>
        public string Path => DirList.GetPath(this);


        public NFile(string name, int dirID)
        {
            Name = name;
            DirID = dirID;
        }
    }


    /// <summary>Directory list management for saving all directories of the working folder<br />
    /// To save all directory structure use <see cref="PELRIMEX.IO.DirList"/> object to save <see cref="NFile"/> objects in computer drive and form a unique file in working folder</summary>
    public static class DirList
    {
        /// <summary>
        /// Shared cursor moved by every path walk, so concurrent calls on different threads would
        /// corrupt each other's walk.
        /// </summary>
        internal static int CurrentID;

        /// <summary>
        /// These lists are parallel: index i is one directory, with its name, its parent index in
        /// ParentIDs (negative for a root), and its file count.
        /// </summary>
        internal static List<string> Names = new();
        internal static List<int> ParentIDs = new();
        internal static List<int> FileCounts = new();

        /// <summary>Clean all folder data [<see cref="Names"/>, <see cref="ParentIDs"/>, <see cref="FileCounts"/>] before new usage, without deletion</summary>
        public static void Clean()
        {
            Names?.Clear();
            ParentIDs?.Clear();
            FileCounts?.Clear();
        }
        /// <summary>Fully dispose all data involved in <see cref="DirList"/> object by deletion</summary>
        public static void Dispose()
        {
            Clean();
            Names = null;
            ParentIDs = null;
            FileCounts = null;
        }

        /// <summary>Use to return current directory number with name and final parent status [if final parent, you can't use it to go back to higher level directory]</summary>
        /// <param name="isRoot">True if current directory can't reach upper level directory and this is the final parent directory</param>
        /// <returns>Current directory name</returns>
        internal static string GetName(out bool isRoot)
        {
            var name = Names[CurrentID];
            CurrentID = ParentIDs[CurrentID];
            // A negative parent index ends the walk, so every chain must reach a negative entry or
            // the walks loop forever.
            isRoot = CurrentID < 0;
            return name;
        }


        /// <summary>Return full path by directory ID number</summary>
        /// <param name="id">Directory ID number</param>
        public static string Get(int id)
        {
            StringBuilder str = new();
            CurrentID = id;

            while (true)
            {
                str.Insert(0, GetName(out var isLast));
                if (isLast)
                {
                    // A lone two-character root such as "C:" gets a trailing separator, so the
                    // result is "C:\" rather than a drive-relative path.
                    if (str.Length == 2)
                        str.Append(PathChars.DS); // this directory is root, so we need '\'

                    break;
                }
                else
                    str.Insert(0, PathChars.DS);
            }

            return str.ToString();
        }

        /// <summary>Return file count number for given directory</summary>
        /// <param name="index">Directory ID in tree</param>
        public static int GetFileCount(int index) => FileCounts[index];

        /// <summary>Return directory and all parents from provided directory [from beginning to end]<br />
        /// <example> "C:\temp\folder" will be represented as [["C:"], ["temp"], ["folder"]], for string manipulation:<br />
        /// <code> string path = "";
        /// DirList.GetPathChain(0).ForEach(part => path += part + @"\"); // "C:\temp\folder\"
        /// </code>
        /// </example>
        /// </summary>
        /// <param name="index">Directory ID in tree</param>
        public static List<string> GetPathChain(int index)
        {
            List<string> chain = new();

            CurrentID = index;
            bool isLast;
            do
            {
                var dir = GetName(out isLast);
                chain.Add(dir);
            }
            while (!isLast);

            // Names are collected from the leaf upward, so the list is reversed to put the root
            // first.
            chain.Reverse();
            return chain;
        }

        /// <summary>Return top level directory [returns only top level directory from path<br />
        /// <example> "C:\temp\folder" top level directory is "C:"]</example></summary>
        /// <param name="index">Directory ID in tree</param>
        /// <returns>Top level directory</returns>
        public static string GetRoot(int index)
        {
            CurrentID = index;

            string name;
            bool isLast;
            do
                name = GetName(out isLast);
            while (!isLast);

            return name;
        }

        /// <summary>Return full path by <see cref="NFile"/> object</summary>
        /// <param name="file"><see cref="NFile"/> object to get saved path from</param>
        public static string GetPath(NFile file)
        {
            StringBuilder str = new(file.Name);
            CurrentID = file.DirID;

            bool isLast;
            do
            {
                // A separator precedes each directory name, so a root "C:" with file "a.txt"
                // yields "C:\a.txt".
                str.Insert(0, PathChars.DS);
                str.Insert(0, GetName(out isLast));
            }
            while (!isLast);

            return str.ToString();
        }


        /// <summary>Load file directory of main work folder for further use</summary>
        public static void Load(string filePath)
        {
            Clean();

            using (BinaryReader br = Try.BR(filePath, out int read))
            {
                if (read == 0)
                {
                    for (int i = br.ReadInt32(); i > 0; i--)
                    {
                        Names.Add(br.ReadString());
                        ParentIDs.Add(br.ReadInt32());
                        FileCounts.Add(br.ReadInt32());
                    }
                }
            }
        }

		/// <summary>Save current file directory for further use</summary>
		public static void Save(string filePath)
        {
            using (BinaryWriter bw = Data.BW())
            {
                Try.Write(bw, () =>
                {
                    bw.Write(Names.Count);
                    for (int i = 0; i < Names.Count; i++)
                    {
                        bw.Write(Names[i]);
                        bw.Write(ParentIDs[i]);
                        bw.Write(FileCounts[i]);
                    }
                }, filePath);
            }
        }
    }
}
