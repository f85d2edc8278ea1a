using PELRIMEX.IO;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

namespace PELRIMEX.Interface {
    /// <summary>
    /// Provides a concise way to manage multiple hotkeys in a Windows Forms application.
    /// </summary>
    public sealed class Hotkeys {
        /// <summary>
        /// The number of hotkeys managed by this instance of the Hotkeys class.
        /// </summary>
        public int Count;
        /// <summary>
        /// A private readonly List that stores Hotkey objects.
        /// </summary>
        /// <remarks>
        /// This list is used to manage hotkeys within the Hotkeys class.
        /// </remarks>
        readonly List<Hotkey> HKs = [];
        /// <summary>
        /// Initializes a new instance of the Hotkeys class with the specified names and error display option.
        /// </summary>
        /// <param name="names">The names of the hotkeys to create.</param>
        public Hotkeys(Err showErr, params string[] names) {
            Init(names, showErr);
        }
        /// <summary>
        /// Initializes a new instance of the Hotkeys class with the specified hotkey names.
        /// </summary>
        /// <param name="names">An array of strings representing the names of the hotkeys.</param>
        public Hotkeys(params string[] names) {
            Init(names);
        }
        /// <summary>
        /// Initializes a new instance of the Hotkeys class with the specified hotkey names and event handlers.
        /// </summary>
        /// <param name="name1">The name of the first hotkey.</param>
        /// <param name="action1">The event handler for the first hotkey's press event.</param>
        /// <param name="name2">The name of the second hotkey.</param>
        /// <param name="action2">The event handler for the second hotkey's press event.</param>
        /// <param name="name3">The name of the third hotkey.</param>
        /// <param name="action3">The event handler for the third hotkey's press event.</param>
        public Hotkeys(Err showErr, string name1, MethodInvoker action1, string name2, MethodInvoker action2, string name3, MethodInvoker action3) {
            Init([name1, name2, name3], showErr);
            AddEvents([action1, action2, action3]);
        }
        public Hotkeys(string name1, MethodInvoker action1, string name2, MethodInvoker action2, string name3, MethodInvoker action3) {
            Init([name1, name2, name3]);
            AddEvents([action1, action2, action3]);
        }
        /// <summary>
        /// Hotkeys are created in the order of names, and that order fixes every index used by the
        /// index-based overloads and by AddEvents.
        /// </summary>
        void Init(string[] names, Err showErr = Err.Show) {
            Count = names.Length;
            if(Count > 0) {
                for(var i = 0; i < Count; i++) HKs.Add(new(names[i], false));
                // Saved keys are loaded only when at least one name was given, so an empty
                // instance never touches the file.
                Read(showErr);
            }
        }
        /// <summary>
        /// Adds event handlers to the hotkeys managed by this instance of the Hotkeys class.
        /// </summary>
        /// <param name="actions">An array of EventHandler objects representing the event handlers to add.</param>
        public void AddEvents(params EventHandler[] actions) {
            // Handlers are attached by position and only when there is exactly one per hotkey; if
            // the counts differ, nothing is attached.
            if(Count == actions.Length) for(var i = 0; i < Count; i++) HKs[i].HotkeyPressed += actions[i].Invoke;
        }
        /// <summary>
        /// Adds a list of Windows.Forms.MethodInvoker objects as event handlers, when the keys are pressed.
        /// </summary>
        /// <param name="actions">The list of Windows.Forms.MethodInvoker objects to add as event handlers.</param>
        public void AddEvents(params MethodInvoker[] actions) {
            // Handlers are attached by position and only when the counts match exactly; otherwise
            // the call does nothing.
            if(Count == actions.Length) for(var i = 0; i < Count; i++) {
                    // The invoker is copied into a local so that each lambda captures its own
                    // action.
                    var action = actions[i];
                    HKs[i].HotkeyPressed += (sender, e) => { action.Invoke(); };
                }
        }
        /// <summary>
        /// Enables long press functionality for a specified hotkey.
        /// </summary>
        /// <param name="name">The name of the hotkey to enable long press functionality for.</param>
        /// <param name="longPressTicks">The duration in ticks that a key must be pressed for it to be considered a long press.</param>
        public void EnableLongPress(string name, int longPressTicks = 5) {
            if(Get(name, out Hotkey hk)) hk.EnableLongPress(longPressTicks);
        }
        /// <summary>
        /// Enables long press functionality for a specified hotkey.
        /// </summary>
        /// <param name="index">The index of the hotkey to enable long press functionality for.</param>
        /// <param name="longPressTicks">The duration in ticks that a key must be pressed for it to be considered a long press.</param>
        public void EnableLongPress(int index, int longPressTicks = 5) {
            HKs[index].EnableLongPress(longPressTicks);
        }
        /// <summary>
        /// Sets the pause duration for a specified hotkey.
        /// </summary>
        /// <param name="name">The name of the hotkey to set the pause duration for.</param>
        /// <param name="seconds">The duration in seconds to pause the hotkey.</param>
        public void SetPause(string name, double seconds) {
            if(Get(name, out Hotkey hk)) hk.SetPause(seconds);
        }
        /// <summary>
        /// Sets the pause duration for a specified hotkey.
        /// </summary>
        /// <param name="index">The index of the hotkey to set the pause duration for.</param>
        /// <param name="seconds">The duration in seconds to pause the hotkey.</param>
        public void SetPause(int index, double seconds) {
            HKs[index].SetPause(seconds);
        }
        /// <summary>
        /// Retrieves a Hotkey object by its name.
        /// </summary>
        /// <param name="name">The name of the hotkey to retrieve.</param>
        /// <param name="hk">The output parameter that will hold the retrieved Hotkey object.</param>
        /// <returns>True if the hotkey was successfully retrieved, false otherwise.</returns>
        public bool Get(string name, out Hotkey hk) {
            for(var i = 0; i < Count; i++) {
                if(Str.Equal(HKs[i].Name, name, true)) {
                    hk = HKs[i];
                    return true;
                }
            }
            hk = null;
            return false;
        }
        /// <summary>
        /// Gets the index of the hotkey with the specified name.
        /// </summary>
        /// <param name="name">The name of the hotkey to get the index for.</param>
        /// <param name="index">The index of the hotkey with the specified name, or -1 if not found.</param>
        /// <returns>True if the hotkey with the specified name is found, otherwise false.</returns>
        public bool Get(string name, out int index) {
            for(var i = 0; i < Count; i++) {
                if(Str.Equal(HKs[i].Name, name, true)) {
                    index = i;
                    return true;
                }
            }
            index = -1;
            return false;
        }
        /// <summary>
        /// Checks whether one of the hotkeys is currently being set up.
        /// </summary>
        /// <param name="index">When this method returns, contains the index of the hotkey being set up, or -1.</param>
        /// <returns>True if one of the hotkeys is being set up, false otherwise.</returns>
        public bool IsSettingUp(out int index) {
            return Get(Hotkey.SettingUp, out index);
        }
        /// <summary>
        /// Setup state is shared through Hotkey.SettingUp rather than stored per instance; an empty
        /// name means no setup is in progress.
        /// </summary>
        public bool IsSettingUp(out string name) {
            return Str.NotEmpty(name = Hotkey.SettingUp);
        }
        /// <summary>
        /// Starts the setup process for the hotkey at the specified index.
        /// </summary>
        /// <param name="index">The index of the hotkey to set up.</param>
        public string StartSetup(int index) {
            Hotkey.StartSetup(HKs[index].Name);
            return Status(index);
        }
        /// <summary>
        /// Initiates the setup process for the hotkey with the specified name.
        /// </summary>
        /// <param name="name">The name of the hotkey to set up.</param>
        /// <returns>The status of the hotkey after the setup process.</returns>
        public string StartSetup(string name) {
            // No name check is made here, so an unknown name still starts setup and the returned
            // status is then empty.
            Hotkey.StartSetup(name);
            return Status(name);
        }
        /// <summary>
        /// Ends the setup process for the hotkey at the specified index.
        /// </summary>
        /// <param name="index">The index of the hotkey to update.</param>
        public string EndSetup(int index) {
            Hotkey.EndSetup();
            return Status(index);
        }
        /// <summary>
        /// Completes the setup process for a specified hotkey.
        /// </summary>
        /// <param name="name">The name of the hotkey to complete the setup for.</param>
        public string EndSetup(string name) {
            Hotkey.EndSetup();
            return Status(name);
        }
        /// <summary>
        /// Disables the hotkey at the specified index and starts the setup process.
        /// </summary>
        /// <param name="index">The index of the hotkey to disable and set up.</param>
        public string DisableAndStartSetup(int index) {
            HKs[index].DisableAndStartSetup();
            return Status(index);
        }
        /// <summary>
        /// Disables the specified hotkey and initiates the setup process.
        /// </summary>
        /// <param name="name">The name of the hotkey to disable and set up.</param>
        public string DisableAndStartSetup(string name) {
            if(Get(name, out Hotkey hk)) hk.DisableAndStartSetup();
            return Status(name);
        }
        /// <summary>
        /// Ends the setup process for a hotkey with the specified index and enables it.
        /// </summary>
        /// <param name="index">The index of the hotkey to end setup and enable.</param>
        public string EndSetupAndEnable(int index) {
            HKs[index].EndSetupAndEnable();
            return Status(index);
        }
        /// <summary>
        /// Ends the setup process for a hotkey with the specified name and enables it.
        /// </summary>
        /// <param name="name">The name of the hotkey to end the setup process for and enable.</param>
        public string EndSetupAndEnable(string name) {
            if(Get(name, out Hotkey hk)) hk.EndSetupAndEnable();
            return Status(name);
        }
        /// <summary>
        /// Disables the hotkey with the specified name.
        /// </summary>
        /// <param name="name">The name of the hotkey to disable.</param>
        public void Disable(string name) {
            if(Get(name, out Hotkey hk)) {
                hk.Disable();
                // The disabled state is saved at once, so it persists for this user.
                Write();
            }
        }
        /// <summary>
        /// Disables the Hotkey at the specified index and updates the Hotkeys object.
        /// </summary>
        /// <param name="index">The index of the Hotkey to disable.</param>
        public void Disable(int index) {
            HKs[index].Disable();
            Write();
        }
        /// <summary>
        /// Disposes the current instance of the Hotkeys class and releases any unmanaged resources.
        /// </summary>
        /// <remarks>
        /// This method should be called when finished using the Hotkeys class to release resources.
        /// </remarks>
        public void Dispose() {
            // Only the first Count hotkeys are disposed; Count matches the list length as long as
            // Init is the only place that fills it.
            for(var i = 0; i < Count; i++) HKs[i].Dispose();
        }
        /// <summary>
        /// Gets the status of the specified hotkey by name.
        /// </summary>
        /// <param name="name">The name of the hotkey to get the status of.</param>
        /// <returns>The status of the specified hotkey, or an empty string if the hotkey is not found.</returns>
        public string Status(string name) {
            return !Get(name, out Hotkey hk) ? Str.Empty : Hotkey.Status(hk);
        }
        /// <summary>
        /// Returns a status string for the hotkey at the specified index.
        /// </summary>
        /// <param name="index">The index of the hotkey to get the status of.</param>
        /// <returns>A status string indicating the current state of the hotkey.</returns>
        public string Status(int index) {
            return Hotkey.Status(HKs[index]);
        }
        /// <summary>
        /// Returns the number of hotkeys with keys set.
        /// </summary>
        /// <returns>The number of hotkeys with keys set.</returns>
        public int CountSet() {
            var c = 0;
            for(var i = 0; i < Count; i++) if(HKs[i].GotKeys) c++;
            return c;
        }
        /// <summary>
        /// Registers a hotkey with the specified name and key combination.
        /// </summary>
        /// <param name="name">The name of the hotkey to register.</param>
        /// <param name="status">When this method returns, contains a string indicating the status of the registration.</param>
        /// <param name="keyCode">The key code of the hotkey to register.</param>
        /// <param name="ctrl">Whether the Ctrl key should be pressed along with the key code.</param>
        /// <param name="shift">Whether the Shift key should be pressed along with the key code.</param>
        /// <param name="alt">Whether the Alt key should be pressed along with the key code.</param>
        /// <param name="win">Whether the Windows key should be pressed along with the key code.</param>
        /// <returns>True if the hotkey was successfully registered, otherwise false.</returns>
        public bool Register(string name, out string status, Keys keyCode, bool ctrl, bool shift, bool alt, bool win = false) {
            if(Get(name, out Hotkey hk)) {
                // Settings are saved only when the registration call returns true; the result
                // reported to the caller is the Registered state.
                if(hk.Register(out status, keyCode, ctrl, shift, alt, win)) Write();
                return hk.Registered;
            } else {
                // When the name is unknown, any setup in progress is ended anyway, so the user
                // interface does not stay in setup mode.
                Hotkey.EndSetup();
                status = Str.Empty;
                return false;
            }
        }
        /// <summary>
        /// Registers a hotkey at the specified index with the given key combination.
        /// </summary>
        /// <param name="index">The index of the hotkey to register.</param>
        /// <param name="status">When this method returns, contains a string indicating the status of the registration.</param>
        /// <param name="keyCode">The key code of the hotkey to register.</param>
        /// <param name="ctrl">Whether the Ctrl key should be pressed along with the key code.</param>
        /// <param name="shift">Whether the Shift key should be pressed along with the key code.</param>
        /// <param name="alt">Whether the Alt key should be pressed along with the key code.</param>
        /// <param name="win">Whether the Windows key should be pressed along with the key code.</param>
        /// <returns>True if the hotkey was successfully registered, otherwise false.</returns>
        public bool Register(int index, out string status, Keys keyCode, bool ctrl, bool shift, bool alt, bool win = false) {
            if(HKs[index].Register(out status, keyCode, ctrl, shift, alt, win)) Write();
            return HKs[index].Registered;
        }
        /// <summary>
        /// Check if a hotkey is registered with the given name.
        /// </summary>
        /// <param name="name">The name of the hotkey to test.</param>
        /// <returns>
        /// True if a hotkey is registered with the given name, otherwise false.
        /// </returns>
        public bool Registered(string name) {
            return Get(name, out Hotkey hk) && hk.Registered;
        }
        /// <summary>
        /// Check if the hotkey at the specified index is registered.
        /// </summary>
        /// <param name="index">The index of the hotkey to test.</param>
        /// <returns>True if the hotkey with the specified index is registered, otherwise false.</returns>
        public bool Registered(int index) {
            return HKs[index].Registered;
        }
        /// <summary>
        /// Checks if the specified hotkey has any key combinations registered.
        /// </summary>
        /// <param name="name">The name of the hotkey to check.</param>
        /// <returns>True if the hotkey has any key combinations registered, otherwise false.</returns>
        public bool GotKeys(string name) {
            return Get(name, out Hotkey hk) && hk.GotKeys;
        }
        /// <summary>
        /// Checks if the specified hotkey has any key combinations registered.
        /// </summary>
        /// <param name="index">The index of the hotkey to check.</param>
        /// <returns>True if the hotkey has any key combinations registered, otherwise false.</returns>
        public bool GotKeys(int index) {
            return HKs[index].GotKeys;
        }
        /// <summary>
        /// Sets the key combination for the hotkey at the specified index.
        /// </summary>
        /// <param name="index">The index of the hotkey to update.</param>
        /// <param name="keyCode">The key code of the new key combination.</param>
        /// <param name="ctrl">Whether the Ctrl key should be pressed in the new key combination.</param>
        /// <param name="shift">Whether the Shift key should be pressed in the new key combination.</param>
        /// <param name="alt">Whether the Alt key should be pressed in the new key combination.</param>
        /// <param name="win">Whether the Windows key should be pressed in the new key combination.</param>
        public void SetKey(int index, Keys keyCode, bool ctrl, bool shift, bool alt, bool win = false) {
            // This sets the fields only, without registering or saving, so Register or Write must
            // follow for the change to take effect.
            var hk = HKs[index];
            hk.KeyCode = keyCode;
            hk.Ctrl = ctrl;
            hk.Shift = shift;
            hk.Alt = alt;
            hk.Win = win;
        }
        /// <summary>
        /// Writes the hotkey configuration to a file.
        /// </summary>
        public void Write(Err showErr = Err.Dialog) {
            // With no hotkeys there is nothing to write, and the existing file is left unchanged.
            if(Count == 0) return;
            using var bw = Data.BW();
            Try.Write(bw, () => {
                var c = CountSet();
                // The count is stored as one byte, so Convert.ToByte throws if more than 255
                // hotkeys have keys set.
                bw.Write(Convert.ToByte(c));
                if(c > 0) {
                    // Modifier bits are packed in Ctrl, Shift, Alt, Win order, four per hotkey
                    // that has keys, and only for such hotkeys; Read depends on this exact order.
                    var bits = new BitArray(c * 4);
                    for(int i = 0, si = 0; i < Count; i++) if(HKs[i].GotKeys) {
                            bits[si++] = HKs[i].Ctrl;
                            bits[si++] = HKs[i].Shift;
                            bits[si++] = HKs[i].Alt;
                            bits[si++] = HKs[i].Win;
                        }
                    bw.Write(Data.ToBytes(bits));
                    // Names and key codes are written in a second pass in the same order as the
                    // bits, so Read can pair the record at position i with bits 4i to 4i+3.
                    for(int i = 0; i < Count; i++) if(HKs[i].GotKeys) {
                            bw.Write(HKs[i].Name);
                            // A key code is stored as a single byte, so Convert.ToByte throws for
                            // any Keys value above 255, such as one carrying modifier flags.
                            bw.Write(Convert.ToByte(HKs[i].KeyCode));
                        }
                }
            }, Sett.File("Hotkeys.dat", ResType.PerUserOrProtected), showErr: showErr);
        }
        /// <summary>
        /// Reads the hotkeys from the Hotkeys.dat file and registers them with the system.
        /// </summary>
        public void Read(Err showErr = Err.Dialog) {
            using var br = Try.BR(Sett.File("Hotkeys.dat", ResType.PerUserOrProtected), out int read, showErr: showErr);
            // The file is parsed only when the read result is 0; any other value leaves every
            // hotkey without keys.
            if(read == 0) {
                // The first byte is the count of saved hotkeys, as written by Write; a count of 0
                // means no further data follows.
                var c = br.ReadByte();
                if(c > 0) {
                    // Each saved hotkey takes four modifier bits, so the bit block is rounded up
                    // to whole bytes; three saved hotkeys give (3 * 4 + 7) / 8 = 2 bytes. This
                    // must match the layout that Write produces.
                    var n = (c * 4 + 7) / 8;
                    var bits = new BitArray(br.ReadBytes(n));
                    for(int i = 0, si = 0; i < c; i++) {
                        // Unknown names are still consumed, so the bit index moves on by 4 and the
                        // key byte is read, which keeps the stream aligned for the records that
                        // follow.
                        if(Get(br.ReadString(), out Hotkey hk))
                            hk.Register(out var status, new Hotkey("", false) {
                                Ctrl = bits[si++],
                                Shift = bits[si++],
                                Alt = bits[si++],
                                Win = bits[si++],
                                KeyCode = (Keys)br.ReadByte()
                            });
                        else { si += 4; br.ReadByte(); }
                    }
                }
            }
        }
        /// <summary>
        /// Checks if the specified hotkey is currently pressed.
        /// </summary>
        /// <param name="name">The name of the hotkey to check.</param>
        /// <returns>True if the hotkey is currently pressed, otherwise false.</returns>
        public bool IsPressed(string name) {
            return Get(name, out Hotkey hk) && hk.IsPressed;
        }
        /// <summary>
        /// Checks if the hotkey at the specified index is currently pressed.
        /// </summary>
        /// <param name="index">The index of the hotkey to check.</param>
        /// <returns>True if the hotkey is pressed, otherwise false.</returns>
        public bool IsPressed(int index) {
            return HKs[index].IsPressed;
        }
    }
}
