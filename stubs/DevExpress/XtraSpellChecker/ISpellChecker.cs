// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
namespace DevExpress.XtraSpellChecker
{
    /// <summary>A spell checker as the forms that check spelling hold it.</summary>
    public interface ISpellChecker
    {
    }
}
