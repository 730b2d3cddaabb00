/*
 * Day picker built on the DevExpress DateNavigator that keeps its own list of picked days instead
 * of using the base selection. Each committed date toggles that day in Selections, and SetDate
 * does the same from code. A custom painter draws every day cell by raising
 * CustomDrawDayNumberCell, so the handler here can shade picked days and blank out days of other
 * months before the number is drawn. A custom controller watches the visible range and raises
 * MonthChanged when it moves. Setting CurrentMonth raises a flag so that paging does not toggle a
 * day, and DateTimeKind is applied to every stored day.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraScheduler;
using DevExpress.XtraEditors.Calendar;
using DevExpress.Skins;
using DevExpress.LookAndFeel;
using DevExpress.XtraEditors.Drawing;
using DevExpress.XtraScheduler.Drawing;
using DevExpress.XtraScheduler.Native;
using DevExpress.Utils;
using DevExpress.Utils.Drawing;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.Utilities;
using VALNEVIK.Huxley.UI.Utilities;

namespace VALNEVIK.Huxley.UI.Controls.External
{
  public class ExtBusinessCalendarControl : DateNavigator, IStandardControl, IBindableAndFormattable, IQAControl
  {
    /// <summary>
    /// Picked days; this is the list bound as "Selections". ToggleSelection never adds a day that
    /// is already present.
    /// </summary>
    private List<DateTime> _selections = new List<DateTime>();

    /// <summary>
    /// Created by CreateController and kept so its MonthChanged can be forwarded as this control's
    /// event.
    /// </summary>
    private DateNavigatorController _controller;
   
    protected override void Init()
    {
      base.Init();
      // Holiday highlighting and base multi-select are off; picked days live in Selections and are
      // shaded by the draw handler rather than by the base selection.
      base.HighlightHolidays = false;
      base.Multiselect = false;

      base.CustomDrawDayNumberCell += new CustomDrawDayNumberCellEventHandler(CustomDateNavigator_CustomDrawDayNumberCell);
    }

    #region conditional date range

    [Browsable(true)]
    [DefaultValue(null)]
    public DateTime? MaxDate { get; set; }

    [Browsable(true)]
    [DefaultValue(null)]
    public DateTime? MinDate { get; set; }

    #endregion

    #region IBindableAndFormattable members

    private const string _propertyName = "Selections";

    string IBindableAndFormattable.BoundPropertyName { get { return _propertyName; } }
   
    #endregion
    
    #region Set min/max

    /// <summary>
    /// When MinDate is null the base limit applies; MaxValue below follows the same rule with
    /// MaxDate.
    /// </summary>
    public override DateTime MinValue
    {
      get
      {
        if (MinDate.HasValue)
        {
          return MinDate.Value;
        }

        return base.MinValue;
      }
    }

    public override DateTime MaxValue
    {
      get
      {
        if (MaxDate.HasValue)
        {
          return MaxDate.Value;
        }

        return base.MaxValue;
      }
    }

    #endregion

    #region disabling days without colour

    /// <summary>
    /// Runs from CustomCalendarPainter.DrawDayCell before the day number is drawn, so the light
    /// gray fill lies under the text. Days of other months are marked Handled, so the painter skips
    /// their text and those cells stay blank. A picked day from another month is therefore neither
    /// shaded nor shown.
    /// </summary>
    private void CustomDateNavigator_CustomDrawDayNumberCell(object sender, CustomDrawDayNumberCellEventArgs e)
    {
      if (Selections.Contains(e.Date))
      {
        if (e.Date.Month == CurrentMonth.Month)
          e.Graphics.FillRectangle(Brushes.LightGray, e.Bounds);
      }

      if (e.Date.Month != CurrentMonth.Month)
        e.Handled = true;
    }

    #endregion

    #region controller

    protected override BaseControlPainter CreatePainter()
    {
      return new CustomPainter(this);
    }

    protected override DateNavigatorControllerBase CreateController()
    {
      // Subscribes to the controller before handing it to the base, so the first range change is
      // already forwarded.
      _controller = new DateNavigatorController(this);
      _controller.MonthChanged += new EventHandler(_controller_MonthChanged);

      return _controller;
    }

    #endregion

    #region CurrentMonth/DateTime

    public event EventHandler MonthChanged;

    /// <summary>
    /// Re-raises the controller's event with this control as sender.
    /// </summary>
    private void _controller_MonthChanged(object sender, EventArgs e)
    {
      if (MonthChanged != null)
        MonthChanged(this, e);
    }

    /// <summary>
    /// True only while CurrentMonth's setter assigns DateTime, so OnDateTimeCommit ignores any
    /// commit made during that assignment.
    /// </summary>
    private bool _changingCurrentMonth = false;

    /// <summary>
    /// The currently displayed month
    /// </summary>
    public DateTime CurrentMonth
    {
      get
      {
        // StartDate converted by ToKind into the configured kind; the painter and draw handler
        // compare only its Month.
        return base.StartDate.ToKind(DateTimeKind);
      }
      set
      {
        _changingCurrentMonth = true;
        this.DateTime = value;
        _changingCurrentMonth = false;
      }
    }

    /// <summary>
    /// Used to change the currently displayed month, adding a day to the user selection
    /// </summary>
    /// <param name="value"></param>
    protected override void OnDateTimeCommit(object value)
    {
      base.OnDateTimeCommit(value);

      // A commit from CurrentMonth's setter only pages the view. Any other commit toggles the
      // committed day, so choosing a picked day again unpicks it.
      if (!_changingCurrentMonth)
        ToggleSelection(this.DateTime);
    }

    /// <summary>
    /// Starts as DateTimeKind.Unspecified, the enum's zero member, which matches the DefaultValue
    /// attribute on DateTimeKind.
    /// </summary>
    private DateTimeKind _DateTimeKind;

    /// <summary>
    /// Setting this replaces the list object itself; ToggleSelection and the DateTimeKind setter
    /// then work on the new list.
    /// </summary>
    public List<DateTime> Selections
    {
      get { return _selections; }
      set { _selections = value; }
    }

    /// <summary>
    /// Adds the day to the user selection, or removes it when it is already selected
    /// </summary>
    /// <param name="selection"></param>
    private void ToggleSelection(DateTime selection)
    {
      // Converted first so Contains and Remove compare against days stored in the same kind.
      // DateTime equality compares ticks only, not Kind.
      selection = selection.ToKind(DateTimeKind);

      if (Selections.Contains(selection))
      {
        Selections.Remove(selection);
        return;
      }

      Selections.Add(selection);
    }

    #region custom painter/controller for date navigator

    public class CustomPainter : DateNavigatorPainterBase
    {
      private ExtBusinessCalendarControl _extBusinessCalendarControl;

      public CustomPainter(ExtBusinessCalendarControl extBusinessCalendarControl)
      {
        _extBusinessCalendarControl = extBusinessCalendarControl;
      }

      /// <summary>
      /// Supplies the cell painter that routes each day cell through the control's custom-draw
      /// event.
      /// </summary>
      protected override CalendarObjectPainterBase GetCalendarPainter()
      {
        return new CustomCalendarPainter(_extBusinessCalendarControl);
      }
    }

    private class CustomCalendarPainter : DateNavigatorObjectPainter
    {
      private ExtBusinessCalendarControl _extBusinessCalendarControl;

      public CustomCalendarPainter(ExtBusinessCalendarControl extBusinessCalendarControl)
      {
        _extBusinessCalendarControl = extBusinessCalendarControl;
      }

      /// <summary>
      /// Builds the event arguments from the cell, adding the skin's highlighted-item element when
      /// a skin is active. It marks cells outside the current month as disabled and raises the
      /// control's event. When no handler set Handled, the cell takes the style from the arguments,
      /// its text color is forced to SystemColors.WindowText, and the number is drawn.
      /// </summary>
      protected override void DrawDayCell(CalendarControlObjectInfoArgs info, CalendarCellViewInfo cell)
      {
        using (AppearanceObject appHighlighted = cell.Appearance.Clone() as AppearanceObject)
        {
          SkinElementInfo skinElementInfo = null;

          if (info.Calendar.LookAndFeel.ActiveLookAndFeel.Style == LookAndFeelStyle.Skin)
          {
            skinElementInfo = new SkinElementInfo(
              CommonSkins.GetSkin(info.Calendar.LookAndFeel.ActiveLookAndFeel)[CommonSkins.SkinHighlightedItem],
              cell.Bounds);
          }

          var customDrawDayNumberCellEventArgs =
            new CustomDrawDayNumberCellEventArgs(info.Cache, cell, skinElementInfo);

          if (customDrawDayNumberCellEventArgs.Date.Month != _extBusinessCalendarControl.CurrentMonth.Month)
            cell.IsDisabled = true;

          _extBusinessCalendarControl.RaiseCustomDrawDayNumberCell(customDrawDayNumberCellEventArgs);

          if (!customDrawDayNumberCellEventArgs.Handled)
          {
            cell.Appearance = customDrawDayNumberCellEventArgs.Style;

            if (cell.Appearance.ForeColor != SystemColors.WindowText)
              cell.Appearance.ForeColor = SystemColors.WindowText;

            cell.Appearance.DrawString(info.Cache, cell.Text, cell.TextBounds);
          }
        }
      }
    }

    public class DateNavigatorController : DateNavigatorControllerWin
    {
      private DateTime _selectedStart = DateTime.MinValue;
      private DateTime _selectedEnd = DateTime.MinValue;

      public DateNavigatorController(DateNavigator dn)
        : base(dn)
      {
      }

      internal event EventHandler MonthChanged;

      /// <summary>
      /// Runs whenever the base rebuilds its date map. The first call, recognised by both fields
      /// still holding DateTime.MinValue, only records the visible range. Later calls raise
      /// MonthChanged when StartDate or EndDate differs from the recorded range, then store the new
      /// range. Example: paging from March to April changes StartDate and raises one event; a
      /// rebuild with the same range raises none.
      /// </summary>
      protected override void UpdateAppointmentDatesMap()
      {
        base.UpdateAppointmentDatesMap();

        if (_selectedStart == DateTime.MinValue && _selectedEnd == DateTime.MinValue)
        {
          _selectedStart = Owner.StartDate;
          _selectedEnd = Owner.EndDate;
          return;
        }

        if (_selectedStart != Owner.StartDate || _selectedEnd != Owner.EndDate)
        {
          if (MonthChanged != null)
            MonthChanged(this, new EventArgs());
        }

        _selectedStart = Owner.StartDate;
        _selectedEnd = Owner.EndDate;
      }
    }

    #endregion

    #endregion

    #region first day of week

    /// <summary>
    /// The getter always returns Sunday, whatever culture or designer setting is in place.
    /// </summary>
    public override DayOfWeek FirstDayOfWeek
    {
      get
      {
        return DayOfWeek.Sunday;
      }
    }
    
    #endregion

    #region Set date

    /// <summary>
    /// Toggles rather than sets, so calling it with a day already in Selections removes that day.
    /// Invalidate repaints so the shading changes at once.
    /// </summary>
    public void SetDate(DateTime dateTime)
    {
      ToggleSelection(dateTime);

      this.Invalidate();
    }
   
    #endregion 

    #region DateTimeKind (Unspecified by default)

    /// <summary>
    /// Represents the kind of DateTime that is returned from the property values. Defaults to 'Unspecified'
    /// </summary>
    [DefaultValue(DateTimeKind.Unspecified)]
    [Browsable(true)]
    [Description("The DateTimeKind used in the DateTimes returned from CurrentMonth and Selections properties")]
    [Category("Data")]
    public DateTimeKind DateTimeKind
    {
      get
      {
        return _DateTimeKind;
      }
      set
      {
        // Every stored day is converted with ToKind, so the list stays in the new kind.
        _DateTimeKind = value;

        for (int i = 0; i < _selections.Count; i++)
        {
          _selections[i] = _selections[i].ToKind(DateTimeKind);
        }
      }
    }

    #endregion

    #region Standard control properties

    public StandardControlType ControlType
    {
      get { return StandardControlType.ExtBusinessCalendarControl; }
    }

    [Browsable(true)]
    [Description("The HoverHelp tag for this control. This should correspond to an entry in the HoverHelp resources file")]
    [DefaultValue("")]
    public string HoverHelpControlTag { get; set; }

    #endregion

    #region binding and formatting extensionss

    [Browsable(true)]
    [Category("Huxley")]
    [DefaultValue(null)]
    public string BindingControlSource { get; set; }

    /// <summary>
    /// Continues only when the InvalidateBinding extension returns true; a null target stops after
    /// that call. Otherwise Selections is bound with formatting on, and the source is updated on
    /// each property change.
    /// </summary>
    public void ApplyBindingAndFormatting(object objectToBindTo, string propertyToBind)
    {
      if (!this.DataBindings.InvalidateBinding(_propertyName, objectToBindTo, propertyToBind))
      {
        return;
      }

      if (objectToBindTo == null)
      {
        return;
      }

      this.DataBindings.Add(_propertyName, objectToBindTo, propertyToBind, true, DataSourceUpdateMode.OnPropertyChanged);
    }

    #endregion

    #region QA properties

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

    public QAControlName QAControlType { get { return QAControlName.BusinessCalendar; } }

    #endregion

    protected override void Dispose(bool disposing)
    {
      if (disposing && (this.components != null))
      {
        this.components.Dispose();
      }

      base.Dispose(disposing);
    }

    private System.ComponentModel.IContainer components;
    #region Designer generated code


    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
    }

    #endregion
  }
}
