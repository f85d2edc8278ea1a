/*
 * Tests the SDC program in two ways. Two tests start SDC.exe or SDC_Worker.exe.dat under Mono as
 * separate processes, each with its own HOME, then poll the clock file named by SDC_STUB_CLOCK,
 * the IPC message files and the visible windows, found through xdotool. The other two build
 * FormDate in this process after setting Program's static fields by hand. The date test resets
 * those fields when it ends.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using PELRIMEX;
using PELRIMEX.IO;
using PELRIMEX.Interface;
using SDC;
using Xunit;
using static Tests.LibraryTest;

/// <summary>In the library's collection, so Sett's folders are the run's temp ones.</summary>
[Collection("Library")]
public class SdcTests
{
    /// <summary>SDC's own output folder: SDC.exe, SDC_Worker.exe.dat and the stand-ins.</summary>
    static readonly string Bin = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "..", "..", "..", "..",
        "SDC", "bin", new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory).Parent.Name, "net48")) + Path.DirectorySeparatorChar;

    static string NewHome()
    {
        string home = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(home);
        return home;
    }

    /// <summary>Runs a program of SDC's under Mono as the README does, with its user folders in home.</summary>
    static Process Run(string home, string exe, string args)
    {
        // The program path is quoted so a space in Bin survives. args is appended as given, so
        // callers quote their own values.
        ProcessStartInfo psi = new ProcessStartInfo("mono", "\"" + Bin + exe + "\" " + args) { UseShellExecute = false };
        psi.EnvironmentVariables["HOME"] = home;
        // Without these variables Mono derives the child's folders from HOME, not from
        // LibraryHome's temp folders. That is why the test writes its option files under
        // home/.config/SDC.
        psi.EnvironmentVariables.Remove("XDG_CONFIG_HOME");
        psi.EnvironmentVariables.Remove("XDG_DATA_HOME");
        // Shared libraries in SDC's output folder are loaded from there.
        psi.EnvironmentVariables["LD_LIBRARY_PATH"] = Bin;
        psi.EnvironmentVariables["SDC_STUB_CLOCK"] = Path.Combine(home, "clock.txt");
        return Process.Start(psi);
    }

    /// <summary>
    /// done is checked before each 100 ms sleep, so a condition that already holds returns at once.
    /// The result is false only after the full timeout.
    /// </summary>
    static bool WaitFor(Func<bool> done, int seconds = 30)
    {
        for (DateTime end = DateTime.Now.AddSeconds(seconds); DateTime.Now < end; Thread.Sleep(100))
            if (done())
                return true;
        return false;
    }

    /// <summary>
    /// xdotool exits nonzero when no visible window's title matches the anchored pattern exactly,
    /// so this holds only while SDC's form is on screen.
    /// </summary>
    static bool FormShown() => XDo("search --onlyvisible --name ^SDC$");

    /// <summary>
    /// The message is created under a .tmp name and then renamed, so a .msg file never appears
    /// half-written.
    /// </summary>
    static void Send(string ipcDir, string msg)
    {
        File.WriteAllText(ipcDir + msg + ".tmp", "");
        File.Move(ipcDir + msg + ".tmp", ipcDir + msg + ".msg");
    }

    [Fact]
    public void ProgramSetsTypedDateThroughWorkerAndAnswersIpc()
    {
        string home = NewHome(), user = Path.Combine(home, ".config", "SDC") + Path.DirectorySeparatorChar;
        Directory.CreateDirectory(user);
        // DefaultHour.txt without the leading underscore is the switched-on form, and its 9 gives
        // the 09:00:00 checked below.
        File.WriteAllText(user + "Hotkey.txt", "110 65");
        File.WriteAllText(user + "DefaultHour.txt", "9");
        using (Process sdc = Run(home, "SDC.exe", ""))
        {
            try
            {
                Assert.True(WaitFor(FormShown));
                // The option files are written switched off, except the one already switched on.
                Assert.True(File.Exists(user + "_SwapDate.txt"));
                Assert.False(File.Exists(user + "_DefaultHour.txt"));

                // --sync waits until the window has focus, so every typed key reaches the form.
                Assert.True(XDo("search --onlyvisible --name ^SDC$ windowfocus --sync type 24.12.2026"));
                XDo("key Return");
                string clock = Path.Combine(home, "clock.txt");
                // The form must both have written the clock and be gone from the screen before the
                // IPC checks below run.
                Assert.True(WaitFor(() => File.Exists(clock) && !FormShown()));
                Assert.Equal("2026-12-24 09:00:00", File.ReadAllText(clock).Trim());

                // With a hotkey SDC stays in the background: a second start's message shows the form again.
                Assert.False(sdc.HasExited);
                Send(user + "IPC" + Path.DirectorySeparatorChar, "Start");
                Assert.True(WaitFor(FormShown));
                Send(user + "IPC" + Path.DirectorySeparatorChar, "Quit");
                Assert.True(sdc.WaitForExit(30000));
            }
            finally
            {
                // A failed assertion must not leave SDC running past the test.
                if (!sdc.HasExited)
                    sdc.Kill();
            }
        }
    }

    [Fact]
    public void WorkerSetsClockAndAnswersDoneWithError()
    {
        // The worker's second argument is the folder it answers in, here home itself, so Done.msg
        // lands beside clock.txt.
        string home = NewHome(), ipc = home + Path.DirectorySeparatorChar, clock = Path.Combine(home, "clock.txt");
        using (Process worker = Run(home, "SDC_Worker.exe.dat", "\"2026-01-02 03:04:05\" \"" + home + "\""))
            worker.WaitForExit();
        Assert.Equal("2026-01-02 03:04:05", File.ReadAllText(clock).Trim());
        Assert.Equal("", File.ReadAllText(ipc + "Done.msg"));

        // Deleting the answer makes the next read show only the failing run's reply.
        File.Delete(ipc + "Done.msg");
        using (Process worker = Run(home, "SDC_Worker.exe.dat", "\"32.13.2026\" \"" + home + "\""))
        {
            worker.WaitForExit();
            Assert.NotEqual(0, worker.ExitCode);
        }
        Assert.StartsWith("Not a date", File.ReadAllText(ipc + "Done.msg"));
        // The clock still holds the first run's value, so a rejected date writes nothing.
        Assert.Equal("2026-01-02 03:04:05", File.ReadAllText(clock).Trim());
    }

    static TextBox DateBox(Form f) => All(f).OfType<TextBox>().Single();

    /// <summary>
    /// Each child is yielded before its own descendants, so a TextBox nested in panels is still
    /// found.
    /// </summary>
    static System.Collections.Generic.IEnumerable<Control> All(Control c) => c.Controls.Cast<Control>().SelectMany(x => All(x).Prepend(x));

    [Fact]
    public void FormDateReadsPdfNameInSwapDateOrder()
    {
        string Box(string pdf, bool swap)
        {
            // FormDate's constructor reads these statics, so they are set before the form is
            // built.
            Program.PDF = pdf;
            Program.SwapDate = swap;
            using (FormDate fd = new FormDate())
                return DateBox(fd).Text;
        }

        Assert.Equal("14.05.2024", Box("/docs/Scan 14-05-2024.pdf", false));
        // With SwapDate on, the name is read as month first and shown as MM/dd/yyyy.
        Assert.Equal("05/14/2024", Box("/docs/Scan 05-14-2024.pdf", true));
        // Year first is always year, month, day; a 2-digit year is 20xx.
        Assert.Equal("05/14/2024", Box("/docs/2024_05_14 scan.pdf", true));
        // One-digit parts are padded, and 24 becomes 2024.
        Assert.Equal("14.05.2024", Box("/docs/14.5.24.pdf", false));
        // No valid date leaves today's.
        Assert.Equal(DateTime.Today.ToString("dd.MM.yyyy"), Box("/docs/31.02.2024.pdf", false));
        Program.PDF = Str.Empty;
        Program.SwapDate = false;
    }

    [Fact]
    public void TokenArrivingIsEncryptedAndMenuCopiesItsPassword()
    {
        // The token code runs only when licensed, which it never is here: it is reached directly.
        Assert.False(Sett.Licensed);
        // Through the Library collection, Sett.Dir resolves inside the run's temp folders.
        Program.TokensDir = Sett.Dir("Tokens", ResType.UserRes, true);
        string path = Program.TokensDir + "mail.txt";
        File.WriteAllText(path, "secret");

        Assert.True(IPC.Any(new FileSystemEventArgs(WatcherChangeTypes.Created, Program.TokensDir, "mail.txt"), "Tokens", out string name));
        Assert.Equal("mail", name);
        // Only a new file counts, so the encrypting rewrite doesn't come round again.
        Assert.False(IPC.Any(new FileSystemEventArgs(WatcherChangeTypes.Changed, Program.TokensDir, "mail.txt"), "Tokens", out _));
        // This is the encrypting rewrite done by hand, keyed by the user ID and stored as hex,
        // which the menu must decrypt again.
        Try.WriteText(Str.HexFromBytes(Str.Encrypt("secret", Str.ToBytes(Sett.UserID))), path);
        Assert.DoesNotContain("secret", File.ReadAllText(path));

        using (FormDate fd = new FormDate())
        {
            fd.Show();
            fd.ShowTokensMenu();
            // menuTokens is private, so it is read by reflection after ShowTokensMenu has filled
            // it.
            ContextMenuStrip menu = (ContextMenuStrip)typeof(FormDate).GetField("menuTokens", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(fd);
            menu.Items.Cast<ToolStripItem>().Single(i => i.Text == "mail").PerformClick();
            Assert.Equal("secret", UI.GetClipboardText());
        }
        File.Delete(path);
    }
}
