using System;

namespace VALNEVIK.Huxley.UI.Framework.Utilities
{
    /// <summary>
    /// A timer that ticks on the UI thread, behind an interface so that a caller can be handed
    /// another one. Dispose it through IDisposable when done.
    /// </summary>
    public interface IWinFormsTimer
    {
        int Interval { get; set; }

        event EventHandler Tick;

        void Start();

        void Stop();
    }
}
