/*
 * Provides a shared dictionary storage that owns an internal component container, and a
 * SpellChecker whose check-as-you-type can be turned off per control through
 * IStandardSpellCheckerOptions. The spell checker loads dictionaries for the current UI culture on
 * demand.
 */
using System.ComponentModel;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraSpellChecker;
using VALNEVIK.Huxley.UI.API.Base;

namespace VALNEVIK.Huxley.UI.Controls.External
{
	public class ExtSharedDictonaryStorage : SharedDictionaryStorage
    {
        private System.ComponentModel.IContainer components;

        public ExtSharedDictonaryStorage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Adds itself to the given container, so disposing that container also disposes this
        /// storage.
        /// </summary>
        public ExtSharedDictonaryStorage(System.ComponentModel.IContainer container)
        {
            container.Add(this);
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }
    }

    public class ExtSpellChecker : SpellChecker, ISpellChecker
    {
        /// <summary>
        /// True only during LoadDictionary, forcing ShouldLoadDictionaries to allow loading.
        /// </summary>
        bool _loadDicts = false;
        public ExtSpellChecker()
            : base()
        {
        }

        protected override bool ShouldUseCheckAsYouTypeMode(System.Windows.Forms.Control fControl)
        {
            // A control that implements the options interface decides for itself; any other
            // control falls back to the base rule.
            var standardSpellCheckerOptions = fControl as IStandardSpellCheckerOptions;
            if (standardSpellCheckerOptions != null)
            {
                return standardSpellCheckerOptions.CheckSpellingAsYouType;
            }

            return base.ShouldUseCheckAsYouTypeMode(fControl);
        }

        protected override void CheckAsYouType(System.Windows.Forms.Control fEditControl)
        {
            var standardSpellCheckerOptions = fEditControl as IStandardSpellCheckerOptions;
            // For a control that opted out, DisposeManager is called when it is not the current
            // EditControl, and the base as-you-type setup is skipped.
            if (standardSpellCheckerOptions != null && !standardSpellCheckerOptions.CheckSpellingAsYouType)
            {
                if (EditControl != fEditControl)
                {
                    DisposeManager();
                }

                return;
            }
            base.CheckAsYouType(fEditControl);
        }

        public override void Check(System.Windows.Forms.Control editControl)
        {
            // Runs the base as-you-type setup on the control before the full check, bypassing the
            // opt-out above.
            base.CheckAsYouType(editControl);
            base.Check(editControl);
        }

        /// <summary>
        /// Sets the flag around the base load for the current UI culture.
        /// </summary>
        public void LoadDictionary()
        {
            this._loadDicts = true;
            base.LoadDictionaries(System.Globalization.CultureInfo.CurrentUICulture);
            this._loadDicts = false;
        }

        protected override bool ShouldLoadDictionaries()
        {
            if (this._loadDicts)
                return true;

            return base.ShouldLoadDictionaries();
        }
    }
}
