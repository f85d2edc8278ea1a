using System.Windows.Forms;

namespace PELRIMEX.Interface
{
    /// <summary>Records the app's last mouse or keyboard message in WindowMessage.</summary>
    internal sealed class InputFilter : IMessageFilter
    {
        public bool PreFilterMessage(ref Message m)
        {
            bool keys = m.Msg == WindowMessage.KeyDown || m.Msg == WindowMessage.KeyUp || m.Msg == WindowMessage.AltComboKeyDown || m.Msg == WindowMessage.AltComboKeyUp;
            if (keys || (m.Msg >= WindowMessage.MouseMove && m.Msg <= WindowMessage.MouseRightDown))
            {
                WindowMessage.Input = m.Msg;
                WindowMessage.InputMessage = m;
                if (keys)
                {
                    Keys mod = Control.ModifierKeys;
                    WindowMessage.KeysInput = new KeysData((Keys)m.WParam.ToInt32() & Keys.KeyCode,
                        (mod & Keys.Control) == Keys.Control, (mod & Keys.Shift) == Keys.Shift, (mod & Keys.Alt) == Keys.Alt);
                }
            }
            return false;
        }
    }
}
