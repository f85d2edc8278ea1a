using System;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;

namespace SDC_Worker
{
    /// <summary>
    /// Sets the system date and time, then answers SDC with the IPC message "Done": its text is
    /// the error, or empty on success.
    /// Arguments: "yyyy-MM-dd HH:mm:ss" and SDC's IPC folder.
    /// </summary>
    static class Program
    {
        [StructLayout(LayoutKind.Sequential)]
        struct SYSTEMTIME
        {
            public ushort Year, Month, DayOfWeek, Day, Hour, Minute, Second, Milliseconds;
        }

        // "kernel32" without ".dll": Mono's global config maps every "kernel32.dll" import to its
        // own runtime, so only this name reaches the stand-in library (Windows loads kernel32.dll).
        [DllImport("kernel32", EntryPoint = "SetLocalTime", CharSet = CharSet.Unicode, SetLastError = true)]
        static extern bool SetLocalTime(ref SYSTEMTIME st);

        static int Main(string[] args)
        {
            string err = Set(args[0]);

            // The message is written whole under a temporary name, then renamed, so SDC never
            // reads it half written.
            string tmp = Path.Combine(args[1], "Done.tmp");
            File.WriteAllText(tmp, err);
            File.Move(tmp, Path.Combine(args[1], "Done.msg"));

            return err.Length == 0 ? 0 : 1;
        }

        static string Set(string dateTime)
        {
            DateTime d;
            if (!DateTime.TryParseExact(dateTime, "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture, DateTimeStyles.None, out d))
                return "Not a date and time (yyyy-MM-dd HH:mm:ss): " + dateTime;

            SYSTEMTIME st = new SYSTEMTIME
            {
                Year = (ushort)d.Year,
                Month = (ushort)d.Month,
                DayOfWeek = (ushort)d.DayOfWeek,
                Day = (ushort)d.Day,
                Hour = (ushort)d.Hour,
                Minute = (ushort)d.Minute,
                Second = (ushort)d.Second
            };
            if (!SetLocalTime(ref st))
                return "Setting the date failed: " + new Win32Exception(Marshal.GetLastWin32Error()).Message;

            return string.Empty;
        }
    }
}
