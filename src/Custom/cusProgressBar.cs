/*
 * A user control that shows a fixed heading, a message label and a progress bar inside an anchored
 * panel, and exposes the message text and the bar's value, range and step as properties. Each
 * setter checks InvokeRequired on the inner control. When called from another thread, it passes
 * the value through Invoke to a private Inv method with a matching delegate, and that method
 * applies it on the UI thread. Otherwise the setter assigns the value directly. The getters read
 * the inner controls without marshalling.
 */
using System.ComponentModel;
using System.Windows.Forms;
using VALNEVIK.Huxley.UI.Controls.External;

namespace VALNEVIK.Huxley.UI.Controls.Custom
{
    public class cusProgressBar : ExtUserControl
    {
        #region Constructor

        public cusProgressBar()
        {
            // Creates DisplayLabel and staProgressBar, which every property and PerformStep
            // dereference, so it has to run before any of them is used.
            InitializeComponent();
        }
        #endregion

        #region Public Properties

        public string DisplayText
        {
            get { return DisplayLabel.Text; }
            set
            {
                if (DisplayLabel.InvokeRequired)
                {
                    // Invoke blocks until the UI thread has run InvDisplayText, so the text is in
                    // place when the setter returns; the return stops a second write from the
                    // wrong thread.
                    DisplayLabel.Invoke(new UpdateDisplayText(InvDisplayText), new object[] { value });
                    return;
                }
                DisplayLabel.Text = value;
            }
        }

        /// <summary>
        /// Target of the marshalled call; it repeats the InvokeRequired check so it still works if
        /// reached from another thread, then assigns.
        /// </summary>
        private void InvDisplayText(string newValue)
        {
            if (DisplayLabel.InvokeRequired)
            {
                DisplayLabel.Invoke(new UpdateDisplayText(InvDisplayText), new object[] { newValue });
                return;
            }
            DisplayLabel.Text = newValue;
        }

        public int Value
        {
            get { return staProgressBar.Value; }
            set
            {
                if (staProgressBar.InvokeRequired)
                {
                    staProgressBar.Invoke(new UpdateValue(InvValue), new object[] { value });
                    return;
                }
                // The value is passed to the inner bar unchanged; nothing here clamps it to
                // Minimum..Maximum.
                staProgressBar.Value = value;
            }
        }

        private void InvValue(int newValue)
        {
            if (staProgressBar.InvokeRequired)
            {
                staProgressBar.Invoke(new UpdateValue(InvValue), new object[] { newValue });
                return;
            }
            staProgressBar.Value = newValue;
        }

        public int Maximum
        {
            get { return staProgressBar.Maximum; }
            set
            {
                if (staProgressBar.InvokeRequired)
                {
                    staProgressBar.Invoke(new UpdateMaximumValue(InvMaximumValue), new object[] { value });
                    return;
                }
                staProgressBar.Maximum = value;
            }
        }

        private void InvMaximumValue(int newValue)
        {
            if (staProgressBar.InvokeRequired)
            {
                staProgressBar.Invoke(new UpdateMaximumValue(InvMaximumValue), new object[] { newValue });
                return;
            }
            staProgressBar.Maximum = newValue;
        }

        public int Minimum
        {
            get { return staProgressBar.Minimum; }
            set
            {
                if (staProgressBar.InvokeRequired)
                {
                    staProgressBar.Invoke(new UpdateMinimumValue(InvMinimumValue), new object[] { value });
                    return;
                }
                staProgressBar.Minimum = value;
            }
        }

        private void InvMinimumValue(int newValue)
        {
            if (staProgressBar.InvokeRequired)
            {
                staProgressBar.Invoke(new UpdateMinimumValue(InvMinimumValue), new object[] { newValue });
                return;
            }
            staProgressBar.Minimum = newValue;
        }

        public int Step
        {
            get { return staProgressBar.Properties.Step; }
            set
            {
                if (staProgressBar.InvokeRequired)
                {
                    staProgressBar.Invoke(new UpdateStep(InvStep), new object[] { value });
                    return;
                }
                staProgressBar.Step = value;
            }
        }

        private void InvStep(int newValue)
        {
            if (staProgressBar.InvokeRequired)
            {
                staProgressBar.Invoke(new UpdateStep(InvStep), new object[] { newValue });
                return;
            }
            staProgressBar.Step = newValue;
        }

        public void PerformStep()
        {
            if (staProgressBar.InvokeRequired)
            {
                // With no argument to carry, PerformStep marshals itself through a parameterless
                // delegate and no argument array.
                staProgressBar.Invoke(new UpdatePerformStep(PerformStep));
                return;
            }
            staProgressBar.PerformStep();
        }

        /// <summary>
        /// Invoke needs a concrete delegate type, so each delegate matches the signature of one Inv
        /// method or of PerformStep.
        /// </summary>
        private delegate void UpdateDisplayText(string newValue);
        private delegate void UpdateValue(int newValue);
        private delegate void UpdateMaximumValue(int newValue);
        private delegate void UpdateMinimumValue(int newValue);
        private delegate void UpdateStep(int newValue);
        private delegate void UpdatePerformStep();
        #endregion

        protected override void Dispose(bool disposing)
        {
            // components is disposed only when disposing is true, that is from an explicit Dispose
            // rather than a finalizer.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Layout is suspended while the panel and its children are added, placed and sized, then
        /// resumed once at the end. The panel is anchored on all four sides, so it stretches with
        /// the control.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.staPanel1 = new VALNEVIK.Huxley.UI.Controls.External.ExtPanelControlSimple();
            this.lblheading = new VALNEVIK.Huxley.UI.Controls.Standard.StaLabel();
            this.DisplayLabel = new VALNEVIK.Huxley.UI.Controls.Standard.StaLabel();
            this.staProgressBar = new External.ExtProgressBar(this.components);
            this.staPanel1.SuspendLayout();
            this.SuspendLayout();
            //
            // staPanel1
            //
            this.staPanel1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right));
            this.staPanel1.Controls.Add(this.lblheading);
            this.staPanel1.Controls.Add(this.DisplayLabel);
            this.staPanel1.Controls.Add(this.staProgressBar);
            this.staPanel1.Location = new System.Drawing.Point(3, 1);
            this.staPanel1.Name = "staPanel1";
            this.staPanel1.Size = new System.Drawing.Size(535, 172);
            this.staPanel1.TabIndex = 3;
            //
            // lblheading
            //
            this.lblheading.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.lblheading.AutoSize = true;
            this.lblheading.BindingControlSource = "";
            this.lblheading.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblheading.Location = new System.Drawing.Point(15, 22);
            this.lblheading.Margin = new System.Windows.Forms.Padding(3, 8, 0, 0);
            this.lblheading.Name = "lblheading";
            this.lblheading.Size = new System.Drawing.Size(76, 13);
            this.lblheading.TabIndex = 0;
            this.lblheading.Text = "Please wait.....";
            //
            // DisplayLabel
            //
            this.DisplayLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.DisplayLabel.AutoSize = true;
            this.DisplayLabel.BindingControlSource = "";
            this.DisplayLabel.Location = new System.Drawing.Point(45, 72);
            this.DisplayLabel.Margin = new System.Windows.Forms.Padding(3, 8, 0, 0);
            this.DisplayLabel.Name = "DisplayLabel";
            this.DisplayLabel.Size = new System.Drawing.Size(53, 13);
            this.DisplayLabel.TabIndex = 1;
            this.DisplayLabel.Text = "staLabel2";
            //
            // staProgressBar
            //
            this.staProgressBar.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.staProgressBar.Location = new System.Drawing.Point(48, 88);
            this.staProgressBar.Name = "staProgressBar";
            this.staProgressBar.Size = new System.Drawing.Size(484, 22);
            this.staProgressBar.TabIndex = 2;
            //
            // cusProgressBar
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(staPanel1);
            this.Name = "cusProgressBar";
            this.Size = new System.Drawing.Size(541, 176);
            staPanel1.ResumeLayout(false);
            staPanel1.PerformLayout();
            this.ResumeLayout(false);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Created in InitializeComponent and passed to the progress bar's constructor.
        /// </summary>
        private IContainer components;
        private Standard.StaLabel lblheading;
        private Standard.StaLabel DisplayLabel;
        private ExtProgressBar staProgressBar;
        private ExtPanelControlSimple staPanel1;

        #endregion
    }
}
