using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Popup;
using DevExpress.XtraEditors.Repository;
using VALNEVIK.Huxley.UI.API.Base;
using VALNEVIK.Huxley.UI.API.Events;
using VALNEVIK.Huxley.UI.Utilities;

namespace VALNEVIK.Huxley.UI.Controls.External
{
    public partial class extCalculatorControl
    {
        #region Fields (4)

        private System.ComponentModel.IContainer components = null;

        private DevExpress.XtraEditors.Repository.RepositoryItemCalcEdit fProperties;

        private ForceEnabledState _forceEnabledState;

        private ForceVisibleState _forceVisibleState;

        #endregion Fields

        #region Methods (3) 

        // Protected Methods (2) 

        /// <summary>
        ///     Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        // Private Methods (1) 

        /// <summary>
        ///     Required method for Designer support - do not modify
        ///     the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.fProperties = new DevExpress.XtraEditors.Repository.RepositoryItemCalcEdit();
            ((System.ComponentModel.ISupportInitialize)(this.fProperties)).BeginInit();
            this.SuspendLayout();
            // 
            // _forceEnabledState
            // 
            this._forceEnabledState = new ForceEnabledState(this.components);
            this._forceVisibleState = new ForceVisibleState(this.components);
            _forceEnabledState.AppliesTo = this;
            _forceVisibleState.AppliesTo = this;
            // 
            // fProperties
            // 
            this.fProperties.Buttons.AddRange(
                new DevExpress.XtraEditors.Controls.EditorButton[]
                {
                    new EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)
                });
            this.fProperties.Mask.MaskType = DevExpress.XtraEditors.Mask.MaskType.None;
            this.fProperties.Name = "fProperties";
            ((System.ComponentModel.ISupportInitialize)(this.fProperties)).EndInit();
            this.ResumeLayout(false);
        }

        private class PopupCalculatorEditForm : PopupCalcEditForm
        {
            #region Constructors (1) 

            public PopupCalculatorEditForm(PopupBaseEdit ownerEdit) : base(ownerEdit)
            {
            }

            #endregion Constructors 

            #region Methods (1) 

            // Protected Methods (1) 

            protected override void ProcessButtonClick(CalculatorButton btn)
            {
                base.ProcessButtonClick(btn);

                if (btn.ButtonType != ViewInfo.CalcButtonType.Equal)
                {
                    return;
                }

                ClosePopup();
            }

            #endregion Methods 
        }

        #endregion Methods 
    }
}
