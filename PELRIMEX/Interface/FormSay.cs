using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace PELRIMEX.Interface
{
    /// <summary>
    /// The message box behind UI.Say, Ask, Retry and SetHotkey. The negative button gives No
    /// for a critical message and Cancel otherwise.
    /// </summary>
    internal sealed class FormSay : LibraryForm
    {
        public readonly Label labReason = new Label();
        public readonly Button btnOK = new Button();
        public readonly Button btnCancel = new Button();

        private readonly Panel panText = new Panel();
        private readonly PictureBox picIcon;
        private readonly bool AskOrRetry;
        private readonly bool ResizeForText;
        private readonly Form Covered;
        private int TextWidth;

        public FormSay(string text, bool critical, bool askOrRetry = false, bool resizeForText = false, bool coverParent = false, bool focusOnControl = false)
        {
            AskOrRetry = askOrRetry;
            ResizeForText = resizeForText;
            Covered = coverParent ? Form.ActiveForm : null;
            Text = critical ? "Error" : Sett.Product;
            StartPosition = FormStartPosition.Manual;
            KeyPreview = true;

            labReason.Text = text;
            labReason.TextChanged += (sender, e) => { FitText(); };
            panText.AutoScroll = true;
            panText.Controls.Add(labReason);
            Controls.Add(panText);

            if (critical)
            {
                picIcon = new PictureBox { Image = SystemIcons.Error.ToBitmap(), SizeMode = PictureBoxSizeMode.AutoSize };
                Controls.Add(picIcon);
            }

            btnOK.Text = "OK";
            btnOK.DialogResult = DialogResult.OK;
            btnCancel.Text = "Cancel";
            btnCancel.DialogResult = critical ? DialogResult.No : DialogResult.Cancel;
            btnCancel.Visible = askOrRetry;
            Controls.Add(btnOK);
            Controls.Add(btnCancel);
            // A DialogResult ends only a modal loop, so a modeless box closes itself on a click.
            btnOK.Click += CloseModeless;
            btnCancel.Click += CloseModeless;

            AcceptButton = btnOK;
            CancelButton = askOrRetry ? btnCancel : btnOK;
            // Without focusOnControl a question starts on its negative button, so that Enter
            // does not confirm it by accident.
            ActiveControl = focusOnControl || !askOrRetry ? btnOK : btnCancel;
        }

        /// <summary>
        /// Lays the form out for its font, which is final only now (DPI and translated texts), and
        /// centres it on the covered form or on the screen under the mouse.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            int u = Font.Height;
            int left = u;
            if (picIcon != null)
            {
                picIcon.Location = new Point(u, u);
                left += picIcon.Width + u;
            }

            // A fitted text box grows up to two thirds of the screen's height, then scrolls; a
            // fixed one always keeps room for the scroll bar, since its text may change later.
            Rectangle screen = Screen.FromPoint(Cursor.Position).WorkingArea;
            Size textSize = new Size(u * 26, u * 6);
            int scrollBar = SystemInformation.VerticalScrollBarWidth;
            if (ResizeForText)
            {
                textSize = TextRenderer.MeasureText(labReason.Text, Font, new Size(u * 36, 0), TextFormatFlags.WordBreak);
                textSize.Width = Math.Max(textSize.Width, u * 12);
                if (textSize.Height <= screen.Height * 2 / 3)
                    scrollBar = 0;
                else
                    textSize.Height = screen.Height * 2 / 3;
            }
            TextWidth = textSize.Width;
            FitText();
            panText.Bounds = new Rectangle(left, u, textSize.Width + scrollBar, Math.Max(textSize.Height, picIcon?.Height ?? 0));

            // Buttons sit at the bottom right, OK left of Cancel.
            Button[] buttons = AskOrRetry ? new[] { btnOK, btnCancel } : new[] { btnOK };
            int buttonHeight = u * 7 / 4 + 1;
            int[] widths = Array.ConvertAll(buttons, b => Math.Max(u * 6, TextRenderer.MeasureText(b.Text, Font).Width + u));
            int clientWidth = Math.Max(panText.Right + u, u * 2 + (buttons.Length - 1) * u / 2 + widths.Sum());
            int top = panText.Bottom + u;
            int x = clientWidth - u;
            for (int i = buttons.Length - 1; i >= 0; i--)
            {
                x -= widths[i];
                buttons[i].Bounds = new Rectangle(x, top, widths[i], buttonHeight);
                x -= u / 2;
            }
            ClientSize = new Size(clientWidth, top + buttonHeight + u);

            Rectangle over = Covered?.Bounds ?? screen;
            Location = new Point(over.Left + (over.Width - Width) / 2, over.Top + (over.Height - Height) / 2);
        }

        private void CloseModeless(object sender, EventArgs e)
        {
            if (!Modal)
                Close();
        }

        /// <summary>The text wraps at the text width and scrolls when taller than its box.</summary>
        private void FitText()
        {
            labReason.Size = new Size(TextWidth, TextRenderer.MeasureText(labReason.Text, Font, new Size(TextWidth, 0), TextFormatFlags.WordBreak).Height);
        }
    }
}
