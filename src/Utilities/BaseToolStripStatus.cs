/*
 * Holds two small drawing helpers: DeviceContext, which exposes a window's device context as an
 * IDeviceContext through User32 calls, and ColourGradientPair, an immutable pair of top and bottom
 * colours.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using VALNEVIK.Huxley.UI.Controls.Standard;
using VALNEVIK.Huxley.UI.Controls.Utilities;
using VALNEVIK.Huxley.UI.Utilities;

namespace VALNEVIK.Huxley.UI.Controls.Utilities
{
    /// <summary>
    /// Wraps a window device context; Context holds the handle from GetHdc until ReleaseHdc, and
    /// Dispose releases any handle still held.
    /// </summary>
    internal class DeviceContext
        : IDeviceContext
    {
        private bool _disposed;
        public IntPtr Handle { get; private set; }
        public IntPtr Context { get; private set; }

        public DeviceContext(IntPtr handle)
        {
            Handle = handle;
            Context = IntPtr.Zero;
        }

        public IntPtr GetHdc()
        {
            Context = User32.GetWindowDC(Handle);
            return Context;
        }

        public void ReleaseHdc()
        {
            // The zero check lets ReleaseHdc be called repeatedly, and lets Dispose call it
            // whether or not a context is held.
            if (Context == IntPtr.Zero)
                return;
            User32.ReleaseWindowDC(Handle, Context);
            Context = IntPtr.Zero;
        }

        /// <summary>
        /// The disposing flag is not consulted because the only resource is the unmanaged window
        /// DC, so the finalizer path releases it the same way; _disposed limits the release to one
        /// pass.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                ReleaseHdc();
                _disposed = true;
            }
        }

        ~DeviceContext()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}

namespace VALNEVIK.Huxley.UI.Controls.Utilities
{
    public class ColourGradientPair
    {
        public ColourGradientPair(Color top, Color bottom)
        {
            Top = top;
            Bottom = bottom;
        }

        public Color Top { get; private set; }
        public Color Bottom { get; private set; }
    }
}
