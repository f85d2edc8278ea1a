/*
 * Manages one global keyboard shortcut registered through RegisterHotKey on a shared native
 * window, and raises HotkeyPressed when that window gets the matching hotkey message. Each
 * instance takes a unique id and subscribes to the window's dispatcher when constructed, so
 * Dispose is needed to detach and unregister it. After a press, a 100 ms timer ignores repeats
 * until modifiers are released and the pause runs out; it can also raise a second event for a long
 * press. A static SettingUp name marks a hotkey being reassigned, which blocks all presses.
 */
using PELRIMEX.API;
using System;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;

namespace PELRIMEX.Interface
{
    public sealed class Hotkey
    {
        public bool Ctrl;
        public bool Alt;
        public bool Shift;
        public bool Win;
        public bool CanLongPress;
        public Keys KeyCode;

        /// <summary>
        /// Combination saved by DisableAndStartSetup, so that EndSetupAndEnable can restore it if
        /// setup ends with nothing registered.
        /// </summary>
        private bool bk_Ctrl;
        private bool bk_Alt;
        private bool bk_Shift;
        private bool bk_Win;
        private Keys bk_KeyCode;

        /// <summary>
        /// These are distinct bit flags that are summed into RegisterHotKey's fsModifiers.
        /// </summary>
        private static readonly int MOD_ALT = 0x1;
        private static readonly int MOD_CONTROL = 0x2;
        private static readonly int MOD_SHIFT = 0x4;
        private static readonly int MOD_WIN = 0x8;
        private static readonly int WM_HOTKEY = 0x312;

        private static readonly object Lock = new object();
        /// <summary>
        /// Incremented under Lock, so no two instances share an id. IDs are never reused.
        /// </summary>
        private static int NextIndex = 1;

        /// <summary>
        /// Ticks counts timer ticks since the last accepted press. TicksPause is the value Ticks
        /// must reach, with no modifier held, before the timer stops.
        /// </summary>
        int Ticks;
        int TicksPause;
        int LongPressTicks = 5;

        /// <summary>
        /// This id goes to RegisterHotKey and is compared with the WParam of WM_HOTKEY to pick out
        /// this instance.
        /// </summary>
        private readonly int HotkeyIndex;

        /// <summary>
        /// True while any hotkey is being reassigned; a setup started with an empty name does not
        /// count.
        /// </summary>
        public static bool IsSettingUp 
        { 
            get { return Str.NotEmpty(Hotkey.SettingUp); } 
        }

        public static void StartSetup(string hotkeyName) 
        { 
            SettingUp = hotkeyName;
        }

        public static void EndSetup() 
        { 
            SettingUp = Str.Empty; 
        }

        public static string SettingUp = Str.Empty; 

        /// <summary>
        /// Joins the enabled modifiers in the fixed order Ctrl, Shift, Alt, Win, then the key name,
        /// adding '+' only where another part follows. Returns the press prompt while this hotkey
        /// is in setup and the set-hotkey text when nothing is set; an unregistered combination
        /// gets the not-available marker appended.
        /// </summary>
        public static string Status(Hotkey hk)
        {
            var sb = new StringBuilder();
            if (IsSettingUp && Str.Equal(SettingUp, hk.Name, true))
                return SKey.PRESS;
            // A key counts only if SKey.GotName finds a name for it; modifiers alone still produce
            // text.
            bool got_keyString = SKey.GotName(hk.KeyCode, out string keyString);
            if ((hk.Ctrl || hk.Shift || hk.Alt || hk.Win) | got_keyString)
            {
                if (hk.Ctrl)
                {
                    sb.Append(SKey.CtrlText);
                    if ((hk.Shift || hk.Alt || hk.Win) | got_keyString)
                        sb.Append("+");
                }
                if (hk.Shift)
                {
                    sb.Append(SKey.SHIFT);
                    if ((hk.Alt || hk.Win) | got_keyString)
                        sb.Append("+");
                }
                if (hk.Alt)
                {
                    sb.Append(SKey.AltText);
                    if (hk.Win | got_keyString)
                        sb.Append("+");
                }
                if (hk.Win)
                {
                    sb.Append(SKey.WIN);
                    if (got_keyString)
                        sb.Append("+");
                }
                if (got_keyString)
                    sb.Append(keyString);
                if (!hk.Registered)
                {
                    sb.Append(Str.SP);
                    sb.Append(SKey.NOTAV);
                }
                return sb.ToString();
            }
            return SKey.SETHK;
        }

        /// <summary>
        /// Compares the key and the four modifiers only; Name, registration and long-press settings
        /// are ignored.
        /// </summary>
        public static bool NotEqual(Hotkey h, Hotkey k)
        {
            return h.KeyCode != k.KeyCode || h.Ctrl != k.Ctrl || h.Shift != k.Shift || h.Alt != k.Alt || h.Win != k.Win;
        }

        public string Name { get; private set; } = Str.Empty;

        public bool Registered { get; private set; }

        public event EventHandler HotkeyPressed;

        /// <summary>
        /// Its Enabled state is the debounce flag and also backs IsPressed.
        /// </summary>
        readonly System.Windows.Forms.Timer TimerKeyPressed = new System.Windows.Forms.Timer();
        readonly static double TickValue = 0.1;

        /// <summary>
        /// The constructor subscribes to the shared window's dispatcher, so every instance,
        /// including temporary ones, must be disposed to detach.
        /// </summary>
        public Hotkey(string name = "", bool canLongPress = false, int longPressTicks = 5)
        {
            if (Str.NotEmpty(name))
                Name = name;
            CanLongPress = canLongPress;
            LongPressTicks = longPressTicks;
            EventDispatchingNativeWindow.Instance.EventHandler += NW_EventHandler;
            lock (Lock)
            {
                HotkeyIndex = NextIndex++;
            }
            TimerKeyPressed.Interval = (int)(Hotkey.TickValue * 1000);
            TimerKeyPressed.Tick += TimerKeyPressed_Tick;
        }

        [DllImport("user32.dll", SetLastError = true)]
        private static extern bool RegisterHotKey(IntPtr hWnd, int id, int fsModifiers, int vk);

        [DllImport("user32.dll", SetLastError = true)]
        private static extern bool UnregisterHotKey(IntPtr hWnd, int id);

        /// <summary>
        /// Messages that are already handled, and hotkey ids other than this one, are skipped. A
        /// matching message is marked handled even when the press is then dropped.
        /// </summary>
        private void NW_EventHandler(ref Message m, ref bool handled)
        {
            if (handled)
                return;
            if (m.Msg == WM_HOTKEY)
            {
                if (m.WParam.ToInt32() == HotkeyIndex)
                {
                    handled = true;
                    // debounce control
                    if (!TimerKeyPressed.Enabled && Str.IsEmpty(Hotkey.SettingUp))
                    {
                        // An accepted press resets the count, starts the timer and raises the
                        // event once. Later messages are dropped while the timer runs or while any
                        // hotkey is in setup.
                        Ticks = 0;
                        Timers.Enable(TimerKeyPressed);
                        HotkeyPressed?.Invoke(this, new EventArgs());
                    }
                }
            }
        }

        /// <summary>
        /// With a pause of zero or less, the timer stops on the first tick that has no modifier
        /// held.
        /// </summary>
        public void SetPause(double seconds)
        {
            // Rounded to whole ticks, so 0.3 s gives 3 ticks.
            TicksPause = (int)Math.Round(seconds / Hotkey.TickValue);
        }

        /// <summary>
        /// While a modifier is held and long press is on, Ticks climbs, and the event fires again
        /// only when Ticks equals LongPressTicks; with 5, that is the 5th held tick, about 0.5 s
        /// in. Without long press, holding a modifier keeps the timer running but leaves Ticks
        /// unchanged.
        /// </summary>
        private void TimerKeyPressed_Tick(object sender, EventArgs e)
        {
            if (SKey.ModifierKeyPressed())
            {
                if (CanLongPress)
                {
                    if (++Ticks == LongPressTicks)
                    {
                        HotkeyPressed?.Invoke(this, new EventArgs());
                    }
                }
            }
            else
            {
                // Held ticks count toward the pause too: with a pause of 3 and two held ticks, the
                // first free tick stops the timer.
                if (++Ticks >= TicksPause)
                    TimerKeyPressed.Enabled = false;
            }
        }

        /// <summary>
        /// Disable unregisters the hotkey, clears its keys and ends any setup in progress; after
        /// that, the instance detaches from the dispatcher.
        /// </summary>
        public void Dispose()
        {
            Disable();
            EventDispatchingNativeWindow.Instance.EventHandler -= NW_EventHandler;
        }

        public bool Register(out string status, Keys keyCode, bool ctrl, bool shift, bool alt, bool win = false)
        {
            // The temporary instance only carries the key values. Disposing it also calls
            // EndSetup.
            Hotkey k = new Hotkey { KeyCode = keyCode, Ctrl = ctrl, Shift = shift, Alt = alt, Win = win };
            try { return Register(out status, k); }
            finally { k.Dispose(); }
        }

        /// <summary>
        /// Changes the registration only if k has keys that differ from the current registration,
        /// or if nothing is registered yet. Returns true only when a new registration succeeds, so
        /// an unchanged combination returns false even though it is still registered. Setup always
        /// ends here.
        /// </summary>
        public bool Register(out string status, Hotkey k)
        {
            bool result = false;
            if (k.GotKeys)
            {
                if (!Registered || Hotkey.NotEqual(this, k))
                {
                    if (Registered)
                    {
                        // If unregistering fails, Registered stays true and the block below is
                        // skipped, so the old keys are kept.
                        Registered = !UnregisterHotKey(EventDispatchingNativeWindow.Instance.Handle, HotkeyIndex);
                    }
                    if (!Registered)
                    {
                        KeyCode = k.KeyCode;
                        Ctrl = k.Ctrl;
                        Shift = k.Shift;
                        Alt = k.Alt;
                        Win = k.Win;
                        // Summing distinct bits is the same as OR-ing them: Ctrl plus Shift gives
                        // 2 + 4 = 6.
                        Registered = result = RegisterHotKey(EventDispatchingNativeWindow.Instance.Handle, 
                                                                    HotkeyIndex, 
                                                                    (Alt ? MOD_ALT : 0) + 
                                                                    (Ctrl ? MOD_CONTROL : 0) + 
                                                                    (Shift ? MOD_SHIFT : 0) + 
                                                                    (Win ? MOD_WIN : 0), 
                                                                    (int)KeyCode);
                    }
                }
            }
            Hotkey.EndSetup();
            status = Hotkey.Status(this);
            return result;
        }

        /// <summary>
        /// Registers the stored combination if one exists and is not yet registered, and returns
        /// the registration state in either case.
        /// </summary>
        public bool Register()
        {
            if (GotKeys && !Registered)
            {
                Registered = RegisterHotKey(EventDispatchingNativeWindow.Instance.Handle,
                                                    HotkeyIndex,
                                                    (Alt ? MOD_ALT : 0) +
                                                    (Ctrl ? MOD_CONTROL : 0) +
                                                    (Shift ? MOD_SHIFT : 0) +
                                                    (Win ? MOD_WIN : 0),
                                                    (int)KeyCode);
            }
            return Registered;
        }

        /// <summary>
        /// Keys are cleared only when unregistering succeeded or nothing was registered; a failed
        /// unregister keeps both the registration and the keys.
        /// </summary>
        public void Disable()
        {
            if (Registered)
                Registered = !UnregisterHotKey(EventDispatchingNativeWindow.Instance.Handle, HotkeyIndex);
            if (!Registered)
            {
                Ctrl = Shift = Alt = Win = false;
                KeyCode = Keys.None;
            }
            Hotkey.EndSetup();
        }

        /// <summary>
        /// Saves the combination before Disable clears it, then marks this hotkey as in setup,
        /// which makes Status show the press prompt.
        /// </summary>
        public void DisableAndStartSetup()
        {
            bk_KeyCode = KeyCode;
            bk_Ctrl = Ctrl;
            bk_Shift = Shift;
            bk_Alt = Alt;
            bk_Win = Win;
            Disable();
            StartSetup(Name);
        }

        /// <summary>
        /// If setup produced a registration, this only ends setup. Otherwise it re-registers the
        /// saved combination, which also ends setup; if no combination was saved, GotKeys is false
        /// and nothing is registered.
        /// </summary>
        public void EndSetupAndEnable()
        {
            if (Registered)
            {
                EndSetup();
            } 
            else
            {
                Register(out _, bk_KeyCode, bk_Ctrl, bk_Shift, bk_Alt, bk_Win);
            } 
        }

        public void EnableLongPress(int longPressTicks = 5)
        {
            CanLongPress = true;
            LongPressTicks = longPressTicks;
        }

        /// <summary>
        /// True if any modifier or a key is set; a modifier on its own counts.
        /// </summary>
        public bool GotKeys
        {
            get { return Ctrl || Shift || Alt || Win || KeyCode != Keys.None; }
        }

        /// <summary>
        /// Ticks is reset only on a new accepted press, so this stays true after the keys are
        /// released.
        /// </summary>
        public bool LongPress
        {
            get { return Ticks > LongPressTicks - 1; }
        }

        public bool IsPressed
        {
            get { return TimerKeyPressed.Enabled; }
        }
    }
}
