using PELRIMEX.API.CsObjects;
using PELRIMEX.Com;
using System.Windows.Forms;

namespace PELRIMEX.Interface
{
    public static class RTBox
    {
        /// <summary>Rich text boxes take the text box colours.</summary>
        public static void UpdateColors()
        {
            Walk.Each<RichTextBox>(r =>
            {
                r.BackColor = FormColors.TextBack;
                r.ForeColor = FormColors.TextFore;
            });
        }

        /// <summary>The plain text, without the rich text formatting.</summary>
        public static string GetText(RichTextBox rtb)
        {
            return rtb.Text;
        }
    }
}
