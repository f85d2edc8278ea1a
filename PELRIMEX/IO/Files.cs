/*
 * Wraps System.IO file operations in static helpers that return bool or empty values instead of
 * throwing, handing exceptions to UI.Say according to an Err mode. With Err.Throw, Move,
 * MoveReplace and the delete and recycle methods let exceptions reach the caller. Lock and the two
 * Unlock overloads share a pair of parallel lists, kept aligned under one monitor, so a file stays
 * held open until it is released. Writers pass their path through Get first, so missing parent
 * folders are created before any file is opened. The many ReadText, ReadLine and ReadLines
 * overloads all forward to a few core overloads, where a null encoding becomes UTF-8 in
 * OpenTextReader.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using PELRIMEX.Interface;
using Microsoft.VisualBasic.FileIO;

namespace PELRIMEX.IO
{
    /// <summary>
    /// Every member is static. The two lists below are process-wide state that only Lock and the
    /// Unlock overloads change.
    /// </summary>
    public sealed class Files
    {
        /// <summary>
        /// Paths registered by Lock. Entry i pairs with LockedStreams[i], so both lists must grow
        /// and shrink at the same index, and only inside lock (LockedStreams).
        /// </summary>
        internal static readonly List<string> LockedFiles = new List<string>();
        /// <summary>
        /// Streams held open for the paths in LockedFiles; Unlock disposes them. This list is also
        /// the monitor object that guards both lists.
        /// </summary>
        internal static readonly List<Stream> LockedStreams = new List<Stream>();

        /// <summary>
        /// Registers file with a stream that stays open until Unlock. A caller-supplied stream is
        /// stored as given; with null, a read-only FileStream is opened here. When the same path
        /// string is already registered, the method returns false with no message. List.IndexOf
        /// compares strings with default ordinal equality, so the same file written with different
        /// case or separators registers twice.
        /// </summary>
        public static bool Lock(string file, Stream stream, Err showErr = Err.Dialog)
        {
            lock (LockedStreams)
            {
                if (LockedFiles.IndexOf(file)==-1)
                {
                    try
                    {
                        // IO.Files.Get creates the parent folder first. FileShare.ReadWrite lets
                        // other code keep reading and writing the file while it is held.
                        // FileShare.Delete is not included, so on Windows other attempts to delete
                        // or rename the file fail while this handle is open.
                        if (stream==null) stream=new FileStream(IO.Files.Get(file), FileMode.Open, FileAccess.Read, FileShare.ReadWrite);

                        // Both adds run only after the stream exists, so a failed open leaves
                        // neither list changed.
                        LockedStreams.Add(stream);
                        LockedFiles.Add(file);

                        return true;
                    }
                    catch (Exception ex)
                    {
                        // Open failures, such as a missing file or a sharing conflict, go to
                        // UI.Say with showErr, and the method falls through to false.
                        UI.Say(ex, showErr);
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Passes a null stream, so the main overload opens its own read stream.
        /// </summary>
        public static bool Lock(string file, Err showErr = Err.Dialog) => Lock(file, null, showErr);

        /// <summary>
        /// Looks up the exact path string, disposes its stream and removes both entries. It returns
        /// true whether or not the path was registered, so the result carries no information.
        /// </summary>
        public static bool Unlock(string file)
        {
            lock (LockedStreams)
            {
                int i = LockedFiles.IndexOf(file);

                if (i>-1)
                {
                    // Removing index i from both lists keeps every later entry paired with its
                    // stream.
                    LockedFiles.RemoveAt(i);
                    LockedStreams[i]?.Dispose();
                    LockedStreams.RemoveAt(i);
                }
            }

            return true;
        }

        /// <summary>
        /// Unlock always returns true, so Delete always runs. The result is therefore Delete's,
        /// which is also true when the file does not exist.
        /// </summary>
        public static bool UnlockAndDelete(string file, Err showErr = Err.Dialog) => IO.Files.Unlock(file) && IO.Files.Delete(file, showErr);

        /// <summary>
        /// Disposes every held stream, then clears both lists together so they stay the same
        /// length.
        /// </summary>
        public static void Unlock()
        {
            lock (LockedStreams)
            {
                for (int i = 0, lockedStreamsLength = LockedStreams.Count; i<lockedStreamsLength; i++)
                {
                    LockedStreams[i]?.Dispose();
                }

                LockedFiles.Clear();
                LockedStreams.Clear();
            }
        }

        /// <summary>
        /// File.Exists returns false, rather than throwing, for a directory path, a null path or an
        /// empty path. Is therefore treats a folder as absent, and Missing treats it as missing.
        /// </summary>
        public static bool Is(string file) => File.Exists(file);

        public static bool Missing(string file) => !File.Exists(file);

        // PATH

        public static string Get(string file)
        {
            // Ensures the parent folder of file exists, then returns file unchanged, so a caller
            // can wrap a path in Get just before opening it for writing. Directory.CreateDirectory
            // also builds any missing intermediate folders.
            string dir = IO.Paths.GetDir(file);

            if (!Directory.Exists(dir))
            {
                Directory.CreateDirectory(dir);
            }

            return file;
        }

        // MOVE

        public static bool Move(string from, string to, Err showErr = Err.Dialog)
        {
            // Acts only when the source exists and the target is absent, so it never overwrites.
            // When both paths share a folder and Str.NotEqual finds the names equal, nothing
            // moves, yet true is returned. For example, passing the same path as from and to
            // returns true without touching the file.
            bool Move()
            {
                if (File.Exists(from) && IO.Files.Missing(to))
                {
                    string fromDir = IO.Paths.GetDir(from);
                    string toDir = IO.Paths.GetDir(to);

                    if (Str.Equal(fromDir, toDir, true))
                    {
                        if (Str.NotEqual(IO.Paths.GetName(from), IO.Paths.GetName(to), true))
                            File.Move(from, to);
                    }
                    else
                    {
                        // File.Move throws DirectoryNotFoundException when the target folder is
                        // missing, so the folder is created first.
                        if (!Directory.Exists(toDir)) Directory.CreateDirectory(toDir);

                        File.Move(from, to);
                    }

                    return true;
                }

                return false;
            }

            // With Err.Throw, the local function runs outside the try, so exceptions from
            // File.Move or CreateDirectory reach the caller. Every other mode sends them to UI.Say
            // and returns false.
            if (showErr==Err.Throw) return Move();

            try
            {
                return Move();
            }
            catch (Exception ex)
            {
                UI.Say(ex, showErr);
            }

            return false;
        }

        public static bool MoveReplace(string from, string to, Err showErr = Err.Dialog)
        {
            // Same shape as Move, but an existing target is deleted before the move. The result is
            // false only when the source is missing or an exception is reported. In the
            // same-folder, equal-name case nothing is deleted, which matters because the target
            // path there may name the source itself.
            bool Move()
            {
                if (File.Exists(from))
                {
                    string toDir = IO.Paths.GetDir(to);

                    if (Str.Equal(IO.Paths.GetDir(from), toDir, true))
                    {
                        if (Str.NotEqual(IO.Paths.GetName(from), IO.Paths.GetName(to), true))
                        {
                            // File.Move(string, string) throws IOException when the destination
                            // exists, so the old target is removed first.
                            if (File.Exists(to)) File.Delete(to);

                            File.Move(from, to);
                        }
                    }
                    else
                    {
                        if (!Directory.Exists(toDir)) Directory.CreateDirectory(toDir);
                        if (File.Exists(to)) File.Delete(to);

                        File.Move(from, to);
                    }

                    return true;
                }

                return false;
            }

            if (showErr==Err.Throw) return Move();

            try
            {
                return Move();
            }
            catch (Exception ex)
            {
                UI.Say(ex, showErr);
            }

            return false;
        }

        /// <summary>
        /// Never overwrites. GetAvailablePath rewrites to to a free name when the target is taken,
        /// for example b.txt becomes b (02).txt. There is no Err.Throw branch, so every exception
        /// goes through UI.Say and ends in false.
        /// </summary>
        public static bool MoveRename(string from, string to, bool keepFolderStructure = false, Err showErr = Err.Dialog)
        {
            try
            {
                if (File.Exists(from))
                {
                    string toDir = IO.Paths.GetDir(to);

                    if (Str.Equal(IO.Paths.GetDir(from), toDir, true))
                    {
                        if (Str.NotEqual(IO.Paths.GetName(from), IO.Paths.GetName(to), true))
                        {
                            // With appendTime false, GetAvailablePath returns false only when it
                            // cannot create the folder, so the else branch covers that failure.
                            if (IO.Files.GetAvailablePath(ref to, false, showErr))
                                File.Move(from, to);
                            else
                                return false;
                        }

                        // Same folder with an equal name counts as success without moving
                        // anything.
                        return true;
                    }
                    else
                    {
                        // Nests the source path text under the target folder. uniqueDirPart is
                        // from's full text, file name included, with leading PathChars.DS
                        // characters trimmed when from starts with Str.DS, and otherwise with
                        // every Str.VS removed. The source file name therefore becomes a folder
                        // segment, and the moved file takes the name from to.
                        if (keepFolderStructure)
                        {
                            string uniqueDirPart = from.StartsWith(Str.DS) ? from.TrimStart(PathChars.DS) : from.Replace(Str.VS, Str.Empty);

                            toDir = toDir+Str.DS+uniqueDirPart;
                            to = toDir+Str.DS+IO.Paths.GetName(to);
                        }

                        // IO.Folders.Create reports its own failures under showErr. A false result
                        // skips the move and ends in false.
                        if (IO.Folders.Create(toDir, showErr))
                        {
                            if (IO.Files.GetAvailablePath(ref to, false, showErr))
                            {
                                File.Move(from, to);
                                return true;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                UI.Say(ex, showErr);
            }

            return false;
        }

        // RENAME

        public static bool Rename(string file, string newName, Err showErr = Err.Dialog)
        {
            // newName is a bare name joined to the file's folder through GetDirDS. Identical names
            // return true without calling MoveFile. The != comparison is ordinal, so a change in
            // case alone still goes through MoveFile. A missing file returns false with no
            // message.
            try
            {
                if (File.Exists(file))
                {
                    // PELRIMEX.API.IO.MoveFile reports failure by returning false rather than
                    // throwing. That case gets a translated message, and the file path is added on
                    // the next line.
                    if (IO.Paths.GetName(file)!=newName && !PELRIMEX.API.IO.MoveFile(file, IO.Paths.GetDirDS(file)+newName))
                    {
                        UI.Say(Str.JoinNL(Translate.Translator.Get("Failed to rename file:"), file), true, showErr);
                        return false;
                    }

                    return true;
                }
            }
            catch (Exception ex)
            {
                UI.Say(ex, showErr);
            }

            return false;
        }

        /// <summary>
        /// Like Rename, but an existing file at the new name is deleted first so the rename can
        /// replace it.
        /// </summary>
        public static bool RenameReplace(string file, string newName, Err showErr = Err.Dialog)
        {
            try
            {
                if (File.Exists(file))
                {
                    string fromName = IO.Paths.GetName(file);

                    if (fromName!=newName)
                    {
                        string newFile = IO.Paths.GetDirDS(file)+newName;

                        // The delete runs only when Str.NotEqual with its true flag sees different
                        // names. When that comparison treats the names as equal, newFile may be
                        // the source file itself, so it is left alone.
                        if (Str.NotEqual(fromName, newName, true) && File.Exists(newFile))
                            File.Delete(newFile);

                        if (!PELRIMEX.API.IO.MoveFile(file, newFile))
                        {
                            UI.Say(Str.JoinNL(Translate.Translator.Get("Failed to rename file:"), file), true, showErr);
                            return false;
                        }
                    }

                    return true;
                }
            }
            catch (Exception ex)
            {
                UI.Say(ex, showErr);
            }

            return false;
        }

        /// <summary>
        /// Same flow as Rename(file, newName), but both names are relative to dir. dir passes
        /// through Str.AddDS before either name is appended.
        /// </summary>
        public static bool Rename(string dir, string fromName, string toName, Err showErr = Err.Dialog)
        {
            try
            {
                string dirDS = Str.AddDS(dir);
                string from = dirDS+fromName;

                if (File.Exists(from))
                {
                    if (fromName!=toName && !PELRIMEX.API.IO.MoveFile(from, dirDS+toName))
                    {
                        UI.Say(Str.JoinNL(Translate.Translator.Get("Failed to rename file:"), from), true, showErr);
                        return false;
                    }

                    return true;
                }
            }
            catch (Exception ex)
            {
                UI.Say(ex, showErr);
            }

            return false;
        }

        /// <summary>
        /// Directory-relative form of RenameReplace. It applies the same guard on deleting the
        /// target, so a name change that the comparison ignores never deletes the source.
        /// </summary>
        public static bool RenameReplace(string dir, string fromName, string toName, Err showErr = Err.Dialog)
        {
            try
            {
                string dirDS = Str.AddDS(dir);
                string from = dirDS+fromName;

                if (File.Exists(from))
                {
                    if (fromName!=toName)
                    {
                        string to = dirDS+toName;

                        if (Str.NotEqual(fromName, toName, true) && File.Exists(to))
                            File.Delete(to);

                        if (!PELRIMEX.API.IO.MoveFile(from, to))
                        {
                            UI.Say(Str.JoinNL(Translate.Translator.Get("Failed to rename file:"), from), true, showErr);
                            return false;
                        }
                    }

                    return true;
                }
            }
            catch (Exception ex)
            {
                UI.Say(ex, showErr);
            }

            return false;
        }

        // COPY

        public static bool Copy(string from, string to, Err showErr = Err.Dialog)
        {
            // Copies only when the source exists and the target does not. An existing target
            // returns false with no message, and the target folder is created through
            // IO.Folders.Create.
            try
            {
                if (File.Exists(from))
                {
                    string toDir = IO.Paths.GetDir(to);

                    // At least one of folder or name must differ, so a file is never copied onto
                    // itself.
                    if (Str.NotEqual(IO.Paths.GetDir(from), toDir, true) || Str.NotEqual(IO.Paths.GetName(from), IO.Paths.GetName(to), true))
                    {
                        if (!File.Exists(to) && IO.Folders.Create(toDir, showErr))
                        {
                            File.Copy(from, to);
                            return true;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                UI.Say(ex, showErr);
            }

            return false;
        }

        /// <summary>
        /// Same checks as Copy, except an existing target is overwritten, because File.Copy
        /// receives true for overwrite.
        /// </summary>
        public static bool CopyReplace(string from, string to, Err showErr = Err.Dialog)
        {
            try
            {
                if (File.Exists(from))
                {
                    string toDir = IO.Paths.GetDir(to);

                    if (Str.NotEqual(IO.Paths.GetDir(from), toDir, true) || Str.NotEqual(IO.Paths.GetName(from), IO.Paths.GetName(to), true))
                    {
                        if (IO.Folders.Create(toDir, showErr))
                        {
                            File.Copy(from, to, true);
                            return true;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                UI.Say(ex, showErr);
            }

            return false;
        }

        // ATTRIBUTES

        public static bool IsReadOnly(string file) => (File.GetAttributes(file) & FileAttributes.ReadOnly)==FileAttributes.ReadOnly;

        /// <summary>
        /// These attribute tests, like the attribute setters below, have no try block.
        /// File.GetAttributes exceptions, such as FileNotFoundException for a missing path, reach
        /// the caller.
        /// </summary>
        public static bool IsHidden(string file) => (File.GetAttributes(file) & FileAttributes.Hidden)==FileAttributes.Hidden;

        public static bool IsSystem(string file) => (File.GetAttributes(file) & FileAttributes.System)==FileAttributes.System;

        /// <summary>
        /// Writes only when the ReadOnly bit is set and keeps every other bit. For example,
        /// ReadOnly|Archive becomes Archive.
        /// </summary>
        public static void RemoveReadOnly(string file)
        {
            var fileAttributes = File.GetAttributes(file);

            if ((fileAttributes & FileAttributes.ReadOnly)==FileAttributes.ReadOnly)
            {
                File.SetAttributes(file, IO.Files.RemoveAttr(fileAttributes, FileAttributes.ReadOnly));
            }
        }

        /// <summary>
        /// ORs the bit in, so Hidden stays Hidden|ReadOnly.
        /// </summary>
        public static void SetReadOnly(string file)
        {
            var fileAttributes = File.GetAttributes(file);

            File.SetAttributes(file, fileAttributes | FileAttributes.ReadOnly);
        }

        /// <summary>
        /// Clears the given bits and keeps the rest. For example, Hidden|ReadOnly with ReadOnly
        /// removed gives Hidden.
        /// </summary>
        private static FileAttributes RemoveAttr(FileAttributes attributes, FileAttributes attributesToRemove) => attributes&~attributesToRemove;

        /// <summary>
        /// Same bit clearing as the private helper, applied to the file on disk. Several attributes
        /// can be cleared at once by OR-ing them into attributesToRemove.
        /// </summary>
        public static void RemoveAttr(string file, FileAttributes attributesToRemove)
        {
            var fileAttributes = File.GetAttributes(file);

            File.SetAttributes(file, fileAttributes&~attributesToRemove);
        }

        /// <summary>
        /// Replaces the whole attribute set with Normal, so ReadOnly, Hidden and System are all
        /// cleared in one call.
        /// </summary>
        public static void CleanAttr(string file) => File.SetAttributes(file, FileAttributes.Normal);

        // CHECK IF FILE IS LOCKED

        /// <summary>
        /// Checks if a file is locked
        /// </summary>
        public static bool IsFileLocked(string file, Err showErr = Err.Dialog)
        {
            // Probes by opening the file for read-write with FileShare.None. Any IOException
            // counts as locked. FileNotFoundException and DirectoryNotFoundException derive from
            // IOException, so a missing path also yields true. Other exceptions, such as
            // UnauthorizedAccessException, go to UI.Say and yield false.
            FileStream stream = null;

            try
            {
                stream = new FileInfo(file).Open(FileMode.Open, FileAccess.ReadWrite, FileShare.None);
            }
            catch (IOException)
            {
                return true;
            }
            catch (Exception ex)
            {
                UI.Say(ex, showErr);
            }
            finally
            {
                // Closing in finally keeps the probe from holding the file after it returns.
                stream?.Close();
            }

            return false;
        }

        // DATE

        public static bool GetDateCreated(string file, out DateTime dateCreated, Err showErr = Err.Dialog)
        {
            // On failure, the out value is DateTime.MaxValue and the result is false. Code that
            // compares dates without checking the result sees a failed read as the latest possible
            // time. The Utc and modified variants below follow the same pattern.
            try
            {
                dateCreated = new FileInfo(file).CreationTime;
                return true;
            }
            catch (Exception ex)
            {
                UI.Say(ex, showErr);
            }

            dateCreated = DateTime.MaxValue;
            return false;
        }

        public static bool GetDateCreatedUtc(string file, out DateTime dateCreatedUtc, Err showErr = Err.Dialog)
        {
            try
            {
                dateCreatedUtc = new FileInfo(file).CreationTimeUtc;
                return true;
            }
            catch (Exception ex)
            {
                UI.Say(ex, showErr);
            }

            dateCreatedUtc = DateTime.MaxValue;
            return false;
        }

        public static bool GetDateModified(string file, out DateTime dateModified, Err showErr = Err.Dialog)
        {
            try
            {
                dateModified = new FileInfo(file).LastWriteTime;
                return true;
            }
            catch (Exception ex)
            {
                UI.Say(ex, showErr);
            }

            dateModified = DateTime.MaxValue;
            return false;
        }

        public static bool GetDateModifiedUtc(string file, out DateTime dateModifiedUtc, Err showErr = Err.Dialog)
        {
            try
            {
                dateModifiedUtc = new FileInfo(file).LastWriteTimeUtc;
                return true;
            }
            catch (Exception ex)
            {
                UI.Say(ex, showErr);
            }

            dateModifiedUtc = DateTime.MaxValue;
            return false;
        }

        public static bool SetDateCreated(string file, DateTime dateCreated, Err showErr = Err.Dialog)
        {
            try
            {
                // Assigning the FileInfo property writes the timestamp to disk immediately.
                new FileInfo(file).CreationTime = dateCreated;
                return true;
            }
            catch (Exception ex)
            {
                UI.Say(ex, showErr);
            }

            return false;
        }

        public static bool SetDateModified(string file, DateTime dateModified, Err showErr = Err.Dialog)
        {
            try
            {
                new FileInfo(file).LastWriteTime = dateModified;
                return true;
            }
            catch (Exception ex)
            {
                UI.Say(ex, showErr);
            }

            return false;
        }

        /// <summary>
        /// Sets creation and last-write time to the same value in two separate writes. An exception
        /// on the second write leaves the first one applied.
        /// </summary>
        public static bool SetDate(string file, DateTime date, Err showErr = Err.Dialog)
        {
            try
            {
                var info = new FileInfo(file);

                info.CreationTime = date;
                info.LastWriteTime = date;
                return true;
            }
            catch (Exception ex)
            {
                UI.Say(ex, showErr);
            }

            return false;
        }

        /// <summary>
        /// Returns a free path through the ref argument, numbering collisions. For example, with
        /// dir/report.txt present, it tries report (02).txt, then report (03).txt, and so on.
        /// Numbers are formatted "00", so after 99 comes 100. The caller's string changes only when
        /// the result is true.
        /// </summary>
        public static bool GetAvailablePath(ref string firstFilePathToTry, bool appendTime = false, Err showErr = Err.Dialog)
        {
            string CandidatePath = firstFilePathToTry
               , dir = IO.Paths.GetDir(CandidatePath)
               , name = IO.Paths.GetNameWithoutExt(CandidatePath)
               , Extension = IO.Paths.GetExtWithDot(CandidatePath);

            // With appendTime, even the first candidate carries a timestamp, for example report
            // (T).txt, where T is Time.ToStr(DateTime.Now, true).
            if (appendTime)
                CandidatePath = Str.Join(dir, Str.DS, name, " (", Time.ToStr(DateTime.Now, true), ")", Extension);

            // The folder is created before any existence check. This is the only false return,
            // because the loop below always ends on an unused path.
            if (!IO.Folders.Create(dir, showErr)) return false;

            if (File.Exists(CandidatePath))
            {
                // Numbering starts at 2, which leaves the unnumbered name as the implicit first
                // copy.
                int count = 2;

                // count is post-incremented, so each call uses the next number. With appendTime,
                // the timestamp is read again on each call and the number nests inside it, giving
                // report (T (02)).txt.
                void CreateNextPath()
                {
                    if (appendTime)
                        CandidatePath = dir+Str.DS+name+" ("+Time.ToStr(DateTime.Now, true)+" ("+(count++).ToString("00")+"))"+Extension;
                    else
                        CandidatePath = dir+Str.DS+name+" ("+(count++).ToString("00")+")"+Extension;
                }

                CreateNextPath();

                while (File.Exists(CandidatePath))
                {
                    CreateNextPath();
                }
            }

            firstFilePathToTry = CandidatePath;
            return true;
        }

        // ENCRYPT

        public static bool Encrypt(string file, string key = null, Err showErr = Err.Dialog)
        {
            // Reads the whole file into memory, passes it through IO.Data.Encrypt with the key
            // from IO.Data.GetKey(key), and writes the result back over the same path. A missing
            // file returns false with no message. A throw from IO.Data occurs before
            // WriteAllBytes, so the file is left as it was.
            try
            {
                if (File.Exists(file))
                {
                    byte[] content = IO.Data.Encrypt(File.ReadAllBytes(file), IO.Data.GetKey(key));

                    File.WriteAllBytes(file, content);
                    return true;
                }
            }
            catch (Exception ex)
            {
                UI.Say(ex, showErr);
            }

            return false;
        }

        /// <summary>
        /// Same read, transform and rewrite sequence, but the bytes pass through
        /// IO.Data.EncryptText.
        /// </summary>
        public static bool EncryptText(string file, string key = null, Err showErr = Err.Dialog)
        {
            try
            {
                if (File.Exists(file))
                {
                    byte[] content = IO.Data.EncryptText(File.ReadAllBytes(file), IO.Data.GetKey(key));

                    File.WriteAllBytes(file, content);
                    return true;
                }
            }
            catch (Exception ex)
            {
                UI.Say(ex, showErr);
            }

            return false;
        }

        // DECRYPT

        public static bool Decrypt(string file, string key = null, Err showErr = Err.Dialog)
        {
            // Mirrors Encrypt with IO.Data.Decrypt. WriteAllBytes truncates the file before
            // writing, so the result fully replaces the old content.
            try
            {
                if (File.Exists(file))
                {
                    byte[] content = IO.Data.Decrypt(File.ReadAllBytes(file), IO.Data.GetKey(key));

                    File.WriteAllBytes(file, content);
                    return true;
                }
            }
            catch (Exception ex)
            {
                UI.Say(ex, showErr);
            }

            return false;
        }

        /// <summary>
        /// Mirrors EncryptText with IO.Data.DecryptText, using the same in-place rewrite.
        /// </summary>
        public static bool DecryptText(string file, string key = null, Err showErr = Err.Dialog)
        {
            try
            {
                if (File.Exists(file))
                {
                    byte[] content = IO.Data.DecryptText(File.ReadAllBytes(file), IO.Data.GetKey(key));

                    File.WriteAllBytes(file, content);
                    return true;
                }
            }
            catch (Exception ex)
            {
                UI.Say(ex, showErr);
            }

            return false;
        }

        // DELETE

        public static bool Delete(string file, Err showErr = Err.Dialog)
        {
            // An absent file counts as deleted, so the result is true when there is nothing to
            // remove.
            bool Delete()
            {
                if (File.Exists(file)) File.Delete(file);
                return true;
            }

            if (showErr==Err.Throw) return Delete();

            try
            {
                return Delete();
            }
            catch (Exception ex)
            {
                UI.Say(ex, showErr);
            }

            return false;
        }

        public static bool ForceDelete(string file, Err showErr = Err.Dialog)
        {
            // File.Delete throws UnauthorizedAccessException for a read-only file. Attributes are
            // reset to Normal and the delete is retried once. A second failure propagates to the
            // Err.Throw or UI.Say handling below.
            bool Delete()
            {
                if (File.Exists(file))
                {
                    try
                    {
                        File.Delete(file);
                    }
                    catch (UnauthorizedAccessException)
                    {
                        File.SetAttributes(file, FileAttributes.Normal);
                        File.Delete(file);
                    }
                }

                return true;
            }

            if (showErr==Err.Throw) return Delete();

            try
            {
                return Delete();
            }
            catch (Exception ex)
            {
                UI.Say(ex, showErr);
            }

            return false;
        }

        // RECYCLE

        public static bool Recycle(string file, Err showErr = Err.Dialog)
        {
            // Uses Microsoft.VisualBasic FileSystem.DeleteFile to send the file to the Recycle
            // Bin. UIOption.OnlyErrorDialogs shows only the shell's error dialogs, and
            // UICancelOption.DoNothing keeps a user cancel from throwing. An absent file still
            // counts as success.
            bool Delete()
            {
                if (File.Exists(file)) FileSystem.DeleteFile(file, UIOption.OnlyErrorDialogs, RecycleOption.SendToRecycleBin, UICancelOption.DoNothing);
                return true;
            }

            if (showErr==Err.Throw) return Delete();

            try
            {
                return Delete();
            }
            catch (Exception ex)
            {
                UI.Say(ex, showErr);
            }

            return false;
        }

        public static bool ForceRecycle(string file, Err showErr = Err.Dialog)
        {
            // Same one-retry pattern as ForceDelete: on UnauthorizedAccessException, attributes
            // are reset to Normal and the recycle is attempted again.
            bool Delete()
            {
                if (File.Exists(file))
                {
                    try
                    {
                        FileSystem.DeleteFile(file, UIOption.OnlyErrorDialogs, RecycleOption.SendToRecycleBin, UICancelOption.DoNothing);
                    }
                    catch (UnauthorizedAccessException)
                    {
                        File.SetAttributes(file, FileAttributes.Normal);
                        FileSystem.DeleteFile(file, UIOption.OnlyErrorDialogs, RecycleOption.SendToRecycleBin, UICancelOption.DoNothing);
                    }
                }

                return true;
            }

            if (showErr==Err.Throw) return Delete();

            try
            {
                return Delete();
            }
            catch (Exception ex)
            {
                UI.Say(ex, showErr);
            }

            return false;
        }

        // GET STREAM READER

        public static StreamReader OpenTextReader(string file) => new StreamReader(new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.Read), Encoding.UTF8);

        /// <summary>
        /// FileShare.Read lets other code read but blocks writers while the reader is open. The
        /// caller owns the returned reader, and disposing it closes the FileStream. A null enc
        /// becomes UTF-8. This StreamReader constructor also detects a byte-order mark, which
        /// overrides enc.
        /// </summary>
        public static StreamReader OpenTextReader(string file, Encoding enc) => new StreamReader(new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.Read), enc??Encoding.UTF8);

        /// <summary>
        /// For BinaryReader, the encoding only affects character and string reads, not ReadBytes.
        /// </summary>
        public static BinaryReader OpenBinaryReader(string file) => new BinaryReader(new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.Read), Encoding.UTF8);

        public static BinaryReader OpenBinaryReader(string file, Encoding enc) => new BinaryReader(new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.Read), enc??Encoding.UTF8);

        // GET STREAM WRITER

        public static StreamWriter OpenTextWriter(string file, bool append = false) => new StreamWriter(new FileStream(IO.Files.Get(file), append ? FileMode.Append : FileMode.Create, FileAccess.Write, FileShare.Read), Encoding.UTF8);

        /// <summary>
        /// Get creates the folder first. FileMode.Append creates a missing file and writes at its
        /// end, while FileMode.Create truncates an existing file. Encoding.UTF8 carries a
        /// byte-order mark, which StreamWriter writes when it starts at position 0, so new or
        /// truncated files begin with one.
        /// </summary>
        public static StreamWriter OpenTextWriter(string file, Encoding enc, bool append = false) => new StreamWriter(new FileStream(IO.Files.Get(file), append ? FileMode.Append : FileMode.Create, FileAccess.Write, FileShare.Read), enc??Encoding.UTF8);

        /// <summary>
        /// Same file modes and sharing as the text writers. The encoding only matters for
        /// characters and strings written through the BinaryWriter.
        /// </summary>
        public static BinaryWriter OpenBinaryWriter(string file, bool append = false) => new BinaryWriter(new FileStream(IO.Files.Get(file), append ? FileMode.Append : FileMode.Create, FileAccess.Write, FileShare.Read), Encoding.UTF8);

        public static BinaryWriter OpenBinaryWriter(string file, Encoding enc, bool append = false) => new BinaryWriter(new FileStream(IO.Files.Get(file), append ? FileMode.Append : FileMode.Create, FileAccess.Write, FileShare.Read), enc??Encoding.UTF8);

        /// <summary>
        /// Creates an empty file only when none exists, so existing content is never truncated. The
        /// using disposes the handle at once.
        /// </summary>
        public static bool Create(string file, Err showErr = Err.Dialog)
        {
            try
            {
                if (!File.Exists(IO.Files.Get(file)))
                {
                    using (File.Create(file)) { }
                }

                return true;
            }
            catch (Exception ex)
            {
                UI.Say(ex, showErr);
            }

            return false;
        }

        // WRITE

        public static bool Write(string file, Err showErr = Err.Dialog)
        {
            // File.Create truncates an existing file to zero bytes or makes a new empty one. The
            // handle is closed when the using ends.
            try
            {
                using (File.Create(IO.Files.Get(file)))
                {
                    return true;
                }
            }
            catch (Exception ex)
            {
                UI.Say(ex, showErr);
            }

            return false;
        }

        /// <summary>
        /// An empty stream opens nothing and leaves any existing file untouched, yet still returns
        /// true. ToArray copies the whole buffer regardless of ms.Position, and the length is cast
        /// to int.
        /// </summary>
        public static bool Write(string file, MemoryStream ms, Err showErr = Err.Dialog)
        {
            try
            {
                int msLength = (int)ms.Length;

                if (msLength>0)
                {
                    using (var f = new FileStream(IO.Files.Get(file), FileMode.Create))
                    {
                        f.Write(ms.ToArray(), 0, msLength);
                    }
                }

                return true;
            }
            catch (Exception ex)
            {
                UI.Say(ex, showErr);
            }

            return false;
        }

        /// <summary>
        /// Same rule as the MemoryStream overload: empty data skips the write and keeps any old
        /// file, while non-empty data replaces the file's content.
        /// </summary>
        public static bool Write(string file, byte[] data, Err showErr = Err.Dialog)
        {
            try
            {
                int dataLength = data.Length;

                if (dataLength>0)
                {
                    using (var f = new FileStream(IO.Files.Get(file), FileMode.Create))
                    {
                        f.Write(data, 0, dataLength);
                    }
                }

                return true;
            }
            catch (Exception ex)
            {
                UI.Say(ex, showErr);
            }

            return false;
        }

        public static bool WriteText(string file, string text, bool skipExistingFile = false, Err showErr = Err.Dialog) => IO.Files.WriteText(file, text, out _, skipExistingFile, showErr);

        /// <summary>
        /// exists is true only when the file exists and skipExistingFile is set. In that case
        /// nothing is written and the result is true. Otherwise the file is overwritten as UTF-8
        /// through OpenTextWriter.
        /// </summary>
        public static bool WriteText(string file, string text, out bool exists, bool skipExistingFile = false, Err showErr = Err.Dialog)
        {
            if (exists = (File.Exists(file) && skipExistingFile)) return true;

            try
            {
                using (var sw = IO.Files.OpenTextWriter(file))
                {
                    sw.Write(text);
                }

                return true;
            }
            catch (Exception ex)
            {
                UI.Say(ex, showErr);
            }

            return false;
        }

        public static bool WriteText(string file, string text, Encoding enc, bool skipExistingFile = false, Err showErr = Err.Dialog) => IO.Files.WriteText(file, text, enc, out _, skipExistingFile, showErr);

        /// <summary>
        /// Same as the overload above, with a chosen encoding. A null enc becomes UTF-8 inside
        /// OpenTextWriter.
        /// </summary>
        public static bool WriteText(string file, string text, Encoding enc, out bool exists, bool skipExistingFile = false, Err showErr = Err.Dialog)
        {
            if (exists = (File.Exists(file) && skipExistingFile)) return true;

            try
            {
                using (var sw = IO.Files.OpenTextWriter(file, enc))
                {
                    sw.Write(text);
                }

                return true;
            }
            catch (Exception ex)
            {
                UI.Say(ex, showErr);
            }

            return false;
        }

        /// <summary>
        /// Overwrites the file and writes each element followed by the writer's newline, so a
        /// non-empty array leaves the file ending in a line break.
        /// </summary>
        public static bool WriteLines(string file, string[] textLines, Err showErr = Err.Dialog)
        {
            try
            {
                using (var sw = IO.Files.OpenTextWriter(file))
                {
                    for (int i = 0, k = textLines.Length; i<k; i++)
                    {
                        sw.WriteLine(textLines[i]);
                    }

                    return true;
                }
            }
            catch (Exception ex)
            {
                UI.Say(ex, showErr);
            }

            return false;
        }

        /// <summary>
        /// Same as the overload above, with a chosen encoding. A null enc falls back to UTF-8.
        /// </summary>
        public static bool WriteLines(string file, string[] textLines, Encoding enc, Err showErr = Err.Dialog)
        {
            try
            {
                using (var sw = IO.Files.OpenTextWriter(file, enc))
                {
                    for (int i = 0, k = textLines.Length; i<k; i++)
                    {
                        sw.WriteLine(textLines[i]);
                    }

                    return true;
                }
            }
            catch (Exception ex)
            {
                UI.Say(ex, showErr);
            }

            return false;
        }

        /// <summary>
        /// Treats the file's first line as a path. With isFile, the result is whether that file
        /// exists, and path keeps the line as read. Otherwise the folder must exist, and path then
        /// passes through Str.AddDS. A missing or empty file sets path to Str.Empty. A line naming
        /// nothing that exists returns false with path still holding the raw line.
        /// </summary>
        public static bool ReadPath(string file, out string path, bool isFile = false, Err showErr = Err.Dialog)
        {
            try
            {
                if (File.Exists(file))
                {
                    using (var sr = IO.Files.OpenTextReader(file))
                    {
                        if (!sr.EndOfStream)
                        {
                            path = sr.ReadLine();
                            if (isFile) return File.Exists(path);

                            if (Directory.Exists(path))
                            {
                                Str.AddDS(ref path);
                                return true;
                            }

                            return false;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                UI.Say(ex, showErr);
            }

            path = Str.Empty;
            return false;
        }

        /// <summary>
        /// Same logic, plus exists. The File.Exists call that sets exists runs outside the try.
        /// </summary>
        public static bool ReadPath(string file, out bool exists, out string path, bool isFile = false, Err showErr = Err.Dialog)
        {
            if (exists = File.Exists(file))
            {
                try
                {
                    using (var sr = IO.Files.OpenTextReader(file))
                    {
                        if (!sr.EndOfStream)
                        {
                            path = sr.ReadLine();
                            if (isFile) return File.Exists(path);

                            if (Directory.Exists(path))
                            {
                                Str.AddDS(ref path);
                                return true;
                            }

                            return false;
                        }
                    }
                }
                catch (Exception ex)
                {
                    UI.Say(ex, showErr);
                }
            }

            path = Str.Empty;

            return false;
        }

        /// <summary>
        /// Reads the entire file, with its length cast to int. On failure it returns an empty
        /// array, which looks the same as reading an empty file.
        /// </summary>
        public static byte[] ReadBytes(string file, Err showErr = Err.Dialog)
        {
            try
            {
                using (var br = IO.Files.OpenBinaryReader(file))
                {
                    return br.ReadBytes((int)br.BaseStream.Length);
                }
            }
            catch (Exception ex)
            {
                UI.Say(ex, showErr);
            }

            return new byte[0];
        }

        /// <summary>
        /// Seeks to byte offset start and reads up to count bytes. BinaryReader.ReadBytes returns
        /// fewer bytes near the end, and none when start is past the end.
        /// </summary>
        public static byte[] ReadBytes(string file, int start, int count, Err showErr = Err.Dialog)
        {
            try
            {
                using (var br = IO.Files.OpenBinaryReader(file))
                {
                    br.BaseStream.Position = start;

                    return br.ReadBytes(count);
                }
            }
            catch (Exception ex)
            {
                UI.Say(ex, showErr);
            }

            return new byte[0];
        }

        /// <summary>
        /// These convenience overloads forward to the core ReadText with streamPosition 0. The null
        /// encoding they pass becomes UTF-8 in OpenTextReader.
        /// </summary>
        public static bool ReadText(string file, out string text, Err showErr = Err.Dialog) => IO.Files.ReadText(file, out _, out text, null, 0, showErr);

        public static bool ReadText(string file, out string text, Encoding enc, Err showErr = Err.Dialog) => IO.Files.ReadText(file, out _, out text, enc, 0, showErr);

        public static bool ReadText(string file, out bool exists, out string text, Err showErr = Err.Dialog) => IO.Files.ReadText(file, out exists, out text, null, 0, showErr);

        public static bool ReadText(string file, out bool exists, out string text, Encoding enc, Err showErr = Err.Dialog) => IO.Files.ReadText(file, out exists, out text, enc, 0, showErr);

        /// <summary>
        /// exists reports File.Exists. streamPosition is a byte offset on the underlying stream,
        /// set before the reader has decoded anything. On a missing file or an error, text becomes
        /// Str.Empty and the result is false.
        /// </summary>
        public static bool ReadText(string file, out bool exists, out string text, Encoding enc, int streamPosition = 0, Err showErr = Err.Dialog)
        {
            if (exists = File.Exists(file))
            {
                try
                {
                    using (var sr = IO.Files.OpenTextReader(file, enc))
                    {
                        if (streamPosition>0) sr.BaseStream.Position = streamPosition;
                        text = sr.ReadToEnd();
                    }

                    return true;
                }
                catch (Exception ex)
                {
                    UI.Say(ex, showErr);
                }
            }

            text = Str.Empty;

            return false;
        }

        public static bool ReadLine(string file, out string textLine, Err showErr = Err.Dialog) => IO.Files.ReadLine(file, out _, out textLine, null, showErr);

        public static bool ReadLine(string file, out string textLine, Encoding enc, Err showErr = Err.Dialog) => IO.Files.ReadLine(file, out _, out textLine, enc, showErr);

        public static bool ReadLine(string file, out bool exists, out string textLine, Err showErr = Err.Dialog) => IO.Files.ReadLine(file, out exists, out textLine, null, showErr);

        /// <summary>
        /// Returns only the first line. An empty file gives false with exists true, which tells it
        /// apart from a missing file, where exists is false.
        /// </summary>
        public static bool ReadLine(string file, out bool exists, out string textLine, Encoding enc, Err showErr = Err.Dialog)
        {
            if (exists = File.Exists(file))
            {
                try
                {
                    using (var sr = IO.Files.OpenTextReader(file, enc))
                    {
                        if (!sr.EndOfStream)
                        {
                            textLine = sr.ReadLine();
                            return true;
                        }
                    }
                }
                catch (Exception ex)
                {
                    UI.Say(ex, showErr);
                }
            }

            textLine = Str.Empty;

            return false;
        }

        /// <summary>
        /// These forwarders fix max and streamPosition at 0, which means no line limit and reading
        /// from the start.
        /// </summary>
        public static bool ReadLines(string file, out List<string> textLines, out int count, bool removeEmptyLines = true, Err showErr = Err.Dialog) => IO.Files.ReadLines(file, out _, out textLines, out count, null, removeEmptyLines, 0, 0, showErr);

        public static bool ReadLines(string file, out List<string> textLines, out int count, Encoding enc, bool removeEmptyLines = true, Err showErr = Err.Dialog) => IO.Files.ReadLines(file, out _, out textLines, out count, enc, removeEmptyLines, 0, 0, showErr);

        public static bool ReadLines(string file, out bool exists, out List<string> textLines, out int count, bool removeEmptyLines = true, Err showErr = Err.Dialog) => IO.Files.ReadLines(file, out exists, out textLines, out count, null, removeEmptyLines, 0, 0, showErr);

        public static bool ReadLines(string file, out bool exists, out List<string> textLines, out int count, Encoding enc, bool removeEmptyLines = true, Err showErr = Err.Dialog) => IO.Files.ReadLines(file, out exists, out textLines, out count, enc, removeEmptyLines, 0, 0, showErr);

        public static bool ReadLines(string file, out bool exists, out List<string> textLines, out int count, Encoding enc, bool removeEmptyLines = true, int max = 0, Err showErr = Err.Dialog) => IO.Files.ReadLines(file, out exists, out textLines, out count, enc, removeEmptyLines, max, 0, showErr);

        /// <summary>
        /// Reads lines until end or until max kept lines. For example, lines a, (empty), b, c with
        /// removeEmptyLines true and max 2 give [a, b] and count 2. A missing file returns false
        /// with an empty list and count 0.
        /// </summary>
        public static bool ReadLines(string file, out bool exists, out List<string> textLines, out int count, Encoding enc, bool removeEmptyLines = true, int max = 0, int streamPosition = 0, Err showErr = Err.Dialog)
        {
            textLines = new List<string>();
            count = 0;

            if (exists = File.Exists(file))
            {
                try
                {
                    using (var sr = IO.Files.OpenTextReader(file, enc))
                    {
                        if (streamPosition>0) sr.BaseStream.Position = streamPosition;
                        // max 0 means no limit. A negative max never equals count, so it also
                        // reads to the end.
                        if (max==0) max = int.MaxValue;

                        while (!sr.EndOfStream)
                        {
                            string textLine = sr.ReadLine();

                            // With removeEmptyLines set, lines for which Str.NotEmpty is false are
                            // skipped and not counted.
                            if (!removeEmptyLines || Str.NotEmpty(textLine))
                            {
                                textLines.Add(textLine);

                                if (++count==max) return true;
                            }
                        }

                        return true;
                    }
                }
                catch (Exception ex)
                {
                    // After an exception, textLines and count keep the lines read so far, while
                    // the result is false.
                    UI.Say(ex, showErr);
                }
            }

            return false;
        }

        public static bool ReadLines(string file, out string[] textLines, out int count, bool removeEmptyLines = true, Err showErr = Err.Dialog) => IO.Files.ReadLines(file, out _, out textLines, out count, null, removeEmptyLines, 0, 0, showErr);

        public static bool ReadLines(string file, out string[] textLines, out int count, Encoding enc, bool removeEmptyLines = true, Err showErr = Err.Dialog) => IO.Files.ReadLines(file, out _, out textLines, out count, enc, removeEmptyLines, 0, 0, showErr);

        public static bool ReadLines(string file, out bool exists, out string[] textLines, out int count, bool removeEmptyLines = true, Err showErr = Err.Dialog) => IO.Files.ReadLines(file, out exists, out textLines, out count, null, removeEmptyLines, 0, 0, showErr);

        public static bool ReadLines(string file, out bool exists, out string[] textLines, out int count, Encoding enc, bool removeEmptyLines = true, Err showErr = Err.Dialog) => IO.Files.ReadLines(file, out exists, out textLines, out count, enc, removeEmptyLines, 0, 0, showErr);

        public static bool ReadLines(string file, out bool exists, out string[] textLines, out int count, Encoding enc, bool removeEmptyLines = true, int max = 0, Err showErr = Err.Dialog) => IO.Files.ReadLines(file, out exists, out textLines, out count, enc, removeEmptyLines, max, 0, showErr);

        /// <summary>
        /// Converts the core List result into an array. On false, textLines is an empty array,
        /// although count still holds whatever the core overload tallied.
        /// </summary>
        public static bool ReadLines(string file, out bool exists, out string[] textLines, out int count, Encoding enc, bool removeEmptyLines = true, int max = 0, int streamPosition = 0, Err showErr = Err.Dialog)
        {
            textLines = new string[0];

            if (ReadLines(file, out exists, out List<string> list, out count, enc, removeEmptyLines, max, streamPosition, showErr))
            {
                textLines = list.ToArray();
                return true;
            }

            return false;
        }
    }
}
