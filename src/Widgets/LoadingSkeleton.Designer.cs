namespace VALNEVIK.Huxley.UI.Controls.Widgets
{
    partial class LoadingSkeleton
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Timer LoadingScreenTimer;

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.LoadingScreenTimer = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            // 
            // LoadingScreenTimer
            // 
            this.LoadingScreenTimer.Tick += new System.EventHandler(this.LoadingScreenTimerTick);
            // 
            // LoadingSkeleton
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ForeColor = System.Drawing.Color.White;
            this.Name = "LoadingSkeleton";
            this.Size = new System.Drawing.Size(105, 64);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
