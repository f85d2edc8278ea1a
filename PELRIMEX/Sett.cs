using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;
using PELRIMEX.Interface;
using PELRIMEX.IO;
using PELRIMEX.Threads;

namespace PELRIMEX
{
    public enum ResType
    {
        /// <summary>The user's own files: options, IPC messages, tokens, themes.</summary>
        UserRes,
        /// <summary>Per-user data kept beside the installed modules.</summary>
        PerUserOrProtected
    }

    /// <summary>The app's settings, folders and start.</summary>
    public static class Sett
    {
        #region app
        /// <summary>The resources the app handed to Run (its help text among them).</summary>
        public static ResourceManager Resources { get; private set; }

        public static string Product => Application.ProductName;

        public static string AppID => Product;

        public static string Exe => Application.ExecutablePath;

        private static Version AppVersion => Assembly.GetEntryAssembly().GetName().Version;

        public static Icon AppIcon => Icon.ExtractAssociatedIcon(Exe);

        /// <summary>
        /// True only when the maker's licence service confirms this user's licence. That service
        /// is no part of this program, so nothing here sets it.
        /// </summary>
        public static bool Licensed { get; }

        public static bool StartedOnLogin { get; private set; }

        /// <summary>True when the app runs from a store package folder.</summary>
        public static bool IsStoreApp => Exe.IndexOf(Str.DS + "WindowsApps" + Str.DS, Str.Case) >= 0;

        private static string _UserID;

        /// <summary>This user's ID, made once and kept.</summary>
        public static string UserID
        {
            get
            {
                if (_UserID == null)
                {
                    string file = File("UserID.txt", ResType.PerUserOrProtected);
                    _UserID = Try.ReadText(file).Trim();
                    if (_UserID.IsEmpty())
                        Try.WriteText(_UserID = Guid.NewGuid().ToString("N"), file);
                }
                return _UserID;
            }
        }
        #endregion

        #region folders
        private static string AppDir => AppDomain.CurrentDomain.BaseDirectory;

        /// <summary>The folder where this user's copy of an installed module lives, ending in a separator.</summary>
        public static string GetStorePath(string name) => Str.AddDS(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), name));

        private static string Root(ResType type) => type == ResType.UserRes
            ? Str.AddDS(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), Product))
            : GetStorePath(Product);

        public static string File(string name, ResType type) => Root(type) + name;

        public static string[] File(ResType type, string[] names) => names.Select(name => File(name, type)).ToArray();

        /// <summary>A subfolder, ending in a separator.</summary>
        public static string Dir(string name, ResType type, bool create)
        {
            string dir = Root(type) + name + Str.DS;
            if (create)
                Folders.Create(dir);
            return dir;
        }

        /// <summary>Module files ("X.dat") shipped beside the exe; each one added is installed as X into GetStorePath(Product) when missing there or older.</summary>
        public static ICollection<string> UpdateModules { get; } = new Modules();

        private sealed class Modules : Collection<string>
        {
            protected override void InsertItem(int index, string item)
            {
                base.InsertItem(index, item);
                string from = AppDir + item, to = GetStorePath(Product) + Paths.GetNameWithoutExt(item);
                if (System.IO.File.Exists(from) && (!System.IO.File.Exists(to) || System.IO.File.GetLastWriteTimeUtc(to) < System.IO.File.GetLastWriteTimeUtc(from)))
                    Files.CopyReplace(from, to);
            }
        }

        public static bool RunsOnNTFS()
        {
            StringBuilder fs = new StringBuilder(32);
            return API.IO.GetVolumeInformation(Path.GetPathRoot(Exe), null, 0, out _, out _, out _, fs, fs.Capacity) && fs.ToString() == "NTFS";
        }
        #endregion

        #region user interface
        public static Font Font { get; set; } = SystemFonts.MessageBoxFont;

        /// <summary>"" is the default theme.</summary>
        public static string Theme { get; set; } = Str.Empty;

        /// <summary>"" is English.</summary>
        public static string Lang { get; set; } = Str.Empty;

        public static string ThemesPath => Dir("Themes", ResType.UserRes, false);

        public static string LangsPath => AppDir + "Langs" + Str.DS;

        /// <summary>Themes are in use when the themes folder is there.</summary>
        public static bool UseThemes => Directory.Exists(ThemesPath);

        private static string SettingsFile => File(AppID + ".dat", ResType.UserRes);

        /// <summary>Reads font, language and theme from the user's settings file and applies them.</summary>
        public static bool ReadSettings(Err showErr)
        {
            using (BinaryReader br = Try.BR(SettingsFile, out int read, showErr: showErr))
            {
                if (read != 0)
                    return false;
                try
                {
                    Font font = UI.TryGetFont(br.ReadString(), br.ReadSingle(), (FontStyle)br.ReadInt32());
                    UI.Update(font, br.ReadString(), br.ReadString(), showErr);
                    return true;
                }
                catch (Exception ex)
                {
                    UI.SayDataProcessingIssue(ex, SettingsFile, showErr);
                }
            }
            return false;
        }

        public static bool WriteSettings(Err showErr)
        {
            using (BinaryWriter bw = Data.BW())
            {
                return Try.Write(bw, () =>
                {
                    bw.Write(Font.FontFamily.Name);
                    bw.Write(Font.SizeInPoints);
                    bw.Write((int)Font.Style);
                    bw.Write(Lang);
                    bw.Write(Theme);
                }, SettingsFile, showErr: showErr);
            }
        }
        #endregion

        #region start
        /// <summary>
        /// Starts the app once per user: a second start of the same or an older version hands over
        /// through appRuns and ends; a newer version asks the running one to quit (beforeUpdate),
        /// waits for it and goes on.
        /// </summary>
        public static void Run(ResourceManager resources, MethodInvoker run, MethodInvoker appRuns, MethodInvoker beforeUpdate)
        {
            Resources = resources;
            StartedOnLogin = Environment.GetCommandLineArgs().Contains(Env.LoginArg);
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.AddMessageFilter(new InputFilter());
            SystemEvents.DisplaySettingsChanged += (sender, e) =>
            {
                UI.ScreenCount = SystemInformation.MonitorCount;
                UI.PrimaryScreenScalingFactor = 0;
                UI.UpdateFormsLocation();
            };

            string versionFile = File("Version.txt", ResType.PerUserOrProtected);
            AppLock appLock = new AppLock(AppID);
            if (appLock.Closed)
            {
                appLock.Dispose();
                if (!Version.TryParse(Try.ReadText(versionFile), out Version running) || AppVersion <= running)
                {
                    appRuns();
                    return;
                }
                beforeUpdate();
                for (int i = 0; i < 100 && !AppLock.Close(AppID, 0); i++)
                    Thread.Sleep(100);
                appLock = new AppLock(AppID);
            }
            using (appLock)
            {
                Try.WriteText(AppVersion.ToString(), versionFile, Err.Silent);
                UI.ShowSettings(true);
                run();
            }
        }

        private static FileSystemWatcher Watcher;

        /// <summary>
        /// Writes the default option files (extract), then watches the user folder and hands its
        /// file events to ipc on the UI thread. A "Quit" message ends the app, after onQuit.
        /// </summary>
        public static void Set(MethodInvoker extract, FileSystemEventHandler ipc, MethodInvoker onQuit, bool subfolders)
        {
            extract();
            // The watcher invokes on the UI thread through this form, which needs its handle; the
            // IPC folder is made before the watch starts.
            _ = UI.EmptyForm.Handle;
            _ = IPC.Folder;
            Watcher = new FileSystemWatcher(Root(ResType.UserRes))
            {
                IncludeSubdirectories = subfolders,
                SynchronizingObject = UI.EmptyForm
            };
            FileSystemEventHandler handler = (sender, e) =>
            {
                if (IPC.Is(e, "Quit"))
                {
                    onQuit?.Invoke();
                    // Inside a modal dialog's loop, Mono ends only that loop: the app's own loop
                    // is ended once it runs again.
                    Application.Exit();
                    Timers.JustRunOnce(Application.Exit);
                }
                else
                    ipc(sender, e);
            };
            Watcher.Created += handler;
            Watcher.Renamed += (sender, e) => handler(sender, e);
            Watcher.EnableRaisingEvents = true;
        }
        #endregion
    }
}
