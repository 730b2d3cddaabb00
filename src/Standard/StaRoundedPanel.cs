/*
 * StaRoundedPanel is a UserControl that wraps one inner Panel docked to fill it. The panel's Paint
 * handler draws a rounded rectangle in BackgroundColor with the given radius. Callers add child
 * controls through AddControls so the children sit on the inner panel above that background.
 */
using VALNEVIK.Huxley.UI.Utilities;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace VALNEVIK.Huxley.UI.Controls.Standard
{
	public class StaRoundedPanel : UserControl
	{
		#region Designer Code
		private System.ComponentModel.IContainer components = null;
        private Panel roundedPanel;

		protected override void Dispose(bool disposing)
		{
			if(disposing && (components != null)) components.Dispose();
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
            this.roundedPanel = new System.Windows.Forms.Panel();
            this.SuspendLayout();
            // 
            // roundedPanel
            // 
            this.roundedPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.roundedPanel.Location = new System.Drawing.Point(0, 0);
            this.roundedPanel.Name = "panel1";
            this.roundedPanel.Size = new System.Drawing.Size(450, 150);
            this.roundedPanel.TabIndex = 0;
            this.roundedPanel.Paint += new System.Windows.Forms.PaintEventHandler(this.roundedPanel_Paint);
            // 
            // StaRoundedPanel1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(12F, 25F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.roundedPanel);
            this.Name = "StaRoundedPanel1";
            this.Size = new System.Drawing.Size(450, 150);
            this.ResumeLayout(false);
        }

        #endregion

		#region Properties (2)

		public Color BackgroundColor { get; set; }

		/// <summary>
		/// Passed straight to DrawRoundedRectangle on each paint; it defaults to 0.
		/// </summary>
		public int radius { get; set; }

		#endregion Properties

		#region Constructors (1)

		public StaRoundedPanel()
		{
			this.InitializeComponent();
		}

        #endregion Constructors

        #region Methods (2)

        /// <summary>
        /// Adds to the inner panel, not to this UserControl, so children share the painted surface.
        /// </summary>
        public void AddControls(Control[] controls)
        {
            this.roundedPanel.Controls.AddRange(controls);
        }

        private void roundedPanel_Paint(object sender, PaintEventArgs e)
        {
            // The rectangle takes the inner panel's own bounds, which with Dock Fill start at 0,0.
            // The pen is 5 pixels wide in the same colour as the fill.
            Rectangle r = new Rectangle(new Point(this.roundedPanel.Left, this.roundedPanel.Top),
                new Size(this.roundedPanel.Width, this.roundedPanel.Height));
            using (Pen p = new Pen(this.BackgroundColor, 5))
                e.Graphics.DrawRoundedRectangle(r, this.radius, p, this.BackgroundColor);
        }

        #endregion Methods
    }
}
