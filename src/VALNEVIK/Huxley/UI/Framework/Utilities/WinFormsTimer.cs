/*
 * Wraps one Windows Forms timer so callers can depend on IWinFormsTimer; each member forwards to
 * that timer, and Dispose releases it.
 */
using System;
using System.Windows.Forms;

namespace VALNEVIK.Huxley.UI.Framework.Utilities
{
    /// <summary>
    /// The Windows Forms timer behind IWinFormsTimer.
    /// </summary>
    public class WinFormsTimer : IWinFormsTimer, IDisposable
    {
        private readonly Timer _timer = new Timer();

        public int Interval
        {
            get { return _timer.Interval; }
            // Milliseconds; the Windows Forms timer throws ArgumentOutOfRangeException for values
            // below one.
            set { _timer.Interval = value; }
        }

        public event EventHandler Tick
        {
            add { _timer.Tick += value; }
            remove { _timer.Tick -= value; }
        }

        public void Start()
        {
            _timer.Start();
        }

        public void Stop()
        {
            _timer.Stop();
        }

        public void Dispose()
        {
            _timer.Dispose();
        }
    }
}
