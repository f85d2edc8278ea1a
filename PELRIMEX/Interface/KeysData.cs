using System.Windows.Forms;

namespace PELRIMEX.Interface {
    /// <summary>
    /// Represents a data structure for storing information about keyboard keys and their states.
    /// </summary>
    public class KeysData {
        /// <summary>
        /// The key code.
        /// </summary>
        public Keys Key;   
        /// <summary>
        /// These fields are public and mutable, so a shared instance such as
        /// WindowMessage.KeysInput can be changed by any caller.
        /// </summary>
        public bool Ctrl;   
        public bool Shift;
        public bool Alt;    
        /// <summary>
        /// With no arguments, Key is Keys.None and all modifier flags are false.
        /// </summary>
        public KeysData() { }
        public KeysData(Keys key, bool ctrl = false, bool shift = false, bool alt = false) {
            Key = key;
            Ctrl = ctrl;
            Shift = shift;
            Alt = alt;
        }
        /// <summary>
        /// Checks if another KeysData object has the same Key, Ctrl, Shift, and Alt values as this one.
        /// </summary>
        /// <param name="d">The KeysData object to compare with.</param>
        /// <returns>True if the KeysData object have the same Key, Ctrl, Shift, and Alt values, otherwise false.</returns>
        public bool Equals(KeysData d) {
            // A null argument throws here. Note that this overload does not override
            // object.Equals.
            return Key == d.Key &&
                    Ctrl == d.Ctrl &&
                    Shift == d.Shift &&
                    Alt == d.Alt;
        }
    }
    /// <summary>
    /// Provides methods and properties for working with Windows Messages.
    /// </summary>
    public static class WindowMessage {
        /// <summary>
        /// The MouseLeftDown message, used to indicate that the left mouse button has been pressed.
        /// </summary>
        public readonly static int MouseLeftDown = 513;
        /// <summary>
        /// The MouseLeftUp message, used to indicate that the left mouse button has been released.
        /// </summary>
        public readonly static int MouseLeftUp = 514;
        /// <summary>
        /// The MouseRightDown message, used to indicate that the right mouse button has been pressed.
        /// </summary>
        public readonly static int MouseRightDown = 516;
        /// <summary>
        /// The MouseDoubleClick message, used to indicate a double click of the left mouse button.
        /// </summary>
        public readonly static int MouseDoubleClick = 515;
        /// <summary>
        /// The MouseMove message, used to indicate that the mouse has moved.
        /// </summary>
        public readonly static int MouseMove = 512;
        /// <summary>
        /// The KeyDown message, used to indicate that a key has been pressed.
        /// </summary>
        public readonly static int KeyDown = 256;
        /// <summary>
        /// The KeyUp message, used to indicate that a key has been released.
        /// </summary>
        public readonly static int KeyUp = 257;
        /// <summary>
        /// The AltComboKeyDown message, used to indicate that an Alt combination key has been pressed.
        /// </summary>
        public readonly static int AltComboKeyDown = 260;
        /// <summary>
        /// The AltComboKeyUp message, which is used to indicate that an Alt combination key has been released.
        /// </summary>
        public readonly static int AltComboKeyUp = 261;
        /// <summary>
        /// The type of the current input message.
        /// </summary>
        public static int Input { get; internal set; } = 0;
        /// <summary>
        /// The input message received from the Windows Forms control.
        /// </summary>
        internal static Message InputMessage = new();
        /// <summary>
        /// Represents keys data inputted by the user.
        /// </summary>
        public static KeysData KeysInput { get; internal set; } = new();
        /// <summary>
        /// Flag indicating if the key event was handled or not
        /// </summary>
        public static bool Handled = false;
        /// <summary>
        /// Determines if a given input type matches the current input.
        /// </summary>
        /// <param name="wmInputType">The input type to check against.</param>
        /// <returns>True if the input type matches the current input, false otherwise.</returns>
        public static bool IsInputType(int wmInputType) { return Input == wmInputType; }
        /// <summary>
        /// Gets a value indicating whether the current input is a keyboard input.
        /// </summary>
        /// <value>
        /// True if the current input is a keyboard input, false otherwise.
        /// </value>
        public static bool IsKeysInput { get { return IsKeyDown || IsKeyUp || IsAltComboKeyDown || IsAltComboKeyUp; } }
        /// <summary>
        /// Each check below compares with the most recent message only, so at most one of them can
        /// be true at a time.
        /// </summary>
        public static bool IsMouseLeftDown { get { return Input == MouseLeftDown; } }
        public static bool IsMouseLeftUp { get { return Input == MouseLeftUp; } }
        public static bool IsMouseRightDown { get { return Input == MouseRightDown; } }
        public static bool IsMouseDoubleClick { get { return Input == MouseDoubleClick; } }
        public static bool IsMouseMove { get { return Input == MouseMove; } }
        public static bool IsKeyDown { get { return Input == KeyDown; } }
        public static bool IsKeyUp { get { return Input == KeyUp; } }
        public static bool IsAltComboKeyDown { get { return Input == AltComboKeyDown; } }
        public static bool IsAltComboKeyUp { get { return Input == AltComboKeyUp; } }
    }
}
