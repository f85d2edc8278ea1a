using System;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using PELRIMEX.Interface;

namespace PELRIMEX.IO
{
    public enum EncryptionType
    {
        None,
        /// <summary>Data.Encrypt</summary>
        Data,
        /// <summary>Data.EncryptText</summary>
        Text
    }

    /// <summary>Which files the conditional writers leave alone.</summary>
    public enum SkipPathType
    {
        /// <summary>A file that is already there.</summary>
        Existing,
        /// <summary>An option file that is there under either of its names: "_X.txt" (off) or "X.txt" (on).</summary>
        Settings
    }

    /// <summary>File access that reports through Err and returns result codes.</summary>
    public static class Try
    {
        const int Read = 0, Missing = 1, Empty = 2, Failed = 3;

        public static bool FileMissing(int code) => code == Missing;

        public static bool FileIsEmpty(int code) => code == Empty;

        /// <summary>A reader over the file, at the given position; code 0 means it can be read, otherwise the reader is null.</summary>
        public static BinaryReader BR(string file, out int code, int position = 0, Err showErr = Err.Dialog, string logName = null)
        {
            if (!File.Exists(file))
            {
                code = Missing;
                return null;
            }
            try
            {
                FileStream fs = new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.Read);
                if (fs.Length == 0)
                {
                    fs.Dispose();
                    code = Empty;
                    return null;
                }
                fs.Position = position;
                code = Read;
                return new BinaryReader(fs, System.Text.Encoding.UTF8);
            }
            catch (Exception ex) when (showErr != Err.Throw)
            {
                Report(ex, file, showErr, logName);
            }
            code = Failed;
            return null;
        }

        /// <summary>
        /// Runs fill, then writes the writer's stream to the file from the given position on, trying
        /// up to tries times while the file is busy.
        /// </summary>
        public static bool Write(BinaryWriter bw, MethodInvoker fill, string file, int position = 0, Err showErr = Err.Dialog, int tries = 1,
            string logName = null, EncryptionType enc = EncryptionType.None, string key = null)
        {
            try
            {
                fill();
                bw.Flush();
                byte[] data = ((MemoryStream)bw.BaseStream).ToArray();
                if (enc == EncryptionType.Data)
                    data = IO.Data.Encrypt(data, IO.Data.GetKey(key));
                else if (enc == EncryptionType.Text)
                    data = IO.Data.EncryptText(data, IO.Data.GetKey(key));

                for (int attempt = 1; ; attempt++)
                {
                    try
                    {
                        using (FileStream fs = new FileStream(Files.Get(file), FileMode.OpenOrCreate, FileAccess.Write, FileShare.None))
                        {
                            fs.SetLength(position);
                            fs.Position = position;
                            fs.Write(data, 0, data.Length);
                        }
                        return true;
                    }
                    catch (IOException) when (attempt < tries)
                    {
                        Thread.Sleep(100);
                    }
                }
            }
            catch (Exception ex) when (showErr != Err.Throw)
            {
                Report(ex, file, showErr, logName);
            }
            return false;
        }

        /// <summary>The file's text, or empty when it can't be read.</summary>
        public static string ReadText(string file)
        {
            Files.ReadText(file, out string text, Err.Silent);
            return text;
        }

        public static bool ReadText(string file, out string text) => Files.ReadText(file, out text, Err.Silent);

        public static bool WriteText(string text, string file, Err showErr = Err.Dialog) => Files.WriteText(file, text, false, showErr);

        /// <summary>Writes the text to the file in the user folder unless skip says to leave it.</summary>
        public static void WriteSettTextCon(string text, string name, SkipPathType skip)
        {
            string file = Sett.File(name, ResType.UserRes);
            if (!Skip(file, skip))
                Files.WriteText(file, text);
        }

        /// <summary>Creates each empty file unless skip says to leave it.</summary>
        public static void CreateFilesCon(SkipPathType skip, params string[] files)
        {
            foreach (string file in files)
                if (!Skip(file, skip))
                    Files.Create(file);
        }

        static bool Skip(string file, SkipPathType skip)
        {
            if (File.Exists(file))
                return true;
            string name = Paths.GetName(file);
            return skip == SkipPathType.Settings && name.StartsWith(Str.US) && File.Exists(Paths.GetDirDS(file) + name.Substring(1));
        }

        static void Report(Exception ex, string file, Err showErr, string logName)
        {
            if (logName.NotEmpty())
                Files.WriteText(Sett.File(logName + ".log", ResType.UserRes), ex.ToString(), false, Err.Silent);
            UI.SayDataProcessingIssue(ex, file, showErr);
        }
    }
}
