using BaseUtils;
using System;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;

namespace caltaVan.UI.Util
{
	/// <summary>
	/// Lets the user bypass restoring the saved layout on startup by holding Ctrl+Shift+D
	/// through startup.
	///
	/// The key state is sampled by polling GetAsyncKeyState rather than through a key event.
	/// </summary>
	public static class SkipLayoutHotkey
	{
		private const int VK_SHIFT = 0x10;
		private const int VK_CONTROL = 0x11;
		private const int VK_D = 0x44;
		private const short KeyDownMask = unchecked((short)0x8000);

		private static int _armed;
		private static int _watching;
		private static CancellationTokenSource _cts;

		/// <summary>
		/// Begins polling for the hotkey on a background task until it is seen or the watcher
		/// is stopped.
		/// </summary>
		public static void StartWatching()
		{
			// The flag is never reset, so calling this again after Consume starts nothing.
			if (Interlocked.CompareExchange(ref _watching, 1, 0) != 0)
				return; //  only one watcher ever

			_cts = new CancellationTokenSource();
			CancellationToken token = _cts.Token;

			Task.Run(async () =>
			{
				while (!token.IsCancellationRequested)
				{
					if (IsHotkeyHeld())
					{
						// Latches the press so a user who lets go before Consume runs still gets
						// the skip.
						Volatile.Write(ref _armed, 1);
						return;
					}

					try
					{
						// Polls every 50 ms; a press shorter than that can be missed.
						await Task.Delay(50, token).ConfigureAwait(false);
					}
					catch (OperationCanceledException)
					{
						// Cancellation from StopWatching ends the loop without setting the flag.
						break;
					}
				}
			}, token);
		}

		/// <summary>
		/// Returns whether the user asked for layout to be skipped, stopping the watcher either way.
		/// Checks the held key directly as well as the latched flag, so a user holding the keys as
		/// the app is launched gets a result even if the watcher was made after they went down.
		/// </summary>
		public static bool Consume()
		{
			StopWatching();
			// Cancelling before reading keeps the watcher from setting the flag once the decision
			// is taken.
			return Volatile.Read(ref _armed) != 0 || IsHotkeyHeld();
		}

		/// <summary>
		/// The single place the RestoreLayout decision is made. <paramref name="reason"/> says why,
		/// for the log.
		/// </summary>
		public static bool ShouldSkipSavedLayout(out string reason)
		{
			bool held = Consume();
			bool configSetting = ConfigUtils.GetConfigBoolean("SkipLayoutOnStartup", false);

			// Config is read even when the key was held, so the reason can name both.
			if (!held && !configSetting)
			{
				reason = string.Empty;
				return false;
			}

			if (configSetting && held)
				reason = "SkipLayoutOnStartup is set in app.config, and Ctrl+Shift+D was held.";
			else if (configSetting)
				reason = "SkipLayoutOnStartup is set in app.config.";
			else
				reason = "Ctrl+Shift+D was held.";

			return true;
		}

		private static void StopWatching()
		{
			// The source is never disposed, so the catch only covers that case.
			try { _cts?.Cancel(); }
			catch (ObjectDisposedException) { }
		}

		private static bool IsHotkeyHeld()
		{
			// GetAsyncKeyState sets the high bit while a key is down; all three keys must be down
			// together, in any order pressed.
			return (GetAsyncKeyState(VK_CONTROL) & KeyDownMask) != 0
				&& (GetAsyncKeyState(VK_SHIFT) & KeyDownMask) != 0
				&& (GetAsyncKeyState(VK_D) & KeyDownMask) != 0;
		}

		[DllImport("user32.dll")]
		private static extern short GetAsyncKeyState(int vKey);
	}
}
