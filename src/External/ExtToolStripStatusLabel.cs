using System.ComponentModel;
using System.Windows.Forms;

namespace VALNEVIK.Huxley.UI.Controls.External
{
    /// <summary>
    /// Status strip label that supports WinForms data binding, which a plain ToolStripItem lacks
    /// because it is not a Control.
    /// </summary>
    public class ExtToolStripStatusLabel : ToolStripStatusLabel, IBindableComponent, ISupportInitialize
    {
        #region Properties

        #region DataBindings Property
        /// <summary>
        /// Defines the bindable properties for this component, this can be used to bind a data-source to this component.
        /// </summary>
        [Category("Data")]
        [Description("Control Bindings")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [RefreshProperties(RefreshProperties.All)]
        [ParenthesizePropertyName(true)]
        public ControlBindingsCollection DataBindings
        {
            get;
            private set;
        }
        #endregion

        #region BindingContext Property
        /// <summary>
        /// The BindingContext provides access to the various bindable properties of this component
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        [Browsable(false)]
        public BindingContext BindingContext
        {
            get;
            set;
        }
        #endregion

        #endregion
        #region Construction and Finalisation

        public ExtToolStripStatusLabel()
        {
            // Both the binding collection and the context must exist before any binding is added.
            // This label creates its own BindingContext and does not inherit one from the form.
            DataBindings = new ControlBindingsCollection(this);
            BindingContext = new BindingContext();
            InitializeComponent();
        }
        #endregion

        #region ISupportInitialize Members

        public virtual void BeginInit()
        {
        }

        public virtual void EndInit()
        {
        }
        #endregion

        #region Component Designer generated code

        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }
        #endregion
    }
}
