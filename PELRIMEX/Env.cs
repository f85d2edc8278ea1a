using System;
using Microsoft.Win32;
using PELRIMEX.Interface;

namespace PELRIMEX
{
    /// <summary>The app's start with the user's login (the registry's Run entry).</summary>
    public static class Env
    {
        /// <summary>The argument a login start carries (Sett.StartedOnLogin).</summary>
        internal const string LoginArg = "-login";

        private const string RunKey = @"Software\Microsoft\Windows\CurrentVersion\Run";

        private static RegistryKey Root(bool allUsers) => allUsers ? Registry.LocalMachine : Registry.CurrentUser;

        private static string Command => "\"" + Sett.Exe + "\" " + LoginArg;

        public static bool StartupNotEnabled(bool allUsers)
        {
            using (RegistryKey key = Root(allUsers).OpenSubKey(RunKey))
            {
                return !(key?.GetValue(Sett.AppID) is string value && value.StartsWith(Command, Str.Case));
            }
        }

        /// <summary>Adds (with args after the login argument) or removes the Run entry.</summary>
        public static bool EnableStartup(string args, bool enable, bool allUsers)
        {
            try
            {
                using (RegistryKey key = Root(allUsers).CreateSubKey(RunKey))
                {
                    if (enable)
                        key.SetValue(Sett.AppID, args.NotEmpty() ? Command + Str.SP + args : Command);
                    else
                        key.DeleteValue(Sett.AppID, false);
                }
                return true;
            }
            catch (Exception ex)
            {
                UI.Say(ex);
            }
            return false;
        }
    }
}
