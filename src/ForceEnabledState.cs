#region Using Statements

using System;
using System.ComponentModel;
using System.Windows.Forms;

#endregion

namespace VALNEVIK.Huxley.UI.Controls
{
	/// <summary>
	/// Hold control to applies security state against.
	/// </summary>
	public partial class ForceEnabledState : Component
	{
        /// <summary>
        /// Control object you want to apply this behavior to.
        /// </summary>
	    private Control _control;

        /// <summary>
        /// ToolStripitem
        /// </summary>
        private ToolStripItem _toolStripItem;

        /// <summary>
        /// Determines which methods to use when setting enabled/disabled. Set automatically.
        /// </summary>
	    private Action<bool> _setEnabled;

        /// <summary>
        /// Determines which methods to use when getting enabled/disabled. Set automatically.
        /// </summary>
	    private Func<bool> _getEnabled;

        /// <summary>
        /// Backing field for AppliesTo.
        /// </summary>
	    private IComponent _appliesTo;

        /// <summary>
        /// Is the control disabled.
        /// </summary>
        private bool _forceDisabled;

        /// <summary>
        /// Physical control state.
        /// </summary>
        private bool _savedEnabledState;

		/// <summary>
		/// Initializes a new instance of the <see cref="ForceEnabledState" /> class.
		/// </summary>
		public ForceEnabledState()
		{
            // Default delegates are set first, so ForceDisabled works as a no-op before AppliesTo
            // is assigned.
            CreateDefaultDelegates();
            InitializeComponent();
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ForceEnabledState" /> class.
		/// </summary>
		/// <param name="container">The container.</param>
		public ForceEnabledState(IContainer container)
		{
            CreateDefaultDelegates();
			// The component registers with the container before InitializeComponent, so the
			// container disposes it together with the form.
			container.Add(this);
			InitializeComponent();
		}

        /// <summary>
        /// Creates proper delegates fpr managing control enabled state based on the control type.
        /// </summary>
        /// <param name="control">The control.</param>
        public void CreateDelegates(Control control)
        {
            if (control == null)
            {
                return;
            }

            // The lambdas capture this control, and any earlier delegates are replaced. The
            // handler is added once per call, so calling this twice for the same control
            // subscribes twice.
            _setEnabled = b => { control.Enabled = b; };
            _getEnabled = () => control.Enabled;
            control.EnabledChanged += control_EnabledChanged;
        }

        /// <summary>
        /// Control_s the enabled changed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs" /> instance containing the event data.</param>
        private void control_EnabledChanged(object sender, EventArgs e)
        {
            ApplyEnabledChanged();
        }

        /// <summary>
        /// Creates proper delegates fpr managing control/ToolstripItem enabled state based on the control type.
        /// </summary>
        /// <param name="toolStripItem">The ToolstripItem.</param>
        public void CreateDelegates(ToolStripItem toolStripItem)
        {
            if (toolStripItem == null)
            {
                return;
            }

            _setEnabled = b => { toolStripItem.Enabled = b; };
            _getEnabled = () => toolStripItem.Enabled;
            toolStripItem.EnabledChanged += control_EnabledChanged;
        }

        /// <summary>
        /// Gets or sets the control this behaviour is meant to control.
        /// </summary>
        [Category("UAC")]
        public IComponent AppliesTo
        {
            get { return _appliesTo; }
            set
            {
                // The old target is unhooked before the reassignment; otherwise it would keep
                // raising ApplyEnabledChanged after the component moves to a new target.
                if (_appliesTo != null)
                {
                    DetachEvents(_appliesTo as Control);
                    DetachEvents(_appliesTo as ToolStripItem);
                }

                _appliesTo = value;
                _control = _appliesTo as Control;
                _toolStripItem = _appliesTo as ToolStripItem;

                // Only one of the two casts can succeed, and the CreateDelegates overload for the
                // null one returns at once.
                if (_control != null || _toolStripItem != null)
                {
                    CreateDelegates(_control);
                    CreateDelegates(_toolStripItem);
                }
                else
                {
                    // Any other component, or null, falls back to the no-op delegates that report
                    // enabled as true.
                    CreateDefaultDelegates();
                }

            }
        }

        /// <summary>
        /// Detachs the events.
        /// </summary>
        /// <param name="control">The control.</param>
        private void DetachEvents(Control control)
        {
            if (control != null)
            {
                control.EnabledChanged -= control_EnabledChanged;
            }
        }


        /// <summary>
        /// Detachs the events.
        /// </summary>
        /// <param name="toolStripItem">ToolstripItem</param>
        private void DetachEvents(ToolStripItem toolStripItem)
        {
            if (toolStripItem != null)
            {
                toolStripItem.EnabledChanged -= control_EnabledChanged;
            }
        }

        /// <summary>
        /// Creates the default delegates.
        /// </summary>
        private void CreateDefaultDelegates()
        {
            _setEnabled = b => {};
            _getEnabled = () => true;
        }

        /// <summary>
        /// Gets or sets a value indicating whether [force enabled].
        /// </summary>
        /// <value><c>true</c> if [force enabled]; otherwise, <c>false</c>.</value>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [Browsable(false)]
        public bool ForceDisabled
        {
            get
            {
                return _forceDisabled;
            }

            set
            {
                // Repeated sets to the same value return early, so the saved state is not
                // overwritten by the forced false state.
                if (_forceDisabled == value)
                {
                    return;
                }

                _forceDisabled = value;

                if (_forceDisabled)
                {
                    // The current state is read before the control is disabled, so turning the
                    // force off later restores whatever it was before.
                    var wasEnabled = _getEnabled();
                    _setEnabled(false);
                    _savedEnabledState = wasEnabled;
                }
                else
                {
                    // Turning the force off restores the last state recorded while forced, not
                    // necessarily true.
                    _setEnabled(_savedEnabledState);
                }
                
            }
        }

        /// <summary>
        /// Applies the enabled changed chain of events.
        /// </summary>
        private void ApplyEnabledChanged()
        {
            if (_forceDisabled)
            {
                // While forced, any outside change to Enabled is recorded as the state to restore.
                // If something sets it to true, it is immediately forced back to false.
                _savedEnabledState = _getEnabled();
            }

            if (_forceDisabled && _getEnabled())
            {
                // Setting false raises EnabledChanged again; on that pass _getEnabled is false, so
                // the recursion stops, but that pass records false: record the outside true again.
                _setEnabled(false);
                _savedEnabledState = true;
            }
        }

        /// <summary>
        /// Disposes the specified disposing.
        /// </summary>
        /// <param name="disposing">if set to <c>true</c> [disposing].</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                // Handlers are removed only when components is not null, which InitializeComponent
                // always ensures in the constructors.
                DetachEvents(_control);
                DetachEvents(_toolStripItem);
                components.Dispose();
            }
            base.Dispose(disposing);
        }
	}
}
