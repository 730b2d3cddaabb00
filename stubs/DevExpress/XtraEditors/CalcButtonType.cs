// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
namespace DevExpress.XtraEditors
{
    /// <summary>What a calculator button does.</summary>
    public enum CalcButtonType
    {
        Digit,
        Point,
        Sign,
        Add,
        Subtract,
        Multiply,
        Divide,
        Equal,
        Back,
        Clear,
        Exit
    }
}
