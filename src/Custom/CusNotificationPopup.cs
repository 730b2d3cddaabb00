/*
 * Builds a borderless notification form from a caption, a message, an optional link, an optional
 * detail panel and optional Ok and Cancel labels. The message may carry one <LINK>...</LINK> span,
 * which is stripped out and made the clickable range; with no markers the whole message links to
 * the URL, and with no URL nothing links. Ok and Cancel call optional handlers whose result
 * decides whether the form closes, while the X always closes. Pressing the left button on the form
 * or on any non-button descendant drags it, because child mouse events are forwarded to the form's
 * own handlers and subscriptions follow controls as they are added and removed. Telemetry
 * callbacks run on first show and on link clicks.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using VALNEVIK.Huxley.UI.Framework.Controls;

namespace VALNEVIK.Huxley.UI.Controls.Custom
{
    public partial class CusNotificationPopup : Form
    {
        /// <summary>
        /// Each button handler returns true to let the form close and false to keep it open; when
        /// null, the button closes the form directly.
        /// </summary>
        readonly Func<bool> _okBtnHandler;
        readonly Func<bool> _cancelBtnHandler;
        readonly Action _telemetryOnFormVisible;
        readonly Action _telemetryOnLinkAction;
        /// <summary>
        /// Ordinal markers that delimit the clickable part of the message.
        /// </summary>
        const string LINKSTART = "<LINK>";
        const string LINKEND = "</LINK>";
        public CusNotificationPopup(string caption, string message, string detailedText, Bitmap detailedImage, string linkUrl, string okBtnLabel, Func<bool> okBtnHandler, string cancelBtnLabel, Func<bool> cancelBtnHandler, Action telemetryOnFormVisible, Action telemetryOnLinkAction, string detailedTextLink)
        {
            _okBtnHandler = okBtnHandler;
            _cancelBtnHandler = cancelBtnHandler;
            _telemetryOnFormVisible = telemetryOnFormVisible;
            _telemetryOnLinkAction = telemetryOnLinkAction;
            // The designer controls only exist after this call, so every control setting below
            // must come after it.
            InitializeComponent();
            if (NativeMethods.IsMono)
            {
                // Mono's table layout sizes no column for a control spanning more than half of
                // them, so there the caption spans two of the three columns left of the X.
                tableLayoutPanel1.SetColumnSpan(LblCaption, 2);
            }

            LblCaption.Text = caption;
            if (!string.IsNullOrEmpty(linkUrl))
            {
                if (HasLinkText(message))
                {
                    SetLinkLabel(message, linkUrl);

                }
                else
                {
                    LblMessage.Text = message;
                    // Without markers the whole message is one link, from index 0 for
                    // message.Length characters.
                    LblMessage.Links.Add(0, message.Length, linkUrl);
                }
            }
            else
            {
                LblMessage.Text = message;
                // An empty LinkArea has length zero, so no part of the text acts as a link.
                LblMessage.LinkArea = new LinkArea();
            }

            // The detail panel stays hidden, as the designer left it, unless both text and image
            // are given.
            if (!string.IsNullOrEmpty(detailedText) && detailedImage != null)
            {
                detailControl.Visible = true;
                detailControl.NotificationImage = detailedImage;
                if (!string.IsNullOrEmpty(detailedTextLink))
                {
                    detailControl.ContentWithHyperLink(detailedText, detailedTextLink);
                }
                else
                {
                    detailControl.Content = detailedText;
                }

            }

            // An empty label hides its button; the bottom panel flows right to left, so the
            // buttons left visible stay at the right edge.
            if (string.IsNullOrEmpty(okBtnLabel))
            {
                BtnOk.Visible = false;
            }
            else
            {
                BtnOk.Text = okBtnLabel;
            }


            if (string.IsNullOrEmpty(cancelBtnLabel))
            {
                BtnCancel.Visible = false;
            }
            else
            {
                BtnCancel.Text = cancelBtnLabel;
            }

            // With TopLevel false the form is not its own window and a caller can place it inside
            // another control.
            TopLevel = false;
            TopMost = true;
        }

        /// <summary>
        /// True only when a start marker exists and an end marker follows it. For "Read
        /// &lt;LINK&gt;more&lt;/LINK&gt;" the start is at 5, the end search begins at 11 and finds
        /// 15.
        /// </summary>
        private static bool HasLinkText(string message)
        {
            var linkStart = message.IndexOf(LINKSTART, StringComparison.Ordinal);

            return linkStart >= 0 && message.IndexOf(LINKEND, linkStart + LINKSTART.Length, StringComparison.Ordinal) > 0;
        }

        /// <summary>
        /// The start marker is removed first, so the end index found next is already in the
        /// shortened text and end minus start is the link length. For "Read
        /// &lt;LINK&gt;more&lt;/LINK&gt;", start is 5, the text becomes "Read more&lt;/LINK&gt;",
        /// end is 9, and the link spans 4 characters over "more".
        /// </summary>
        private void SetLinkLabel(string message, string linkUrl)
        {
            int length = 0;
            var start = message.IndexOf(LINKSTART, StringComparison.Ordinal);
            if (start < 0)
            {
                return;
            }

            message = message.Substring(0, start) + message.Substring(start + LINKSTART.Length);
            var end = message.IndexOf(LINKEND, StringComparison.Ordinal);

            if (end > start)
            {
                message = message.Substring(0, end) + message.Substring(end + LINKEND.Length);
                length = end - start;
            }

            LblMessage.Text = message;
            LblMessage.Links.Add(start, length, linkUrl);
        }
        private void BtnOk_Click(object sender, EventArgs e)
        {
            if (_okBtnHandler != null)
            {
                if (!_okBtnHandler())
                {
                    return;
                }
            }

            Close();
        }

        private void BtnCancel_Click(object sender, EventArgs e)
        {
            if (_cancelBtnHandler != null)
            {
                if (!_cancelBtnHandler())
                {
                    return;
                }
            }

            Close();
        }

        /// <summary>
        /// Unlike Cancel, the X calls the cancel handler but ignores its result and closes anyway.
        /// </summary>
        private void BtnClose_Click(object sender, EventArgs e)
        {
            if (_cancelBtnHandler != null)
            {
                _cancelBtnHandler();
            }

            Close();
        }

        /// <summary>
        /// The press point, in the coordinates of whichever control got the press, is the reference
        /// for each move.
        /// </summary>
        private bool _dragging;
        private Point _startPoint;

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);

            if (e.Button == MouseButtons.Left)
            {
                _dragging = true;
                _startPoint = e.Location;
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);

            if (_dragging)
            {
                // Moving the form by the cursor's offset brings the cursor back to the press point
                // in client terms, so each move adds only the new motion. For example, a press at
                // (10,10) and a move to (15,12) shift the form by (5,2).
                Location = new Point(Location.X + (e.Location.X - _startPoint.X), Location.Y + (e.Location.Y - _startPoint.Y));
            }
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            _dragging = false;
        }

        /// <summary>
        /// Losing capture without a MouseUp would otherwise leave the form following the mouse.
        /// </summary>
        protected override void OnMouseCaptureChanged(EventArgs e)
        {
            base.OnMouseCaptureChanged(e);
            _dragging = false;
        }

        /// <summary>
        /// Buttons are skipped so pressing them never starts a drag; ControlAdded hooks keep
        /// descendants added later covered as well.
        /// </summary>
        void SubscribeChildEvents(Control control)
        {
            if (control is ButtonBase)
            {
                return;
            }

            control.ControlAdded += Control_ControlAdded;
            control.ControlRemoved += Control_ControlRemoved;
            control.MouseDown += Control_MouseDown;
            control.MouseMove += Control_MouseMove;
            control.MouseUp += Control_MouseUp;

            foreach (Control childControl in control.Controls)
            {
                SubscribeChildEvents(childControl);
            }
        }

        void UnsubscribeChildEvents(Control control)
        {
            if (control is ButtonBase)
            {
                return;
            }

            control.ControlAdded -= Control_ControlAdded;
            control.ControlRemoved -= Control_ControlRemoved;
            control.MouseDown -= Control_MouseDown;
            control.MouseMove -= Control_MouseMove;
            control.MouseUp -= Control_MouseUp;

            foreach (Control childControl in control.Controls)
            {
                UnsubscribeChildEvents(childControl);
            }
        }

        /// <summary>
        /// Children placed directly on the form enter here; deeper ones come through
        /// Control_ControlAdded.
        /// </summary>
        protected override void OnControlAdded(ControlEventArgs e)
        {
            base.OnControlAdded(e);
            SubscribeChildEvents(e.Control);
        }

        protected override void OnControlRemoved(ControlEventArgs e)
        {
            base.OnControlRemoved(e);
            UnsubscribeChildEvents(e.Control);
        }

        void Control_ControlRemoved(object sender, ControlEventArgs e)
        {
            UnsubscribeChildEvents(e.Control);
        }

        void Control_ControlAdded(object sender, ControlEventArgs e)
        {
            SubscribeChildEvents(e.Control);
        }


        /// <summary>
        /// Child events are passed on with the child's own coordinates, which stay consistent while
        /// that child holds the press.
        /// </summary>
        void Control_MouseUp(object sender, MouseEventArgs e)
        {
            OnMouseUp(e);
        }

        void Control_MouseMove(object sender, MouseEventArgs e)
        {
            OnMouseMove(e);
        }

        void Control_MouseDown(object sender, MouseEventArgs e)
        {
            OnMouseDown(e);
        }

        /// <summary>
        /// Only a left click whose link data is a string opens anything; the telemetry callback
        /// runs before Process.Start opens the target.
        /// </summary>
        private void LblMessage_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                if (e.Link.LinkData is string target) 
                {
                    _telemetryOnLinkAction?.Invoke();

                    Process.Start(target);
                }
            }
        }

        /// <summary>
        /// Shown fires once, on the first display, so this telemetry is reported once per form.
        /// </summary>
        private void CusNotificationPopup_Shown(object sender, EventArgs e)
        {
            _telemetryOnFormVisible?.Invoke();
        }
    }
}
