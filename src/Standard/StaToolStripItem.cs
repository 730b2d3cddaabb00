/*
 * A menu item that can carry data bindings, be forced disabled or hidden while remembering the
 * state requested from outside, and draw a tag image after its text. Before a click is handled, it
 * finds the root tool strip above any nested drop-downs and descends to the innermost focused
 * control on that form. It then commits that control's pending edit. Bound controls write their
 * bindings back to the data source, and an unbound control inside a grid posts the grid's editor.
 * The click itself then runs inside the operation trail logger.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Controls.External;
using VALNEVIK.Huxley.UI.Controls.Layouts;
using VALNEVIK.Huxley.UI.Framework.Skin;
using VALNEVIK.Huxley.UI.Framework.Utilities;
using TextBoxMaskBox = DevExpress.XtraEditors.TextBoxMaskBox;
using UiOperationTrailLogger = VALNEVIK.Huxley.UI.Framework.Utilities.UiOperationTrailLogger;

namespace VALNEVIK.Huxley.UI.Controls.Standard
{
    public class StaToolStripItem : ToolStripMenuItem, IStandardControl, IBindableComponent, ICanForceDisabled, ICanForceHidden, ISupportInitialize, IIconTypeControl
    {
        /// <summary>
        /// Vertical position, in pixels, at which the tag image is drawn.
        /// </summary>
        private const int TagImagePadding = 5;
        /// <summary>
        /// Horizontal gap, in pixels, between the measured text width and the tag image.
        /// </summary>
        private const int TagImageOffset = 40;

        public StaToolStripItem()
        {
            // The bindings collection is tied to this item as an IBindableComponent, and the item
            // gets its own BindingContext so bindings can resolve without a parent control.
            DataBindings     = new ControlBindingsCollection(this);
            BindingContext   = new BindingContext();
        }

        public StaToolStripItem Clone()
        {
            // MemberwiseClone makes a shallow copy, so the clone shares the original's
            // DataBindings collection, BindingContext, TagImage and IconTypeChanged subscribers.
            return MemberwiseClone() as StaToolStripItem;
        }

        public StandardControlType ControlType
        {
            get { return StandardControlType.MenuItemControl; }
        }

        /// <summary>
        /// Hoverhelp Control Tag
        /// </summary>
        /// <remarks>
        /// This is the data or tag that corresponds to the Hoverhelp message on the
        /// client
        /// </remarks>
        [Browsable(true)]
        [Description("The HoverHelp tag for this control. This should correspond to an entry in the HoverHelp resources file")]
        [DefaultValue("")]
        public string HoverHelpControlTag
        {
            get { return _hoverHelpControlTag; }
            set { _hoverHelpControlTag = value; }
        }

        private string _hoverHelpControlTag = string.Empty;

        [Category("Data")]
        [Description("Control Bindings")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [RefreshProperties(RefreshProperties.All)]
        [ParenthesizePropertyName(true)]
        public ControlBindingsCollection DataBindings { get; private set; }

        [EditorBrowsable(EditorBrowsableState.Advanced)]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public BindingContext BindingContext { get; set; }

        #region IForceDisabled

        /// <summary>
        /// True while the item is held disabled regardless of Enabled requests.
        /// </summary>
        private bool _forceDisabled;

        /// <summary>
        /// The last Enabled value requested from outside, restored when ForceDisabled is cleared.
        /// </summary>
        private bool _savedEnabledState = true;

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool ForceDisabled
        {
            get
            {
                return _forceDisabled;
            }
            set
            {
                if (_forceDisabled == value)
                    return;

                _forceDisabled = value;

                // Setting Enabled to false through the override would overwrite the saved request
                // with false, so the previous value is captured and written back.
                if (_forceDisabled)
                {
                    bool saved = _savedEnabledState;
                    Enabled    = false;
                    _savedEnabledState = saved;
                }
                else
                {
                    // Restores the last requested state; for example, if code set Enabled = true
                    // while forced, the item becomes enabled now.
                    Enabled = _savedEnabledState;
                }
            }
        }

        /// <summary>
        /// Keeps the item disabled when code enables it while forced. Trace: setting Enabled = true
        /// lets the base raise EnabledChanged, this handler turns the item back off, and the outer
        /// setter then records true in _savedEnabledState. Clearing ForceDisabled later therefore
        /// re-enables the item.
        /// </summary>
        protected override void OnEnabledChanged(EventArgs e)
        {
            if (_forceDisabled && Enabled)
            {
                bool saved = _savedEnabledState;
                Enabled             = false;
                _savedEnabledState  = saved;
            }

            base.OnEnabledChanged(e);
        }

        /// <summary>
        /// Control Enabled
        /// </summary>
        public override bool Enabled
        {
            get
            {
                return base.Enabled;
            }
            // Every assignment, including the internal ones, records the value as the requested
            // state; the force logic restores the saved value afterwards where needed.
            set
            {
                base.Enabled       = value;
                _savedEnabledState = value;
            }
        }

        #endregion

        #region IForceHidden

        /// <summary>
        /// True while the item is held unavailable regardless of Available requests.
        /// </summary>
        private bool _forceHidden;

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool ForceHidden
        {
            get
            {
                return _forceHidden;
            }
            set
            {
                if (_forceHidden == value)
                    return;

                _forceHidden = value;

                if (_forceHidden)
                {
                    // Available is captured before hiding because the AvailableChanged pass
                    // triggered by hiding records false.
                    bool saved = Available;
                    Available = false;
                    _savedAvailableState = saved;
                }
                else
                {
                    // Restoring Available raises AvailableChanged with _forceHidden already false,
                    // so nothing is recorded during that pass.
                    Available = _savedAvailableState;
                }
            }
        }

        /// <summary>
        /// The Available value restored when ForceHidden is cleared; it is set when forcing starts
        /// and updated by each availability change while forced.
        /// </summary>
        private bool _savedAvailableState { get; set; }

        protected override void OnAvailableChanged(EventArgs e)
        {
            // While forced, each availability change is recorded as the outside request before it
            // is undone below.
            if (_forceHidden)
                _savedAvailableState = Available;

            if (_forceHidden && Available)
            {
                // Setting false raises AvailableChanged once more, and that pass records false, so
                // record the outside true again.
                Available = false;
                _savedAvailableState = true;
            }

            base.OnAvailableChanged(e);
        }

        #endregion

        public Image TagImage { get; set; }

        public TagType TagType { get; set; }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            

            // Only TagType.MenuItem draws anything; for any other tag type the image is not drawn.
            if (TagImage != null)
            {
                switch (TagType)
                {
                    case TagType.MenuItem:
                        // The image is drawn after the text at its own size; with text measuring
                        // 60 pixels it lands at x = 100, y = 5.
                        e.Graphics.DrawImage(TagImage, e.Graphics.MeasureString(Text, Font).Width + TagImageOffset,
                            TagImagePadding, TagImage.Width, TagImage.Height);
                        break;
                }
            }
        }


        protected override void OnClick(EventArgs e)
        {

            // A menu item in a drop-down has that drop-down as its Owner, so the walk climbs to
            // the tool strip that sits on the form.
            var toolStrip = FindOwner(Owner);

            if (toolStrip != null)
            {
                var form = toolStrip.FindForm();

                var activeControl = form?.ActiveControl;
                // Descends through nested container controls to the innermost active control.
                while (activeControl is IContainerControl)
                {
                    activeControl = (activeControl as IContainerControl).ActiveControl;
                }

                if (activeControl != null)
                {
                    // A mask box is the inner editor of a DevExpress edit, so its bindings sit on
                    // OwnerEdit rather than on the box itself.
                    var dataBindings = activeControl is TextBoxMaskBox ? ((TextBoxMaskBox)activeControl).OwnerEdit.DataBindings : activeControl.DataBindings;
                    var bindings     = dataBindings.Cast<Binding>().ToList();

                    // An unbound focused control may be an in-place grid editor, so the loop
                    // climbs the parent chain until it reaches an ExtGridControl or the top.
                    if (!bindings.Any())
                    {
                        var parent = activeControl.Parent;
                        while (!(parent is ExtGridControl)
                               && parent.Parent != null)
                        {
                            parent = parent.Parent;
                        }

                        if (parent is ExtGridControl)
                        {
                            var gridView = (ExtGridView) ((ExtGridControl) parent).MainView;
                            // PostEditor pushes the editor's value into the grid cell and
                            // UpdateCurrentRow commits the row, so the click sees the edited data.
                            gridView.PostEditor();
                            gridView.UpdateCurrentRow();
                        }
                    }
                    else
                    {
                        foreach (Binding binding in bindings)
                        {
                            try
                            {
                                // Writing one binding can lead to the control being disposed, so
                                // the check is repeated for each binding.
                                if (!activeControl.IsDisposed)
                                {
                                    if (binding.Control is ExtDateEdit)
                                    {
                                        // Date edits commit by moving focus, so a Tab keystroke is
                                        // sent and waited on instead of calling WriteValue.
                                        SendKeys.SendWait("{TAB}");
                                    }
                                    else
                                        binding.WriteValue();
                                }
                            }
                            catch (Exception ex)
                            {
                                // An exception with no inner exception is swallowed and the click
                                // proceeds; one that wraps another exception is rethrown and
                                // aborts the click.
                                if (ex.InnerException != null)
                                    throw;
                            }
                        }
                    }
                }
            }

            // Uses the root tool strip's form, falling back to UIViewType.Unknown, and strips
            // ampersands from the text, so "&Open" is logged as "Open".
            var uiViewType = (toolStrip?.FindForm() as IViewForm)?.UIViewType ?? UIViewType.Unknown;
            UiOperationTrailLogger.Default.ExecuteCommand(uiViewType, Text.Replace("&", string.Empty), () => { base.OnClick(e); });
        }

        /// <summary>
        /// Climbs from each drop-down to the strip holding the item that opened it. Stops at a
        /// strip that is not a drop-down menu or has no owner item. Returns null for a null start
        /// or when an owner item has no owner.
        /// </summary>
        private static ToolStrip FindOwner(ToolStrip owner)
        {
            while (owner != null)
            {
                var parent = owner as ToolStripDropDownMenu;
                if(parent == null || parent.OwnerItem == null)
                    return owner;

                owner = parent.OwnerItem.Owner;
            }
            return null;
        }

        #region IIconTypeControl

        private IconType _iconType { get; set; }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public IconType IconType
        {
            get { return _iconType; }
            set
            {
                // The event fires on every assignment, even when the value is unchanged.
                _iconType = value;

                if (IconTypeChanged != null)
                    IconTypeChanged(this, null);
            }
        }

        public event EventHandler IconTypeChanged;

        protected virtual void OnIconTypeChanged(EventArgs e)
        {
            if (IconTypeChanged != null)
                IconTypeChanged(this, e);
        }

        #endregion

        /// <summary>
        /// Empty ISupportInitialize hooks; subclasses may override them.
        /// </summary>
        public virtual void BeginInit()
        {
        }

        public virtual void EndInit()
        {
        }
    }
}
