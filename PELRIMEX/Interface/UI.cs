/*
 * Central helper for a WinForms app: it shows message, question, retry and hotkey dialogs built on
 * FormSay, loads and saves color themes, and pushes font, color and text changes to open forms.
 * The scaling factor, screen count and hidden helper form are worked out on first read and cached
 * in static fields, where zero means "not computed yet". Theme and language changes go through
 * Update and UpdateTheme, which store the new value in Sett only after it loads and then call the
 * per-control Update* methods. The remaining helpers attach form dragging, drag-and-drop and
 * double buffering to control trees, and read or write clipboard text.
 */
using PELRIMEX.API;
using PELRIMEX.API.CsObjects;
using PELRIMEX.Com;
using PELRIMEX.IO;
using PELRIMEX.Translate;
using System;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;

namespace PELRIMEX.Interface
{
	public static class UI
	{
		#region declarations
		internal static readonly object Lock = new object();
		/// <summary>
		/// A single tray icon for the whole app; SetNIcon fills it in and shows it.
		/// </summary>
		public   static readonly  NotifyIcon NIcon = new NotifyIcon();
		/// <summary>
		/// Zero or null in these fields means the matching property below has not computed its
		/// value yet.
		/// </summary>
		static         Form     _EmptyForm                      = null;
		static         float    _PrimaryScreenScalingFactor     = 0;
		static         float    _LastScalingFactor              = 0;
		static         int      _ScreenCount                    = 0;
		internal static Form    LastScaledForm;
		internal static bool ThemeEdited { get; set; } = false;
		#endregion

		#region basic calls
		/// <summary>
		/// A null icon or text falls back to the app icon and product name from Sett. Every call
		/// makes the icon visible again.
		/// </summary>
		public static void SetNIcon(Icon icon = null, string text = null)
		{
			NIcon.Icon    = icon ?? Sett.AppIcon;
			NIcon.Text    = text ?? Sett.Product;
			NIcon.Visible = true;
		}

		/// <summary>
		/// If missing ScalingFactor: call as early as possible for correct app scaling factor!
		/// </summary>
		public static Form EmptyForm => _EmptyForm ?? (_EmptyForm = new Form());

		/// <summary>
		/// The helper form's horizontal DPI is divided by 96, the 100% baseline, so 144 DPI gives
		/// 1.5. The result is cached after the first positive read, and the internal setter can
		/// replace it.
		/// </summary>
		public static float PrimaryScreenScalingFactor
		{
			get
			{
				if (_PrimaryScreenScalingFactor > 0)
				{ return _PrimaryScreenScalingFactor; }
				return _PrimaryScreenScalingFactor = EmptyForm.CreateGraphics().DpiX / 96.0f;
			}
			internal set { _PrimaryScreenScalingFactor = value; }
		}

		/// <summary>
		/// Holds the scaling factor last applied by UpdateFormToDPI. Until that method sets it, it
		/// reads as the primary screen's factor.
		/// </summary>
		internal static float LastScalingFactor
		{
			get
			{
				if (_LastScalingFactor > 0)
				{ return _LastScalingFactor; }
				return _LastScalingFactor = PrimaryScreenScalingFactor;
			}
			set { _LastScalingFactor = value; }
		}

		/// <summary>
		/// The monitor count is read once and then cached. Setting it to 0 makes the next read
		/// query SystemInformation again.
		/// </summary>
		public static int ScreenCount
		{
			get
			{
				if (_ScreenCount > 0)
				{ return _ScreenCount; }
				return _ScreenCount = SystemInformation.MonitorCount;
			}
			internal set { _ScreenCount = value; }
		}
		#endregion

		#region message boxes
		/// <summary>
		/// Returns false without showing anything when the mode is silent or the text is empty.
		/// Err.Dialog shows a modal form and disposes it. Any other mode shows a modeless form and
		/// returns at once. A critical message also gets the ask/retry button layout.
		/// </summary>
		public static bool Say(string text, bool critical = false, Err showErr = Err.Dialog, bool coverParent = false)
		{
			if (showErr == Err.Silent || Str.IsEmpty(text))
			{ return false; }
			if (showErr == Err.Dialog)
			{
				using (FormSay fd = new FormSay(text, critical, askOrRetry: critical, resizeForText: true, coverParent: coverParent, focusOnControl: true))
				{ fd.ShowDialog(); }
			}
			else
			{
				new FormSay(text, critical, askOrRetry: critical, resizeForText: true, coverParent: coverParent, focusOnControl: false).Show();
			}
			return true;
		}

		/// <param name="ex">Exception.</param>
		/// <param name="topText">Optional description about the circumstances.</param>
		/// <param name="fileToSaveErrorTo">[optional] file where error details will be saved at.</param>
		public static bool Say(Exception ex, string topText, Err showErr = Err.Dialog, string fileToSaveErrorTo = null)
		{
			// Silent mode skips building the text, so no file is written either.
			if (showErr == Err.Silent)
			{ return false; }

			// The text is laid out as the optional top text, then the message, then the stack
			// trace, each joined by Str.NLL.
			StringBuilder sb = new StringBuilder(topText.NotEmpty() ? topText : Str.Empty);
			if (topText.NotEmpty())
			{ sb.Append(Str.NLL); }

			sb.Append(ex.Message);

			sb.Append(Str.NLL);
			sb.Append(ex.StackTrace);

			// The file is written with the same error mode. The "saved to" note is added only
			// after the write succeeds, so it appears in the dialog but not in the saved file.
			if (fileToSaveErrorTo.NotEmpty() && Files.WriteText(fileToSaveErrorTo, sb.ToString(), false, showErr))
			{
				sb.Append(Str.NLL);
				sb.Append(Translator.Get("Error saved to") + Str.SP);
				sb.Append(fileToSaveErrorTo);
			}
			// Exception reports are always shown as critical.
			return Say(sb.ToString(), true, showErr);
		}

		/// <param name="ex">Exception.</param>
		/// <param name="fileToSaveErrorTo">[optional] file where error details will be saved at.</param>
		public static bool Say(Exception ex, Err showErr = Err.Dialog, string fileToSaveErrorTo = null)
		{ return Say(ex, null, showErr, fileToSaveErrorTo); }

		public static bool SayFileMissing(string file, Err showErr = Err.Dialog)
		{ return Say(Str.JoinNL(Translator.Get("File missing:"), file), true, showErr); }

		public static bool SayDirMissing(string path, Err showErr = Err.Dialog)
		{ return Say(Str.JoinNL(Translator.Get("Directory missing:"), path), true, showErr); }

		/// <summary>
		/// The silent check comes first so no translation work is done. The heading names only the
		/// file name, taken from the path by Paths.GetName.
		/// </summary>
		internal static void SayDataProcessingIssue(Exception ex, string file, Err showErr = Err.Dialog)
		{
			if (showErr == Err.Silent)
			{ return; }
			Say(ex, Translator.Get("Data processing issue:") + " " + Paths.GetName(file), showErr);
		}

		/// <summary>
		/// Reuses FormSay as a key-capture dialog, with the cancel button relabeled "Disable".
		/// Returns whether the hotkey is registered after the dialog closes.
		/// </summary>
		public static bool SetHotkey(string name, string action, Hotkeys hk)
		{
			using (FormSay fd = new FormSay(Str.Empty, false, askOrRetry: true, resizeForText: false, coverParent: false, focusOnControl: true))
			{
				fd.Text = Translator.Get("Hotkey setup");
				fd.btnCancel.Text = Translator.Get("Disable");
				// With no CancelButton, Escape reaches the KeyDown handler below instead of
				// closing the dialog with Cancel.
				fd.CancelButton = null;

				// Escape without modifiers (no CancelButton takes it first) ends setup and closes the
				// dialog with OK, keeping the registered hotkey. While in setup mode a valid key
				// combination is registered. Outside setup mode, pressing any modifier disables the
				// current hotkey and restarts setup.
				fd.KeyDown += (sender, e) =>
				{
					if (e.KeyCode == Keys.Escape && !e.ModifierKeyPressed())
					{
						hk.EndSetupAndEnable(name);
						fd.DialogResult = DialogResult.OK;
					}
					else if (Hotkey.IsSettingUp)
					{
						if (e.IsValid(out Keys key, out bool ctrl, out bool shift, out bool alt))
						{
							hk.Register(name, out string hotkey, key, ctrl, shift, alt, false);
							ShowInfo(hotkey);
						}
					}
					else if (e.ModifierKeyPressed())
					{
						ShowInfo(hk.DisableAndStartSetup(name));
					}
				};

				// Each time the dialog gains focus, it shows the current binding if one exists;
				// otherwise it starts setup.
				fd.Activated += (sender, e) => { ShowInfo(hk.Registered(name) ? hk.Status(name) : hk.StartSetup(name)); };
				// When focus leaves, any setup in progress ends. Outside setup, the empty string
				// makes ShowInfo leave the label as it is.
				fd.Deactivate += (sender, e) => { ShowInfo(Hotkey.IsSettingUp ? hk.EndSetup(name) : Str.Empty); };

				DialogResult dr = fd.ShowDialog();
				// The Disable button returns Cancel, and so does closing the window from its title
				// bar, so both remove an existing binding.
				if (dr == DialogResult.Cancel && hk.Registered(name))
				{ hk.Disable(name); }

				// local
				void ShowInfo(string hotkey)
				{
					// An empty hotkey text leaves the label and button state unchanged.
					if (hotkey.IsEmpty())
					{ return; }
					StringBuilder sb = new StringBuilder(Translator.Get("Action:"));
					sb.Append(Str.SP);
					sb.Append(action);
					sb.Append(Str.NL);

					sb.Append(Translator.Get("Hotkey:"));
					sb.Append(Str.SP);
					sb.Append(hotkey);
					// The Disable button is enabled only while something is registered, because
					// otherwise there is nothing to disable.
					if (hk.Registered(name))
					{
						Btn.Enable(fd.btnCancel);
						sb.Append(Str.NLL);
						sb.Append(Translator.Get("Hotkey is set."));
						sb.Append(Str.SP);
						sb.Append(Translator.Get("To change it press the keys."));
					}
					else
					{
						Btn.Disable(fd.btnCancel);
					}
					fd.labReason.Text = sb.ToString();
				}
			}

			return hk.Registered(name);
		}
		#endregion message boxes

		#region user interaction dialogs
		/// <summary>
		/// Modal question that returns true only for OK. The optional okBtnText replaces the OK
		/// caption.
		/// </summary>
		public static bool Ask(string text, bool critical = false, bool coverParent = false, string okBtnText = null)
		{
			using (FormSay fd = new FormSay(text, critical, askOrRetry: true, resizeForText: false, coverParent: coverParent))
			{
				if (okBtnText.NotEmpty())
				{ fd.btnOK.Text = okBtnText; }
				return fd.ShowDialog() == DialogResult.OK;
			}
		}

		/// <summary>
		/// Modeless version that returns at once. onOK runs after the form closes, and only if it
		/// closed with OK.
		/// </summary>
		public static void Ask(string text, MethodInvoker onOK, bool critical = false, bool coverParent = false, string okBtnText = null)
		{
			FormSay fd = new FormSay(text, critical, askOrRetry: true, resizeForText: false, coverParent: coverParent);
			if (okBtnText.NotEmpty())
			{ fd.btnOK.Text = okBtnText; }
			fd.FormClosed += (sender, e) => { if (fd.DialogResult == DialogResult.OK) { onOK(); } };
			fd.Show();
		}

		/// <summary>
		/// Uses the same text layout as Say(Exception), but as a critical question. Returns true
		/// for OK.
		/// </summary>
		public static bool Ask(Exception ex, string topText = null)
		{
			StringBuilder sb = new StringBuilder(topText.NotEmpty() ? topText : Str.Empty);
			if (topText.NotEmpty())
			{ sb.Append(Str.NLL); }
			sb.Append(ex.Message);
			sb.Append(Str.NLL);
			sb.Append(ex.StackTrace);
			return Ask(sb.ToString(), true);
		}

		/// <summary>
		/// Offers solid colors only, with the custom-color panel already open. On cancel, selected
		/// is left unchanged and the method returns false.
		/// </summary>
		public static bool AskColor(ref Color selected)
		{
			using (ColorDialog fd = new ColorDialog())
			{
				fd.SolidColorOnly = true;
				fd.AnyColor       = true;
				fd.AllowFullOpen  = true;
				fd.FullOpen       = true;
				fd.Color          = selected;
				if (fd.ShowDialog() == DialogResult.OK)
				{
					selected = fd.Color;
					return true;
				}
				return false;
			}
		}

		/// <summary>
		/// Any result other than No counts as a retry. That includes Cancel, which closing the
		/// window returns.
		/// </summary>
		public static bool Retry(string text, bool coverParent = false, string okBtnText = "Try again")
		{
			using (FormSay fd = new FormSay(text, true, askOrRetry: true, resizeForText: false, coverParent: coverParent))
			{
				fd.btnOK.Text = okBtnText;
				return fd.ShowDialog() != DialogResult.No;
			}
		}

		/// <summary>
		/// Unlike Say(Exception), this shows only the message with a single line break after the
		/// top text, and no stack trace.
		/// </summary>
		public static bool Retry(Exception ex, string topText = null, bool coverParent = false)
		{
			StringBuilder sb = new StringBuilder(topText.NotEmpty() ? topText : Str.Empty);
			if (topText.NotEmpty())
			{ sb.Append(Str.NL); }
			sb.Append(ex.Message);
			return Retry(sb.ToString(), coverParent);
		}

		/// <summary>
		/// When not licensed, it returns true without reading anything. At start, settings are read
		/// silently, and FormUI opens only if themes are on and the read failed. Outside start,
		/// FormUI opens whenever themes are on. Cancelling FormUI returns false; OK writes the
		/// settings.
		/// </summary>
		internal static bool ShowSettings(bool onStart)
		{
			if (Sett.Licensed)
			{
				bool read = Sett.ReadSettings(onStart ? Err.Silent : Err.Dialog);
				if (Sett.UseThemes == true && (!onStart || !read))
				{
					using (FormUI fd = new FormUI())
					{
						if (fd.ShowDialog() != DialogResult.OK)
						{ return false; }
						Sett.WriteSettings(Err.Dialog);
					}
				}
			}
			return true;
		}

		public static bool ShowSettings()
		{ return ShowSettings(false); }

		/// <summary>
		/// Schedules ShowAbout once after secDelay seconds through Timers.JustRunOnce.
		/// </summary>
		public static void ShowAboutDelayed(double secDelay = 0.3, bool showHelp = false)
		{ Timers.JustRunOnce(secDelay, () => { ShowAbout(showHelp); }); }

		/// <summary>
		/// An About window that is already open is brought forward. A new modal one opens only when
		/// Forms.Activate reports that none could be activated.
		/// </summary>
		public static void ShowAbout(bool showHelp = false)
		{
			if (!Forms.Activate(typeof(FormAbout), FormActivationType.Hybrid))
			{
				using (FormAbout fd = new FormAbout(showHelp))
				{ fd.ShowDialog(); }
			}
		}

		public static bool SayAppRuns(Err showErr = Err.Dialog)
		{ return Say(Translator.Get("Another instance is already running."), showErr: showErr); }

		public static bool SayAppRunsElsewhere(Err showErr = Err.Dialog)
		{ return Say(Translator.Get("App is already running, from a different directory."), showErr: showErr); }

		#endregion user interaction dialogs

		#region colors
		/// <summary>
		/// An empty name resets all six color sets to defaults and returns true. Otherwise the
		/// theme is read from ThemesPath + name + ".dat" as a plain sequence, so the Read order
		/// must match the Write order in SaveTheme.
		/// </summary>
		internal static bool LoadTheme(string theme, Err showErr = Err.Show)
		{
			if (theme.IsEmpty())
			{
				BtnColors.Reset();
				CBtnColors.Reset();
				FormColors.Reset();
				GridColors.Reset();
				LabColors.Reset();
				MenuColors.Reset();
			}
			else
			{
				using (System.IO.BinaryReader br = Try.BR(Sett.ThemesPath + theme + ".dat", out int readErr, showErr: showErr, logName: "Theme"))
				{
					if (readErr == 0)
					{
						BtnColors.Read(br);
						CBtnColors.Read(br);
						FormColors.Read(br);
						GridColors.Read(br);
						LabColors.Read(br);
						MenuColors.Read(br);
						return true;
					}
					else if (Try.FileMissing(readErr))
					{
						Say(Translator.Get("File missing:") + Str.NL + theme + ".dat", true, showErr);
						UpdateTheme(Str.Empty);
						Sett.WriteSettings(showErr);
					}
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// An empty name is refused. An existing file is overwritten only when alwaysOverride is
		/// set or the user agrees. The six color sets are written in the same order LoadTheme reads
		/// them.
		/// </summary>
		internal static bool SaveTheme(string theme, bool alwaysOverride = false)
		{
			if (theme.IsEmpty())
			{ return false; }
			string file = theme + ".dat";
			string path = Sett.ThemesPath + file;
			if (!System.IO.File.Exists(path) || alwaysOverride || Ask(Translator.Get("File already exists:") + " " + file + Str.NL + Translator.Get("Override?")))
			{
				using (System.IO.BinaryWriter bw = Data.BW())
				{
					return Try.Write(bw, () =>
					{
						BtnColors.Write(bw);
						CBtnColors.Write(bw);
						FormColors.Write(bw);
						GridColors.Write(bw);
						LabColors.Write(bw);
						MenuColors.Write(bw);
					}, path, 0, Err.Dialog, 4, "Theme", EncryptionType.None, null);
				}
			}
			return false;
		}
		#endregion colors

		#region dpi
		/// <summary>
		/// Removes the primary screen's scaling from the configured size, then applies the target
		/// factor. For example, 9pt at primary 1.0 and target 1.5 gives 13.5pt, and 9pt at primary
		/// 1.5 and target 1.0 gives 6pt.
		/// </summary>
		private static Font GetScaledFont( float scalingFactor)
		{
			return new Font(
				Sett.Font.FontFamily,
				(Sett.Font.SizeInPoints / PrimaryScreenScalingFactor) * scalingFactor,
				Sett.Font.Style);
		}

		/// <summary>
		/// On one screen, or on a screen with the primary factor, this returns the shared Sett.Font
		/// instance itself. Otherwise it builds a new scaled font.
		/// </summary>
		private static Font GetDpiFont(Form f)
		{
			if (ScreenCount > 1)
			{
				float sf = ScreenWork.GetScreenScalingFactor(f);
				if (sf != PrimaryScreenScalingFactor)
				{ return GetScaledFont(sf); }
			}
			return Sett.Font;
		}

		/// <summary>
		/// Acts only with more than one monitor. It skips work when the same form is still on a
		/// screen with the same factor as last time. Only the most recently scaled form is
		/// remembered, so switching between two forms rescales each time.
		/// </summary>
		internal static void UpdateFormToDPI(Form f)
		{
			if (ScreenCount > 1)
			{
				float sf = ScreenWork.GetScreenScalingFactor(f);
				if (!ReferenceEquals(LastScaledForm, f) || LastScalingFactor != sf)
				{
					LastScalingFactor = sf;
					LastScaledForm = f;
					// The size is saved and restored so the font change does not leave the window
					// resized.
					Size s = f.Size;
					f.Font = GetScaledFont(sf);
					Grid.UpdateFonts(f);
					MenuX.UpdateFonts(f);
					f.Size = s;
				}
			}
		}

		internal static void UpdateFormsLocation()
		{
			foreach (Form item in Application.OpenForms)
			{ Forms.UpdateLocation(item); }
		}

		/// <summary>
		/// The hidden helper form also gets the base font. Each open form gets the font for its own
		/// screen, and its grids follow.
		/// </summary>
		internal static void UpdateFonts()
		{
			EmptyForm.Font = Sett.Font;
			foreach (Form item in Application.OpenForms)
			{
				item.Font = GetDpiFont(item);
				Grid.UpdateFonts(item);
			}
			MenuX.UpdateFonts();
		}

		#endregion dpi

		#region theme/language
		internal static void UpdateColors()
		{
			Forms.UpdateColors();
			Grid.UpdateColors();
			TBox.UpdateColors();
			RTBox.UpdateColors();
			Lab.UpdateColors();
			Btn.UpdateColors();
			CBtn.UpdateColors();
		}

		internal static void UpdateTexts()
		{
			MenuX.UpdateTexts();
			SKey.UpdateTexts();
			Grid.UpdateTexts();
			Lab.UpdateTexts();
			Btn.UpdateTexts();
			CBtn.UpdateTexts();
		}

		/// <summary>
		/// A null name just repaints with the current colors. The current name repaints without
		/// reloading. Any other name is stored only if it loads; for example, "" resets to the
		/// defaults and becomes the theme.
		/// </summary>
		internal static bool UpdateTheme(string theme = null)
		{
			if (theme == null || theme == Sett.Theme || LoadTheme(theme))
			{
				if (theme != null)
				{ Sett.Theme = theme; }
				UpdateColors();
				return true;
			}
			return false;
		}

		/// <summary>
		/// The font is compared by reference, so an equal but separate Font object still triggers a
		/// font update. Theme and language are stored only after they load; on failure, the old
		/// values and colors stay.
		/// </summary>
		internal static void Update(Font font, string lang, string theme, Err showErr = Err.Show)
		{
			if (!ReferenceEquals(font, Sett.Font))
			{
				Sett.Font = font;
				UpdateFonts();
			}
			if (theme != Sett.Theme && LoadTheme(theme, showErr))
			{
				Sett.Theme = theme;
				UpdateColors();
			}
			if (lang != Sett.Lang && Translator.Init(Sett.LangsPath, lang, showErr))
			{
				Sett.Lang = lang;
				UpdateTexts();
			}
		}
		#endregion

		#region controls
		/// <summary>
		/// Falls back in this order: the requested family in the requested style, that family in
		/// its regular style, the message-box family, and finally the system message-box font. A
		/// family that does not exist throws inside Get and is treated as unavailable.
		/// </summary>
		public static Font TryGetFont(string fontFamilyName, float sizeInPoints, FontStyle fontStyle)
		{
			Font Get(string name)
			{
				try
				{
					if (new FontFamily(name).IsStyleAvailable(fontStyle))
					{ return new Font(name, sizeInPoints, fontStyle); }
					return new Font(name, sizeInPoints);
				}
				catch { }
				return null;
			}
			return Get(fontFamilyName) ?? Get(SystemFonts.MessageBoxFont.FontFamily.Name) ?? SystemFonts.MessageBoxFont;
		}

		/// <summary>
		/// Same fallback chain as TryGetFont, with bold as the requested style.
		/// </summary>
		public static Font TryGetFontBold(string fontFamilyName, float sizeInPoints)
		{
			Font Get(string name)
			{
				try
				{
					if (new FontFamily(name).IsStyleAvailable(FontStyle.Bold))
					{ return new Font(name, sizeInPoints, FontStyle.Bold); }
					return new Font(name, sizeInPoints);
				}
				catch { }
				return null;
			}
			return Get(fontFamilyName) ?? Get(SystemFonts.MessageBoxFont.FontFamily.Name) ?? SystemFonts.MessageBoxFont;
		}

		/// <summary>
		/// Uses only the message-box family, in bold if it has a bold style.
		/// </summary>
		public static Font TryGetFontBold(float sizeInPoints)
		{
			Font Get(string name)
			{
				try
				{
					if (new FontFamily(name).IsStyleAvailable(FontStyle.Bold))
					{ return new Font(name, sizeInPoints, FontStyle.Bold); }
					return new Font(name, sizeInPoints);
				}
				catch { }
				return null;
			}
			return Get(SystemFonts.MessageBoxFont.FontFamily.Name) ?? SystemFonts.MessageBoxFont;
		}

		/// <summary>
		/// Every control gets the same Font instance. An empty list does nothing.
		/// </summary>
		public static void SetFonts(Font f, params Control[] controls)
		{
			for (int l = controls.Length - 1, i = 0; i <= l; i++)
			{ controls[i].Font = f; }
		}

		public static void SetForeColor(Color c, params Control[] controls)
		{
			for (int l = controls.Length - 1, i = 0; i <= l; i++)
			{ controls[i].ForeColor = c; }
		}

		public static void SetBackColor(Color c, params Control[] controls)
		{
			for (int l = controls.Length - 1, i = 0; i <= l; i++)
			{ controls[i].BackColor = c; }
		}

		/// <summary>
		/// Bounds are converted to screen coordinates through the parent; a control with no parent
		/// already has screen bounds. The zero-size cursor rectangle must lie strictly inside, so
		/// for X=10 and Width=20, only cursor X values from 11 to 29 count.
		/// </summary>
		public static bool IsMouseOver(Control c)
		{ return (c.Parent == null ? c.Bounds : c.Parent.RectangleToScreen(c.Bounds)).IntersectsWith(new Rectangle(Control.MousePosition, new Size(0, 0))); }

		#endregion controls

		#region helpers
		/// <summary>
		/// A maxLen of 0 or less means no limit. Longer text is cut to maxLen characters plus
		/// "...", so 10 characters with maxLen 4 give 7. With no text on the clipboard, text
		/// becomes empty and the method returns false.
		/// </summary>
		public static bool GetClipboardText(out string text, int maxLen)
		{
			if (Clipboard.ContainsText())
			{
				if (maxLen > 0 && Clipboard.GetText().Length > maxLen)
				{ text = Clipboard.GetText().Substring(0, maxLen) + "..."; }
				else
				{ text = Clipboard.GetText(); }
				return true;
			}
			text = Str.Empty;
			return false;
		}

		public static bool GetClipboardText(out string text)
		{ return GetClipboardText(out text, 0); }

		/// <summary>
		/// Drops the success flag and returns an empty string when the clipboard has no text.
		/// </summary>
		public static string GetClipboardText(int maxLen)
		{
			GetClipboardText(out string text, maxLen);
			return text;
		}

		public static string GetClipboardText()
		{ return GetClipboardText(0); }

		/// <summary>
		/// The clipboard needs an STA thread, so the text is set on a new STA thread. Join blocks
		/// until it finishes, which lets any caller thread use this method.
		/// </summary>
		public static void SetClipboardText(string text)
		{
			System.Threading.Thread th = new System.Threading.Thread(new System.Threading.ThreadStart(() => { Clipboard.SetText(text); }));
			th.SetApartmentState(System.Threading.ApartmentState.STA);
			th.Start();
			th.Join();
		}

		/// <summary>
		/// DoubleBuffered is protected, so it is set through reflection on the non-public instance
		/// property; ?. skips it when the property is not found. Only the controls passed in are
		/// changed, plus a SplitContainer's two panels; other children are not visited.
		/// </summary>
		public static void SetDoubleBuffered(params Control[] controls)
		{
			foreach (Control con in controls)
			{
				if (con is DataGridView grid)
				{ typeof(DataGridView).GetProperty("DoubleBuffered", BindingFlags.Instance | BindingFlags.NonPublic)?.SetValue(grid, true, null); }
				else if (con is Panel panel)
				{ typeof(Panel).GetProperty("DoubleBuffered", BindingFlags.Instance | BindingFlags.NonPublic)?.SetValue(panel, true, null); }
				else if (con is TableLayoutPanel table)
				{ typeof(TableLayoutPanel).GetProperty("DoubleBuffered", BindingFlags.Instance | BindingFlags.NonPublic)?.SetValue(table, true, null); }
				else if (con is TreeView tree)
				{ typeof(TreeView).GetProperty("DoubleBuffered", BindingFlags.Instance | BindingFlags.NonPublic)?.SetValue(tree, true, null); }
				else if (con is SplitContainer split)
				{
					typeof(SplitContainer).GetProperty("DoubleBuffered", BindingFlags.Instance | BindingFlags.NonPublic)?.SetValue(split, true, null);
					SetDoubleBuffered(split.Panel1, split.Panel2);
				}
				else if (con is SplitterPanel splitterPanel)
				{ typeof(SplitterPanel).GetProperty("DoubleBuffered", BindingFlags.Instance | BindingFlags.NonPublic)?.SetValue(splitterPanel, true, null); }
			}
		}

		public static void SuspendLayout(params Control[] controls)
		{
			foreach (Control con in controls)
			{ con.SuspendLayout(); }
		}

		/// <summary>
		/// Pair this with SuspendLayout on the same controls so their layout resumes.
		/// </summary>
		public static void ResumeLayout(params Control[] controls)
		{
			foreach (Control con in controls)
			{ con.ResumeLayout(); }
		}

		/// <summary>
		/// A mouse press on the form, on a listed label, panel or table panel, or on either side of
		/// a listed SplitContainer starts FormWork.Move. Other control types are ignored, and
		/// children are not visited. Each call adds more handlers.
		/// </summary>
		public static void SetMoveForm(Form f, params Control[] controls)
		{
			f.MouseDown += (sender, e) => { FormWork.Move(f, e); };
			foreach (Control con in controls)
			{
				if (con is SplitContainer sc)
				{
					sc.Panel1.MouseDown += (sender, e) => { FormWork.Move(f, e); };
					sc.Panel2.MouseDown += (sender, e) => { FormWork.Move(f, e); };
				}
				else if (con is Label || con is Panel || con is TableLayoutPanel)
				{ con.MouseDown += (sender, e) => { FormWork.Move(f, e); }; }
			}
		}

		/// <summary>
		/// With no controls listed, this starts from the form's own controls. It descends into
		/// SplitContainer panels, panels and table panels. Labels are hooked but have no children
		/// visited. Any other control, such as a button, is neither hooked nor searched.
		/// </summary>
		public static void SetMoveFormRecursive(Form f, params Control[] controls)
		{
			f.MouseDown += (sender, e) => { FormWork.Move(f, e); };
			if (controls.Length == 0)
			{
				foreach (Control con in f.Controls)
				{ SetOne(con); }
			}
			else
			{
				foreach (Control item in controls)
				{ SetOne(item); }
			}

			// local
			void SetOne(Control con)
			{
				// A SplitContainer is hooked on its two panels rather than on itself, and the
				// search continues inside each panel.
				if (con is SplitContainer sc)
				{
					sc.Panel1.MouseDown += (sender, e) => { FormWork.Move(f, e); };
					sc.Panel2.MouseDown += (sender, e) => { FormWork.Move(f, e); };
					foreach (Control item in sc.Panel1.Controls)
					{ SetOne(item); }
					foreach (Control item in sc.Panel2.Controls)
					{ SetOne(item); }
				}
				else if (con is Label)
				{ con.MouseDown += (sender, e) => { FormWork.Move(f, e); }; }
				else if (con is Panel || con is TableLayoutPanel)
				{
					con.MouseDown += (sender, e) => { FormWork.Move(f, e); };
					foreach (Control item in con.Controls)
					{ SetOne(item); }
				}
			}
		}

		/// <summary>
		/// Same as SetMoveForm, but doBefore runs before each move. Null is allowed.
		/// </summary>
		public static void SetMoveForm(Form f, MethodInvoker doBefore, params Control[] controls)
		{
			f.MouseDown += (sender, e) => { doBefore?.Invoke(); FormWork.Move(f, e); };
			foreach (Control con in controls)
			{
				if (con is SplitContainer sc)
				{
					sc.Panel1.MouseDown += (sender, e) => { doBefore?.Invoke(); FormWork.Move(f, e); };
					sc.Panel2.MouseDown += (sender, e) => { doBefore?.Invoke(); FormWork.Move(f, e); };
				}
				else if (con is Label || con is Panel || con is TableLayoutPanel)
				{ con.MouseDown += (sender, e) => { doBefore?.Invoke(); FormWork.Move(f, e); }; }
			}
		}

		/// <summary>
		/// Same walk as the other SetMoveFormRecursive, with doBefore run before each move. Null is
		/// allowed.
		/// </summary>
		public static void SetMoveFormRecursive(Form f, MethodInvoker doBefore, params Control[] controls)
		{
			f.MouseDown += (sender, e) => { doBefore?.Invoke(); FormWork.Move(f, e); };
			if (controls.Length == 0)
			{
				foreach (Control con in f.Controls)
				{ SetOne(con); }
			}
			else
			{
				foreach (Control item in controls)
				{ SetOne(item); }
			}

			// local
			void SetOne(Control con)
			{
				if (con is SplitContainer sc)
				{
					sc.Panel1.MouseDown += (sender, e) => { doBefore?.Invoke(); FormWork.Move(f, e); };
					sc.Panel2.MouseDown += (sender, e) => { doBefore?.Invoke(); FormWork.Move(f, e); };
					foreach (Control item in sc.Panel1.Controls)
					{ SetOne(item); }
					foreach (Control item in sc.Panel2.Controls)
					{ SetOne(item); }
				}
				else if (con is Label)
				{ con.MouseDown += (sender, e) => { doBefore?.Invoke(); FormWork.Move(f, e); }; }
				else if (con is Panel || con is TableLayoutPanel)
				{
					con.MouseDown += (sender, e) => { doBefore?.Invoke(); FormWork.Move(f, e); };
					foreach (Control item in con.Controls)
					{ SetOne(item); }
				}
			}
		}

		/// <summary>
		/// Enables dropping on each control and every descendant, with the same two handlers.
		/// Calling this again adds the handlers a second time.
		/// </summary>
		public static void SetDragDrop(DragEventHandler dragEnter, DragEventHandler dragDrop, params Control[] controls)
		{
			foreach (Control con in controls)
			{
				con.AllowDrop = true;
				con.DragEnter += dragEnter;
				con.DragDrop += dragDrop;
				SetDragDrop(con.Controls, dragEnter, dragDrop);
			}
		}

		/// <summary>
		/// Recurses through the whole control tree, applying the same settings at every level.
		/// </summary>
		public static void SetDragDrop(Control.ControlCollection cc, DragEventHandler dragEnter, DragEventHandler dragDrop)
		{
			foreach (Control con in cc)
			{
				con.AllowDrop = true;
				con.DragEnter += dragEnter;
				con.DragDrop += dragDrop;
				SetDragDrop(con.Controls, dragEnter, dragDrop);
			}
		}
		#endregion helpers
	}
}
