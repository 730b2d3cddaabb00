/*
 * Wraps the DevExpress most-recently-used editor so the application can bind its EditValue to a
 * data object and tag it for hover help. ApplyBindingAndFormatting is the one path that sets up
 * the binding, and the explicit BoundPropertyName reports the same property that the binding
 * targets.
 */
using DevExpress.XtraEditors;
using System.Windows.Forms;
using System.ComponentModel;
using DevExpress.XtraEditors.Registrator;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Utilities;

namespace VALNEVIK.Huxley.UI.Controls.External
{
    public class ExtMRUEdit : MRUEdit, IStandardControl, IBindableAndFormattable
    {
        /// <summary>
        /// Shared by BoundPropertyName and both DataBindings calls, so the property that is
        /// reported and the property that is actually bound cannot drift apart.
        /// </summary>
        private const string PropertyName = "EditValue";

        private IContainer components;

        #region IBindableAndFormattable

        [Category("Huxley")]
        [Browsable(true)]
        [DefaultValue(null)]
        public string BindingControlSource { get; set; }

        string IBindableAndFormattable.BoundPropertyName
        {
            get { return PropertyName; }
        }

        /// <summary>
        /// Binding goes ahead only when the InvalidateBinding helper returns true for this
        /// property, object and member. A null object then stops before Add, so the control is left
        /// unbound. Otherwise the binding has formatting enabled and writes back to the source on
        /// every property change.
        /// </summary>
        public void ApplyBindingAndFormatting(object objectToBindTo, string propertyToBind)
        {
            if (!this.DataBindings.InvalidateBinding(PropertyName, objectToBindTo, propertyToBind))
            {
                return;
            }

            if(objectToBindTo == null)
            {
                return;
            }

            this.DataBindings.Add(PropertyName, objectToBindTo, propertyToBind, true,
                                  DataSourceUpdateMode.OnPropertyChanged);
        }
        #endregion

        #region IStandardControl

        StandardControlType IStandardControl.ControlType
        {
            get { return StandardControlType.ExtendedMRUEdit; }
        }

        private string _hoverHelpControlTag = string.Empty;

        [Browsable(true),
        DefaultValue(""),
        Description("The HoverHelp tag for this control. This should correspond to an entry in the HoverHelp resources file")
        ]
        public string HoverHelpControlTag
        {
            get { return _hoverHelpControlTag; }
            set { _hoverHelpControlTag = value; }
        }
        #endregion

        public ExtMRUEdit()
        {
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new Container();
        }
    }
}
