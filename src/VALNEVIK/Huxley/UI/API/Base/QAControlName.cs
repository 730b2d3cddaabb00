namespace VALNEVIK.Huxley.UI.API.Base
{
    /// <summary>
    /// The control kinds that automated tests know.
    /// </summary>
    public enum QAControlName
    {
        /// <summary>
        /// QAControlName_NONE comes first, so it is the value zero and the value of any unset field
        /// of this type.
        /// </summary>
        QAControlName_NONE,
        BusinessCalendar,
        Button,
        CalculatorControl,
        CtrlTreeList,
        CusDrillDownLabel,
        EXTDROPDOWNBUTTON,
        ExtCheckEdit,
        ExtComboBox,
        ExtDateEdit,
        ExtGridControl,
        ExtPictureEdit,
        ExtTextEdit,
        Label,
        LeftRightTextBox,
        LinkLabel,
        MarqueeProgressBarControl,
        Menu,
        NamingContainer,
        NumericTextBox,
        Panel,
        PopupContainerEdit,
        QAButton,
        QAUserControl,
        RadioButton,
        RadioGroup,
        Separator,
        StageableListView,
        StageableToolStrip,
        TabControl,
        TextBox,
        TreeView,
        calcControl
    }
}
