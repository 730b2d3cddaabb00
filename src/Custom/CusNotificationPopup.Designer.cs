using System.Windows.Forms;
using VALNEVIK.Huxley.UI.Controls.Standard;

namespace VALNEVIK.Huxley.UI.Controls.Custom
{
    partial class CusNotificationPopup
    {
        private System.ComponentModel.IContainer components = null;

        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.LinkLabel LblMessage;
        private System.Windows.Forms.Label LblCaption;
        private System.Windows.Forms.Button BtnClose;
        private System.Windows.Forms.FlowLayoutPanel bottomPanel;
        private System.Windows.Forms.Button BtnOk;
        private System.Windows.Forms.Button BtnCancel;
        private VALNEVIK.Huxley.UI.Framework.Controls.NotificationControl detailControl;

        #region Windows Form Designer generated code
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

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.LblCaption = new System.Windows.Forms.Label();
            this.BtnClose = new System.Windows.Forms.Button();
            this.LblMessage = new System.Windows.Forms.LinkLabel();
            this.detailControl = new VALNEVIK.Huxley.UI.Framework.Controls.NotificationControl();
            this.bottomPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.BtnCancel = new System.Windows.Forms.Button();
            this.BtnOk = new System.Windows.Forms.Button();

            this.tableLayoutPanel1.SuspendLayout();
            this.bottomPanel.SuspendLayout();
            this.SuspendLayout();

            //
            // tableLayoutPanel1
            //
            this.tableLayoutPanel1.AutoSize = true;
            this.tableLayoutPanel1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tableLayoutPanel1.ColumnCount = 4;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.Controls.Add(this.LblCaption, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.BtnClose, 3, 0);
            this.tableLayoutPanel1.Controls.Add(this.LblMessage, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.detailControl, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.bottomPanel, 0, 3);

            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(12, 12);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 4;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 25F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 43F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(406, 162);
            this.tableLayoutPanel1.TabIndex = 8;
            //
            // LblCaption
            //
            this.LblCaption.AutoSize = true;
            this.LblCaption.BackColor = System.Drawing.Color.Transparent;
            this.tableLayoutPanel1.SetColumnSpan(this.LblCaption, 3);
            this.LblCaption.Font = new System.Drawing.Font("Arial", 11F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.LblCaption.ForeColor = System.Drawing.Color.Black;
            this.LblCaption.Location = new System.Drawing.Point(4, 4);
            this.LblCaption.Margin = new System.Windows.Forms.Padding(4, 4, 0, 0);
            this.LblCaption.Name = "LblCaption";
            this.LblCaption.Size = new System.Drawing.Size(174, 17);
            this.LblCaption.TabIndex = 9;
            this.LblCaption.Text = "We\'ve Installed an update";
            //
            // BtnClose
            //
            this.BtnClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.BtnClose.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.BtnClose.FlatAppearance.BorderColor = System.Drawing.Color.White;
            this.BtnClose.FlatAppearance.BorderSize = 0;
            this.BtnClose.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.BtnClose.Font = new System.Drawing.Font("Arial", 8F);
            this.BtnClose.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.BtnClose.Location = new System.Drawing.Point(382, 0);
            this.BtnClose.Margin = new System.Windows.Forms.Padding(0);
            this.BtnClose.Name = "BtnClose";
            this.BtnClose.Size = new System.Drawing.Size(24, 24);
            this.BtnClose.TabIndex = 3;
            this.BtnClose.Text = "X";
            this.BtnClose.Click += new System.EventHandler(this.BtnClose_Click);
            //
            // LblMessage
            //
            this.LblMessage.AutoSize = true;
            this.LblMessage.BackColor = System.Drawing.Color.Transparent;
            this.tableLayoutPanel1.SetColumnSpan(this.LblMessage, 4);
            this.LblMessage.ForeColor = System.Drawing.Color.Black;
            this.LblMessage.Location = new System.Drawing.Point(4, 37);
            this.LblMessage.Margin = new System.Windows.Forms.Padding(4, 12, 0, 0);
            this.LblMessage.MaximumSize = new System.Drawing.Size(400, 0);
            this.LblMessage.Name = "LblMessage";
            this.LblMessage.Size = new System.Drawing.Size(49, 13);
            this.LblMessage.TabIndex = 12;
            this.LblMessage.TabStop = true;
            this.LblMessage.Text = "message";
            this.LblMessage.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.LblMessage_LinkClicked);
            //
            // detailControl
            //
            this.detailControl.AutoSize = true;
            this.detailControl.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.detailControl.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(235)))), ((int)(((byte)(209)))), ((int)(((byte)(105)))));
            this.detailControl.BorderWidth = 1F;
            this.tableLayoutPanel1.SetColumnSpan(this.detailControl, 4);
            this.detailControl.Content = "Your company file will be upgraded. It takes just a few minutes, but large files can take up to an hour";
            this.detailControl.CornerRadius = 5F;
            this.detailControl.ForeColor = System.Drawing.Color.Black;
            this.detailControl.Location = new System.Drawing.Point(4, 62);
            this.detailControl.Margin = new System.Windows.Forms.Padding(4, 12, 4, 0);
            this.detailControl.MaximumSize = new System.Drawing.Size(520, 300);
            this.detailControl.MinimumSize = new System.Drawing.Size(200, 30);
            this.detailControl.Name = "detailControl";
            this.detailControl.NotificationImage = global::VALNEVIK.Huxley.UI.Controls.Properties.Resources.hux_warning_14x14;
            this.detailControl.Padding = new System.Windows.Forms.Padding(10);
            this.detailControl.Size = new System.Drawing.Size(389, 49);
            this.detailControl.TabIndex = 13;
            this.detailControl.Visible = false;
            //
            // bottomPanel
            //
            this.bottomPanel.AutoSize = true;
            this.tableLayoutPanel1.SetColumnSpan(this.bottomPanel, 4);
            this.bottomPanel.Controls.Add(this.BtnCancel);
            this.bottomPanel.Controls.Add(this.BtnOk);
            this.bottomPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.bottomPanel.FlowDirection = System.Windows.Forms.FlowDirection.RightToLeft;
            this.bottomPanel.Location = new System.Drawing.Point(0, 111);
            this.bottomPanel.Margin = new System.Windows.Forms.Padding(0, 0, 4, 0);
            this.bottomPanel.Name = "bottomPanel";
            this.bottomPanel.Padding = new System.Windows.Forms.Padding(0, 20, 0, 4);
            this.bottomPanel.Size = new System.Drawing.Size(402, 51);
            this.bottomPanel.TabIndex = 14;
            //
            // BtnCancel
            //
            this.BtnCancel.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.BtnCancel.AutoSize = true;
            this.BtnCancel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.BtnCancel.BackColor = System.Drawing.SystemColors.ButtonFace;
            this.BtnCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.BtnCancel.ForeColor = System.Drawing.Color.Black;
            this.BtnCancel.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.BtnCancel.Location = new System.Drawing.Point(324, 20);
            this.BtnCancel.Margin = new System.Windows.Forms.Padding(9, 0, 0, 0);
            this.BtnCancel.MinimumSize = new System.Drawing.Size(75, 23);
            this.BtnCancel.Name = "BtnCancel";
            this.BtnCancel.Padding = new System.Windows.Forms.Padding(12, 0, 12, 0);
            this.BtnCancel.Size = new System.Drawing.Size(78, 23);
            this.BtnCancel.TabIndex = 16;
            this.BtnCancel.Text = "Cancel";
            this.BtnCancel.UseVisualStyleBackColor = false;
            this.BtnCancel.Click += new System.EventHandler(this.BtnCancel_Click);
            //
            // BtnOk
            //
            this.BtnOk.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.BtnOk.AutoSize = true;
            this.BtnOk.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.BtnOk.BackColor = System.Drawing.SystemColors.ButtonFace;
            this.BtnOk.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.BtnOk.ForeColor = System.Drawing.Color.Black;
            this.BtnOk.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.BtnOk.Location = new System.Drawing.Point(231, 20);
            this.BtnOk.Margin = new System.Windows.Forms.Padding(0, 0, 9, 0);
            this.BtnOk.MinimumSize = new System.Drawing.Size(75, 23);
            this.BtnOk.Name = "BtnOk";
            this.BtnOk.Padding = new System.Windows.Forms.Padding(12, 0, 12, 0);
            this.BtnOk.Size = new System.Drawing.Size(75, 23);
            this.BtnOk.TabIndex = 17;
            this.BtnOk.Text = "Ok";
            this.BtnOk.UseVisualStyleBackColor = false;
            this.BtnOk.Click += new System.EventHandler(this.BtnOk_Click);

            //
            // CusNotificationPopup
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(430, 186);
            this.Controls.Add(this.tableLayoutPanel1);
            this.DoubleBuffered = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Margin = new System.Windows.Forms.Padding(2);
            this.MinimumSize = new System.Drawing.Size(400, 100);
            this.Name = "CusNotificationPopup";
            this.Padding = new System.Windows.Forms.Padding(12);
            this.Text = "CusNotificationPopup";
            this.tableLayoutPanel1.ResumeLayout(false);
            this.Shown += new System.EventHandler(this.CusNotificationPopup_Shown);
            this.tableLayoutPanel1.PerformLayout();
            this.bottomPanel.ResumeLayout(false);
            this.bottomPanel.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
