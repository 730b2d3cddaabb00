/*
 * Contract for spell checking a container control or a string, with the string check reporting
 * completion through an out flag. It also lists commands at a point and shows options.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraSpellChecker;

namespace VALNEVIK.Huxley.UI.Controls
{
    public interface ISpellCheckerForm
    {
        void CheckSpelling(Control container);
        List<SpellCheckerCommand> GetSpellCheckRulesAtPoint(Point pos);
        string CheckSpelling(string textToCheck, out bool checkingComplete);
        void ShowOptions();
    }
}
