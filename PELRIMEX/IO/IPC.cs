using System.IO;

namespace PELRIMEX.IO
{
    /// <summary>
    /// Messages between instances are files in the user folder's IPC subfolder: "Start.msg" holds
    /// the message's text. They are written whole under a temporary name, then renamed, and
    /// deleted once read.
    /// </summary>
    public static class IPC
    {
        const string Ext = ".msg", TempExt = ".tmp";

        public static string Folder => Sett.Dir("IPC", ResType.UserRes, true);

        public static void Send(string msg, string text = null)
        {
            string folder = Folder, temp = folder + msg + TempExt;
            if (Files.WriteText(temp, text ?? Str.Empty))
                Files.MoveReplace(temp, folder + msg + Ext);
        }

        /// <summary>Tells the running instance that the app was started again.</summary>
        public static void SendAppRuns() => Send("Start");

        public static bool Is(FileSystemEventArgs e, string msg) => Is(e, msg, out _);

        /// <summary>True when the event brought the message msg; its text is read and the message deleted.</summary>
        public static bool Is(FileSystemEventArgs e, string msg, out string text)
        {
            text = Str.Empty;
            return e.ChangeType != WatcherChangeTypes.Deleted
                && InFolder(e, "IPC")
                && Str.Equal(Paths.GetName(e.FullPath), msg + Ext, true)
                && Files.ReadText(e.FullPath, out text, Err.Silent)
                && Files.Delete(e.FullPath, Err.Silent);
        }

        /// <summary>True when a file was created in that subfolder of the user folder; name is its name without extension.</summary>
        public static bool Any(FileSystemEventArgs e, string folder, out string name)
        {
            name = Paths.GetNameWithoutExt(e.FullPath);
            return e.ChangeType == WatcherChangeTypes.Created && InFolder(e, folder);
        }

        static bool InFolder(FileSystemEventArgs e, string folder) => Str.Equal(Paths.GetDirDS(e.FullPath), Sett.Dir(folder, ResType.UserRes, false), true);
    }
}
