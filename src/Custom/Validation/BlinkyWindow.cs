/*
 * Draws a control's severity icon in a native child window that sits beside the control on the
 * control's parent, and blinks it on a WinForms timer. It shows or hides the shared tip through
 * its IControlInfo. The constructor builds the window from the icon rectangle and hooks focus,
 * visibility and form-deactivate events, and it may pop the tip at once with an auto-close timer.
 * WndProc shows the tip while the mouse hovers and hides it when the mouse leaves, and a click
 * moves focus to the control. DestroyHandle, reached through Dispose, unhooks the events, stops
 * both timers and destroys the window.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Framework.Utilities;
using VALNEVIK.Huxley.UI.Utilities;

namespace VALNEVIK.Huxley.UI.Controls.Custom.Validation
{
    internal class BlinkyWindow : NativeWindow, IDisposable
    {
        /// <summary>
        /// These values are read only once, so the icon rectangle is not recomputed if the control
        /// later moves or resizes.
        /// </summary>
        public BlinkyWindow(IControlInfo controlInfo, IWinFormsTimer tipTimer = null)
        {
            _controlInfo = controlInfo;
            _parent = controlInfo.Control.Parent;
            _iconRect = controlInfo.GetIconAreaRect();
            _blinkStyle = controlInfo.Blinky.BlinkStyle;

            if (_controlInfo.TipBehavior.DisplayOnFocus)
                _controlInfo.Control.GotFocus += OnControlGotFocus;

            _controlInfo.Control.LostFocus += OnControlLostFocus;
            _controlInfo.Control.VisibleChanged += OnControlVisibleChanged;
            tmrBlink.Tick += OnBlink;

            // Mono refuses a window without a caption.
            var cp = new CreateParams { Caption = string.Empty };

            // Without a parent no native handle is created, so nothing is drawn and no blinking
            // starts, though the tip can still auto-pop below.
            if (_parent != null)
            {
                cp.Parent = _parent.Handle;

                if (_controlInfo.Blinky.ParentForm.IsMdiChild)
                {
                    _controlInfo.Blinky.ParentForm.MdiParent.Deactivate += ParentForm_Deactivate;
                }
                else
                {
                    _controlInfo.Blinky.ParentForm.Deactivate += ParentForm_Deactivate;
                }
           

                cp.X = _iconRect.X;
                cp.Y = _iconRect.Y;
                cp.Height = _iconRect.Height;
                cp.Width = _iconRect.Width;

                // we manually add the handle of the parent, so we need to add the WS_CHILD style bit;
                // the window is shown after, as Mono can't create a visible window that is no control's
                cp.Style = NativeMethods.WS_CHILD;

                // CreateHandle is overridden to call Blink, so blinking starts as soon as the
                // window exists. The window is shown here only if the control is visible;
                // otherwise OnControlVisibleChanged shows it when the control appears.
                CreateHandle(cp);
                if (_controlInfo.Control.Visible)
                {
                    Win32APIs.ShowWindow(Handle, 8);
                }
            }

            // ShowTip must run before StartTipTimer because ShowTip stops any running tip timer;
            // in the reverse order the new auto-close timer would be stopped at once.
            if (_controlInfo.TipBehavior.AutoPop && _controlInfo.TipBehavior.IsSeveritySupported(_controlInfo.Severity))
            {
                ShowTip();
                StartTipTimer(tipTimer);
            }
        }

        private void StartTipTimer(IWinFormsTimer tipTimer)
        {
            // A delay of zero or less starts no timer, so an auto-popped tip stays until HideTip
            // runs for another reason.
            if (_controlInfo.TipBehavior.AutoCloseDelayMilliseconds > 0)
            {
                _tipTimer = tipTimer ?? new WinFormsTimer();
                _tipTimer.Interval = _controlInfo.TipBehavior.AutoCloseDelayMilliseconds;
                _tipTimer.Tick += OnTipTimerTick;
                _tipTimer.Start();
            }
        }

        /// <summary>
        /// The timer fires only once: HideTip calls StopTipTimer, which stops and disposes this
        /// timer.
        /// </summary>
        private void OnTipTimerTick(object sender, EventArgs e)
        {
            HideTip();
        }

        private void StopTipTimer()
        {
            if (_tipTimer != null)
            {
                _tipTimer.Stop();
                _tipTimer.Tick -= OnTipTimerTick;
                ((IDisposable)_tipTimer).Dispose();
                _tipTimer = null;
            }
        }

        private void OnControlGotFocus(object sender, EventArgs e)
        {
            ShowTip();
        }

        private void OnControlLostFocus(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Hiding the control makes CusBlinky.Clear remove its entry and dispose the ControlInfo,
        /// which destroys this window, so a control that becomes hidden loses its icon and message.
        /// </summary>
        private void OnControlVisibleChanged(object sender, EventArgs e)
        {
            if (!_controlInfo.Control.Visible)
            {
                _controlInfo.Blinky.Clear(_controlInfo.Control);
                return;
            }

            Win32APIs.ShowWindow(Handle, 8);
        }

        private void ParentForm_Deactivate(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Each tick flips the icon between shown and hidden. After ten ticks the timer stops with
        /// _isBlinking false, so the icon is left drawn. Blink starts the icon hidden; at the
        /// default 500 ms rate, the cycle ends after about five seconds.
        /// </summary>
        private void OnBlink(object sender, EventArgs e)
        {
            _isBlinking = !_isBlinking;
            _blinkCount++;

            if (_blinkCount >= 10)
            {
                _isBlinking = true;
                tmrBlink.Stop();
                tmrBlink.Enabled = false;
                _isBlinking = false;
            }

            Invalidate();
        }

        /// <summary>
        /// Handles both client and non-client paint. While _isBlinking is true nothing is drawn
        /// here; otherwise the background is filled and the icon is scaled into an IconWidth square
        /// at the window origin. The Graphics is disposed before EndPaint releases the device
        /// context it wraps.
        /// </summary>
        private void DrawIcon(IntPtr hWnd)
        {
            NativeMethods.PAINTSTRUCT paintStruct = new NativeMethods.PAINTSTRUCT();
            using (Graphics dc = Graphics.FromHdc(Win32APIs.BeginPaint(hWnd, ref paintStruct)))
            {
                dc.SmoothingMode = SmoothingMode.HighSpeed;

                if (!_isBlinking && _controlInfo.Icon != null)
                {
                    int iconWidth = _controlInfo.Blinky.IconWidth;
                    dc.Clear(ResolveIconBackColor());
                    dc.DrawImage(_controlInfo.Icon, new Rectangle(0, 0, iconWidth, iconWidth));
                }
            }

            Win32APIs.EndPaint(hWnd, ref paintStruct);
        }

        /// <summary>
        /// Only a fully opaque colour other than Empty or Transparent is used. For example, red
        /// with alpha 128 falls back to white.
        /// </summary>
        private Color ResolveIconBackColor()
        {
            var color = _controlInfo.Blinky.IconBackColor;
            if (color.A == 255 && color != Color.Empty && color != Color.Transparent)
            {
                return color;
            }

            // always use solid white background color as background color.
            return Color.White;
        }

        internal void Invalidate()
        {
            Win32APIs.InvalidateRect(Handle, IntPtr.Zero, true);
        }

        public override void CreateHandle(CreateParams cp)
        {
            base.CreateHandle(cp);
            Blink();
        }

        /// <summary>
        /// Runs when the handle is created and whenever ControlInfo changes a shown value.
        /// Resetting the count restarts a full ten-tick cycle. With any other blink style the timer
        /// stays off and the icon is drawn steadily.
        /// </summary>
        internal void Blink()
        {
            if ((ErrorBlinkStyle.BlinkIfDifferentError == _blinkStyle) || (ErrorBlinkStyle.AlwaysBlink == _blinkStyle))
            {
                tmrBlink.Interval = _controlInfo.Blinky.BlinkRate;
                _blinkCount = 0;
                _isBlinking = true;
                tmrBlink.Enabled = true;
                tmrBlink.Start();
            }
        }

        /// <summary>
        /// HideTip runs first, so the tip window is hidden and the auto-close timer is gone before
        /// the events are unhooked. Unhooking stops the control and the forms from calling into a
        /// destroyed window.
        /// </summary>
        public override void DestroyHandle()
        {
            HideTip();

            if (_controlInfo.Control != null)
            {
                if (_controlInfo.TipBehavior.DisplayOnFocus)
                    _controlInfo.Control.GotFocus -= OnControlGotFocus;

                _controlInfo.Control.LostFocus -= OnControlLostFocus;
                _controlInfo.Control.VisibleChanged -= OnControlVisibleChanged;
                tmrBlink.Stop();
                tmrBlink.Tick -= OnBlink;
                tmrBlink.Dispose();

                StopTipTimer();
            }

            if ((_controlInfo.Blinky != null) && (_controlInfo.Blinky.ParentForm != null))
            {
                if (_controlInfo.Blinky.ParentForm.MdiParent != null)
                {
                    _controlInfo.Blinky.ParentForm.MdiParent.Deactivate -= ParentForm_Deactivate;
                }

                _controlInfo.Blinky.ParentForm.Deactivate -= ParentForm_Deactivate;
            }

            // Destroyed through Win32APIs, as Mono's NativeWindow can't destroy a window that is no
            // control's; the base then has no handle left to destroy.
            Win32APIs.DestroyWindow(Handle);
            base.DestroyHandle();
        }

        private void ShowTip()
        {
            StopTipTimer();
            _controlInfo.DisplayTip();
        }

        private void HideTip()
        {
            StopTipTimer();
            _controlInfo.HideTip();
        }

        /// <summary>
        /// When DisplayOnFocus is set, the Select call may raise GotFocus, which shows the tip
        /// again.
        /// </summary>
        private void SelectControl()
        {
            ShowTip();
            _controlInfo.Control.Select();
        }

        /// <summary>
        /// Paint messages are answered here without calling the base, so all drawing comes from
        /// DrawIcon. A left click shows the tip and focuses the control; when the mouse leaves, the
        /// tip is hidden and its timer stopped.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            switch (m.Msg)
            {
                case 0x0021: // WM_MOUSEACTIVATE
                    m.Result = new IntPtr(1);
                    base.WndProc(ref m);
                    break;
                case NativeMethods.WM_LBUTTONDOWN:
                    SelectControl();
                    break;
                case NativeMethods.WM_NCPAINT:
                    DrawIcon(m.HWnd);
                    m.Result = new IntPtr(0);
                    break;
                case NativeMethods.WM_PAINT:
                    DrawIcon(m.HWnd);
                    m.Result = new IntPtr(0);
                    break;
                case NativeMethods.WM_NCHITTEST:
                case NativeMethods.WM_MOUSEMOVE:
                    base.WndProc(ref m);
                    // Hit testing happens on every mouse move over the icon (Mono sends only the
                    // move), so hovering shows the tip.
                    ShowTip();
                    break;
                case 0x02A3: // WM_MOUSELEAVE
                    base.WndProc(ref m);
                    HideTip();
                    break;
                default:
                    base.WndProc(ref m);
                    break;
            }
        }

        #region [ Support IDisposable ]

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        ~BlinkyWindow()
        {
            Dispose(false);
        }

        /// <summary>
        /// The finalizer path only sets _disposed, so the native window is destroyed only through
        /// an explicit Dispose. Repeated calls do nothing.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    DestroyHandle();
                }

                _disposed = true;
            }
        }

        private bool _disposed;

        #endregion
        #region Fields

        private IControlInfo _controlInfo;
        private ErrorBlinkStyle _blinkStyle;
        private bool _isBlinking;
        private Control _parent;
        private IWinFormsTimer _tipTimer;
        private Rectangle _iconRect = Rectangle.Empty; // the rectangle of the icon inside the parent
        private int _blinkCount;
        /// <summary>
        /// This is a WinForms timer, so OnBlink runs on the UI thread's message loop.
        /// </summary>
        private Timer tmrBlink = new Timer();
        #endregion
    }
}
