using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using PELRIMEX.Interface;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Points the user folders Sett reads (ApplicationData, LocalApplicationData) at a temp folder
    /// for the whole run; Mono takes them from these variables on each call.
    /// </summary>
    public sealed class LibraryHome : IDisposable
    {
        private readonly string Root = Path.GetTempPath() + Guid.NewGuid().ToString("N") + Path.DirectorySeparatorChar;
        private readonly string Config = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");
        private readonly string Data = Environment.GetEnvironmentVariable("XDG_DATA_HOME");

        public LibraryHome()
        {
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Root + "config");
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", Root + "data");
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Config);
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", Data);
            if (Directory.Exists(Root))
                Directory.Delete(Root, true);
        }
    }

    [CollectionDefinition("Library")]
    public sealed class LibraryCollection : ICollectionFixture<LibraryHome>
    {
    }

    /// <summary>
    /// Each test gets its own temp folder Dir, ending in a separator, removed afterwards. A message
    /// box that no Answer expects is closed, so the test fails instead of waiting for a click.
    /// </summary>
    public abstract class LibraryTest : IDisposable
    {
        protected readonly string Dir = Path.GetTempPath() + Guid.NewGuid().ToString("N") + Path.DirectorySeparatorChar;
        private readonly Queue<Func<FormSay, Button>> Answers = new Queue<Func<FormSay, Button>>();
        private readonly List<string> Unexpected = new List<string>();

        protected LibraryTest()
        {
            Directory.CreateDirectory(Dir);
            Application.Idle += OnIdle;
        }

        public void Dispose()
        {
            Application.Idle -= OnIdle;
            if (Directory.Exists(Dir))
                Directory.Delete(Dir, true);
            Assert.Empty(Unexpected);
        }

        /// <summary>Runs xdotool (keys and windows on the X screen) and tells whether it succeeded.</summary>
        internal static bool XDo(string args)
        {
            using (Process p = Process.Start(new ProcessStartInfo("xdotool", args) { UseShellExecute = false, RedirectStandardOutput = true }))
            {
                p.StandardOutput.ReadToEnd();
                p.WaitForExit();
                return p.ExitCode == 0;
            }
        }

        /// <summary>
        /// Clicks the chosen button of the next message box once its dialog loop idles (none when
        /// the answer gives null, having sent keys instead).
        /// </summary>
        internal void Answer(Func<FormSay, Button> button)
        {
            Answers.Enqueue(button);
        }

        private void OnIdle(object sender, EventArgs e)
        {
            foreach (FormSay fd in Application.OpenForms.OfType<FormSay>().Where(f => f.Visible).ToArray())
            {
                if (Answers.Count > 0)
                    Answers.Dequeue()(fd)?.PerformClick();
                else
                {
                    Unexpected.Add(fd.labReason.Text);
                    fd.Close();
                }
            }
        }
    }
}
