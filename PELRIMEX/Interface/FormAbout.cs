using PELRIMEX.Properties;
using PELRIMEX.Translate;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace PELRIMEX.Interface
{
    /// <summary>
    /// Product and version, the licence for the licence state and the EULA; with showHelp the
    /// app's help text first.
    /// </summary>
    internal sealed class FormAbout : LibraryForm
    {
        public FormAbout(bool showHelp)
        {
            Text = Translator.Get("About") + Str.SP + Sett.Product;
            FormBorderStyle = FormBorderStyle.Sizable;
            int u = Font.Height;
            Padding = new Padding(u);
            ClientSize = new Size(u * 40, u * 30);
            MinimumSize = new Size(u * 20, u * 15);

            string licence = Sett.Licensed ? Resources.LicensePaid
                : Sett.IsStoreApp ? Resources.LicenseMsix
                : Str.JoinNL(Resources.LicenseFree, Resources.LicenseNonFree);
            string help = showHelp ? Sett.Resources?.GetString("Help") : null;

            RichTextBox rtbText = new RichTextBox
            {
                Dock = DockStyle.Fill,
                ReadOnly = true,
                Text = string.Join(Str.NLL, new[] { help, licence, Resources.EulaText }.Where(Str.NotEmpty))
            };
            Label labProduct = new Label
            {
                Dock = DockStyle.Top,
                Height = u * 2,
                Font = new Font(Font.FontFamily, Font.SizeInPoints * 1.25f, FontStyle.Bold),
                Text = Sett.Product + Str.SP + Application.ProductVersion
            };
            Button btnOK = new Button { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Right, Width = u * 6 };
            Panel panButtons = new Panel { Dock = DockStyle.Bottom, Height = u * 11 / 4 + 1, Padding = new Padding(0, u, 0, 0) };
            panButtons.Controls.Add(btnOK);

            // Docked in reverse order: the text fills what the title and the button leave.
            Controls.Add(rtbText);
            Controls.Add(labProduct);
            Controls.Add(panButtons);
            AcceptButton = btnOK;
            CancelButton = btnOK;
            ActiveControl = btnOK;
        }
    }
}
