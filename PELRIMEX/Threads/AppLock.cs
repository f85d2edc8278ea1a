using System;           // Exception
using System.Threading; // Mutex
using PELRIMEX.Interface;    // UI.Say

namespace PELRIMEX.Threads
{
	public sealed class AppLock : IDisposable
	{
		private readonly Mutex _Mutex;
		private              bool _Open;

		#region Get system mutex

		/// <summary>Get full mutex name with given ID</summary>
		/// <param name="id">Identificator name</param>
		/// <param name="global">Send true for global locking, otherwise local one</param>
		private static string GetName(string id, bool global) => global
			? "Global\\dravinex_PELRIMEX_" + Sett.AppID.Replace(Str.SP, Str.US) + '_' + id
			: "Local\\dravinex_PELRIMEX_" + Sett.AppID.Replace(Str.SP, Str.US) + '_' + id;

		#endregion

		#region Lock App

		/// <summary>Create App locker [cannot be used when mutex with same id is already open]</summary>
		/// <param name="id">Identificator name</param>
		/// <param name="silent">True for no displaying errors</param>
		/// <param name="global">Send true for global locking, otherwise local one</param>
		public AppLock(string id, bool silent = false, bool global = false)
		{
			// The constructor asks for initial ownership; _Open is true only when this call
			// created the named mutex, meaning no other holder with the same id exists.
			try { _Mutex = new Mutex(true, GetName(id, global), out _Open); }
			catch (Exception ex) { _Open = false; if (!silent) UI.Say(ex); }
		}

		#region STATIC TEST methods

		/// <summary>Test if mutex is open on OS</summary>
		/// <param name="id">Identificator name</param>
		/// <param name="silent">True for no displaying errors</param>
		/// <param name="global">Send true for global testing, otherwise local one</param>
		/// <returns>TRUE if mutex is open on OS (no other processes with same ID), otherwise returns FALSE</returns>
		public static bool IsOpen(string id, bool silent = false, bool global = false)
		{
			try
			{
				// The probe mutex is disposed at once, so a true result does not keep the name
				// reserved.
				using var mutex = new Mutex(true, GetName(id, global), out bool app);
				return app;
			}
			catch (Exception ex)
			{
				if (!silent) UI.Say(ex);
				return false;
			}
		}

		/// <summary>Test if mutex is closed on OS</summary>
		/// <param name="id">Identificator name</param>
		/// <param name="silent">True for no displaying errors</param>
		/// <param name="global">Send true for global testing, otherwise local one</param>
		/// <returns>TRUE if mutex is closed on OS (there is another process with same ID), otherwise returns FALSE</returns>
		public static bool IsClosed(string id, bool silent = false, bool global = false)
		{
			try
			{
				using var mutex = new Mutex(true, GetName(id, global), out bool app);
				return !app;
			}
			catch (Exception ex)
			{
				if (!silent) UI.Say(ex);
				// On a failure to create the mutex this reports closed, the opposite default from
				// IsOpen.
				return true;
			}
		}

		#endregion

		#region STATIC CLOSE method

		/// <summary>Close application using its unique ID</summary>
		/// <param name="id">Identificator name</param>
		/// <param name="ms">Delay until application mutex is open</param>
		/// <param name="global">Send true for global testing, otherwise local one</param>
		/// <returns>True if no application with same id was open, otherwise returns false</returns>
		public static bool Close(string id, int ms, bool global = false)
		{
			try
			{
				using var mutex = new Mutex(true, GetName(id, global), out bool app);
				// The wait happens only when no other instance held the name, and it runs while
				// this thread still owns the probe mutex.
				if (app)
					ThreadHelper.Wait(ms);
				return app;
			}
			catch { return false; }
		}

		#endregion

		#region INSTANCE methods

		/// <summary>Return true only if lock was successful\nIf lock wasn't successful [there is a process with same id], this value will be false</summary>
		public bool Open
		{
			get => _Open;
			set => _Open = value;
		}

		/// <summary>Return true only if lock wasn't successful [there was an app instance open]\nIf app instance was closed successfully, returned value will be false</summary>
		public bool Closed
		{
			get => !_Open;
			set => _Open = !value;
		}

		#endregion

		#endregion

		public void Dispose()
		{
			_Mutex?.Close();
			// After disposal Open reads true and Closed reads false, whatever the lock result was.
			_Open = true;
		}
	}
}
