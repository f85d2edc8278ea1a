/*
 * Holds the display texts for modifier labels and hotkey prompts, turns Keys values into fixed
 * display names, and answers small questions about a key or key event: which digit a number key
 * stands for, whether Ctrl, Shift or Alt is down, and whether a key event forms a usable
 * combination. The text fields are plain mutable statics that UpdateTexts overwrites in place, so
 * a reader sees the English defaults until UpdateTexts has run and the translated texts after it.
 * The key checks share no state and can be called in any order.
 */
using PELRIMEX.Translate;
using System.Windows.Forms;

namespace PELRIMEX.Interface {
    /// <summary>
    /// Provides a set of utility methods and properties for working with keyboard keys.
    /// </summary>
    public static class SKey {
        /// <summary>
        /// English defaults, kept as public non-readonly statics so UpdateTexts can replace them at
        /// runtime.
        /// </summary>
        public static string CtrlText = "Ctrl";
        public static string SHIFT = "Shift";
        public static string AltText = "Alt";
        public static string WIN = "Win";
        public static string SETHK = "Set hotkey";
        public static string NOTAV = "is unavailable";
        public static string PRESS = "Press the keys..";
        /// <summary>
        /// Updates the text used for keyboard keys to ensure that they are translated correctly.
        /// </summary>
        public static void UpdateTexts() {
            // Each lookup key is the English literal, not the field's current value, so calling
            // UpdateTexts again looks up the same keys and never translates an already translated
            // text.
            CtrlText = Translator.Get("Ctrl");
            SHIFT = Translator.Get("Shift");
            AltText = Translator.Get("Alt");
            WIN = Translator.Get("Win");
            SETHK = Translator.Get("Set hotkey");
            NOTAV = Translator.Get("is unavailable");
            PRESS = Translator.Get("Press the keys..");
        }
        /// <summary>
        /// Returns the name of the specified key.
        /// </summary>
        /// <param name="keyCode">The key code to get the name for.</param>
        /// <param name="keyName">When this method returns, contains the name of the specified key.</param>
        /// <returns>True if a name was found for the key, false otherwise.</returns>
        public static bool GotName(Keys keyCode, out string keyName) {
            // keyName starts empty so that a key matching no case below stays empty and makes the
            // method return false, as with Keys.None.
            keyName = Str.Empty;
            // The switch compares the whole enum value, so a value still carrying modifier bits,
            // such as Keys.A | Keys.Control, matches no case and yields false.
            switch(keyCode) {
                // Mouse buttons have Keys values too and get names here alongside keyboard keys.
                case Keys.LButton: keyName = "L_Mouse"; break;
                case Keys.RButton: keyName = "R_Mouse"; break;
                case Keys.Cancel: keyName = "Cancel"; break;
                case Keys.MButton: keyName = "M_Mouse"; break;
                case Keys.XButton1: keyName = "X1_Mouse"; break;
                case Keys.XButton2: keyName = "X2_Mouse"; break;
                case Keys.Back: keyName = "Backspace"; break;
                case Keys.Tab: keyName = "Tab"; break;
                case Keys.LineFeed: keyName = "LineFeed"; break;
                case Keys.Clear: keyName = "Clear"; break;
                // Keys.Enter has the same value as Keys.Return, so this case names both; a
                // separate case for an alias would not compile as a duplicate label.
                case Keys.Return: keyName = "Return"; break;
                // The generic modifier codes get their own names, distinct from the left and right
                // variants named further down.
                case Keys.ShiftKey: keyName = "ShiftKey"; break;
                case Keys.ControlKey: keyName = "CtrlKey"; break;
                case Keys.Menu: keyName = "AltKey"; break;
                case Keys.Pause: keyName = "Pause"; break;
                // Keys.CapsLock is the same value as Keys.Capital, so it is named here.
                case Keys.Capital: keyName = "Caps_Lock"; break;
                case Keys.KanaMode: keyName = "Kana"; break;
                case Keys.JunjaMode: keyName = "Junja"; break;
                case Keys.FinalMode: keyName = "Final"; break;
                case Keys.HanjaMode: keyName = "Hanja"; break;
                case Keys.Escape: keyName = "Escape"; break;
                case Keys.IMEConvert: keyName = "Convert"; break;
                case Keys.IMENonconvert: keyName = "NonConvert"; break;
                case Keys.IMEAccept: keyName = "Accept"; break;
                case Keys.IMEModeChange: keyName = "Change"; break;
                case Keys.Space: keyName = "Space"; break;
                // Keys.PageUp and Keys.PageDown share values with Prior and Next and take these
                // two names.
                case Keys.Prior: keyName = "Page_Up"; break;
                case Keys.Next: keyName = "Page_Down"; break;
                case Keys.End: keyName = "End"; break;
                case Keys.Home: keyName = "Home"; break;
                case Keys.Left: keyName = "Left_Arrow"; break;
                case Keys.Up: keyName = "Up_Arrow"; break;
                case Keys.Right: keyName = "Right_Arrow"; break;
                case Keys.Down: keyName = "Down_Arrow"; break;
                case Keys.Select: keyName = "Select"; break;
                case Keys.Print: keyName = "Print"; break;
                case Keys.Execute: keyName = "Execute"; break;
                case Keys.Snapshot: keyName = "Print_Screen"; break;
                case Keys.Insert: keyName = "Insert"; break;
                case Keys.Delete: keyName = "Delete"; break;
                case Keys.Help: keyName = "Help"; break;
                // Top-row digits are named by the bare digit, while the number pad digits below
                // get a _NumPad suffix, so two keys that type the same digit stay distinct in a
                // display.
                case Keys.D0: keyName = "0"; break;
                case Keys.D1: keyName = "1"; break;
                case Keys.D2: keyName = "2"; break;
                case Keys.D3: keyName = "3"; break;
                case Keys.D4: keyName = "4"; break;
                case Keys.D5: keyName = "5"; break;
                case Keys.D6: keyName = "6"; break;
                case Keys.D7: keyName = "7"; break;
                case Keys.D8: keyName = "8"; break;
                case Keys.D9: keyName = "9"; break;
                case Keys.A: keyName = "A"; break;
                case Keys.B: keyName = "B"; break;
                case Keys.C: keyName = "C"; break;
                case Keys.D: keyName = "D"; break;
                case Keys.E: keyName = "E"; break;
                case Keys.F: keyName = "F"; break;
                case Keys.G: keyName = "G"; break;
                case Keys.H: keyName = "H"; break;
                case Keys.I: keyName = "I"; break;
                case Keys.J: keyName = "J"; break;
                case Keys.K: keyName = "K"; break;
                case Keys.L: keyName = "L"; break;
                case Keys.M: keyName = "M"; break;
                case Keys.N: keyName = "N"; break;
                case Keys.O: keyName = "O"; break;
                case Keys.P: keyName = "P"; break;
                case Keys.Q: keyName = "Q"; break;
                case Keys.R: keyName = "R"; break;
                case Keys.S: keyName = "S"; break;
                case Keys.T: keyName = "T"; break;
                case Keys.U: keyName = "U"; break;
                case Keys.V: keyName = "V"; break;
                case Keys.W: keyName = "W"; break;
                case Keys.X: keyName = "X"; break;
                case Keys.Y: keyName = "Y"; break;
                case Keys.Z: keyName = "Z"; break;
                case Keys.LWin: keyName = "L_Win"; break;
                case Keys.RWin: keyName = "R_Win"; break;
                case Keys.Apps: keyName = "Apps"; break;
                case Keys.Sleep: keyName = "Sleep"; break;
                case Keys.NumPad0: keyName = "0_NumPad"; break;
                case Keys.NumPad1: keyName = "1_NumPad"; break;
                case Keys.NumPad2: keyName = "2_NumPad"; break;
                case Keys.NumPad3: keyName = "3_NumPad"; break;
                case Keys.NumPad4: keyName = "4_NumPad"; break;
                case Keys.NumPad5: keyName = "5_NumPad"; break;
                case Keys.NumPad6: keyName = "6_NumPad"; break;
                case Keys.NumPad7: keyName = "7_NumPad"; break;
                case Keys.NumPad8: keyName = "8_NumPad"; break;
                case Keys.NumPad9: keyName = "9_NumPad"; break;
                case Keys.Multiply: keyName = "Multiply"; break;
                case Keys.Add: keyName = "Add"; break;
                case Keys.Separator: keyName = "Separator"; break;
                case Keys.Subtract: keyName = "Substract"; break;
                case Keys.Decimal: keyName = "Decimal"; break;
                case Keys.Divide: keyName = "Divide"; break;
                // All of F1 to F24 have cases, including keys absent from most keyboards.
                case Keys.F1: keyName = "F1"; break;
                case Keys.F2: keyName = "F2"; break;
                case Keys.F3: keyName = "F3"; break;
                case Keys.F4: keyName = "F4"; break;
                case Keys.F5: keyName = "F5"; break;
                case Keys.F6: keyName = "F6"; break;
                case Keys.F7: keyName = "F7"; break;
                case Keys.F8: keyName = "F8"; break;
                case Keys.F9: keyName = "F9"; break;
                case Keys.F10: keyName = "F10"; break;
                case Keys.F11: keyName = "F11"; break;
                case Keys.F12: keyName = "F12"; break;
                case Keys.F13: keyName = "F13"; break;
                case Keys.F14: keyName = "F14"; break;
                case Keys.F15: keyName = "F15"; break;
                case Keys.F16: keyName = "F16"; break;
                case Keys.F17: keyName = "F17"; break;
                case Keys.F18: keyName = "F18"; break;
                case Keys.F19: keyName = "F19"; break;
                case Keys.F20: keyName = "F20"; break;
                case Keys.F21: keyName = "F21"; break;
                case Keys.F22: keyName = "F22"; break;
                case Keys.F23: keyName = "F23"; break;
                case Keys.F24: keyName = "F24"; break;
                case Keys.NumLock: keyName = "Num_Lock"; break;
                case Keys.Scroll: keyName = "Scroll_Lock"; break;
                // Left and right modifier codes are named separately, so a stored right-hand key
                // shows as R_Ctrl rather than CtrlKey.
                case Keys.LShiftKey: keyName = "L_Shift"; break;
                case Keys.RShiftKey: keyName = "R_Shift"; break;
                case Keys.LControlKey: keyName = "L_Ctrl"; break;
                case Keys.RControlKey: keyName = "R_Ctrl"; break;
                case Keys.LMenu: keyName = "L_Alt"; break;
                case Keys.RMenu: keyName = "R_Alt"; break;
                // These names are fixed English strings and are not passed through the Translator
                // like the fields above.
                case Keys.BrowserBack: keyName = "Browser_Back"; break;
                case Keys.BrowserForward: keyName = "Browser_Forward"; break;
                case Keys.BrowserRefresh: keyName = "Browser_Refresh"; break;
                case Keys.BrowserStop: keyName = "Browser_Stop"; break;
                case Keys.BrowserSearch: keyName = "Browser_Search"; break;
                case Keys.BrowserFavorites: keyName = "Browser_Favorites"; break;
                case Keys.BrowserHome: keyName = "Browser_Home"; break;
                case Keys.VolumeMute: keyName = "Volume_Mute"; break;
                case Keys.VolumeDown: keyName = "Volume_Down"; break;
                case Keys.VolumeUp: keyName = "Volume_Up"; break;
                case Keys.MediaNextTrack: keyName = "Media_Next"; break;
                case Keys.MediaPreviousTrack: keyName = "Media_Prev"; break;
                case Keys.MediaStop: keyName = "Media_Stop"; break;
                case Keys.MediaPlayPause: keyName = "Media_Play"; break;
                case Keys.LaunchMail: keyName = "Mail"; break;
                case Keys.SelectMedia: keyName = "Select_Media"; break;
                case Keys.LaunchApplication1: keyName = "Launch_App1"; break;
                case Keys.LaunchApplication2: keyName = "LAunch_App2"; break;
                case Keys.OemSemicolon: keyName = "Semicolon"; break;
                case Keys.Oemplus: keyName = "Plus"; break;
                case Keys.Oemcomma: keyName = "Comma"; break;
                case Keys.OemMinus: keyName = "Minus"; break;
                case Keys.OemPeriod: keyName = "Period"; break;
                case Keys.OemQuestion: keyName = "Question_Mark"; break;
                case Keys.Oemtilde: keyName = "Tilde"; break;
                case Keys.OemOpenBrackets: keyName = "Open_Brackets"; break;
                case Keys.OemPipe: keyName = "Pipe"; break;
                case Keys.OemCloseBrackets: keyName = "Close_Brackets"; break;
                case Keys.OemQuotes: keyName = "Quotes"; break;
                case Keys.Oem8: keyName = "OEM_8"; break;
                case Keys.OemBackslash: keyName = "Backslash"; break;
                case Keys.ProcessKey: keyName = "Process_Key"; break;
                case Keys.Packet: keyName = "Packet_Key"; break;
                case Keys.Attn: keyName = "Attn"; break;
                case Keys.Crsel: keyName = "Crsel"; break;
                case Keys.Exsel: keyName = "Exsel"; break;
                case Keys.EraseEof: keyName = "Erase_Eof"; break;
                case Keys.Play: keyName = "Play"; break;
                case Keys.Zoom: keyName = "Zoom"; break;
                case Keys.NoName: keyName = "Unknown"; break;
                case Keys.Pa1: keyName = "PA1"; break;
                case Keys.OemClear: keyName = "OEM_Clear"; break;
            }
            // The result rests only on whether a case replaced the empty starting name.
            return Str.NotEmpty(keyName);
        }
        /// <summary>
        /// Determines if the specified key code represents a number.
        /// </summary>
        /// <param name="key">The key code to be evaluated.</param>
        /// <param name="number">The number represented by the key code if it is a number, otherwise the key code value.</param>
        /// <returns>True if the key code represents a number, otherwise false.</returns>
        public static bool IsNumber(Keys key, out int number) {
            // number starts as the raw key code, so a key outside both digit ranges returns false
            // with number holding that code, for example Keys.A gives false and 65.
            number = (int)key;
            // The top-row digits are contiguous, D0 = 48 to D9 = 57, so subtracting D0 gives the
            // digit: Keys.D7 is 55, and 55 - 48 = 7.
            if(number >= (int)Keys.D0 && number <= (int)Keys.D9) {
                number -= (int)Keys.D0;
                return true;
            } else if(number >= (int)Keys.NumPad0 && number <= (int)Keys.NumPad9) {
                number -= (int)Keys.NumPad0;
                return true;
            }
            // A value carrying a modifier, such as Keys.D1 | Keys.Shift, lies outside both ranges
            // and ends here as false.
            return false;
        }
        /// <summary>
        /// Checks if any of the modifier keys (Ctrl, Shift, Alt) are pressed.
        /// </summary>
        /// <returns>True if any of the modifier keys are pressed, otherwise false.</returns>
        public static bool ModifierKeyPressed() {
            // Control.ModifierKeys reads the modifier state at the moment of the call, not the
            // state when any particular event was raised.
            var mod = Control.ModifierKeys;
            // Each flag is tested by masking, so any one of Ctrl, Shift or Alt is enough; the
            // Windows key has no flag in Keys modifiers and is never counted.
            return (mod & Keys.Control) == Keys.Control || (mod & Keys.Shift) == Keys.Shift || (mod & Keys.Alt) == Keys.Alt;
        }
        /// <summary>
        /// Checks if any of the modifier keys (Ctrl, Shift, Alt) are pressed.
        /// </summary>
        /// <param name="e">The KeyEventArgs associated with the event.</param>
        /// <returns>True if any of the modifier keys are pressed, otherwise false.</returns>
        public static bool ModifierKeyPressed(this KeyEventArgs e) {
            // This overload reads the modifiers recorded with the event itself, so it reflects the
            // state when the key event happened.
            var mod = e.Modifiers;
            return (mod & Keys.Control) == Keys.Control || (mod & Keys.Shift) == Keys.Shift || (mod & Keys.Alt) == Keys.Alt;
        }
        /// <summary>
        /// Determines if the given key event represents a valid key combination.
        /// </summary>
        /// <param name="e">The key event arguments.</param>
        /// <param name="key">The key that was pressed.</param>
        /// <param name="ctrl">True if the Ctrl key was pressed, otherwise false.</param>
        /// <param name="shift">True if the Shift key was pressed, otherwise false.</param>
        /// <param name="alt">True if the Alt key was pressed, otherwise false.</param>
        /// <returns>True if the key combination is valid, otherwise false.</returns>
        public static bool IsValid(this KeyEventArgs e, out Keys key, out bool ctrl, out bool shift, out bool alt) {
            // Masking with Keys.KeyCode keeps only the key bits, so key holds a bare key without
            // modifier flags.
            key = e.KeyCode & Keys.KeyCode;
            // The flags are cleared first so the early return below hands back all three as false.
            ctrl = shift = alt = false;
            // Pressing a modifier alone raises a key event whose key is that modifier; rejecting
            // it means that holding Ctrl and then pressing S gives false on the Ctrl event and
            // true only on the S event.
            if(key == Keys.ControlKey || key == Keys.ShiftKey || key == Keys.Menu) return false;
            var mod = e.Modifiers;
            // The three flags are set before the final test and stay set even when the method
            // returns false.
            ctrl = (mod & Keys.Control) == Keys.Control;
            shift = (mod & Keys.Shift) == Keys.Shift;
            alt = (mod & Keys.Alt) == Keys.Alt;
            // A valid combination needs at least one of Ctrl, Shift or Alt plus a real key that is
            // neither None nor a Windows key: Ctrl+S returns true, a bare S returns false with key
            // S, and Shift+LWin returns false with shift true and key LWin.
            if((ctrl | shift | alt) && key != Keys.None && key != Keys.LWin && key != Keys.RWin) return true;
            return false;
        }
    }
}
