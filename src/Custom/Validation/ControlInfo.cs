/*
 * Holds the message state of one validated control (severity, message, header, icon and link). It
 * ties that state to the CusBlinky that owns the shared tip window and to the BlinkyWindow that
 * draws the icon. The full constructor assigns the values and then creates the BlinkyWindow; after
 * that, each changed value restarts the blink and repaints the icon. DisplayTip and HideTip pass
 * through to the blinky's tip window, and Dispose destroys the icon window.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using VALNEVIK.Huxley.API.Core.Validation;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Framework.Utilities;
using VALNEVIK.Huxley.UI.Controls.Standard;
using VALNEVIK.Huxley.Utilities.Context;

namespace VALNEVIK.Huxley.UI.Controls.Custom.Validation
{
    public class ControlInfo : IControlInfo, IDisposable
    {
        #region Fields

        private Control _control;
        private Control _parent;
        private Severity _severity;
        private string _headerText;
        private string _message;
        private CusBlinky _blinky;
        private Image _icon;
        private BlinkyWindow bw;
        private StaLinkLabel _staLink;
        #endregion

        public BlinkyTipBehavior TipBehavior { get; private set; }

        #region Styling Codes

        /// <summary>
        /// Builds a rich-text entry with no blinky and no icon window. Severity's setter finds bw
        /// null here, so nothing is drawn.
        /// </summary>
        public ControlInfo(Control control, SpecialColour specialColour,
            IEnumerable<IRichText> richTexts)
        {
            Control = control;
            Severity = Severity.Information;

            SpecialColour = specialColour;
            RichTexts = richTexts;
            IsRichText = true;
            TipBehavior = new BlinkyTipBehavior();
        }

        #endregion

        #region Orientation Codes

        /// <summary>
        /// Creates no window and leaves TipBehavior and the blinky unset.
        /// </summary>
        public ControlInfo(Control control, Severity severity, string message)
        {
            Control = control;
            Severity = severity;
            Message = message;
        }

        /// <summary>
        /// Order matters here. _blinky is assigned first because the Icon setter writes the tip
        /// margin through it. TipBehavior is set before CreateNativeWindow because the BlinkyWindow
        /// constructor reads DisplayOnFocus and AutoPop. Setters that run before that call find bw
        /// null and skip blinking.
        /// </summary>
        public ControlInfo(CusBlinky blinky, Control control, Severity severity, string message, Image icon,
            string headerText = null, StaLinkLabel staLinkLabel = null, BlinkyTipBehavior tipBehavior = null)
        {
            _blinky = blinky;
            Control = control;
            Severity = severity;
            Icon = icon;
            Message = message;
            HeaderText = headerText;
            _staLink = staLinkLabel;
            TipBehavior = tipBehavior ?? new BlinkyTipBehavior();

            CreateNativeWindow();
        }
        #endregion

        #region Methods

        /// <summary>
        /// The icon is placed 5 pixels right of the control and centred vertically, in the parent's
        /// coordinates. Example: IconWidth 14, Right 100, Top 20 and Height 24 give X 105 and Y 20
        /// + (24 - 14) / 2 = 25. A control 9 high gives Y 18, because -5 / 2 truncates toward zero
        /// to -2.
        /// </summary>
        public virtual Rectangle GetIconAreaRect()
        {
            Rectangle rect = Rectangle.Empty;
            rect.Width = Blinky.IconWidth;
            rect.Height = Blinky.IconWidth;
            rect.X = _control.Right + 5;
            rect.Y = _control.Top + ((_control.Height - Blinky.IconWidth) / 2);

            return rect;
        }

        private void CreateNativeWindow()
        {
            bw = new BlinkyWindow(this);
        }

        public void HideTip()
        {
            if ((_blinky != null) && (_blinky.TipWindow != null))
            {
                _blinky.TipWindow.Hide();
            }
        }

        /// <summary>
        /// Called by the Severity, HeaderText, StaLink and Message setters when a value changes. It
        /// restarts the blink cycle and queues a repaint so the new state shows.
        /// </summary>
        private void Invalidate()
        {
            if (bw != null)
            {
                bw.Blink();
                bw.Invalidate();
            }
        }
        #endregion

        #region IDisposable Members

        public void Dispose()
        {
            if (bw != null)
            {
                bw.Dispose();
            }
        }

        #endregion

        #region Orientation Properties

        /// <summary>
        /// Makes this entry the tip window's content; _blinky must be set.
        /// </summary>
        public virtual void DisplayTip()
        {
            _blinky.TipWindow.SetTip(this);
        }

        /// <summary>
        /// Gets or sets the control whose error message is being managed.
        /// </summary>
        public Control Control
        {
            get { return _control; }
            // The parent is cached when the control is assigned and is not refreshed if the
            // control is later moved to another parent.
            set
            {
                if (_control != value)
                {
                    _control = value;
                    _parent = _control.Parent;
                }
            }
        }

        public Image Icon
        {
            get { return _icon; }
            // Sets the shared tip window's margin to the icon width plus 5 pixels. Unlike the
            // setters below, it does not call Invalidate.
            set
            {
                _icon = value;
                if (_icon != null)
                {
                    _blinky.TipWindow.TipMargin = new Size(_icon.Width + 5, 0);
                }
            }
        }

        /// <summary>
        /// Gets or sets the severity or the error message.
        /// </summary>
        public Severity Severity
        {
            get { return _severity; }
            set
            {
                if (_severity != value)
                {
                    _severity = value;
                    Invalidate();
                }
            }
        }
        /// <summary>
        /// Gets or sets the heading for this error message
        /// </summary>
        public string HeaderText
        {
            get { return _headerText; }
            set
            {
                if (_headerText != value)
                {
                    _headerText = value;
                    Invalidate();
                }
            }
        }

        public StaLinkLabel StaLink
        {
            get { return _staLink; }
            set
            {
                if (_staLink != value)
                {
                    _staLink = value;
                    Invalidate();
                }
            }
        }
        #endregion

        #region Internal Properties
        /// <summary>
        /// Gets or sets the message to be displayed as the error message.
        /// </summary>
        internal string Message
        {
            get { return _message; }
            set
            {
                if (_message != value)
                {
                    _message = value;
                    Invalidate();
                }
            }
        }

        public CusBlinky Blinky
        {
            get { return _blinky; }
        }

        /// <summary>
        /// Checks to see if the TipWindow is currently being displayed.
        /// </summary>
        public bool IsVisible
        {
            get { return (_blinky.TipWindow != null) && (_blinky.TipWindow.Visible); }
        }

        public bool IsRichText { get; protected set; }
        public IEnumerable<IRichText> RichTexts { get; protected set; }
        public SpecialColour SpecialColour { get; protected set; }
        #endregion
    }
}
