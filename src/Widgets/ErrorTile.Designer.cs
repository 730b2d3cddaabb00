using System;
using System.Windows.Forms;
using VALNEVIK.Huxley.UI.Controls.External;
using VALNEVIK.Huxley.UI.Controls.Properties;

namespace VALNEVIK.Huxley.UI.Controls.Widgets
{
    partial class ErrorTile
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private ExtBorderPanelControl StaticDescriptionPanel;
        private ExtBorderPanelControl StaticValuePanel;
        private ExtBorderPanelControl BlinkyControl;

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.StaticDescriptionPanel = new VALNEVIK.Huxley.UI.Controls.External.ExtBorderPanelControl();
            this.StaticValuePanel = new VALNEVIK.Huxley.UI.Controls.External.ExtBorderPanelControl();
            this.BlinkyControl = new VALNEVIK.Huxley.UI.Controls.External.ExtBorderPanelControl();
            ((System.ComponentModel.ISupportInitialize)(this.StaticDescriptionPanel)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.StaticValuePanel)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.BlinkyControl)).BeginInit();
            this.SuspendLayout();
            // 
            // StaticDescriptionPanel
            // 
            this.StaticDescriptionPanel.Appearance.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.StaticDescriptionPanel.Appearance.Options.UseBackColor = true;
            this.StaticDescriptionPanel.Border.Radius.BottomLeft = 4;
            this.StaticDescriptionPanel.Border.Radius.BottomRight = 4;
            this.StaticDescriptionPanel.Border.Radius.TopLeft = 4;
            this.StaticDescriptionPanel.Border.Radius.TopRight = 4;
            this.StaticDescriptionPanel.Border.Width = 0F;
            this.StaticDescriptionPanel.Location = new System.Drawing.Point(12, 31);
            this.StaticDescriptionPanel.Name = "StaticDescriptionPanel";
            this.StaticDescriptionPanel.Size = new System.Drawing.Size(62, 23);
            this.StaticDescriptionPanel.TabIndex = 0;
            // 
            // StaticValuePanel
            // 
            this.StaticValuePanel.Appearance.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.StaticValuePanel.Appearance.Options.UseBackColor = true;
            this.StaticValuePanel.Border.Radius.BottomLeft = 4;
            this.StaticValuePanel.Border.Radius.BottomRight = 4;
            this.StaticValuePanel.Border.Radius.TopLeft = 4;
            this.StaticValuePanel.Border.Radius.TopRight = 4;
            this.StaticValuePanel.Border.Width = 0F;
            this.StaticValuePanel.Location = new System.Drawing.Point(14, 10);
            this.StaticValuePanel.Name = "StaticValuePanel";
            this.StaticValuePanel.Size = new System.Drawing.Size(32, 12);
            this.StaticValuePanel.TabIndex = 1;
            // 
            // BlinkyControl
            // 
            this.BlinkyControl.Appearance.BackColor = System.Drawing.Color.Transparent;
            this.BlinkyControl.Appearance.Options.UseBackColor = true;
            this.BlinkyControl.BackgroundImage = global::VALNEVIK.Huxley.UI.Controls.Properties.Resources.hux_error_20x20;
            this.BlinkyControl.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.BlinkyControl.Border.Radius.BottomLeft = 4;
            this.BlinkyControl.Border.Radius.BottomRight = 4;
            this.BlinkyControl.Border.Radius.TopLeft = 4;
            this.BlinkyControl.Border.Radius.TopRight = 4;
            this.BlinkyControl.Border.Width = 0F;
            this.BlinkyControl.Location = new System.Drawing.Point(78, 9);
            this.BlinkyControl.Name = "BlinkyControl";
            this.BlinkyControl.Size = new System.Drawing.Size(20, 20);
            this.BlinkyControl.TabIndex = 2;
            this.BlinkyControl.MouseHover += new System.EventHandler(this.ErrorBlinkyMouseHover);
            // 
            // StaTileError
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.BlinkyControl);
            this.Controls.Add(this.StaticValuePanel);
            this.Controls.Add(this.StaticDescriptionPanel);
            this.DoubleBuffered = true;
            this.Name = "StaTileError";
            this.Size = new System.Drawing.Size(105, 64);
            ((System.ComponentModel.ISupportInitialize)(this.StaticDescriptionPanel)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.StaticValuePanel)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.BlinkyControl)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
