namespace VALNEVIK.Huxley.UI.Controls.Custom
{
    partial class CusDrillDownLabel
    {
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this._forceVisibleState = new ForceVisibleState(this.components);
            this.SuspendLayout();
            //
            // _forceVisibleState
            //
            this._forceVisibleState.AppliesTo = this;
            this.ResumeLayout(false);
        }

        #endregion
    }
}
