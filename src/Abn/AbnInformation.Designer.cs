namespace VALNEVIK.Huxley.UI.Controls.Abn
{
    partial class AbnInformation
    {
        private System.ComponentModel.IContainer components = null;

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.Appearance.Options.UseBackColor = true;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoValidate = System.Windows.Forms.AutoValidate.Disable;
            this.BackgroundImage = global::VALNEVIK.Huxley.UI.Controls.Properties.Resources.green_ABN;
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.CausesValidation = false;
            this.DoubleBuffered = true;
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "AbnInformation";
            this.Size = new System.Drawing.Size(37, 21);
            this.MouseHover += new System.EventHandler(this.AbnInformationMouseHover);
            this.ResumeLayout(false);
        }
    }
}
