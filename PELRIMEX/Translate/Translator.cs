using System.Windows.Forms;
using System.Collections.Generic;
using System.Text;
using System.IO;
using PELRIMEX.Interface;

namespace PELRIMEX.Translate
{
    /// <summary>Application language translating [Translator]</summary>
    public static class Translator
    {
        #pragma warning disable 1591

        /// <summary>
        /// Paths are built by plain concatenation, so the path passed to Init must already end with
        /// a directory separator.
        /// </summary>
        private static string SourceFile;
        private static string TranslationFile;
        private static List<Text> Texts;
        private static bool Translate;
        private static int TextsCount;

        /// <summary>Initiate language text source file translating process</summary>
        /// <param name="path">Path to language source file</param>
        /// <param name="langFileNameNoExt">Language file name without extension [for translation]</param>
        /// <param name="showErr">How to show system generated errors in language loading process</param>
        /// <returns>True if source file exists</returns>
        public static bool Init(string path, string langFileNameNoExt, Err showErr = Err.Show)
        {
            // Reset first so that an early return leaves every lookup and Set method passing texts
            // through unchanged.
            Translate = false;

            // An empty language name means English, and true is returned even though Translate
            // stays false and nothing is loaded.
            if (Str.IsEmpty(langFileNameNoExt)) // when app is running with english [no translate file needed]
                return true;

            SourceFile = path + "en.dat"; // store full en.dat file path
            TranslationFile = path + langFileNameNoExt + ".lang"; // store full cur.lang file path

            // Both files must exist; if either is missing, Texts keeps any earlier list and Init
            // returns false.
            if (File.Exists(SourceFile) && File.Exists(TranslationFile))
            {
                // The source list is rebuilt on every call, so translations from an earlier
                // language are dropped.
                Texts = new List<Text>();
                TextsCount = 0;

                using (var str = IO.Try.BR(SourceFile, out int tryCode, 0, showErr))
                {
                    // An empty source file aborts with false before the translation file is
                    // opened, leaving Translate false.
                    if (IO.Try.FileIsEmpty(tryCode))
                        return false;

                    if (tryCode == 0) // no errors with stream
                    {
                        long max = str.BaseStream.Length;
                        // The first four bytes name a code page, and every later text in this file
                        // is decoded with that code page.
                        Encoding enc = Encoding.GetEncoding(str.ReadInt32()); // encoding code page
                        // Header strings are length-prefixed with the stored byte plus one, so a
                        // stored 0 still skips one byte and 255 skips 256.
                        str.ReadBytes(str.ReadByte() + 1); // title
                        str.ReadBytes(str.ReadByte() + 1); // description
                        str.ReadBytes(str.ReadByte() + 1); // copyright
                        // This flag sets the width of every ID and count that follows, so the
                        // reader must branch on it for each one.
                        bool use_int32 = str.ReadBoolean(); // if this is true, IDs are saved as Int32, if this is false, IDs are saved as Int16

                        if (use_int32) str.ReadInt32(); else str.ReadInt16(); // IDs count

                        // Groups are read until the stream end; a truncated group makes
                        // BinaryReader throw EndOfStreamException out of Init.
                        while (str.BaseStream.Position < max)
                        {
                            if (use_int32) str.ReadInt32(); else str.ReadInt16(); // text IDs count

                            str.ReadBytes(str.ReadByte() + 1); // skip filename

                            // The per-group text count is a single byte, so one group holds at
                            // most 255 texts.
                            int tr_count = str.ReadByte();
                            for (int j = 0; j < tr_count; j++)
                            {
                                var t = new Text { ID = use_int32 ? str.ReadInt32() : str.ReadInt16() }; // read text ID

                                byte len; // text length or length indicator
                                // A length byte of 0 means a UInt16 length follows, plus one; for
                                // example 0 then 299 reads 300 bytes, and 17 reads 17 bytes.
                                t.From = enc.GetString(str.ReadBytes(
                                    (len = str.ReadByte()) == 0 ? str.ReadUInt16() + 1 : len)); // read translatable text from en.dat

                                // A negative ID marks a text that carries a trailing CRC32C, so
                                // those four bytes must be consumed to stay aligned with the next
                                // record.
                                if (t.ID < 0) // if current [from] text is from subfolder(ies)
                                {
                                    t.ID *= -1; // revert to real ID
                                    str.ReadUInt32(); // skip folder path CRC32C
                                }

                                Texts.Add(t);
                            }
                        }

                        // The lookup loops use this cached count, so any later change to Texts
                        // must also update TextsCount.
                        TextsCount = Texts.Count; // cache .Count value for better performance instead of calling this property each time in [for] loops
                    }
                }

                // The translation file has the same layout as en.dat, but it may use its own code
                // page and ID width.
                using (var str = IO.Try.BR(TranslationFile, out int tryCode, 0, showErr))
                {
                    if (IO.Try.FileIsEmpty(tryCode))
                        return false;

                    // On a stream error other than an empty file, this block is skipped and
                    // Translate is still set to true with no translations filled.
                    if (tryCode == 0) // no errors with stream
                    {
                        long max = str.BaseStream.Length;
                        Encoding enc = Encoding.GetEncoding(str.ReadInt32()); // encoding code page
                        str.ReadBytes(str.ReadByte() + 1); // skip title
                        str.ReadBytes(str.ReadByte() + 1); // skip description
                        str.ReadBytes(str.ReadByte() + 1); // skip copyright
                        bool use_int32 = str.ReadBoolean(); // if this is true, IDs are saved as Int32, if this is false, IDs are saved as Int16

                        if (use_int32) str.ReadInt32(); else str.ReadInt16(); // IDs count

                        while (str.BaseStream.Position < max)
                        {
                            if (use_int32) str.ReadInt32(); else str.ReadInt16(); // text IDs count

                            str.ReadBytes(str.ReadByte() + 1); // skip filename

                            int tr_count = str.ReadByte();
                            for (int j = 0; j < tr_count; j++)
                            {
                                byte len; // text length or length indicator
                                int id = use_int32 ? str.ReadInt32() : str.ReadInt16(); // translatable text ID
                                string text = enc.GetString(str.ReadBytes(
                                    (len = str.ReadByte()) == 0 ? str.ReadUInt16() + 1 : len)); // translation text

                                if (id < 0) // if current [to] text is from subfolder(ies)
                                {
                                    // Here the CRC is computed over the decoded translation text
                                    // re-encoded in the same code page; a mismatch drops only this
                                    // entry and leaves its To unset.
                                    if (str.ReadUInt32() != Hash.Crc32C.Get(enc.GetBytes(text)))
                                        continue; // invalid folder CRC32C
                                    id *= -1; // revert to real ID
                                }

                                // A linear search matches the first source entry with this ID; if
                                // an ID repeats, only its first entry receives the translation.
                                for (int t = 0; t < TextsCount; t++)
                                    if (Texts[t].ID == id)
                                    {
                                        Texts[t].To = text; // read translation text from translation file
                                        break;
                                    }
                            }
                        }
                    }
                }

                // Reached whenever both files exist and neither is empty, even if a stream could
                // not be opened.
                Translate = true; // translation files were read
            }

            return Translate;
        }

        /// <summary>Get translation text by provided source text</summary>
        /// <param name="text">Text to translate from</param>
        /// <returns>Text for translation</returns>
        public static string Get(string text)
        {
            if (Translate) // check this internally
                for (int i = 0; i < TextsCount; i++)
                {
                    Text t = Texts[i];
                    if (t.From == text)
                    {
                        // An entry with an empty translation falls back to the source text, and
                        // the search stops at the first match on From.
                        if (t.To.Length == 0) break;
                        return t.To;
                    }
                }
            return text;
        }

        /// <summary>Get translated texts</summary>
        /// <param name="texts">Translatable texts</param>
        /// <returns>Translated texts</returns>
        public static string[] GetTexts(params string[] texts)
        {
            // When Translate is false the same array instance is returned; otherwise a new array
            // is built.
            if (Translate)
            {
                var t = new List<string>();

                for (int i = 0, c = texts.Length; i < c; i++)
                    t.Add(Get(texts[i]));

                return t.ToArray();
            }
            return texts;
        }

        /// <summary>Get combined texts by provided translatable texts</summary>
        /// <param name="text">Language text to get translation texts</param>
        /// <param name="translate">Translation value texts</param>
        /// <returns>Combined text</returns>
        public static string Get(string text, params string[] translate)
        {
            // Each listed fragment is replaced everywhere in text with its translation, in the
            // order given, so a later fragment can also match inside an earlier replacement.
            if (Translate) // check this internally
                foreach (string t in translate)
                    for (int j = 0; j < TextsCount; j++)
                        if (Texts[j].From == t)
                        {
                            if (Texts[j].To.Length == 0) break;
                            text = text.Replace(t, Texts[j].To);
                            break;
                        }
            return text;
        }

        /// <summary>Get translated text by provided translation ID</summary>
        /// <param name="text">Text to return if nothing is found</param>
        /// <param name="id">Text ID for translation</param>
        /// <returns>Text for translation</returns>
        public static string Get(string text, int id)
        {
            if (Translate) // check this internally
                for (int i = 0; i < TextsCount; i++)
                    if (Texts[i].ID == id)
                    {
                        if (Texts[i].To.Length == 0) break;
                        return Texts[i].To;
                    }
            return text;
        }

        /// <summary>Search for typical controls to extract their texts for translation</summary>
        /// <param name="controls">Controls to search into</param>
        private static void Set(Control.ControlCollection controls)
        {
            foreach (Control control in controls)
                Set(control);
        }

        /// <summary>Try to translate button text</summary>
        /// <param name="b">Source button to get to translate its text</param>
        public static void Set(Button b)
        {
            // Only the first entry whose From matches is used, even if a later duplicate has a
            // translation.
            if (Translate && !Str.IsEmpty(b.Text)) // check this internally
                for (int i = 0; i < TextsCount; i++)
                    if (Texts[i].From == b.Text)
                    {
                        if (Texts[i].To.Length == 0) break;
                        b.Text = Texts[i].To;
                        break;
                    }
        }

        /// <summary>Try to translate tool strip menu item text</summary>
        /// <param name="b">Source tool strip menu item to get to translate its text</param>
        public static void Set(ToolStripMenuItem b)
        {
            if (Translate && Str.NotEmpty(b.Text)) // check this internally
                for (int i = 0; i < TextsCount; i++)
                    if (Texts[i].From == b.Text)
                    {
                        if (Texts[i].To.Length == 0) break;
                        b.Text = Texts[i].To;
                        break;
                    }
        }

        /// <summary>Try to translate control text</summary>
        /// <param name="c">Source control to get to translate its text</param>
        public static void Set(Control c)
        {
            if (Translate) // check this internally
            {
                if (Str.NotEmpty(c.Text)) // on success
                    for (int i = 0; i < TextsCount; i++)
                    {
                        if (Texts[i].From == c.Text)
                        {
                            if (Texts[i].To.Length == 0) break;
                            c.Text = Texts[i].To;
                            break;
                        }
                    }

                // ComboBox items are translated as well as the control's own text, but only items
                // stored as strings.
                if (c is ComboBox)
                    Set(c as ComboBox);
            }
        }

        /// <summary>Try to translate all texts of the provided controls into selected or application language</summary>
        /// <param name="controls">Controls to translate all texts with</param>
        public static void Set(params Control[] controls)
        {
            if (Translate) // check this internally
                foreach (Control control in controls)
                    Set(control);
        }

        /// <summary>Try to translate combo box text</summary>
        /// <param name="c">Source combo box to get to translate its text</param>
        private static void Set(ComboBox c)
        {
            if (Translate) // check this internally
            {
                int count = c.Items.Count;
                if (count > 0)
                    for (int i = 0; i < count; i++)
                        if (c.Items[i] is string)
                            c.Items[i] = Get(c.Items[i] as string);
            }
        }

        /// <summary>Initiate all suitable controls of the selected form</summary>
        /// <param name="c">Form object</param>
        public static void Set(Form c)
        {
            if (Translate) // check this internally
            {
                // The form's caption is translated first, then each direct child, and then each
                // child's own controls.
                Set(c as Control);

                int items = c.Controls.Count;
                if (items > 0)
                    for (int i = 0; i < items; i++)
                    {
                        Set(c.Controls[i]);

                        if (c.Controls[i].HasChildren)
                            Set(c.Controls[i].Controls); // include sub controls in translation
                    }
            }
        }

        /// <summary>Initiate and translate texts to application or selected language from English</summary>
        /// <param name="c">Control to translate text for it</param>
        /// <param name="translate">Translation text values</param>
        public static void Set(Control c, params string[] translate)
        {
            if (Translate && Str.NotEmpty(c.Text))
            {
                // text to translate
                string text = c is RichTextBox ? RTBox.GetText(c as RichTextBox) : c.Text;

                foreach (string t in translate) // look for all source value combinations to extract [What, With]
                    for (int j = 0; j < TextsCount; j++)
                        if (Texts[j].From == t)
                        {
                            if (Texts[j].To.Length == 0) break;
                            text = text.Replace(t, Texts[j].To);
                            break;
                        }

                // Text is written back even if no fragment matched.
                c.Text = text; // update control text
            }
        }

        /// <summary>Initiate and translate texts to application or selected language from English</summary>
        /// <param name="c">Control to translate text for it</param>
        /// <param name="id">Text ID</param>
        public static void Set(Control c, int id)
        {
            if (Translate) // check this internally
                for (int i = 0; i < TextsCount; i++)
                    if (Texts[i].ID == id)
                    {
                        if (Texts[i].To.Length == 0) break;
                        c.Text = Texts[i].To;
                        // Returns on the first ID match; an empty translation leaves the control
                        // text unchanged.
                        return;
                    }
        }

        /// <summary>Initiate and translate texts to application or selected language from English</summary>
        /// <param name="c">Control to translate text for it</param>
        public static void Set(RichTextBox c)
        {
            if (Translate && Str.NotEmpty(c.Text)) // check this internally
            {
                string text = RTBox.GetText(c);

                for (int i = 0; i < TextsCount; i++) // look for text translation
                    if (Texts[i].From == text)
                    {
                        if (Texts[i].To.Length == 0) break;
                        c.Text = Texts[i].To;
                        break;
                    }
            }
        }

        /// <summary>Try to initiate and translate texts to application or selected language from English</summary>
        /// <param name="c">Control to translate text for it</param>
        private static void Set(ToolStripItem c)
        {
            // There is no Translate check here, so this relies on callers having checked it; an
            // empty list translates nothing.
            if (Str.NotEmpty(c.Text))
                for (int i = 0; i < TextsCount; i++)
                    if (Texts[i].From == c.Text)
                    {
                        if (Texts[i].To.Length == 0) break;
                        c.Text = Texts[i].To;
                        break;
                    }
        }

        /// <summary>Initiate and translate texts by recursive method</summary>
        /// <param name="c">Control to translate texts for it with recursive method</param>
        private static void SetRecursive(ToolStripItem c)
        {
            // Only menu items and their drop-down children are visited; other ToolStripItem kinds
            // are skipped entirely.
            if (c is ToolStripMenuItem)
            {
                Set(c);

                // menu child count
                var m = c as ToolStripMenuItem;
                int count = m.DropDownItems.Count;

                if (count > 0)
                    for (int i = 0; i < count; i++)
                        SetRecursive(m.DropDownItems[i]); // recall self for subsequently repetitions in this method
            }
        }

        /// <summary>Initiate and translate tool strip menu items</summary>
        /// <param name="recursive">Enable sub menus to be translated also</param>
        /// <param name="items">Tool strip menu items [array]</param>
        public static void Set(bool recursive, params ToolStripItem[] items)
        {
            if (Translate) // check this internally
                foreach (ToolStripItem item in items)
                    if (recursive)
                        SetRecursive(item);
                    else if (item is ToolStripMenuItem)
                        Set(item);
        }

        /// <summary>Initiate and translate main menus items</summary>
        /// <param name="recursive">Enable sub menus to be translated also</param>
        /// <param name="menus">Menus [array]</param>
        public static void Set(bool recursive, params MenuStrip[] menus)
        {
            if (Translate) // check this internally
                foreach (MenuStrip menu in menus)
                {
                    int count = menu.Items.Count;
                    if (count > 0)
                        for (int i = 0; i < count; i++)
                            if (recursive)
                                SetRecursive(menu.Items[i]);
                            else if (menu.Items[i] is ToolStripMenuItem)
                                Set(menu.Items[i]);
                }
        }

        /// <summary>Initiate and translate context menu items</summary>
        /// <param name="recursive">Enable sub menus to be translated also</param>
        /// <param name="menus">Menus [array]</param>
        public static void Set(bool recursive, params ContextMenuStrip[] menus)
        {
            if (Translate) // check this internally
                foreach (ContextMenuStrip menu in menus)
                {
                    int count = menu.Items.Count;
                    if (count > 0)
                        for (int i = 0; i < count; i++)
                            if (recursive)
                                SetRecursive(menu.Items[i]);
                            else if (menu.Items[i] is ToolStripMenuItem)
                                Set(menu.Items[i]);
                }
        }

        /// <summary>Translate text without object type to check [used for main menu items translation]</summary>
        /// <param name="c">source object</param>
        /// <param name="text">source text</param>
        private static void SetWithoutTypeCheck(ToolStripItem c, string text)
        {
            if (Translate)
                for (int i = 0; i < TextsCount; i++)
                    if (Texts[i].From == text)
                    {
                        if (Texts[i].To.Length == 0) break;
                        c.Text = Texts[i].To;
                        return;
                    }
            // The text is always assigned, falling back to the source text when there is no match,
            // no translation, or no loaded language.
            c.Text = text;
        }

        /// <summary>Translate text for single tool strip item</summary>
        /// <param name="c">source object</param>
        /// <param name="text">source text</param>
        public static void Set(ToolStripItem c, string text)
        {
            // Separators are skipped because they display no text.
            if (!(c is ToolStripSeparator))
            {
                if (Translate)
                    for (int i = 0; i < TextsCount; i++)
                        if (Texts[i].From == text)
                        {
                            if (Texts[i].To.Length == 0) break;
                            c.Text = Texts[i].To;
                            return;
                        }

                c.Text = text;
            }
        }

        /// <summary>Translate texts for tool strip subitems</summary>
        /// <param name="c">source object</param>
        /// <param name="texts">source texts</param>
        public static void Set(ToolStripItem c, params string[] texts)
        {
            if (c is ToolStripMenuItem) // sub item
            {
                // subcount
                var m = c as ToolStripMenuItem;
                int subcount = m.DropDownItems.Count;
                int txt = 0;

                // set texts to subitems
                if (subcount > 0)
                    for (int i = 0; i < subcount; i++)
                        if (m.DropDownItems[i] is ToolStripMenuItem)
                            SetWithoutTypeCheck(m.DropDownItems[i], texts[txt++]);
            }
        }

        /// <summary>Translate texts for main menu items</summary>
        /// <param name="c">menu</param>
        /// <param name="texts">source texts [array]</param>
        public static void Set(MenuStrip c, params string[] texts)
        {
            int count = texts.Length;
            if (count > 0)
                for (int i = 0; i < count; i++)
                    if (Str.NotEmpty(texts[i]))
                        SetWithoutTypeCheck(c.Items[i], texts[i]);
        }

        /// <summary>Translate texts for tool strip menu items</summary>
        /// <param name="c">menu</param>
        /// <param name="texts">source texts [array]</param>
        public static void Set(ContextMenuStrip c, params string[] texts)
        {
            int count = c.Items.Count;
            int txt = 0;

            // set texts to menu items
            if (count > 0)
                for (int i = 0; i < count; i++)
                    if (c.Items[i] is ToolStripMenuItem)
                        SetWithoutTypeCheck(c.Items[i], texts[txt++]);
        }

        #pragma warning restore
    }
}
