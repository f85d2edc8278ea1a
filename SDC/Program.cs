/*
 * Hands run, appRuns and beforeUpdate to Sett.Run. run reads per-user option files for the swap
 * flag, the default hour and the hotkey, registers the hotkey and then keeps a message loop going.
 * A hotkey press or a "Start" IPC message opens or reactivates FormDate. Before that, getFiles
 * resets the shared static fields PDF, SelectedFiles and GotFiles and fills them from the
 * foreground Explorer window's selection.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using PELRIMEX;
using PELRIMEX.API;
using PELRIMEX.IO;
using PELRIMEX.Interface;

namespace SDC
{
	static class Program
	{
		public static Hotkey HKey;
		public static string HkErr = Str.Empty;
		/// <summary>
		/// Stays -1 when the file has no valid byte value; otherwise it holds 0 to 23.
		/// </summary>
		public static int DefaultHour = -1;
		public static bool SwapDate;
		public static string WorkerExe;
		public static string SwapDateFile;
		public static string DefaultHourFile;
		public static string PDF = Str.Empty;
		public static string HotkeyFile;
		public static string[] SelectedFiles = new string[0];
		public static bool GotFiles = false;
		public static bool FormWasActive = false;
		public static MethodInvoker AfterSet;
		internal static string TokensDir;

		[STAThread]
		static void Main()
		{
			Sett.Run(SDC.Properties.Resources.ResourceManager, run, appRuns, beforeUpdate);
		}

		static void appRuns()
		{
			IPC.SendAppRuns();
		}

		static void beforeUpdate()
		{
			IPC.Send("Quit");
		}

		static void run()
		{
			if(!Sett.RunsOnNTFS())
			{
				UI.Say(Sett.Product + " can only run on a mounted NTFS formatted drive");
				return;
			}

			Sett.UpdateModules.Add(Sett.Product + "_Worker.exe.dat");
			WorkerExe = Sett.GetStorePath("SDC") + Sett.Product + "_Worker.exe";
			TokensDir = Sett.Dir("Tokens", ResType.UserRes, true);

			SwapDateFile = Sett.File("SwapDate.txt", ResType.UserRes);
			SwapDate = Files.Is(SwapDateFile);

			DefaultHourFile = Sett.File("DefaultHour.txt", ResType.UserRes);
			byte hour;
			// For example, "30" gives 23, while "300" or "abc" fails byte parsing and leaves -1.
			if(byte.TryParse(Try.ReadText(DefaultHourFile).Trim(), out hour))
				DefaultHour = hour > 23 ? 23 : hour;

			HotkeyFile = Sett.File("Hotkey.txt", ResType.UserRes);
			HKey = new Hotkey("hk");
			HKey.HotkeyPressed += (sender, e) =>
			{
				// A long press never opens the form: it only shows the tokens menu of an open,
				// licensed FormDate.
				if(HKey.LongPress)
				{
					if(Sett.Licensed && Forms.IsOpen(typeof(FormDate), out Form form))
						(form as FormDate).ShowTokensMenu();
					return;
				}

				ShowForm(true);
			};
			string hkString = Try.ReadText(HotkeyFile);
			if(Str.NotEmpty(hkString))
			{
				// The file holds a three-character flag string and a virtual-key code, for example
				// "101 65". Each '1' sets the matching boolean argument of Register, and 65
				// becomes the Keys value.
				string[] hkSet = hkString.Split(new char[] { ' ' }, Str.RemEmpty);
				byte vk;
				if(hkSet.Length == 2 && byte.TryParse(hkSet[1], out vk) && hkSet[0].Length == 3)
					HKey.Register(out _, (Keys)vk, hkSet[0][0] == '1', hkSet[0][1] == '1', hkSet[0][2] == '1');
			}
			// Set only when keys were read but registration failed.
			if(HKey.GotKeys && !HKey.Registered)
			    HkErr = "Hotkey " + Hotkey.Status(HKey);
			if(HKey.Registered && Env.StartupNotEnabled(false))
				Env.EnableStartup(null, true, false);

			Sett.Set(extract, ipc, null, true);
			ReadSettings();

			// Started on login with no hotkey and outside the store, run returns without a message
			// loop, so the process ends.
			if(!Sett.StartedOnLogin)
				Timers.JustRunOnce(() => ShowForm(false));
			else if(!HKey.Registered && !Sett.IsStoreApp)
				return ;

			Application.Run();

			void extract()
			{
				Try.WriteSettTextCon("9", "_DefaultHour.txt", SkipPathType.Settings);
				Try.CreateFilesCon(SkipPathType.Settings, Sett.File(ResType.UserRes, new string[] { "_SwapDate.txt", "_SetDateFromPdfName.txt", "_SetFileCreationDate.txt" }));
			}

			void ipc(object sender, FileSystemEventArgs e)
			{
				if(IPC.Is(e, "Start"))
				{
					ShowForm(false);
					return;
				}

				// AfterSet runs only for a "Done" message for which UI.Say returns false.
				if(IPC.Is(e, "Done", out string err) && !UI.Say(err))
				{
					AfterSet?.Invoke();
					return;
				}

				if(Sett.Licensed && IPC.Any(e, "Tokens", out string name))
				{
					// The token file's plain text is replaced by its hex-encoded encryption keyed
					// to the user ID.
					string path = TokensDir + name + ".txt";
					if(Try.ReadText(path, out string val) && Str.NotEmpty(val))
						Try.WriteText(Str.HexFromBytes(Str.Encrypt(val, Str.ToBytes(Sett.UserID))), path);
				}
			}
		}

		static void ShowForm(bool getSelectedFiles = false)
		{
			// Captured before Activate moves focus.
			FormWasActive = Form.ActiveForm != null && Form.ActiveForm is FormDate;

			MethodInvoker getFiles = () =>
			{
				// Resets the results so that an earlier selection never carries over.
				PDF = Str.Empty;
				SelectedFiles = new string[0];
				GotFiles = false;

				if(getSelectedFiles && Sett.Licensed)
				{
					bool setCRT = Files.Is(Sett.File("SetFileCreationDate.txt", ResType.UserRes));
					bool setPDF = Files.Is(Sett.File("SetDateFromPdfName.txt", ResType.UserRes));
					// With neither option file present, no files are collected.
					if(!setCRT && !setPDF)
						return;

					// Any COM failure is swallowed, which leaves the reset, empty results.
					try
					{
						// Only the shell window whose handle matches the foreground window is
						// used; if it is not Explorer, collection stops.
						long hwnd = FormWork.ForeWindow.ToInt32();

						var shellWindows = new SHDocVw.ShellWindows();
						foreach(SHDocVw.InternetExplorer window in shellWindows)
						{
							if(window.HWND != hwnd)
								continue;

							if(!Str.Equal(Path.GetFileNameWithoutExtension(window.FullName), "explorer", true))
								return;

							var selectedFiles = (window.Document as Shell32.IShellFolderViewDual2).SelectedItems();
							if(selectedFiles.Count <= 0)
								return;

							var enumerator = selectedFiles.GetEnumerator();
							var selectedFilesList = new List<string>();

							while(enumerator.MoveNext())
							{
								var item = enumerator.Current as Shell32.FolderItem;
								// Skips folders and the program's own executable.
								if(item.IsFolder || Str.Equal(item.Path, Sett.Exe, true))
									continue;

								selectedFilesList.Add(item.Path);
							}

							int selCount = selectedFilesList.Count;
							if(!(GotFiles = selCount > 0))
								return;

							// The creation-date option wins. Otherwise PDF is set only for exactly
							// one .pdf, so two PDFs leave GotFiles true but PDF empty.
							if(setCRT)
							{
								SelectedFiles = selectedFilesList.ToArray();
								return;
							}

							if(setPDF && selCount == 1 && selectedFilesList[0].EndsWith(".pdf", Str.Case))
								PDF = selectedFilesList[0];

							return;
						} // SHDocVw.ShellWindows
					}
					catch { }
				}
			};

			// An open form runs getFiles through Activate and then rereads the selection.
			// Otherwise getFiles runs first and a modal form opens, and the loop ends afterwards
			// if no hotkey is registered.
			Forms.Activate(typeof(FormDate), getFiles, out Form form, activationType: FormActivationType.ExistingOnTop);
			if(form == null)
			{
				getFiles();
				using(FormDate fd = new FormDate())
					fd.ShowDialog();
				if(!HKey.Registered)
					Application.Exit();
			}
			else
				(form as FormDate).SetFromSelectedFiles();
		}

		#region Settings
		/// <summary>
		/// Only deletes the AppID .dat file.
		/// </summary>
		public static void WriteSettings()
		{
			Files.Delete(Sett.File(Sett.AppID + ".dat", ResType.UserRes));
		}

		public static void ReadSettings()
		{
			if(Sett.Licensed)
				Folders.Create(TokensDir);
		}
		#endregion
	}

	internal class Token
	{
		public string Name;
		public byte[] Pass;
	}
}
