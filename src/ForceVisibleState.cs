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
	public partial class ForceVisibleState : Component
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
		/// Determines which methods to use when setting visible/hidden. Set automatically.
		/// </summary>
		private Action<bool> _setVisible;

		/// <summary>
		/// Determines which methods to use when getting visible/hidden. Set automatically.
		/// </summary>
		private Func<bool> _getVisible;

		/// <summary>
		/// Backing field for AppliesTo.
		/// </summary>
		private IComponent _appliesTo;

		/// <summary>
		/// Is the control hidden.
		/// </summary>
		private bool _forceHidden;

		/// <summary>
		/// Physical control state.
		/// </summary>
		private bool _savedVisibleState;

		/// <summary>
		/// Initializes a new instance of the <see cref="ForceVisibleState" /> class.
		/// </summary>
		public ForceVisibleState()
		{
            CreateDefaultDelegates();
			InitializeComponent();
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ForceVisibleState" /> class.
		/// </summary>
		/// <param name="container">The container.</param>
		public ForceVisibleState(IContainer container)
		{
            CreateDefaultDelegates();
			container.Add(this);
			InitializeComponent();
		}

        /// <summary>
        /// Creates proper delegates fpr managing control visibility based on the control type.
        /// </summary>
        /// <param name="control">The control.</param>
        public void CreateDelegates(Control control)
        {
            if (control == null)
            {
                return;
            }

            // This replaces the delegates and subscribes the handler; a second call for the same
            // control subscribes it twice.
            _setVisible = b => { control.Visible = b; };
            _getVisible = () => control.Visible;
            control.VisibleChanged += control_VisibleChanged;
        }

        /// <summary>
        /// Control_s the visible changed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs" /> instance containing the event data.</param>
        private void control_VisibleChanged(object sender, EventArgs e)
        {
            ApplyVisibleChanged();
        }

        /// <summary>
        /// Creates proper delegates fpr managing control/ToolstripItem visibility based on the control type.
        /// </summary>
        /// <param name="toolStripItem">The control.</param>
        public void CreateDelegates(ToolStripItem toolStripItem)
        {
            if (toolStripItem == null)
            {
                return;
            }

            _setVisible = b => {
                                   toolStripItem.Visible = b; };
            _getVisible = () => toolStripItem.Visible;
            toolStripItem.VisibleChanged += control_VisibleChanged;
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
				// The previous target is unsubscribed first, so only the current target drives
				// ApplyVisibleChanged.
				if (_appliesTo != null)
				{
					DetachEvents(_appliesTo as Control);
					DetachEvents(_appliesTo as ToolStripItem);
				}

				_appliesTo = value;
				_control = _appliesTo as Control;
				_toolStripItem = _appliesTo as ToolStripItem;

                if (_control != null || _toolStripItem != null)
                {
                    CreateDelegates(_control);
                    CreateDelegates(_toolStripItem);
                }
                else
                {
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
				control.VisibleChanged -= control_VisibleChanged;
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
				toolStripItem.VisibleChanged -= control_VisibleChanged;
			}
		}

        /// <summary>
        /// Creates the default delegates.
        /// </summary>
        private void CreateDefaultDelegates()
        {
            // With no target, the state reads as visible and setting it does nothing.
            _setVisible = b => {};
            _getVisible = () => true;
        }

		/// <summary>
		/// Gets or sets a value indicating whether [force hidden].
		/// </summary>
		/// <value><c>true</c> if [force hidden]; otherwise, <c>false</c>.</value>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public bool ForceHidden
		{
			get
			{
				return _forceHidden;
			}

			set
			{
				// Setting the same value again is ignored, which keeps _savedVisibleState from
				// being overwritten by the hidden state.
				if (_forceHidden == value)
				{
					return;
				}

				_forceHidden = value;

				if (_forceHidden)
				{
					// The visibility is captured before hiding, so clearing ForceHidden restores
					// the earlier state.
					var visible = _getVisible();
					_setVisible(false);
					_savedVisibleState = visible;
				}
				else
				{
					_setVisible(_savedVisibleState);
				}
				
			}
		}

		/// <summary>
		/// Applies the visible changed chain of events.
		/// </summary>
		private void ApplyVisibleChanged()
		{
            if (_forceHidden)
            {
                // While hidden by force, outside changes become the state to restore, and a change
                // to visible is reverted.
                _savedVisibleState = _getVisible();
            }

	        if (_forceHidden && _getVisible())
			{
                // Setting false raises VisibleChanged once more, and that pass stops because
                // _getVisible now returns false; it records false, so record the outside true again.
                _setVisible(false);
                _savedVisibleState = true;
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
				components.Dispose();
				// Handlers are detached after the container is disposed, but only when disposing
				// is true.
				DetachEvents(_control);
				DetachEvents(_toolStripItem);
			}
			base.Dispose(disposing);
		}
	}
}
