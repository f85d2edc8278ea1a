using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using PELRIMEX;
using PELRIMEX.Compare;
using PELRIMEX.IO;
using Xunit;

namespace Tests
{
    [Collection("Library")]
    public class LibraryFilesTests : LibraryTest
    {
        private static readonly string DS = Path.DirectorySeparatorChar.ToString();

        [Fact]
        public void FilesCopyMoveRenameDelete()
        {
            File.WriteAllText(Dir + "a.txt", "x");
            Assert.True(Files.Copy(Dir + "a.txt", Dir + "sub" + DS + "b.txt", Err.Silent));
            Assert.True(Files.Move(Dir + "sub" + DS + "b.txt", Dir + "c.txt", Err.Silent));
            Assert.True(Files.Rename(Dir + "c.txt", "d.txt", Err.Silent));
            Assert.Equal("x", File.ReadAllText(Dir + "d.txt"));
            Assert.False(File.Exists(Dir + "sub" + DS + "b.txt") || File.Exists(Dir + "c.txt"));
            Assert.True(Files.Delete(Dir + "d.txt", Err.Throw));
            Assert.False(File.Exists(Dir + "d.txt"));
        }

        [Fact]
        public void FilesOverwriteOnlyWhenAsked()
        {
            string a = Dir + "a.txt", b = Dir + "b.txt";
            File.WriteAllText(a, "a");
            File.WriteAllText(b, "b");
            Assert.False(Files.Copy(a, b, Err.Silent));
            Assert.False(Files.CopyReplace(a, a, Err.Silent));
            Assert.False(Files.Move(a, b, Err.Silent));
            Assert.False(Files.Rename(a, "b.txt", Err.Silent));
            Assert.Equal("b", File.ReadAllText(b));
            Assert.True(File.Exists(a));

            Assert.True(Files.CopyReplace(a, b, Err.Silent));
            Assert.Equal("a", File.ReadAllText(b));
            File.WriteAllText(b, "b");
            Assert.True(Files.RenameReplace(b, "a.txt", Err.Silent));
            Assert.Equal("b", File.ReadAllText(a));
            Assert.False(File.Exists(b));

            // A missing source moves nothing; a missing file counts as deleted.
            Assert.False(Files.Move(b, Dir + "c.txt", Err.Silent));
            Assert.True(Files.Delete(b, Err.Silent));
        }

        [Fact]
        public void ErrThrowReachesTheCaller()
        {
            // The target's folder would have to be made inside a file.
            string a = Dir + "a.txt", under = a + DS + "sub" + DS + "b.txt";
            File.WriteAllText(a, "a");
            Assert.False(Files.Move(a, under, Err.Silent));
            Assert.ThrowsAny<IOException>(() => Files.Move(a, under, Err.Throw));
            Assert.True(File.Exists(a));

            using (BinaryWriter bw = Data.BW())
            {
                Assert.False(Try.Write(bw, () => bw.Write(1), under, showErr: Err.Silent));
                Assert.ThrowsAny<IOException>(() => Try.Write(bw, () => bw.Write(1), under, showErr: Err.Throw));
            }
        }

        [Fact]
        public void FilesReadAndWriteTextAndLines()
        {
            string file = Dir + "t" + DS + "a.txt", lines = Dir + "lines.txt";
            Assert.True(Files.WriteText(file, "one two", false, Err.Silent));
            Assert.True(Files.WriteText(file, "skipped", true, Err.Silent));
            Assert.True(Files.ReadText(file, out string text, Err.Silent));
            Assert.Equal("one two", text);

            Assert.True(Files.WriteLines(lines, new[] { "a", "", "b", "c" }, Err.Silent));
            Assert.True(Files.ReadLines(lines, out List<string> kept, out int count, true, Err.Silent));
            Assert.Equal(new[] { "a", "b", "c" }, kept);
            Assert.Equal(3, count);
            Assert.True(Files.ReadLines(lines, out string[] all, out count, false, Err.Silent));
            Assert.Equal(new[] { "a", "", "b", "c" }, all);
            Assert.True(Files.ReadLines(lines, out bool _, out List<string> first, out count, null, true, 2, Err.Silent));
            Assert.Equal(new[] { "a", "b" }, first);

            Assert.False(Files.ReadText(Dir + "none.txt", out bool exists, out text, Err.Silent));
            Assert.False(exists);
            Assert.Equal(Str.Empty, text);
        }

        [Fact]
        public void FilesAndTextsEncryptAndDecrypt()
        {
            string file = Dir + "a.txt";
            File.WriteAllText(file, "secret");
            Assert.True(Files.Encrypt(file, "key", Err.Silent));
            Assert.NotEqual("secret", File.ReadAllText(file));
            Assert.True(Files.Decrypt(file, "key", Err.Silent));
            Assert.Equal("secret", File.ReadAllText(file));

            // No key: this user's ID is the key. The text form is Base64.
            Assert.True(Files.EncryptText(file, null, Err.Silent));
            Assert.NotEmpty(Convert.FromBase64String(File.ReadAllText(file)));
            Assert.True(Files.DecryptText(file, null, Err.Silent));
            Assert.Equal("secret", File.ReadAllText(file));

            byte[] key = Str.ToBytes(Sett.UserID);
            string hex = Str.HexFromBytes(Str.Encrypt("token", key));
            Assert.Equal("token", Str.Decrypt(Str.BytesFromHex(hex), key));
        }

        [Fact]
        public void GetAvailablePathNumbersTakenNames()
        {
            string first = Dir + "new" + DS + "a.txt", path = first;
            Assert.True(Files.GetAvailablePath(ref path, false, Err.Silent));
            Assert.Equal(first, path);
            Assert.True(Directory.Exists(Dir + "new"));
            File.WriteAllText(path, "");
            Assert.True(Files.GetAvailablePath(ref path, false, Err.Silent));
            Assert.Equal(Dir + "new" + DS + "a (02).txt", path);
            File.WriteAllText(path, "");
            path = first;
            Assert.True(Files.GetAvailablePath(ref path, false, Err.Silent));
            Assert.Equal(Dir + "new" + DS + "a (03).txt", path);
        }

        [Fact]
        public void FileDatesAreSetAndRead()
        {
            string file = Dir + "a.txt";
            File.WriteAllText(file, "");
            DateTime date = new DateTime(2001, 2, 3, 4, 5, 6, DateTimeKind.Local);
            Assert.True(Files.SetDate(file, date, Err.Silent));
            Assert.True(Files.GetDateModified(file, out DateTime modified, Err.Silent));
            Assert.Equal(date, modified);
            Assert.True(Files.SetDateModified(file, date.AddDays(1), Err.Silent));
            Assert.True(Files.GetDateModifiedUtc(file, out DateTime utc, Err.Silent));
            Assert.Equal(date.AddDays(1).ToUniversalTime(), utc);
            Assert.False(Files.SetDateModified(Dir + "none.txt", date, Err.Silent));
        }

        [Fact]
        public void DirListSavesLoadsAndBuildsPaths()
        {
            DirList.Clean();
            DirList.Names.AddRange(new[] { "C:", "temp", "folder", "D:" });
            DirList.ParentIDs.AddRange(new[] { -1, 0, 1, -1 });
            DirList.FileCounts.AddRange(new[] { 0, 2, 5, 1 });
            DirList.Save(Dir + "dirs.dat");
            DirList.Clean();
            DirList.Load(Dir + "dirs.dat");

            Assert.Equal(new[] { "C:", "temp", "folder", "D:" }, DirList.Names);
            Assert.Equal(new[] { -1, 0, 1, -1 }, DirList.ParentIDs);
            Assert.Equal(new[] { 0, 2, 5, 1 }, DirList.FileCounts);
            Assert.Equal("C:" + DS, DirList.Get(0));
            Assert.Equal("C:" + DS + "temp" + DS + "folder", DirList.Get(2));
            NFile file = new NFile("a.txt", 2);
            Assert.Equal("C:" + DS + "temp" + DS + "folder" + DS + "a.txt", DirList.GetPath(file));
            Assert.Equal(5, file.DirFileCount);
            Assert.Equal(new[] { "C:", "temp", "folder" }, DirList.GetPathChain(2));
            Assert.Equal("C:", DirList.GetRoot(2));
            Assert.Equal("D:", DirList.GetRoot(3));

            DirList.Load(Dir + "none.dat");
            Assert.Empty(DirList.Names);
        }

        [Fact]
        public void ComparersSortInTheirOrders()
        {
            Assert.Equal(new[] { "A", "b", "c" }, Sorted(new[] { "b", "c", "A" }, Comparer.StrAsc));
            Assert.Equal(new[] { "c", "b", "A" }, Sorted(new[] { "b", "c", "A" }, Comparer.StrDesc));
            string za = DS + "z" + DS + "a.txt", ab = DS + "a" + DS + "b.txt";
            Assert.Equal(new[] { za, ab }, Sorted(new[] { ab, za }, Comparer.FileNameAsc));
            Assert.Equal(new[] { ab, za }, Sorted(new[] { za, ab }, Comparer.FileNameDesc));
            Assert.Equal(new[] { ab, za }, Sorted(new[] { za, ab }, Comparer.FilePathAsc));
            // Parents come before their children, whatever the separator sorts like.
            string[] dirs = { DS + "a", DS + "a" + DS + "b", DS + "a" + DS + "b" + DS + "c", DS + "a b" };
            Assert.Equal(dirs, Sorted(dirs.Reverse(), Comparer.DirPathAsc));

            // Oldest first; c and d share a time, so the path decides (reversed when descending).
            string[] files = { Dir + "b", Dir + "c", Dir + "d", Dir + "a" };
            int[] hours = { 0, 1, 1, 2 };
            for (int i = 0; i < files.Length; i++)
            {
                File.WriteAllText(files[i], "");
                Files.SetDateModified(files[i], new DateTime(2020, 1, 1, 12, 0, 0).AddHours(hours[i]), Err.Throw);
            }
            Assert.Equal(files, Sorted(files.Reverse(), Comparer.FileDateModifiedAsc));
            Assert.Equal(files.Reverse(), Sorted(files, Comparer.FileDateModifiedDesc));
            Assert.Equal(files, Sorted(files.Reverse(), Comparer.FileDateModifiedUtcAsc));
            Assert.Equal(files.Reverse(), Sorted(files, Comparer.FileDateModifiedUtcDesc));

            FileInfo[] infos = { new FileInfo(Dir + "z" + DS + "a.txt"), new FileInfo(Dir + "b.txt") };
            Assert.Equal(new[] { "a.txt", "b.txt" }, Sorted(infos, Comparer.FileInfoNameAsc).Select(f => f.Name));
            Assert.Equal(new[] { "b.txt", "a.txt" }, Sorted(infos, Comparer.FileInfoNameDesc).Select(f => f.Name));
            Assert.Equal(new[] { "b.txt", "a.txt" }, Sorted(infos, Comparer.FileInfoPathAsc).Select(f => f.Name));

            // An empty cell sorts first instead of stopping the sort.
            using (var grid = new System.Windows.Forms.DataGridView { AllowUserToAddRows = false })
            {
                grid.Columns.Add("c", "c");
                grid.Rows.Add("b");
                grid.Rows.Add((object)null);
                grid.Rows.Add("a");
                grid.Sort(Comparer.GridRowStrAsc(0));
                Assert.Equal(new object[] { null, "a", "b" }, grid.Rows.Cast<System.Windows.Forms.DataGridViewRow>().Select(r => r.Cells[0].Value));
            }
        }

        private static List<T> Sorted<T>(IEnumerable<T> items, IComparer<T> comparer)
        {
            List<T> list = items.ToList();
            list.Sort(comparer);
            return list;
        }

        [Fact]
        public void TryReportsMissingEmptyAndRead()
        {
            string file = Dir + "a.dat";
            Assert.Null(Try.BR(file, out int code, showErr: Err.Silent));
            Assert.True(Try.FileMissing(code));
            File.WriteAllBytes(file, new byte[0]);
            Assert.Null(Try.BR(file, out code, showErr: Err.Silent));
            Assert.True(Try.FileIsEmpty(code));

            using (BinaryWriter bw = Data.BW())
                Assert.True(Try.Write(bw, () => bw.Write("abc"), file, showErr: Err.Throw));
            using (BinaryReader br = Try.BR(file, out code, showErr: Err.Silent))
            {
                Assert.Equal(0, code);
                Assert.Equal("abc", br.ReadString());
            }
        }

        [Fact]
        public void OptionFilesAreWrittenOnlyWhenNeitherNameIsThere()
        {
            string id = Guid.NewGuid().ToString("N");
            string off = Sett.File("_" + id + ".txt", ResType.UserRes), on = Sett.File(id + ".txt", ResType.UserRes);
            Try.WriteSettTextCon("9", "_" + id + ".txt", SkipPathType.Settings);
            Try.WriteSettTextCon("5", "_" + id + ".txt", SkipPathType.Settings);
            Assert.Equal("9", Try.ReadText(off));

            // Turned on (renamed without the "_"), the option file is not made again.
            File.Move(off, on);
            Try.WriteSettTextCon("9", "_" + id + ".txt", SkipPathType.Settings);
            Assert.False(File.Exists(off));
            File.Delete(on);
        }
    }
}
