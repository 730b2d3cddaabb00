/*
 * A flow layout panel that can center its visible children. When ContentAlignment is MiddleCenter,
 * it rewrites the children's margins and its own Padding on every resize and at EndInit. It also
 * draws a one-line top border and can bind its Text to a data source in the same way as the other
 * standard controls.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Controls.Custom.Border;
using VALNEVIK.Huxley.UI.Utilities;

namespace VALNEVIK.Huxley.UI.Controls.Standard {

    [ToolboxBitmap(typeof(FlowLayoutPanel))]
    public class StaFlowLayoutPanel : FlowLayoutPanel, IStandardControl, IBindableAndFormattable, IQAControl, ISupportInitialize {
        /// <summary>
        /// Only MiddleCenter changes layout; any other value leaves Padding and child margins
        /// untouched.
        /// </summary>
        public ContentAlignment ContentAlignment { get; set; } = ContentAlignment.TopLeft;
        /// <summary>
        /// Gap in pixels placed to the right of each visible child and counted between children
        /// when centering horizontally.
        /// </summary>
        public int ControlMargin { get; set; } = 16;
        public Border Border { get; set; } = Border.Default();

        #region IStandardControl implementation

        public StandardControlType ControlType => StandardControlType.FlowLayoutPanel;

        private string _hoverHelpControlTag = string.Empty;

        [Browsable(true)]
        [Description("The HoverHelp tag for this control. This should correspond to an entry in the HoverHelp resources file")]
        [DefaultValue("")]
        public string HoverHelpControlTag {
            get { return _hoverHelpControlTag; }
            set { _hoverHelpControlTag = value; }
        }

        #endregion

        #region IBindableAndFormattable Implementation

        [Browsable( true )]
        [Category("Huxley")]
        [DefaultValue( null )]
        public string BindingControlSource { get; set; }

        /// <summary>
        /// Recomputes centering after every size change so the padding follows the new width and
        /// height.
        /// </summary>
        protected override void OnSizeChanged( EventArgs e ) {
            base.OnSizeChanged( e );
            CalculateMiddleCenterPadding();
        }

        /// <summary>
        /// Example: Width 300 with two visible children 100 wide and ControlMargin 16 gives
        /// hPadding (300 - (200 + 16)) / 2 = 42. Height 60 with child heights 20 and 40 averages to
        /// 30, giving vPadding (60 - 30) / 2 = 15. Both divisions are integer divisions and
        /// truncate.
        /// </summary>
        public void CalculateMiddleCenterPadding() {
            // Returns unchanged at design time, tested through DesignMode, the site's DesignMode
            // and the license usage mode.
            if (ContentAlignment != ContentAlignment.MiddleCenter || DesignMode || (Site?.DesignMode ?? false) || LicenseManager.UsageMode == LicenseUsageMode.Designtime) { return; }
            var allControlsWidth = 0;
            var allControlsHeight = 0;
            var visibleControlsCount = 0;
            foreach (Control control in Controls) {
                if (control.Visible) {
                    allControlsWidth += control.Width;
                    allControlsHeight += control.Height;
                    // Overwrites any margin the child already had. The last child also gets the
                    // right gap, but the width formula counts only count - 1 gaps.
                    control.Margin = new Padding(0,0,ControlMargin,0);
                    visibleControlsCount ++;
                }
            }
            
            // With no visible children Padding is left as it was, which also avoids dividing by
            // zero below.
            if (visibleControlsCount == 0) { return; }
           
            var hPadding = (Width - (allControlsWidth + ControlMargin * (visibleControlsCount -1)))/2;
            var vPadding = (Height - allControlsHeight / visibleControlsCount) / 2;
            Padding = new Padding(hPadding, vPadding, 0, 0);
        }

        protected override void OnPaint(PaintEventArgs e) {
            base.OnPaint(e);
            // No line is drawn for Border.Empty or in design mode.
            if (Border == Border.Empty || DesignMode) {
                return;
            }

            using (var pen = new Pen(Border.Color, Border.Width)) {
                // Draws a horizontal line at y = 0 as wide as the parent, so painting a border
                // needs a Parent.
                e.Graphics.DrawLine(pen, new Point(0, 0), new Point(Parent.Width, 0));
            }
        }

        private const string _propertyName = "Text";
        string IBindableAndFormattable.BoundPropertyName {
            get { return _propertyName; }
        }

        public void ApplyBindingAndFormatting(object objectToBindTo, string propertyToBind) {
            if (!DataBindings.InvalidateBinding( _propertyName, objectToBindTo, propertyToBind )) {
                //No need to apply new binding, binding already exists
                return;
            }

            if (objectToBindTo == null) {
                //No object to bind to
                return;
            }

            DataBindings.Add( _propertyName, objectToBindTo, propertyToBind );
        }

        #endregion

        #region ISupportInitialize Implementation

        public void BeginInit() { }

        /// <summary>
        /// Centering runs once designer-set properties such as ContentAlignment and ControlMargin
        /// are all applied.
        /// </summary>
        public void EndInit() {
            CalculateMiddleCenterPadding();
        }

        #endregion
        #region IQAControl Implementation

        [DefaultValue( null )]
        public string QAControlTag { get; set; }

        [DefaultValue( false )]
        public bool QAUseNameAsTag { get; set; }

        [DefaultValue( false )]
        public bool IsBlinkyVisible { get; set; }

        [DefaultValue( 0 )]
        public int BlinkyType { get; set; }

        [DefaultValue( null )]
        public string BlinkyMessage { get; set; }

        public QAControlName QAControlType {
            get { return QAControlName.Panel; }
        }

        #endregion
    }
}
