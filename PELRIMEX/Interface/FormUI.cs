using PELRIMEX.IO;
using PELRIMEX.Translate;
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace PELRIMEX.Interface
{
    /// <summary>
    /// Settings: font, language and theme, applied through UI.Update on OK; the current colours
    /// can be saved as a named theme.
    /// </summary>
    internal sealed class FormUI : LibraryForm
    {
        private readonly Label labFont = new Label { AutoSize = true, Anchor = AnchorStyles.Left };
        private readonly ComboBox cmbLang = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Dock = DockStyle.Fill };
        private readonly ComboBox cmbTheme = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Dock = DockStyle.Fill };
        private readonly TextBox txtTheme = new TextBox { Dock = DockStyle.Fill };
        private Font ChosenFont = Sett.Font;

        public FormUI()
        {
            Text = "Settings";
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;
            int u = Font.Height;
            Padding = new Padding(u);

            Button btnFont = new Button { Text = "Font...", AutoSize = true };
            Button btnSave = new Button { Text = "Save", AutoSize = true };
            Padding buttonMargin = new Padding(3, u, 3, 3);
            Button btnOK = new Button { Text = "OK", DialogResult = DialogResult.OK, MinimumSize = new Size(u * 6, 0), AutoSize = true, Anchor = AnchorStyles.Right, Margin = buttonMargin };
            Button btnCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, MinimumSize = new Size(u * 6, 0), AutoSize = true, Margin = buttonMargin };
            txtTheme.Text = Sett.Theme;
            txtTheme.MinimumSize = new Size(u * 14, 0);
            ShowFont();

            btnFont.Click += (sender, e) =>
            {
                using (FontDialog fd = new FontDialog { Font = ChosenFont })
                {
                    if (fd.ShowDialog(this) == DialogResult.OK)
                    {
                        ChosenFont = fd.Font;
                        ShowFont();
                    }
                }
            };
            btnSave.Click += (sender, e) =>
            {
                if (UI.SaveTheme(txtTheme.Text))
                    Fill(cmbTheme, Translator.Get("Default"), Sett.ThemesPath, ".dat", txtTheme.Text);
            };
            btnOK.Click += (sender, e) => { UI.Update(ChosenFont, Value(cmbLang), Value(cmbTheme)); };

            TableLayoutPanel table = new TableLayoutPanel { AutoSize = true, ColumnCount = 3, Dock = DockStyle.Fill };
            AddRow(table, "Font:", labFont, btnFont);
            AddRow(table, "Language:", cmbLang, null);
            AddRow(table, "Theme:", cmbTheme, null);
            AddRow(table, "Theme name:", txtTheme, btnSave);

            // In the table itself, since the form's translation reaches no deeper.
            table.Controls.Add(btnOK, 1, table.RowCount);
            table.Controls.Add(btnCancel, 2, table.RowCount);
            Controls.Add(table);

            AcceptButton = btnOK;
            CancelButton = btnCancel;
        }

        /// <summary>
        /// The lists are filled after the form's texts are translated, so that file names are
        /// never taken for texts to translate.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            Fill(cmbLang, Translator.Get("English"), Sett.LangsPath, ".lang", Sett.Lang);
            Fill(cmbTheme, Translator.Get("Default"), Sett.ThemesPath, ".dat", Sett.Theme);
        }

        private static void AddRow(TableLayoutPanel table, string name, Control control, Control button)
        {
            int row = table.RowCount++;
            table.Controls.Add(new Label { Text = name, AutoSize = true, Anchor = AnchorStyles.Left }, 0, row);
            table.Controls.Add(control, 1, row);
            if (button == null)
                table.SetColumnSpan(control, 2);
            else
                table.Controls.Add(button, 2, row);
        }

        private void ShowFont()
        {
            labFont.Text = ChosenFont.Name + ", " + ChosenFont.SizeInPoints + " pt";
        }

        /// <summary>
        /// The first entry stands for "" (English, the default theme); the others are the names
        /// of the folder's files with that extension.
        /// </summary>
        private static void Fill(ComboBox box, string first, string folder, string ext, string selected)
        {
            box.Items.Clear();
            box.Items.Add(first);
            if (Directory.Exists(folder))
            {
                string[] names = Directory.GetFiles(folder, "*" + ext).Select(Paths.GetNameWithoutExt).ToArray();
                Array.Sort(names, Str.Compare);
                box.Items.AddRange(names);
            }
            box.SelectedIndex = selected.IsEmpty() ? 0 : Math.Max(0, box.Items.IndexOf(selected));
        }

        private static string Value(ComboBox box)
        {
            return box.SelectedIndex == 0 ? Str.Empty : (string)box.SelectedItem;
        }
    }
}
