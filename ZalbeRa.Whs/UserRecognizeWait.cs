using System;
using System.Threading;
using ZalbeRa.Whs.Properties;

namespace ZalbeRa.Whs
{
	/// <summary>
	/// A scope that does not end before Settings.MinUserRecognizeSeconds have passed since it
	/// began: Dispose waits for the rest of that time, so the user sees the progress state.
	/// </summary>
	public sealed class UserRecognizeWait : IDisposable
	{
		private readonly DateTime _start = DateTime.UtcNow;

		/// <param name="showWaitDialog">Whether a wait dialog is shown besides; the add-in's one
		/// call passes false, so this build has no such dialog.</param>
		public UserRecognizeWait(bool showWaitDialog)
		{
		}

		public void Dispose()
		{
			TimeSpan rest = Settings.Default.MinUserRecognizeSeconds - (DateTime.UtcNow - _start);
			if (rest > TimeSpan.Zero)
				Thread.Sleep(rest);
		}
	}
}
