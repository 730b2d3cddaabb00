/*
 * Shows a DevExpress beak flyout tip beside a control or ToolStripItem when the user hovers over
 * it or clicks it. Register attaches mouse handlers that call ShowTip. ShowTip turns the anchor
 * into a screen rectangle through GetAnchorInfo and shows a tip only if the anchor's form is in
 * the foreground. It then closes that owner's earlier tip, records a new instance in the static
 * ActiveTipByOwner map, hooks every open form, and shows the flyout. Tips close when the host form
 * or its MDI parent closes or deactivates, when any hooked form moves, resizes or deactivates, or
 * when the close button or link is clicked. The global hooks are dropped once no tip is active.
 */
namespace VALNEVIK.Huxley.UI.Controls.Custom.AnchorTip
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Linq;
    using System.Windows.Forms;
    using DevExpress.Utils;
    using DevExpress.XtraEditors;
    using Huxley.UI.Utilities;

    /// <summary>
    /// An anchor-like tip.
    /// </summary>
    public sealed class AnchorTip : XtraUserControl
    {
        /// <summary>
        /// The constructor is private, so this factory is how ShowTip builds a fresh instance for
        /// every show event.
        /// </summary>
        private static readonly Func<AnchorTip> GetAnchorTip = () => new AnchorTip();
        /// <summary>
        /// Maps an owner control to the tip it is currently showing, so each owner has at most one
        /// tip. For a ToolStripItem the key is its owning ToolStrip, so a tip on one item closes
        /// the tip of another item on the same strip.
        /// </summary>
        private static readonly Dictionary<Control, AnchorTip> ActiveTipByOwner = new Dictionary<Control, AnchorTip>();
        /// <summary>
        /// Forms that currently carry the static move, resize, close and deactivate handlers, so
        /// that EnsureGlobalFormHooks never subscribes a form twice.
        /// </summary>
        private static readonly HashSet<Form> AllHookedForms = new HashSet<Form>();

        /// <summary>
        /// Set by AttachFormHandlers and cleared by DetachFormHandlers; ClearInstancesForForm
        /// matches tips by this field and by the MDI parent field below.
        /// </summary>
        private Form _hostForm;
        private Form _mdiParentForm;

        private IContainer components;
        private FlyoutPanel flytPnlTip;
        private LabelControl lblTipContent;
        private LabelControl lblTipTitle;

        private AnchorTip()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Register the specified control.
        /// </summary>
        /// <remarks>TriggerMode.Click cannot be used in ToolStrip</remarks>
        public static void Register(
            object control,
            AnchorTipContent content,
            TriggerMode triggerMode = TriggerMode.Enter,
            BeakPanelBeakLocation beakLocation = BeakPanelBeakLocation.Default,
            bool closeOnOuterClick = false)
        {
            // A null argument, or an object that is neither a Control nor a ToolStripItem, is
            // ignored without an error.
            if (control == null)
            {
                return;
            }

            Control currentControl = control as Control;
            ToolStripItem toolStripItem = null;

            if (currentControl == null)
            {
                toolStripItem = control as ToolStripItem;

                if (toolStripItem == null)
                {
                    return;
                }

                // ToolStripItems support only hover. Click throws ArgumentException before any
                // handler is attached, and any other value falls back to MouseEnter.
                switch (triggerMode)
                {
                    case TriggerMode.Enter:
                        // The lambda holds a reference to content, so property changes made later
                        // to the same AnchorTipContent object are read when the tip shows.
                        // Registering twice adds two handlers, and the second show closes the tip
                        // the first one opened.
                        toolStripItem.MouseEnter += (s, e) => { ShowTip(toolStripItem, content, beakLocation, closeOnOuterClick); };
                        break;
                    case TriggerMode.Click:
                        throw new ArgumentException("This component does not support click events.");
                    default:
                        toolStripItem.MouseEnter += (s, e) => { ShowTip(toolStripItem, content, beakLocation, closeOnOuterClick); };
                        break;
                }
            }
            else
            {
                // The same choice for a Control, where Click is allowed and is wired to
                // MouseClick.
                switch (triggerMode)
                {
                    case TriggerMode.Enter:
                        currentControl.MouseEnter += (s, e) => { ShowTip(currentControl, content, beakLocation, closeOnOuterClick); };
                        break;
                    case TriggerMode.Click:
                        currentControl.MouseClick += (s, e) => { ShowTip(currentControl, content, beakLocation, closeOnOuterClick); };
                        break;
                    default:
                        currentControl.MouseEnter += (s, e) => { ShowTip(currentControl, content, beakLocation, closeOnOuterClick); };
                        break;
                }
            }
        }

        /// <summary>
        /// Clean per-anchor state before showing a new tip for that anchor.
        /// </summary>
        /// <param name="control">The control which triggered the tip</param>
        /// <param name="content">The title and content of the tip</param>
        /// <param name="beakLocation">The requested beak location</param>
        /// <param name="closeOnOuterClick">Whether a click outside the tip closes it</param>
        private static void ShowTip(object control, AnchorTipContent content, BeakPanelBeakLocation beakLocation = BeakPanelBeakLocation.Default, bool closeOnOuterClick = false)
        {
            // Null when a ToolStripItem is not on any ToolStrip; then nothing is shown.
            AnchorInfo info = GetAnchorInfo(control);

            if (info == null)
            {
                return;
            }

            // This stops tips from opening over a window that is not in the foreground, including
            // when FindForm found no form.
            if (!IsHostFormActive(info.HostForm))
            {
                return;
            }

            Control ownerControl = info.OwnerControl;
            Form hostForm = info.HostForm;

            // Close this owner's previous tip first
            TryClosePreTip(ownerControl);

            // Create a fresh instance for this show event
            AnchorTip newTip = GetAnchorTip();
            // The tip is recorded before hooks and handlers are attached, so a form event raised
            // during showing can already find it and close it.
            ActiveTipByOwner[ownerControl] = newTip;

            // Runs on every show, so forms opened since the last tip are hooked as well.
            EnsureGlobalFormHooks();

            // Hide the close button when an outer click closes the tip
            if (closeOnOuterClick)
            {
                // With the designer values (top padding 25, button panel height 25), the top
                // padding becomes Max(0, 25 - 25) = 0. The title then moves from 7 to 32 and the
                // content from 28 to 53.
                newTip.flytPnlTip.OptionsBeakPanel.CloseOnOuterClick = true;
                newTip.flytPnlTip.OptionsButtonPanel.ShowButtonPanel = false;
                int buttonPanelHeight = newTip.flytPnlTip.OptionsButtonPanel.ButtonPanelHeight;
                Padding padding = newTip.flytPnlTip.Padding;
                int newTopPadding = Math.Max(0, padding.Top - buttonPanelHeight);
                newTip.flytPnlTip.Padding = new Padding(padding.Left, newTopPadding, padding.Right, padding.Bottom);
                newTip.lblTipTitle.Top += buttonPanelHeight;
                newTip.lblTipContent.Top += buttonPanelHeight;
            }

            // Returns the anchor rectangle in screen coordinates; ShowBeakForm points the beak at
            // it.
            Rectangle anchorRect = newTip.LoadTip(info, content, beakLocation);
            newTip.flytPnlTip.ShowBeakForm(anchorRect);

            if (hostForm != null)
            {
                // These per-instance handlers close this tip when its own host form, or that
                // form's MDI parent, closes or deactivates.
                newTip.AttachFormHandlers(hostForm);
            }
        }

        private static void TryClosePreTip(Control control)
        {
            AnchorTip oldTip;
            // TryGetValue leaves oldTip null when the owner has no entry.
            ActiveTipByOwner.TryGetValue(control, out oldTip);

            if (oldTip == null)
            {
                return;
            }

            // CloseInstance hides the flyout, detaches its form handlers and disposes it.
            CloseInstance(oldTip);
            ActiveTipByOwner.Remove(control);
        }

        private Rectangle LoadTip(AnchorInfo anchorInfo, AnchorTipContent content, BeakPanelBeakLocation location = BeakPanelBeakLocation.Default)
        {
            Form hostForm = anchorInfo.HostForm;

            // Changes the flyout's owner from this user control, as set in the designer, to the
            // anchor's form.
            this.flytPnlTip.OwnerControl = hostForm;
            this.lblTipTitle.Text = content.Title;

            this.SetAnchorTipContent(content);

            Rectangle anchorRect = anchorInfo.TargetRect;
            // The working area of the screen that holds the anchor's top-left corner.
            Rectangle workingAre = Screen.FromPoint(anchorRect.Location).WorkingArea;
            var tipCtrSize = this.flytPnlTip.Size;
            var tipLocation = location;

            // Label beak location based on space
            bool atTop = anchorRect.Top - tipCtrSize.Height < workingAre.Top;
            bool atRight = anchorRect.Right + tipCtrSize.Width > workingAre.Right;

            // The caller's beakLocation is used only when the tip fits both above and to the right
            // of the anchor.
            if (atTop && atRight)
            {
                tipLocation = BeakPanelBeakLocation.Right;
            }
            else if (atTop)
            {
                tipLocation = BeakPanelBeakLocation.Left;
            }
            else if (atRight)
            {
                tipLocation = BeakPanelBeakLocation.Bottom;
            }

            this.flytPnlTip.OptionsBeakPanel.BeakLocation = tipLocation;

            return anchorRect;
        }

        private void SetAnchorTipContent(AnchorTipContent content)
        {
            string contentStr = content.Content;

            // A link is made only when both LinkText and Action are set. Replace wraps every
            // occurrence of the link text in an href tag.
            if (content.Links?.LinkText != null && content.Links.Action != null)
            {
                contentStr = contentStr.Replace(content.Links.LinkText, $"<href>{content.Links.LinkText}</href>");
                // Attached to this fresh instance's label, so handlers do not pile up across
                // shows. The check accepts a link with no href value whose text equals LinkText.
                // After the action runs, every active tip closes, not just this one.
                this.lblTipContent.HyperlinkClick += (s, e) =>
                {
                    if (string.IsNullOrWhiteSpace(e.Link) && e.Text == content.Links.LinkText)
                    {
                        content.Links.Action();
                        ClearAllInstances();
                    }
                };
            }

            this.lblTipContent.Text = contentStr;
        }

        /// <summary>
        /// Clicking the close button removes this tip's map entries and closes it.
        /// </summary>
        private void flytPnlTip_ButtonClick(object sender, FlyoutPanelButtonClickEventArgs e) => this.TryCloseSelf();

        private static void ClearAllInstances()
        {
            // The map is copied and cleared first, so closing and disposing never runs while the
            // dictionary itself is being enumerated.
            var pairs = ActiveTipByOwner.ToList();
            ActiveTipByOwner.Clear();

            CloseAndDisposePairs(pairs);
            StopGlobalFormHooks();
        }

        private void TryCloseSelf()
        {
            // ToList snapshots the matches, because removing keys while the Where query enumerates
            // the dictionary would throw.
            foreach (var pair in ActiveTipByOwner.Where(kvp => kvp.Value == this).ToList())
            {
                ActiveTipByOwner.Remove(pair.Key);
            }

            CloseInstance(this);
            StopGlobalFormHooksIfIdle();
        }

        private void AttachFormHandlers(Form form)
        {
            // Detaching first keeps a repeated attach from subscribing the same handlers twice.
            this.DetachFormHandlers();
            this._hostForm = form;

            // For an MDI child, closing or deactivating the parent frame also closes the tip.
            if (form.MdiParent != null)
            {
                this._mdiParentForm = form.MdiParent;
                this._mdiParentForm.FormClosed += this.OnHostFormClosed;
                this._mdiParentForm.Deactivate += this.OnHostFormDeactivated;
            }

            this._hostForm.FormClosed += this.OnHostFormClosed;
            this._hostForm.Deactivate += this.OnHostFormDeactivated;
        }

        private static void ClearInstancesForForm(Form form)
        {
            if (form == null)
            {
                return;
            }

            // Only tips whose host form or MDI parent is the sender are closed; tips on other
            // forms remain.
            var affected = ActiveTipByOwner
                .Where(kvp => kvp.Value != null
                              && (kvp.Value._hostForm == form || kvp.Value._mdiParentForm == form))
                .ToList();

            foreach (var pair in affected)
            {
                ActiveTipByOwner.Remove(pair.Key);
            }

            CloseAndDisposePairs(affected);
            StopGlobalFormHooksIfIdle();
        }

        /// <summary>
        /// For a Control, the rectangle is its client origin in screen coordinates plus its Size.
        /// For a ToolStripItem, Bounds is relative to the owning strip, so it is converted with the
        /// strip's PointToScreen, and the strip becomes the owner.
        /// </summary>
        private static AnchorInfo GetAnchorInfo(object anchorControl)
        {
            var control = anchorControl as Control;

            if (control != null)
            {
                var hostForm = control.FindForm();
                var location = control.PointToScreen(Point.Empty);
                var controlRect = new Rectangle(location, control.Size);

                return new AnchorInfo(control, hostForm, controlRect);
            }

            var toolStripItem = anchorControl as ToolStripItem;

            if (toolStripItem != null)
            {
                var ownerToolStrip = toolStripItem.Owner;

                // An item not placed on any ToolStrip has no screen position to point at.
                if (ownerToolStrip == null)
                {
                    return null;
                }

                var bounds = toolStripItem.Bounds;
                var location = ownerToolStrip.PointToScreen(bounds.Location);
                var anchorRect = new Rectangle(location, bounds.Size);
                var formHost = ownerToolStrip.FindForm();

                return new AnchorInfo(ownerToolStrip, formHost, anchorRect);
            }

            return null;
        }

        /// <summary>
        /// Stops the global form hooks when no tip is active.
        /// </summary>
        private static void StopGlobalFormHooksIfIdle()
        {
            if (ActiveTipByOwner.Count == 0)
            {
                StopGlobalFormHooks();
            }
        }

        private static void CloseInstance(AnchorTip inst)
        {
            if (inst == null)
            {
                return;
            }

            // The order is hide, then unhook form events, then dispose, so no form event reaches a
            // disposed tip.
            inst.flytPnlTip.HideBeakForm();
            inst.DetachFormHandlers();
            inst.Dispose();
        }

        private static void CloseAndDisposePairs(IEnumerable<KeyValuePair<Control, AnchorTip>> pairs)
        {
            if (pairs == null)
            {
                return;
            }

            foreach (var pair in pairs)
            {
                CloseInstance(pair.Value);
            }
        }

        /// <summary>
        /// Fields are cleared after unsubscribing, so a second call does nothing further.
        /// </summary>
        private void DetachFormHandlers()
        {
            if (this._hostForm != null)
            {
                this._hostForm.FormClosed -= this.OnHostFormClosed;
                this._hostForm.Deactivate -= this.OnHostFormDeactivated;
            }

            if (this._mdiParentForm != null)
            {
                this._mdiParentForm.FormClosed -= this.OnHostFormClosed;
                this._mdiParentForm.Deactivate -= this.OnHostFormDeactivated;
            }

            this._hostForm = null;
            this._mdiParentForm = null;
        }

        private void OnHostFormClosed(object sender, FormClosedEventArgs e) => ClearInstancesForForm(sender as Form);

        private void OnHostFormDeactivated(object sender, EventArgs e) => ClearInstancesForForm(sender as Form);

        private static void StopGlobalFormHooks()
        {
            // Iterates a copy of the set, which is cleared right after.
            foreach (var form in AllHookedForms.ToList())
            {
                form.LocationChanged -= OnAttachedFormChanged;
                form.Resize -= OnAttachedFormChanged;
                form.FormClosed -= OnGloballyHookedFormClosed;
                form.Deactivate -= OnGloballyHookedFormDeactivated;
            }

            AllHookedForms.Clear();
        }

        /// <summary>
        /// Closes all tips when a hooked form is moved or resized.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">Event args.</param>
        private static void OnAttachedFormChanged(object sender, EventArgs e) => ClearAllInstances();

        /// <summary>
        /// Deactivating any hooked form closes every tip, not only the tips on that form.
        /// </summary>
        private static void OnGloballyHookedFormDeactivated(object sender, EventArgs e) => ClearAllInstances();

        private static void EnsureGlobalFormHooks()
        {
            foreach (Form form in Application.OpenForms)
            {
                // Forms already in AllHookedForms are skipped, so each form carries at most one
                // copy of each handler.
                if (form == null || AllHookedForms.Contains(form))
                {
                    continue;
                }

                form.LocationChanged += OnAttachedFormChanged;
                form.Resize += OnAttachedFormChanged;
                form.FormClosed += OnGloballyHookedFormClosed;
                form.Deactivate += OnGloballyHookedFormDeactivated;

                AllHookedForms.Add(form);
            }
        }

        /// <summary>
        /// Only removes the closed form's global hooks. Closing tips that belong to that form is
        /// left to the per-instance OnHostFormClosed.
        /// </summary>
        private static void OnGloballyHookedFormClosed(object sender, FormClosedEventArgs e)
        {
            Form form = sender as Form;

            if (form == null)
            {
                return;
            }

            form.LocationChanged -= OnAttachedFormChanged;
            form.Resize -= OnAttachedFormChanged;
            form.FormClosed -= OnGloballyHookedFormClosed;
            form.Deactivate -= OnGloballyHookedFormDeactivated;

            AllHookedForms.Remove(form);
        }

        /// <summary>
        /// Prevent tip showing when none activity opened.
        /// </summary>
        /// <param name="form">Form.</param>
        /// <returns>Return true when activity opened false when no activity opened.</returns>
        private static bool IsHostFormActive(Form form)
        {
            if (form == null)
            {
                return false;
            }

            // Control.FromHandle returns null for a window that has no control in this process, so
            // a foreground window belonging to another application makes this return false.
            var foreground = Control.FromHandle(User32.GetForegroundWindow())?.FindForm();

            if (foreground == null)
            {
                return false;
            }

            // An MDI child counts as active only when its parent frame is in the foreground and
            // the child is the frame's active MDI child.
            if (form.MdiParent != null)
            {
                return foreground == form.MdiParent && form.MdiParent.ActiveMdiChild == form;
            }

            return foreground == form;
        }

        /// <summary>
        /// Releases designer components; tips are disposed through CloseInstance.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }

            base.Dispose(disposing);
        }

        #region Component Designer
        /// <summary>
        /// The 25-pixel top padding matches ButtonPanelHeight 25, which ShowTip subtracts when the
        /// button panel is hidden.
        /// </summary>
        private void InitializeComponent()
        {
            DevExpress.XtraEditors.ButtonsPanelControl.ButtonImageOptions buttonImageOptions1 =
                new DevExpress.XtraEditors.ButtonsPanelControl.ButtonImageOptions();

            System.ComponentModel.ComponentResourceManager resources =
                new System.ComponentModel.ComponentResourceManager(typeof(AnchorTip));

            this.flytPnlTip = new DevExpress.Utils.FlyoutPanel();
            this.lblTipContent = new DevExpress.XtraEditors.LabelControl();
            this.lblTipTitle = new DevExpress.XtraEditors.LabelControl();

            ((System.ComponentModel.ISupportInitialize)(this.flytPnlTip)).BeginInit();
            this.flytPnlTip.SuspendLayout();
            this.SuspendLayout();
            // flytPnlTip
            this.flytPnlTip.Appearance.BackColor = System.Drawing.Color.FromArgb(229, 249, 255);
            this.flytPnlTip.Appearance.BackColor2 = System.Drawing.Color.Transparent;
            this.flytPnlTip.Appearance.Options.UseBackColor = true;
            this.flytPnlTip.AutoSize = true;
            this.flytPnlTip.Controls.Add(this.lblTipContent);
            this.flytPnlTip.Controls.Add(this.lblTipTitle);
            this.flytPnlTip.Location = new System.Drawing.Point(1, 1);
            this.flytPnlTip.Margin = new Padding(1);
            this.flytPnlTip.Name = "flytPnlTip";
            this.flytPnlTip.OptionsBeakPanel.BackColor = System.Drawing.Color.FromArgb(229, 249, 255);
            this.flytPnlTip.OptionsBeakPanel.BorderColor = System.Drawing.Color.FromArgb(0, 125, 184);
            this.flytPnlTip.OptionsBeakPanel.CloseOnOuterClick = false;
            this.flytPnlTip.OptionsButtonPanel.AllowGlyphSkinning = true;
            this.flytPnlTip.OptionsButtonPanel.ButtonPanelHeight = 25;
            this.flytPnlTip.OptionsButtonPanel.ButtonPanelLocation = DevExpress.Utils.FlyoutPanelButtonPanelLocation.Top;

            buttonImageOptions1.Image = ((System.Drawing.Image)(resources.GetObject("buttonImageOptions1.Image")));

            this.flytPnlTip.OptionsButtonPanel.Buttons.AddRange(
                new DevExpress.XtraEditors.ButtonPanel.IBaseButton[]
                {
                    new DevExpress.Utils.PeekFormButton(
                        "",
                        true,
                        (DevExpress.Utils.ImageOptions)(buttonImageOptions1),
                        DevExpress.XtraBars.Docking2010.ButtonStyle.PushButton,
                        "",
                        -1,
                        true,
                        null,
                        true,
                        false,
                        true,
                        null,
                        -1,
                        false)
                });

            this.flytPnlTip.OptionsButtonPanel.ShowButtonPanel = true;
            this.flytPnlTip.OwnerControl = this;
            this.flytPnlTip.Padding = new Padding(13, 25, 13, 0);
            this.flytPnlTip.Size = new System.Drawing.Size(102, 54);
            this.flytPnlTip.TabIndex = 2;
            this.flytPnlTip.ButtonClick += new DevExpress.Utils.FlyoutPanelButtonClickEventHandler(this.flytPnlTip_ButtonClick);

            // lblTipContent
            this.lblTipContent.AllowHtmlString = true;
            this.lblTipContent.Appearance.Options.UseTextOptions = true;
            this.lblTipContent.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.NoWrap;
            this.lblTipContent.Location = new System.Drawing.Point(16, 28);
            this.lblTipContent.Margin = new Padding(3, 3, 3, 13);
            this.lblTipContent.Name = "lblTipContent";
            this.lblTipContent.Size = new System.Drawing.Size(49, 13);
            this.lblTipContent.TabIndex = 2;
            this.lblTipContent.Text = "{Content}";

            // lblTipTitle
            this.lblTipTitle.Appearance.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTipTitle.Appearance.Options.UseFont = true;
            this.lblTipTitle.Location = new System.Drawing.Point(16, 7);
            this.lblTipTitle.Name = "lblTipTitle";
            this.lblTipTitle.Padding = new Padding(0, 0, 13, 0);
            this.lblTipTitle.Size = new System.Drawing.Size(53, 14);
            this.lblTipTitle.TabIndex = 0;
            this.lblTipTitle.Text = "{Title}";

            // AnchorTip
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.Controls.Add(this.flytPnlTip);
            this.Name = "AnchorTip";
            this.Size = new System.Drawing.Size(106, 59);

            ((System.ComponentModel.ISupportInitialize)(this.flytPnlTip)).EndInit();
            this.flytPnlTip.ResumeLayout(false);
            this.flytPnlTip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }

    /// <summary>
    /// AnchorTip link item.
    /// </summary>
    public class AnchorTipLinkItem
    {
        /// <summary>
        /// Pairs the text to turn into a link inside the tip content with the action run when that
        /// link is clicked.
        /// </summary>
        public AnchorTipLinkItem(string linkText, Action action)
        {
            this.LinkText = linkText;
            this.Action = action;
        }

        public string LinkText { get; set; }

        public Action Action { get; set; }
    }

    /// <summary>
    /// AnchorTip content.
    /// </summary>
    public class AnchorTipContent
    {
        /// <summary>
        /// Links is optional; when it is null, the content is shown without a link.
        /// </summary>
        public AnchorTipContent(string title, string content, AnchorTipLinkItem links = null)
        {
            this.Title = title;
            this.Content = content;
            this.Links = links;
        }

        /// <summary>
        /// Gets or sets title.
        /// </summary>
        public string Title { get; set; }

        /// <summary>
        /// Gets or sets tip content.
        /// </summary>
        public string Content { get; set; }

        /// <summary>
        /// Gets or sets tip links.
        /// </summary>
        public AnchorTipLinkItem Links { get; set; }
    }

    /// <summary>
    /// Resolved anchor information shared across WinForms and ToolStripItem.
    /// </summary>
    public class AnchorInfo
    {
        public AnchorInfo(Control ownerControl, Form hostForm, Rectangle targetRect)
        {
            this.OwnerControl = ownerControl;
            this.HostForm = hostForm;
            this.TargetRect = targetRect;
        }

        /// <summary>
        /// The control itself, or the owning ToolStrip for an item; it is the key in
        /// ActiveTipByOwner.
        /// </summary>
        public Control OwnerControl { get; }

        public Form HostForm { get; }

        /// <summary>
        /// In screen coordinates; it places the tip and decides the beak side.
        /// </summary>
        public Rectangle TargetRect { get; }
    }
}
