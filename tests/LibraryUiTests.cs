using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using PELRIMEX;
using PELRIMEX.Com;
using PELRIMEX.Hash;
using PELRIMEX.Interface;
using PELRIMEX.Translate;
using Xunit;

namespace Tests
{
    [Collection("Library")]
    public class LibraryUiTests : LibraryTest
    {
        private static string HotkeysFile => Sett.File("Hotkeys.dat", ResType.PerUserOrProtected);

        [Fact]
        public void MessageBoxesGiveTheirAnswers()
        {
            bool over = false;
            Answer(fd =>
            {
                // A child control's bounds are taken on the screen, where the pointer is.
                Cursor.Position = fd.btnOK.PointToScreen(new Point(5, 5));
                over = UI.IsMouseOver(fd.btnOK);
                return fd.btnOK;
            });
            Assert.True(UI.Ask("Go on?"));
            Assert.True(over);

            // A modeless question closes from either button and runs onOK for OK only.
            int ran = 0;
            foreach (bool ok in new[] { true, false })
            {
                UI.Ask("Go on?", () => ran++);
                FormSay box = Application.OpenForms.OfType<FormSay>().Single();
                (ok ? box.btnOK : box.btnCancel).PerformClick();
                Application.DoEvents();
                Assert.Empty(Application.OpenForms.OfType<FormSay>());
            }
            Assert.Equal(1, ran);

            // A critical box's negative button gives No, the one answer Retry takes as "stop".
            Answer(fd => fd.btnCancel);
            Assert.False(UI.Retry("Could not save."));

            File.Delete(HotkeysFile);
            Hotkeys hk = new Hotkeys(Err.Throw, "Open");
            Assert.True(hk.Register("Open", out _, Keys.F6, true, false, false));
            // Escape ends the hotkey box and keeps the hotkey, in Hotkeys.dat too.
            Answer(fd =>
            {
                Assert.True(XDo("search --onlyvisible --name \"^Hotkey setup$\" windowfocus --sync key Escape"));
                return null;
            });
            Assert.True(UI.SetHotkey("Open", "Open files", hk));
            Hotkeys kept = new Hotkeys(Err.Throw, "Open");
            Assert.True(kept.GotKeys("Open"));
            kept.Dispose();
            // In the hotkey box Cancel is the "Disable" button: it clears the hotkey and saves that.
            Answer(fd => fd.btnCancel);
            Assert.False(UI.SetHotkey("Open", "Open files", hk));
            Assert.False(hk.GotKeys("Open"));
            hk.Dispose();
            Hotkeys back = new Hotkeys(Err.Throw, "Open");
            Assert.False(back.GotKeys("Open"));
            back.Dispose();
        }

        [Fact]
        public void HotkeysAreSavedAndReadBack()
        {
            File.Delete(HotkeysFile);
            string[] names = { "A", "B", "C", "D" };
            Hotkeys hk = new Hotkeys(Err.Throw, names);
            Assert.True(hk.Register("A", out _, Keys.F1, true, false, false));
            Assert.True(hk.Register("B", out _, Keys.F2, false, true, true));
            // C stays unset; D is the third saved one, so its modifier bits fall in the second byte.
            Assert.True(hk.Register("D", out _, Keys.F4, true, false, false, true));
            string[] saved = names.Select(hk.Status).ToArray();
            hk.Dispose();

            Hotkeys back = new Hotkeys(Err.Throw, names);
            Assert.Equal(3, back.CountSet());
            Assert.Equal(saved, names.Select(back.Status).ToArray());
            Assert.True(back.Registered("D"));
            back.Dispose();

            // Records of names this instance lacks are skipped whole, so D is still read right.
            Hotkeys part = new Hotkeys(Err.Throw, "D");
            Assert.Equal(saved[3], part.Status("D"));
            part.Dispose();
        }

        [Fact]
        public void ThemesAreSavedAndLoaded()
        {
            const string theme = "Test";
            SetButtonColors(Color.Red, Color.Green, Color.Blue);
            Assert.True(UI.SaveTheme(theme, true));

            Assert.True(UI.LoadTheme(Str.Empty));
            Assert.Equal(SystemColors.Control.ToArgb(), BtnColors.Back.ToArgb());

            // Saving over an existing theme asks first; Cancel keeps the file as it was.
            SetButtonColors(Color.White, Color.White, Color.White);
            Answer(fd => fd.btnCancel);
            Assert.False(UI.SaveTheme(theme));

            Assert.True(UI.LoadTheme(theme, Err.Silent));
            Assert.Equal(new[] { Color.Red.ToArgb(), Color.Green.ToArgb(), Color.Blue.ToArgb() },
                new[] { BtnColors.Back.ToArgb(), BtnColors.Fore.ToArgb(), BtnColors.Border.ToArgb() });
            // A box opened after the theme is loaded takes its colours.
            Color shown = Color.Empty;
            Answer(fd =>
            {
                shown = fd.btnOK.BackColor;
                return fd.btnOK;
            });
            UI.Say("Themed");
            Assert.Equal(Color.Red.ToArgb(), shown.ToArgb());

            // A theme whose file is gone falls back to the default theme and saves that choice.
            Sett.Theme = theme;
            Assert.False(UI.LoadTheme(theme + "Gone", Err.Silent));
            Assert.Equal(Str.Empty, Sett.Theme);
            Assert.Equal(SystemColors.Control.ToArgb(), BtnColors.Back.ToArgb());
            Assert.True(File.Exists(Sett.File(Sett.AppID + ".dat", ResType.UserRes)));
        }

        private static void SetButtonColors(params Color[] colors)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                BinaryWriter bw = new BinaryWriter(ms);
                foreach (Color c in colors)
                    bw.Write(c.ToArgb());
                ms.Position = 0;
                BtnColors.Read(new BinaryReader(ms));
            }
        }

        [Fact]
        public void TranslatorReadsLanguageFiles()
        {
            // Texts over 255 bytes carry their length in a UInt16.
            string longText = new string('x', 300), longTranslation = new string('y', 256);
            uint welt = Crc32C.Get(Encoding.UTF8.GetBytes("Welt"));
            uint tschuss = Crc32C.Get(Encoding.UTF8.GetBytes("Tschüss"));
            // en.dat keeps Int16 IDs and the .lang file Int32 ones; each file may choose its own.
            WriteLangFile(Dir + "en.dat", false, (1, "Hello", 0), (-2, "World", 0xDEADBEEF), (-3, "Bye", 0x12345678), (4, longText, 0));
            WriteLangFile(Dir + "de.lang", true, (1, "Hallo", 0), (-2, "Welt", welt), (-3, "Tschüss", tschuss ^ 1), (4, longTranslation, 0));

            Assert.True(Translator.Init(Dir, "de", Err.Silent));
            Assert.Equal("Hallo", Translator.Get("Hello"));
            Assert.Equal("Welt", Translator.Get("World"));
            Assert.Equal("Welt", Translator.Get("?", 2));
            // A translation whose check value is wrong is dropped, leaving the source text.
            Assert.Equal("Bye", Translator.Get("Bye"));
            Assert.Equal(longTranslation, Translator.Get(longText));

            Assert.False(Translator.Init(Dir, "fr", Err.Silent));
            Assert.Equal("Hello", Translator.Get("Hello"));
            Assert.True(Translator.Init(Dir, Str.Empty, Err.Silent));
        }

        /// <summary>The layout Translator.Init reads, one text per group.</summary>
        private static void WriteLangFile(string file, bool int32IDs, params (int ID, string Text, uint Crc)[] texts)
        {
            using (BinaryWriter bw = new BinaryWriter(File.Create(file)))
            {
                void Number(int n)
                {
                    if (int32IDs)
                        bw.Write(n);
                    else
                        bw.Write((short)n);
                }

                bw.Write(Encoding.UTF8.CodePage);
                foreach (string header in new[] { "Title", "About", "(c)" })
                {
                    bw.Write((byte)(header.Length - 1));
                    bw.Write(Encoding.ASCII.GetBytes(header));
                }
                bw.Write(int32IDs);
                Number(texts.Length);
                foreach ((int id, string text, uint crc) in texts)
                {
                    Number(1);
                    bw.Write((byte)0);
                    bw.Write((byte)'f');
                    bw.Write((byte)1);
                    Number(id);
                    byte[] bytes = Encoding.UTF8.GetBytes(text);
                    if (bytes.Length > 255)
                    {
                        bw.Write((byte)0);
                        bw.Write((ushort)(bytes.Length - 1));
                    }
                    else
                        bw.Write((byte)bytes.Length);
                    bw.Write(bytes);
                    if (id < 0)
                        bw.Write(crc);
                }
            }
        }

        [Fact]
        public void HashesMatchKnownValues()
        {
            Assert.Equal(0xE3069283u, Crc32C.Get(Encoding.ASCII.GetBytes("123456789")));
            // 32 bytes take the 16-byte block path.
            Assert.Equal(0x8A9136AAu, Crc32C.Get(new byte[32]));

            byte[] a = Encoding.ASCII.GetBytes("a");
            Assert.Equal(0x050C5D7Eu, FNV.Fnv1Hash32(a));
            Assert.Equal(0xE40C292Cu, FNV.Fnv1aHash32(a));
            Assert.Equal(0xAF63BD4C8601B7BEul, FNV.Fnv1Hash64(a));
            Assert.Equal(0xAF63DC4C8601EC8Cul, FNV.Fnv1aHash64(a));
        }
    }
}
