using PELRIMEX.Com;
using PELRIMEX.Interface;
using PELRIMEX.Translate;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace PELRIMEX.API.CsObjects
{
    /// <summary>
    /// Visits every control of one kind, depth first, on one form or on every open form.
    /// </summary>
    internal static class Walk
    {
        internal static void Each<T>(Action<T> apply, Form form = null) where T : Control
        {
            // A copy of the open forms, since applying a change may open or close one.
            foreach (Form f in form != null ? new[] { form } : Application.OpenForms.Cast<Form>().ToArray())
                Each(f.Controls, apply);
        }

        private static void Each<T>(Control.ControlCollection controls, Action<T> apply) where T : Control
        {
            foreach (Control c in controls)
            {
                if (c is T t)
                    apply(t);
                Each(c.Controls, apply);
            }
        }
    }

    public static class Btn
    {
        public static void Enable(Button b)
        {
            b.Enabled = true;
        }

        public static void Disable(Button b)
        {
            b.Enabled = false;
        }

        public static void UpdateColors()
        {
            Walk.Each<Button>(b =>
            {
                b.BackColor = BtnColors.Back;
                b.ForeColor = BtnColors.Fore;
                b.FlatAppearance.BorderColor = BtnColors.Border;
            });
        }

        public static void UpdateTexts()
        {
            Walk.Each<Button>(b => Translator.Set(b));
        }
    }

    public static class CBtn
    {
        public static void UpdateColors()
        {
            Walk.Each<CheckBox>(c =>
            {
                c.BackColor = CBtnColors.Back;
                c.ForeColor = CBtnColors.Fore;
            });
        }

        public static void UpdateTexts()
        {
            Walk.Each<CheckBox>(c => Translator.Set(c));
        }
    }

    public static class Lab
    {
        public static void UpdateColors()
        {
            Walk.Each<Label>(l =>
            {
                l.BackColor = LabColors.Back;
                l.ForeColor = LabColors.Fore;
            });
        }

        public static void UpdateTexts()
        {
            Walk.Each<Label>(l => Translator.Set(l));
        }
    }

    public static class TBox
    {
        public static void UpdateColors()
        {
            Walk.Each<TextBox>(t =>
            {
                t.BackColor = FormColors.TextBack;
                t.ForeColor = FormColors.TextFore;
            });
        }
    }

    public static class Grid
    {
        /// <summary>Cells and column headers take the form's font, which may be scaled for its screen.</summary>
        public static void UpdateFonts(Form f)
        {
            Walk.Each<DataGridView>(g =>
            {
                g.Font = f.Font;
                g.DefaultCellStyle.Font = f.Font;
                g.ColumnHeadersDefaultCellStyle.Font = f.Font;
            }, f);
        }

        public static void UpdateColors()
        {
            Walk.Each<DataGridView>(g =>
            {
                g.BackgroundColor = GridColors.Background;
                g.GridColor = GridColors.Lines;
                g.DefaultCellStyle.BackColor = GridColors.Back;
                g.DefaultCellStyle.ForeColor = GridColors.Fore;
                g.DefaultCellStyle.SelectionBackColor = GridColors.Selection;
            });
        }

        public static void UpdateTexts()
        {
            Walk.Each<DataGridView>(g =>
            {
                foreach (DataGridViewColumn c in g.Columns)
                    c.HeaderText = Translator.Get(c.HeaderText);
            });
        }
    }

    /// <summary>
    /// Menus and tool strips: those placed on a form, the context menus of the form and its
    /// controls, and (for the calls without a form) the notify icon's menu too.
    /// </summary>
    public static class MenuX
    {
        public static void UpdateFonts(Form f)
        {
            foreach (ToolStrip s in Strips(f))
                s.Font = f.Font;
        }

        public static void UpdateFonts()
        {
            foreach (Form f in Application.OpenForms)
                UpdateFonts(f);
            if (UI.NIcon.ContextMenuStrip != null)
                UI.NIcon.ContextMenuStrip.Font = Sett.Font;
        }

        public static void UpdateTexts()
        {
            IEnumerable<ToolStrip> strips = Application.OpenForms.Cast<Form>().ToArray().SelectMany(Strips);
            if (UI.NIcon.ContextMenuStrip != null)
                strips = strips.Append(UI.NIcon.ContextMenuStrip);
            foreach (ToolStrip s in strips.Distinct())
                Translator.Set(true, s.Items.Cast<ToolStripItem>().ToArray());
        }

        internal static IEnumerable<ToolStrip> Strips(Form f)
        {
            var found = new List<ToolStrip> { f.ContextMenuStrip };
            Walk.Each<Control>(c =>
            {
                found.Add(c as ToolStrip);
                found.Add(c.ContextMenuStrip);
            }, f);
            return found.Where(s => s != null).Distinct();
        }
    }
}
