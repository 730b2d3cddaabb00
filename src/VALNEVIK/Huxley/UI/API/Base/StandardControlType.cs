namespace VALNEVIK.Huxley.UI.API.Base
{
    /// <summary>
    /// The kinds of standard control.
    /// </summary>
    public enum StandardControlType
    {
        /// <summary>
        /// There is no none member, so zero and any unset field mean BlinkyCalculatorControl.
        /// Putting a member above another changes the number of every member after it.
        /// </summary>
        BlinkyCalculatorControl,
        Button,
        ButtonEdit,
        CtrlTreeList,
        CtrlTreeListColumn,
        CusDrillDownLabel,
        DateEdit,
        DropDownButtonControl,
        EXTDROPDOWNBUTTON,
        EXTGRIDCOLUMN,
        ExtBarManager,
        ExtBusinessCalendarControl,
        ExtCalcEdit,
        ExtCheckEdit,
        ExtComboBox,
        ExtGridControl,
        ExtLayoutControl,
        ExtMemoEdit,
        ExtPopupContainerEdit,
        ExtPopupMenu,
        ExtSpinEdit,
        ExtTextEdit,
        ExtendedMRUEdit,
        ExtendedSimplePanelControl,
        FlowLayoutPanel,
        Image,
        Label,
        Linklabel,
        MarqueeProgressBar,
        Menu,
        MenuItemControl,
        NonInteractiveTemplateControl,
        RadioButton,
        RadioGroup,
        SimpleButton,
        SingleButtonControl,
        Splitter,
        StaTabControl,
        StageableContextMenuStrip,
        StageableListView,
        StageableToolStrip,
        TableLayoutPanel,
        TreeviewControl,
        UserControl
    }
}
