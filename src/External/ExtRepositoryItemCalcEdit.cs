/*
 * Registers the extended calculator editor once through its static constructor, names that editor
 * as its editor type and switches to the default look-and-feel, without the Windows XP theme.
 */
using DevExpress.LookAndFeel;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Registrator;
using DevExpress.XtraEditors.Repository;
using VALNEVIK.Huxley.UI.Controls.External;
using VALNEVIK.Huxley.UI.Controls.Extensions;

namespace VALNEVIK.Huxley.UI.Controls.External
{
    public class ExtRepositoryItemCalcEdit : RepositoryItemCalcEdit, ISupportLookAndFeel
    {
        /// <summary>
        /// Runs once, before the type is first used, so registration happens before any instance
        /// asks for its editor.
        /// </summary>
        static ExtRepositoryItemCalcEdit()
        {
            EditorRegistrationInfoExtensions.RegisterExtCalculator(EditorRegistrationInfo.Default);
        }

        public bool IgnoreChildren
        {
            get { return true; }
        }

        public override string EditorTypeName
        {
            get { return "ExtCalculatorControl"; }
        }

        protected override void CreateLookAndFeel()
        {
            base.CreateLookAndFeel();
            this.LookAndFeel.UseDefaultLookAndFeel = true;
            this.LookAndFeel.UseWindowsXPTheme = false;
        }
    }
}
