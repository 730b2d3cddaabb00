/*
 * Extends the DevExpress PictureEdit with Huxley control metadata, hover-help and QA tags, blinky
 * settings and data binding of its Image property. The constructor sets the margin and, outside
 * design mode, removes the border and, unless ShowDetaultContextMenu is true, replaces the
 * editor's context menu with an empty ContextMenu. ApplyBindingAndFormatting adds an Image binding
 * once InvalidateBinding allows it and the source object is not null.
 */
using DevExpress.XtraEditors;
using System.ComponentModel;
using System.Windows.Forms;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Utilities;

namespace VALNEVIK.Huxley.UI.Controls.External
{
    public class ExtPictureEdit : PictureEdit, IStandardControl, IBindableAndFormattable, IQAControl
    {
        private const string _propertyName = "Image";
        private System.ComponentModel.IContainer components = null;

        public ExtPictureEdit()
        {
            this.InitializeComponent();

            this.Margin = new Padding(3, 8, 0, 0);

            if (this.DesignMode)
                return;

            // ShowDetaultContextMenu is read only here, before any caller can set it, so later
            // assignments do not change the menu.
            this.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            if (!this.ShowDetaultContextMenu)
                this.Properties.ContextMenu = new ContextMenu();
        }

        [DefaultValue(false)]
        public bool ShowDetaultContextMenu { get; set; }

        public StandardControlType ControlType => StandardControlType.Image;

        private string _hoverHelpControlTag = string.Empty;
        [Browsable(true)]
        [Description("The HoverHelp tag for this control. This should correspond to an entry in the HoverHelp resources file")]
        [DefaultValue("")]
        public string HoverHelpControlTag
        {
            get => _hoverHelpControlTag;
            set => _hoverHelpControlTag = value;
        }        

        [Browsable(true)]
        [System.ComponentModel.Category("Huxley")]
        [System.ComponentModel.DefaultValue(null)]
        public string BindingControlSource { get; set; }


        /// <summary>
        /// Reports "Image", the same name used literally in the Binding created by
        /// ApplyBindingAndFormatting.
        /// </summary>
        string IBindableAndFormattable.BoundPropertyName => _propertyName;

        /// <summary>
        /// When InvalidateBinding returns false, or the source is null, nothing is bound; otherwise
        /// Image is bound with the three-argument Binding constructor, so formatting is not
        /// enabled, unlike ExtCheckButton's binding.
        /// </summary>
        public void ApplyBindingAndFormatting(object objectToBindTo, string propertyToBind)
        {
            if (!this.DataBindings.InvalidateBinding(_propertyName, objectToBindTo, propertyToBind))
                return;

            if (objectToBindTo == null)
                return;

            this.DataBindings.Add(new System.Windows.Forms.Binding("Image", objectToBindTo, propertyToBind));
        }

        [DefaultValue(null)]
        public string QAControlTag { get; set; }
        [DefaultValue(false)]
        public bool QAUseNameAsTag { get; set; }

        [DefaultValue(false)]
        public bool IsBlinkyVisible { get; set; }

        [DefaultValue(0)]
        public int BlinkyType { get; set; }

        [DefaultValue(null)]
        public string BlinkyMessage { get; set; }

        public QAControlName QAControlType =>  QAControlName.ExtPictureEdit;


        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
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
            components = new System.ComponentModel.Container();
        }
    }
}
