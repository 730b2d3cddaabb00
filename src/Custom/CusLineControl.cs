using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace VALNEVIK.Huxley.UI.Controls.Custom
{
	/// <summary>
	///  Class used for drawing divider between the layout controls on any
	///  user control or report control. Height is fixed at 3. Use dock
	///  property in code to set this according to requirement.
	/// </summary>
	public class CusLineControl : System.Windows.Forms.Control
	{
		#region Ctor
		/// <summary>
		///  Default Ctor
		/// </summary>
		public CusLineControl()
		{
			//line control doesn't need background color.
			SetStyle(ControlStyles.SupportsTransparentBackColor, true);
			UpdateStyles();
		}
		#endregion

		#region Private Variable
		private Color m_startColor = SystemColors.Control;
		private Color m_endColor = SystemColors.ControlDarkDark;
		private LinearGradientMode m_brushMode = LinearGradientMode.Vertical;
		#endregion

		#region Color / Backcolor
		/// <summary>
		///  Backcolor is overriden and Browsable(false). Changing this property
		///  doesn't mean anything. But is an inherited property and cannot be removed.
		/// </summary>
		[System.ComponentModel.ReadOnly(true)]
		[System.ComponentModel.Browsable(false)]
		public override Color BackColor
		{
			get { return base.BackColor; }
			set { base.BackColor = value; }
		}

		/// <summary>
		/// ForeColor is overriden and Browsable(false). Changing this property
		/// doesn't mean anything. But is an inherited property and cannot be removed.
		/// </summary>
		[System.ComponentModel.ReadOnly(true)]
		[System.ComponentModel.Browsable(false)]
		public override Color ForeColor
		{
			get { return base.ForeColor; }
			set { base.ForeColor = value; }
		}
		#endregion

		#region Properties
		/// <summary>
		/// Get Set Brush Mode
		/// </summary>
		[System.ComponentModel.DefaultValue(LinearGradientMode.Vertical)]
		[System.ComponentModel.ReadOnly(true)]
		public LinearGradientMode LineGradientMode
		{
			get { return m_brushMode; }
			set
			{
				m_brushMode = value;
				Invalidate();
			}
		}

		/// <summary>
		/// Start Color
		/// </summary>
		[System.ComponentModel.DefaultValue(typeof(Color), "Control")]
		[System.ComponentModel.ReadOnly(true)]
		public Color StartColor
		{
			get { return m_startColor; }

			set
			{
				m_startColor = value;
				Invalidate();
			}
		}

		/// <summary>
		///  End color
		/// </summary>
		[System.ComponentModel.DefaultValue(typeof(Color), "ControlDarkDark")]
		[System.ComponentModel.ReadOnly(true)]
		public Color EndColor
		{
			get { return m_endColor; }

			set
			{
				m_endColor = value;
				Invalidate();
			}
		}

		/// <summary>
		/// Overriden maximum size
		/// </summary>
		public override Size MaximumSize
		{
			// Height is always forced to 3 by both size limits, whatever the caller passes; only
			// width is honoured.
			get { return new Size(base.MaximumSize.Width, 3); }
			set { base.MaximumSize = new Size(value.Width, 3); }
		}

		/// <summary>
		/// Overriden Minumum size
		/// </summary>
		public override Size MinimumSize
		{
			get { return new Size(base.MinimumSize.Width, 3); }
			set { base.MinimumSize = new Size(value.Width, 3); }
		}
		#endregion

		/// <summary>
		///  Paint with linear gradient.
		/// </summary>
		/// <param name="e">Event arguments of paint event.</param>
		protected override void OnPaint(PaintEventArgs e)
		{
			// The gradient fills the whole client rectangle over what the base painted.
			base.OnPaint(e);
			//quality 
			Graphics gr = e.Graphics;
			gr.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
			//draw
			using (LinearGradientBrush brush = new LinearGradientBrush(ClientRectangle, StartColor, EndColor, LineGradientMode))
				gr.FillRectangle(brush, ClientRectangle);
		}
	}
}
