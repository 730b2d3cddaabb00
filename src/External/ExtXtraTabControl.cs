using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraTab;
using DevExpress.XtraTab.Registrator;
using DevExpress.XtraTab.ViewInfo;
using VALNEVIK.Huxley.UI.API.Base;

namespace VALNEVIK.Huxley.UI.Controls.External
{
	/// <summary>
	/// Tab control with an adjustable header indent, Space-key selection of the hot-tracked tab and
	/// a high-contrast fallback that drops skinning.
	/// </summary>
	public class ExtXtraTabControl : XtraTabControl, IStandardControl, IQAControl
	{
		/// <summary>
		/// The default Header indent
		/// </summary>
		private const int DefaultHeaderIndent = 4;

		private const string DefaultSkinName = "Default";

		static ExtXtraTabControl()
		{
			// The check-box header style is looked up by its PaintStyleName.
			PaintStyleCollection.DefaultPaintStyles.Add(new ExtExtraTabPageViewInfoRegistrator());
		}

		/// <summary>
		/// Initializes a new instance of ExtXtraTabControl
		/// </summary>
		public ExtXtraTabControl()
		{
			InitializeComponent();

			// The designer skips the runtime look-and-feel setup, so the designer keeps whatever
			// skin is set explicitly.
			if (DesignMode) return;

			// Set the default skin to be used when not defined by the application developer via Configuration file
			LookAndFeel.UseDefaultLookAndFeel = true;
		}

		/// <summary>
		/// Wrap tab pages so we can use our own collection
		/// </summary>
		protected override XtraTabPageCollection CreateTabCollection()
		{
			return new ExtTabPageCollection(this);
		}

		/// <summary>
		/// Workaround DevExpress bug for UT, removes skinning when in high contrast
		/// </summary>
		protected override void OnVisibleChanged(System.EventArgs e)
		{
			base.OnVisibleChanged(e);
			// Runs on every show while high contrast is on, so a skin set later is overridden
			// again at the next show.
			if (Visible && SystemInformation.HighContrast && !DesignMode)
			{
				LookAndFeel.UseDefaultLookAndFeel = true;
				LookAndFeel.UseWindowsXPTheme = true;
				// High contrast always forces horizontal headers, whatever orientation was set.
				HeaderOrientation = DevExpress.XtraTab.TabOrientation.Horizontal;
			}
		}

		/// <summary>
		/// Highlights the Tab passed in
		/// </summary>
		public void HighlightTabPage(ExtXtraTabPage page)
		{
			ViewInfo.HotTrackedTabPage = page;
		}

		protected override void OnKeyUp(KeyEventArgs e)
		{
			base.OnKeyUp(e);
			// Only Space selects; other keys are ignored here.
			if (e.KeyCode != Keys.Space)
				return;

			// Selection follows the hot-tracked page, so Space only acts after a hover or
			// HighlightTabPage has set one, and only while the control has focus.
			if (ViewInfo.HotTrackedTabPage != null && Focused)
				SelectedTabPage = HotTrackedTabPage;
		}

		/// <summary>
		/// Gets the size of the page header area
		/// </summary>
		public Rectangle PageHeaderSize
		{
			get
			{
				// Bounds of the first header only, not the whole header strip; it depends on the
				// view info having been calculated.
				return FirstPageInfo.Bounds;
			}
		}

		// This is used to determine the location of the page header area
		BaseTabPageViewInfo FirstPageInfo
		{
			get
			{
				return ViewInfo.HeaderInfo.AllPages.FirstPage;
			}
		}

		#region IStandardControl Implementation

		public StandardControlType ControlType
		{
			get { return StandardControlType.StaTabControl; }
		}

		#endregion

		#region IHoverHelp Implementation

		string _hoverHelpControlTag = string.Empty;

		/// <summary>
		/// Gets and sets the HoverHelp of the control being implemented
		/// </summary>
		[System.ComponentModel.Browsable(true)]
		[System.ComponentModel.Description("The HoverHelp tag for this control. This should correspond to an entry in the HoverHelp resources file")]
		[System.ComponentModel.DefaultValue("")]
		public string HoverHelpControlTag
		{
			get { return _hoverHelpControlTag; }
			set { _hoverHelpControlTag = value; }
		}

		#endregion

		public int SelectedTabPageIndexSafe
		{
			get { return SelectedTabPageIndex; }
			set 
			{
				// Clamps into range, e.g. 7 with 3 pages selects index 2 and -1 selects 0. The
				// designer ignores the setter.
				if (!DesignMode)
					SelectedTabPageIndex = Math.Max(0, Math.Min(value, TabPages.Count - 1));
			}
		}


		#region IQAControl implementation

		[System.ComponentModel.DefaultValue(null)]
		public string QAControlTag { get; set; }

		[System.ComponentModel.DefaultValue(false)]
		public bool QAUseNameAsTag { get; set; }

		#endregion

		#region IBlinky implementation

		[System.ComponentModel.DefaultValue(false)]
		public bool IsBlinkyVisible { get; set; }

		[System.ComponentModel.DefaultValue(0)]
		public int BlinkyType { get; set; }

		[System.ComponentModel.DefaultValue(null)]
		public string BlinkyMessage { get; set; }

		#endregion

		[System.ComponentModel.DefaultValue(QAControlName.TabControl)]
		public QAControlName QAControlType
		{
			get { return QAControlName.TabControl; }
		}

		public int HeaderIndent
		{
			get { return _headerIndent; }
			set 
			{
				if (_headerIndent != value)
				{
					_headerIndent = value;
					// A new indent only takes effect after a relayout; setting the same value
					// skips it.
					LayoutChanged();
				}
			}
		}

		int _headerIndent = DefaultHeaderIndent;

		/// <summary>
		/// Only the "Default" paint style gets the custom registrator, so HeaderIndent has no
		/// effect under any other style.
		/// </summary>
		protected override BaseViewInfoRegistrator CreateViewInstance()
		{
			// This works around another bug in DevExpress UT
			// If there is no paintstyle name, the registrator crashes.
			// You would expect that since the default name is set to Default,
			// the Default registrator would be created, however it is created
			// first, however this only occurs if the paintstyle has NOT been set.
			if (!PaintStyleName.Equals(DefaultSkinName))
				return base.CreateViewInstance();

			return new ExtViewInfoRegistrator(this);
		}

		public class ExtViewInfoRegistrator : SkinViewInfoRegistrator
		{
			private ExtXtraTabControl _owner;
			
			public ExtViewInfoRegistrator(ExtXtraTabControl owner)
			{
				_owner = owner;
			}

			public override DevExpress.XtraTab.ViewInfo.BaseTabHeaderViewInfo CreateHeaderViewInfo(DevExpress.XtraTab.ViewInfo.BaseTabControlViewInfo viewInfo)
			{
				return new ExtSkinTabHeaderViewInfo(viewInfo, _owner);
			}
		}

		public class ExtSkinTabHeaderViewInfo : SkinTabHeaderViewInfo
		{
			private ExtXtraTabControl _owner;

			public ExtSkinTabHeaderViewInfo(BaseTabControlViewInfo viewInfo, ExtXtraTabControl owner) : base(viewInfo)
			{
				_owner = owner;
			}

			protected override Point CalcStartPoint(Rectangle p)
			{
				var startPoint = base.CalcStartPoint(p);
				// Replaces the X the skin calculated instead of adding to it, so the first header
				// starts exactly HeaderIndent pixels in.
				startPoint.X = _owner.HeaderIndent;
				return startPoint;
			}
		}

		#region Component Designer generated code

		private void InitializeComponent()
		{
			((System.ComponentModel.ISupportInitialize) (this)).BeginInit();
			this.SuspendLayout();
			// 
			// ExtXtraTabControl
			// 
			this.ShowHeaderFocus = DefaultBoolean.True;
			((System.ComponentModel.ISupportInitialize) (this)).EndInit();
			this.ResumeLayout(false);
		}

		#endregion

		/// <summary>
		/// Dispose of all managed resources used by the control
		/// </summary>
		/// <param name="disposing">Whether the method is been called as part of a dispose</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
					components.Dispose();
			}

			base.Dispose(disposing);
		}

		private System.ComponentModel.IContainer components;
	}
}
