#region Namespaces
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Text;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.Controls.Standard;
using VALNEVIK.Huxley.UI.Controls.Properties;
using DevExpress.Utils;
using VALNEVIK.Huxley.UI.Controls.StyleBehaviors.States;
using VALNEVIK.Huxley.UI.Utilities;
#endregion

namespace VALNEVIK.Huxley.UI.Controls.Custom
{
    public partial class CusDrillDownLabel : Control, IStandardControl, IQAControl, ICanForceHidden, IControlState, ISupportInitialize
    {

        /// <summary>
        /// Label drawn by hand in OnPaint with a child DevExpress button at its right edge; the
        /// button's bounds and the text rectangle are both recomputed by OrganiseControls.
        /// </summary>
        public CusDrillDownLabel()
        {
          InitializeComponent();
          // Standard initialisation
          InitialiseControls();
          // Needed so a Color.Transparent BackColor is accepted; without this style WinForms
          // throws when a transparent back colour is set.
          SetStyle(ControlStyles.SupportsTransparentBackColor, true);
          
          // The label itself takes no keyboard focus; only the child button is meant to be
          // interactive.
          TabStop = false;
        }

        #region Class Level Declarations
      
        /// <summary>
        /// Button and text rectangles start empty and are only filled by OrganiseControls, so
        /// painting before the first resize or property set draws into an empty area.
        /// </summary>
        private RectangleF _buttonArea = RectangleF.Empty;		
        private RectangleF _textArea = RectangleF.Empty;		
        private SizeF _buttonSize = SizeF.Empty;
        public Point TextLocation { get; set; } = new Point(0, 0);			
        // is called when the drill down cnotrol is pressed
        public event EventHandler DrillDownClicked;	
        
        private SimpleButton _btnDrilDown = new SimpleButton();	
        
        private bool _wrapText = true;			

        private ContentAlignment _textAlignment = ContentAlignment.MiddleLeft;

        private string _hoverHelpControlTag = string.Empty;

        /// <summary>
        /// Shared by OrganiseControls and OnPaint; WrapText and TextAlignment mutate this one
        /// instance rather than building a new format per paint.
        /// </summary>
        StringFormat _strFormat = new StringFormat();	
        // this value tracks the visibility of the drill down butto,
        // the property sets the visible prooperty of the control, so whaen the override
        // OnLayout is called the other area locations can be calculated		
        private bool _drillDownVisible = true;	

        // is called when the enabled state of the drill down button changes
        public Action<CusDrillDownLabel> DrillDownEnabledChanged;
        #endregion

        #region Events

        private void OnDrilDown_Click(object sender, EventArgs e)
        {
          if (DrillDownClicked != null)
            DrillDownClicked(this, e);
        }
        #endregion


        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool ForceHidden
        {
            // Relies on _forceVisibleState being created in InitializeComponent, which the
            // constructor calls before anything else.
            get { return _forceVisibleState.ForceHidden; }
            set { _forceVisibleState.ForceHidden = value; }
        }
        
        #region Methods

        // Purpose:		This method is called in the constructor and control all the 
        //				The position are and size are calculated after this method is called
        //				for this reason errors can occur durign design time if this method is interrupted
        //				because the controls that are called in here are not initialised
        private void InitialiseControls()
        {

          // set up display
          _btnDrilDown.Appearance.BackColor = Color.Transparent;
          _btnDrilDown.Appearance.Options.UseBackColor = true;
          _btnDrilDown.ButtonStyle = BorderStyles.UltraFlat;
          _btnDrilDown.Image = Resources.drill_down_blue;
          _btnDrilDown.ImageLocation = ImageLocation.MiddleCenter;
          
          // Clicks on the child button are re-raised as DrillDownClicked with this label as
          // sender, so subscribers never see the inner button.
          _btnDrilDown.Click += OnDrilDown_Click;

          Controls.Add(_btnDrilDown);
        }

        #region Drill Down Button Properties
        

        // Purpose:		The drill down image size determines the size of the drill down button
        public SizeF DrillDownImageSize
        {
          get { return _buttonSize; }
          // Setting the size re-lays out the button immediately; with the default empty size the
          // button is placed at zero width and height.
          set { _buttonSize = value; OrganiseControls(); Invalidate(); }
        }

        // Returns the drill down image if needed
        public Image DrillDownImage
        {
          get { return _btnDrilDown.Image; }
          // Replaced again whenever DrillDownEnabled is set, since that setter swaps in the blue
          // or grey resource image.
          set { _btnDrilDown.Image = value; }
        }

        public bool DrillDownEnabled
        {
        get { return _btnDrilDown.Enabled; }
        set
        {
            // The image is swapped before Enabled changes and before the callback runs, so a
            // DrillDownEnabledChanged handler already sees the new image.
            _btnDrilDown.Image = (value ? Resources.drill_down_blue : Resources.drill_down_grey);
            _btnDrilDown.Enabled = value;
            // Raised on every set, even when the value is unchanged.
            DrillDownEnabledChanged?.Invoke(this);
          }
        }

        // Purpose:		The drill down visible allows you to turn off the drill down button completely
        //				invalidate the control so the new location can rendered
        public bool DrillDownVisible
        {
            get { return _drillDownVisible; }

          set
          {
            // The field is kept alongside the button's Visible because the button reports false
            // while the label is not yet shown, so the text width must not depend on it.
            _btnDrilDown.Visible = value;
            _drillDownVisible = value;

            // when changing the visible value the details of wheree the label should 
            // be drawn is caluclated
            OrganiseControls();

            // repaing the control with the new text locations
            Invalidate();
          }

        }
        #endregion

        #region Label Control Properties
        // Purpose:		Whtear the text should be wrapper or not
        public bool WrapText
        {
          get { return _wrapText; }

          set
          {
            _wrapText = value;

            // NoWrap replaces all format flags; turning wrapping back on clears every flag, not
            // only NoWrap.
            if (value == false)
              _strFormat.FormatFlags = StringFormatFlags.NoWrap;
            else
              _strFormat.FormatFlags = 0;

            OrganiseControls();
            Invalidate();

          }
        }

        // Purpose:		The text of the label control is overridden so an invalidat can take 
        //				place		
        public override string Text
        {
          get
          {
            return base.Text;
          }

          set
          {

            // Only repaints; the text rectangle is unaffected because it depends on size and
            // button visibility, not on the text.
            base.Text = value;
            //repaint this control
            Invalidate();
          }
        }

        #endregion

        [DefaultValue(ControlState.Default)]
        public ControlState CurrentState { get; set; }

        public SimpleButton DrillDownButton
        {
            get { return _btnDrilDown; }
        }

        /// <summary>
        /// Position the drill down button based of the screen resolution - 125% or 100%.
        /// The drill down button size is same for both resolution so only the position needs to be set.
        /// </summary>
        private void OrganiseControls()
        {
            //This label control's height is reduced by half thus partially covering the button.
            //The button position is based on the label height minus the button height thus the offset
            if (GraphicsUtility.Is125PercentDisplay(this) && !_is125PercentDisplayApplied && !DesignMode)
            {
                // Latched once per control so the 125% offsets and the left shift of the button
                // are applied a single time even though OrganiseControls runs on every resize.
                _is125PercentDisplayApplied = true;
                _buttonOffsetX = 10;
                _buttonOffsetY = 2;
                // This shift is overwritten straight after by SetBounds, which places the button
                // from _buttonArea using the new offsets.
                _btnDrilDown.Left = _btnDrilDown.Left - _buttonOffsetX;
            }

            // set the button location
            _buttonArea.X = Width - _buttonSize.Width - _buttonOffsetX;

            // Centres the button vertically after subtracting the offset; e.g. Height 20, button
            // 16, offset 2 gives Y = (20 - 16 - 2) / 2 = 1.
            _buttonArea.Y = (Height - _buttonSize.Height - _buttonOffsetY) / 2;


            // set the size of the button in the area structure so the Rectangle 
            // stucture can be created
            _buttonArea.Size = _buttonSize;
            // create the location bouald and size for the button
            _btnDrilDown.SetBounds((int) _buttonArea.X, (int) _buttonArea.Y, (int) _buttonArea.Width,
                (int) _buttonArea.Height);

            // calculate the text area 
            _textArea.X = TextLocation.X;
            _textArea.Y = TextLocation.Y;
            // Text width excludes the button only while it is visible; e.g. Width 200 with a 16
            // wide button leaves 184, or 200 when hidden. The X offset is not subtracted.
            _textArea.Width = Width - (_drillDownVisible ? _buttonArea.Width : 0);
            _textArea.Height = Height;

            // set the alignment of the text in the area if needed
            switch(_textAlignment)
            {
              case ContentAlignment.BottomCenter :
                _strFormat.LineAlignment = StringAlignment.Far;
                _strFormat.Alignment = StringAlignment.Center;
                break;

              case ContentAlignment.BottomLeft :
                _strFormat.LineAlignment = StringAlignment.Far;
                _strFormat.Alignment = StringAlignment.Near;
                break;

              case ContentAlignment.BottomRight :
                _strFormat.LineAlignment = StringAlignment.Far;
                _strFormat.Alignment = StringAlignment.Far;
                break;

              case ContentAlignment.MiddleCenter :
                _strFormat.LineAlignment = StringAlignment.Center;
                _strFormat.Alignment = StringAlignment.Center;
                break;

              case ContentAlignment.MiddleLeft :
                _strFormat.LineAlignment = StringAlignment.Center;
                _strFormat.Alignment = StringAlignment.Near;
                break;

              case ContentAlignment.MiddleRight :
                _strFormat.LineAlignment = StringAlignment.Center;
                _strFormat.Alignment = StringAlignment.Far;
                break;

              case ContentAlignment.TopCenter :
                _strFormat.LineAlignment = StringAlignment.Near;
                _strFormat.Alignment = StringAlignment.Center;
                break;

              case ContentAlignment.TopLeft :
                _strFormat.LineAlignment = StringAlignment.Near;
                _strFormat.Alignment = StringAlignment.Near;
                break;

              case ContentAlignment.TopRight :
              _strFormat.LineAlignment = StringAlignment.Near;
              _strFormat.Alignment = StringAlignment.Far;
            break;
    }

        }

        // Purpose:		When the user resizes the form this event is fried to organise the drill down button area
        //				delegate to the OrganiseControls so this can be called when the visible property is changed has
        //				well		
        protected override void OnResize(EventArgs e)
        {
          base.OnResize(e);
          // Keeps button and text rectangles in step with every size change, including the first
          // size set by the designer or parent.
          OrganiseControls();
       
        }

        // Purpose:		Set allows the changing of the control from the enabled to disabled state
        protected override void OnEnabledChanged(EventArgs e)
        {
          base.OnEnabledChanged(e);
        }
        #endregion

        #region Public Members

        // Purpose:		This property sets the alignment type of the text

        public ContentAlignment TextAlignment
        {
            get { return _textAlignment; }
            // Only the StringFormat alignment changes here, but OrganiseControls is the single
            // place that maps ContentAlignment to it.
            set { _textAlignment = value; OrganiseControls(); Invalidate(); }
        }


        public void DrillDownImageOffset(int x, int y)
        {
            // A one-off nudge; the next OrganiseControls call, on resize or any layout property
            // change, resets the button to its computed bounds.
            _btnDrilDown.Location = new Point(_btnDrilDown.Location.X + x, _btnDrilDown.Location.Y + y);
        }
        #endregion

        #region Paint Method

        // Purpose:		Used to paint the control, this method is called and the area of the label is 
        //				invalidated	
        protected override void OnPaint(PaintEventArgs e)
        {
          base.OnPaint(e);
          e.Graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;


          // draw the text horizontally left to right and depending 
          // of the word wrop value either scale the text to fit the 
          // area or just be cut off
          using (SolidBrush solidBrush =
  new SolidBrush(Enabled ? ForeColor : SystemColors.ButtonShadow))
          {

              // Draws with the last computed _textArea and _strFormat, so text position reflects
              // the most recent OrganiseControls run, not the current size if no resize has
              // happened since.
              e.Graphics.DrawString(Text, Font, solidBrush,
                  _textArea, _strFormat);
          }
        }
        #endregion
        #region IStandardControl and IQAControl Members
        public StandardControlType ControlType
        {
            get { return StandardControlType.CusDrillDownLabel; }
        }

        [Browsable(true)
        , Description(@"The HoverHelp tag for this control. This should correspond to an entry in the HoverHelp resources file")
        , DefaultValue("")]
        public string HoverHelpControlTag
        {
            get { return _hoverHelpControlTag; }
            set { _hoverHelpControlTag = value; }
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

        public QAControlName QAControlType
        {
            get { return QAControlName.CusDrillDownLabel; }
        }

        #endregion

        #region Private Member Variables
        private ForceVisibleState _forceVisibleState;
        private bool _is125PercentDisplayApplied;
        private int _buttonOffsetX;
        private int _buttonOffsetY;
        private bool _fontChanged;

        #endregion

        #region Overriden Member Functions  
        protected override void OnLayout(LayoutEventArgs levent)
        {
            // Attempted on each layout until the helper reports success, after which it is never
            // tried again.
            if (!_fontChanged)
            {
                _fontChanged = StaLabel.ChangeDPILayoutToMatchDevExpress(this);
            }

            base.OnLayout(levent);
        }


        /// <summary>
        /// Use this to set the DrillDown button label control type.
        /// </summary>
        /// <param name="buttonName"></param>
        public void SetButtonName(string buttonName)
        {
            _btnDrilDown.Name = buttonName;
        }

        public virtual void BeginInit()
        {
        }

        public virtual void EndInit()
        {
            // This will be overridden
        }

        #endregion
    }
}
