/*
 * Shows a small ABN badge beside a host input control and looks up the entered ABN online on a
 * background thread. After InjectAssociatedControl hooks the host's LostFocus and VisibleChanged
 * events, each event strips spaces from the host's text. For an 11-character value it then starts
 * a lookup through the injected or default lookup function. The completed result is kept in
 * _abnInformation and drives three things: the badge image (green for active, amber otherwise), a
 * warning blinky when the ABN is not found, and the rich-text tip built on mouse hover. Only one
 * lookup runs at a time; a request made meanwhile is queued and replaces the finished result.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Controls.Custom.Validation;
using VALNEVIK.Huxley.UI.Controls.External;
using VALNEVIK.Huxley.UI.Controls.Properties;
using VALNEVIK.Huxley.UI.Framework.Utilities;
using VALNEVIK.Huxley.Utilities.ARLive.ABN;
using VALNEVIK.Huxley.API.Core.Validation;

namespace VALNEVIK.Huxley.UI.Controls.Abn
{
    [ToolboxItem(true)]
    public partial class AbnInformation : ExtUserControl
    {
        /// <summary>
        /// Length of an ABN once spaces are removed; any other length skips the lookup.
        /// </summary>
        private const int AbnLength = 11;
        /// <summary>
        /// Host control whose text is checked; it must implement IQAControl, because BlinkyVisible
        /// casts it.
        /// </summary>
        private Control _associatedControl;
        /// <summary>
        /// Reads the ABN text from the host; a null return is treated as an empty string.
        /// </summary>
        private Func<Control, string> _getAbnValue;
        /// <summary>
        /// Optional callbacks for showing and clearing the warning blinky; when either is null, the
        /// form's view container is fetched as a fallback.
        /// </summary>
        private Action<Control, string, Severity> _setBlinky;
        private Action<Control> _clearBlinky;
        private IViewContainer _container;
        /// <summary>
        /// Result of the most recent completed lookup, or null before any completes; read by the
        /// hover, blinky and visibility logic.
        /// </summary>
        private AbnOnLineInformation _abnInformation;
        private BackgroundWorker _worker;
        /// <summary>
        /// ABN requested while a lookup was running; only the latest one is kept, and null means
        /// nothing is queued.
        /// </summary>
        private string _pendingAbn;
        /// <summary>
        /// Lookup function run on the worker thread; it defaults to AbnOnLineValidator when none is
        /// injected.
        /// </summary>
        private Func<string, AbnOnLineInformation> _getAbnOnLineInformation;

        public AbnInformation()
        {
            InitializeComponent();

            // Hidden until a lookup has produced a result worth showing.
            Visible = false;
        }

        /// <summary>
        /// Picks the square badge images, and makes RefreshInformation clear the blinky when the
        /// text is not a full ABN.
        /// </summary>
        [Browsable(true)]
        public bool UseSquareImages { get; set; }

        /// <summary>
        /// Created by InjectAssociatedControl; null before that call and after disposal.
        /// </summary>
        public BlinkyTipForm TipWindow { get; private set; }

        /// <summary>
        /// Must be called before RefreshInformation. The tip window is owned by the form found at
        /// call time, so the control should already be placed on its form.
        /// </summary>
        public void InjectAssociatedControl(Control control, Func<Control, string> getAbnValue, Action<Control, string, Severity> setBlinky = null, Action<Control> clearBlinky = null, Func<string, AbnOnLineInformation> getAbnOnLineInformation = null)
        {
            _associatedControl = control;
            _getAbnValue = getAbnValue;
            _setBlinky = setBlinky;
            _clearBlinky = clearBlinky;

            TipWindow = new BlinkyTipForm()
            {
                Owner = FindForm(),
                Opacity = 1
            };

            // When the tip closes, the badge's own visibility is restored through
            // OnTipWindowVisibleChanged.
            TipWindow.VisibleChanged += OnTipWindowVisibleChanged;

            // Both events funnel into RefreshInformation, so leaving the field or showing it
            // triggers a new check.
            _associatedControl.LostFocus += RefreshInformation;
            _associatedControl.VisibleChanged += RefreshInformation;
            _getAbnOnLineInformation = getAbnOnLineInformation ?? (abn => new AbnOnLineValidator().GetAbnOnLineInformation(abn));
            if (_setBlinky == null || _clearBlinky == null)
            {
                // Fetched only when a blinky callback is missing; SetWarningBlinkyOn and
                // ClearWarningBlinky fall back to it.
                _container = GetViewContainerForForm();
            }
        }

        /// <summary>
        /// The hover handler hides the badge while the tip is shown; hiding the tip re-applies
        /// UpdateVisibility to bring the badge back.
        /// </summary>
        private void OnTipWindowVisibleChanged(object sender, EventArgs e)
        {
            if (!TipWindow.Visible)
            {
                UpdateVisibility();
            }
        }

        /// <summary>
        /// Hides the tip and the badge first, so nothing stale shows while a new lookup runs.
        /// Example: "12 345 678 901" becomes "12345678901" (11 characters) and is looked up, while
        /// "1234" is not. Only the length is checked here, not whether the characters are digits.
        /// </summary>
        public void RefreshInformation()
        {
            if (_associatedControl == null)
            {
                throw new Exception("Should call InjectAssociatedControl() before.");
            }

            TipWindow.Hide();

            Visible = false;

            var abn = (_getAbnValue(_associatedControl) ?? "").Replace(" ", "");
            //ABN length
            if (!_associatedControl.Visible || abn.Length != AbnLength)
            {
                // With square images, a short or hidden value also clears any blinky on the host.
                if (UseSquareImages)
                {
                    ResetToNoVisibility();
                }

                return;
            }

            StartWorker(abn);
        }

        /// <summary>
        /// True while the host shows a validation blinky; the badge and the tip stay hidden then.
        /// </summary>
        private bool BlinkyVisible => ((IQAControl)_associatedControl).IsBlinkyVisible;

        private void RefreshInformation(object sender, EventArgs e)
        {
            RefreshInformation();
        }

        /// <summary>
        /// Builds the tip content from the last result. Status None gives a single invalid-ABN
        /// message; other statuses list the number, status, GST registration, entity details and
        /// postcode.
        /// </summary>
        private void AbnInformationMouseHover(object sender, EventArgs e)
        {
            // Filler of underscores drawn in Color.Transparent, used as invisible spacing between
            // a value and its date.
            Func<int, string> padspaces = n => "".PadRight(n, '_');
            Color rowHeader = Color.FromArgb(77, 91, 106);
            Color rowText = Color.FromArgb(45, 62, 80);

            if (_abnInformation == null || BlinkyVisible || _abnInformation.Status == AbnOnLineStatus.NotFound)
            {
                TipWindow.Hide();
                return;
            }

            List<RichText> richText = new List<RichText>();

            if (_abnInformation.Status == AbnOnLineStatus.None)
            {
                richText.Add(new RichText("This ABN is invalid. Contact the supplier to confirm their details.",
                                          rowText));
            }
            else
            {
                richText.Add(new RichText("ABN:", rowHeader, FontStyle.Bold));
                // Groups 11 digits as 2-3-3-3, so 12345678901 becomes 12 345 678 901; a value with
                // no run of 11 digits passes through unchanged.
                richText.Add(new RichText(Regex.Replace(_abnInformation.Abn, @"(\d{2})(\d{3})(\d{3})(\d{3})", @"$1 $2 $3 $4"),
                                          rowText));
                richText.Add(new RichText("\r\nStatus:", rowHeader, FontStyle.Bold));
                richText.Add(new RichText(_abnInformation.Status == AbnOnLineStatus.Active ? "Active" : "Cancelled",
                                          rowText));
                // "Active" (6 characters) plus 12 and "Cancelled" (9) plus 9 both give 18
                // characters before the date, so the two layouts line up.
                richText.Add(new RichText(padspaces.Invoke(
                                              _abnInformation.Status == AbnOnLineStatus.Active ? 12 : 9),
                                          Color.Transparent));
                richText.Add(new RichText(
                                 _abnInformation.StatusEfectiveFrom.ToString("dd MMM yyyy"),
                                 rowText));
                richText.Add(new RichText("\r\nReg for GST:", rowHeader, FontStyle.Bold));
                richText.Add(new RichText(_abnInformation.GstRegistered ? "Yes" : "Not Registered", rowText));

                // The GST date is shown only when the ABN is registered and a date is present.
                if (_abnInformation.GstRegistered && _abnInformation.GstEfectiveFrom != null)
                {
                    richText.Add(new RichText(padspaces.Invoke(9), Color.Transparent));
                    richText.Add(new RichText(_abnInformation.GstEfectiveFrom.Value.ToString("dd MMM yyyy"),
                                              rowText));
                }

                richText.Add(new RichText("\r\n\t"));
                richText.Add(new RichText("\r\nEntity type:", rowHeader, FontStyle.Bold));
                richText.Add(new RichText(_abnInformation.EntityType, rowText));
                richText.Add(new RichText("\r\nEntity name:", rowHeader, FontStyle.Bold));
                richText.Add(new RichText(_abnInformation.EntityName, rowText));
                richText.Add(new RichText("\r\nTrading name:", rowHeader, FontStyle.Bold));
                richText.Add(new RichText(_abnInformation.CompanyName, rowText));
                richText.Add(new RichText("\r\nBusiness postcode:", rowHeader, FontStyle.Bold));
                richText.Add(new RichText(_abnInformation.PostCode, rowText));
            }

            // The tip colour is green only for an active ABN; invalid and cancelled ones use
            // amber.
            var info = new ControlInfo(_associatedControl,
                                       _abnInformation.Status == AbnOnLineStatus.Active
                                           ? SpecialColour.Green
                                           : SpecialColour.Amber, richText);

            TipWindow.SetTip(info);

            Visible = false;
        }

        /// <summary>
        /// Creates the worker on first use. If a lookup is already running, the ABN is parked in
        /// _pendingAbn, overwriting any earlier parked value, and WorkerCompleted starts it later.
        /// </summary>
        private void StartWorker(string abn)
        {
            if (_worker == null)
            {
                _worker = new BackgroundWorker();
                _worker.DoWork += WorkerDoWork;
                _worker.RunWorkerCompleted += WorkerCompleted;
                _worker.WorkerSupportsCancellation = true;
            }
            else if (_worker.IsBusy)
            {
                //new text was added to the textbox while the worker
                //is still busy, so the latest ABN is looked up
                //once the current lookup completes
                _pendingAbn = abn;
                return;
            }

            _worker.RunWorkerAsync(abn);
        }

        /// <summary>
        /// Runs on the UI thread. Each guard stops the handler once the control, the tip window or
        /// the form is gone, since the lookup may finish after disposal.
        /// </summary>
        private void WorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                if (IsDisposed)
                {
                    return;
                }

                if (TipWindow == null || TipWindow.IsDisposed)
                {
                    return;
                }

                var form = FindForm();
                if (form == null || form.IsDisposed)
                {
                    return;
                }

                TipWindow.Hide();

                // A queued ABN takes priority: the finished result is discarded and the newer
                // value is looked up instead, so the shown data matches the latest request.
                var pendingAbn = _pendingAbn;
                if (pendingAbn != null)
                {
                    _pendingAbn = null;
                    _worker.RunWorkerAsync(pendingAbn);
                    return;
                }

                // Cancelled is checked before Result is read, because BackgroundWorker throws when
                // Result of a cancelled run is read.
                if (e.Cancelled)
                {
                    Visible = false;
                    return;
                }

                // A null or non-matching result leaves _abnInformation null, which keeps the badge
                // hidden.
                _abnInformation = e.Result as AbnOnLineInformation;

                // The blinky is updated before visibility because UpdateVisibility hides the badge
                // whenever a blinky is showing.
                UpdateBlinky();
                UpdateVisibility();
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Clears any blinky on the host, then raises the warning only for a NotFound result.
        /// </summary>
        private void UpdateBlinky()
        {
            ClearWarningBlinky();

            if (_abnInformation != null && _abnInformation.Status == AbnOnLineStatus.NotFound)
            {
                SetWarningBlinkyOn();
            }
        }

        private Bitmap GreenBackground
        {
            get { return !UseSquareImages ? Resources.green_ABN : Resources.green_ABN_square; }
        }

        private Bitmap AmberBackground
        {
            get { return !UseSquareImages ? Resources.alert_ABN : Resources.alert_ABN_square; }
        }

        /// <summary>
        /// Uses green for Active and amber for any other status or for no result. The badge shows
        /// only if the host is visible, a result exists, it is not NotFound and no blinky is
        /// showing.
        /// </summary>
        private void UpdateVisibility()
        {
            BackgroundImage = _abnInformation != null && _abnInformation.Status == AbnOnLineStatus.Active
                ? GreenBackground
                : AmberBackground;
            Visible = _associatedControl.Visible
                      && _abnInformation != null
                      && _abnInformation.Status != AbnOnLineStatus.NotFound
                      && !BlinkyVisible;
        }

        /// <summary>
        /// Leaves an existing blinky in place. The injected callback wins over the view container;
        /// with neither, nothing is shown.
        /// </summary>
        private void SetWarningBlinkyOn()
        {
            if (BlinkyVisible)
            {
                return;
            }

            if (_setBlinky != null)
            {
                _setBlinky.Invoke(_associatedControl, "We couldn't check the ABN for you. Please try again later.", Severity.Warning);
                return;
            }

            if (_container != null)
            {
                _container.SetBlinkyMessage(_associatedControl, "We couldn't check the ABN for you. Please try again later.", Severity.Warning);
            }
        }

        /// <summary>
        /// Does nothing unless a blinky is visible; it uses the same callback-then-container order
        /// as SetWarningBlinkyOn.
        /// </summary>
        private void ClearWarningBlinky()
        {
            if (!BlinkyVisible)
            {
                return;
            }

            if (_clearBlinky != null)
            {
                _clearBlinky.Invoke(_associatedControl);
                return;
            }

            if (_container != null)
            {
                _container.ClearBlinky(_associatedControl);
            }
        }

        private void ResetToNoVisibility()
        {
            ClearWarningBlinky();
            Visible = false;
        }

        /// <summary>
        /// Runs off the UI thread, so the lookup function must not touch controls. Cancellation is
        /// checked only after the lookup returns; the call itself is not interrupted.
        /// </summary>
        private void WorkerDoWork(object sender, DoWorkEventArgs e)
        {
            var worker = (BackgroundWorker)sender;
            var abn = (string)e.Argument;
            e.Result = _getAbnOnLineInformation(abn);

            if (worker.CancellationPending)
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// CancelAsync only sets a flag, which WorkerDoWork reads after the lookup.
        /// </summary>
        private void CancelWorker()
        {
            if (_worker != null && _worker.IsBusy)
            {
                _worker.CancelAsync();
            }
        }

        /// <summary>
        /// Unhooks the host's events so the host no longer calls into a disposed control, then
        /// closes and disposes the tip window. When InjectAssociatedControl was never called, there
        /// is nothing to unhook and the tip window is null.
        /// </summary>
        private void OnDispose(bool disposing)
        {
            if (!disposing)
            {
                return;
            }

            CancelWorker();

            if (_associatedControl == null)
            {
                return;
            }

            _associatedControl.LostFocus -= RefreshInformation;
            _associatedControl.VisibleChanged -= RefreshInformation;

            TipWindow.VisibleChanged -= OnTipWindowVisibleChanged;
            TipWindow.OnOwnerClosing();
            TipWindow.Closed -= OnTipWindowVisibleChanged;
            TipWindow.Owner = null;
            TipWindow.Dispose();
            TipWindow = null;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            OnDispose(disposing);
            base.Dispose(disposing);
        }
    }
}
