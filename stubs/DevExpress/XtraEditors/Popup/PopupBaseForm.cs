// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.XtraEditors.Popup
{
    /// <summary>
    /// The form an editor shows under itself as its popup. It never takes the focus: the editor
    /// keeps it and hands its keys on (ProcessKeyDown, ProcessKeyPress). Its size comes from
    /// CalcFormSizeCore, its layout from its view info (CreateViewInfo), and ResultValue is the
    /// value the editor takes when the popup closes normally.
    /// </summary>
    public class PopupBaseForm : XtraForm
    {
        private PopupBaseFormViewInfo _viewInfo;

        public PopupBaseForm(PopupBaseEdit ownerEdit)
        {
            OwnerEdit = ownerEdit;
            TopLevel = false;
            StartPosition = FormStartPosition.Manual;
            FormBorderStyle = FormBorderStyle.None;
            ShowInTaskbar = false;
            SetStyle(ControlStyles.Selectable, false);
            SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint | ControlStyles.ResizeRedraw, true);
        }

        public PopupBaseEdit OwnerEdit { get; }

        /// <summary>The value the editor takes when the popup closes normally: by default its own value.</summary>
        public virtual object ResultValue => OwnerEdit.EditValue;

        /// <summary>The calculated layout of the form, made by CreateViewInfo.</summary>
        public PopupBaseFormViewInfo ViewInfo => _viewInfo ?? (_viewInfo = CreateViewInfo());

        public void ClosePopup()
        {
            OwnerEdit.ClosePopup();
        }

        public void CancelPopup()
        {
            OwnerEdit.CancelPopup();
        }

        protected virtual PopupBaseFormViewInfo CreateViewInfo()
        {
            return new PopupBaseFormViewInfo(this);
        }

        /// <summary>The size the form needs; by default as wide as the editor (or PopupFormWidth).</summary>
        protected virtual Size CalcFormSizeCore()
        {
            var width = OwnerEdit.Properties.PopupFormWidth > 0 ? OwnerEdit.Properties.PopupFormWidth : OwnerEdit.Width;
            return new Size(width, 150);
        }

        /// <summary>Places the form's parts inside the content rectangle of the view info.</summary>
        protected virtual void LayoutContent(Rectangle content)
        {
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            var back = OwnerEdit.Properties.AppearanceDropDown.GetBackColor(SystemColors.Window);
            using (var brush = new SolidBrush(back))
            {
                e.Graphics.FillRectangle(brush, ClientRectangle);
            }

            ControlPaint.DrawBorder(e.Graphics, ClientRectangle, SystemColors.ControlDark, ButtonBorderStyle.Solid);
        }

        /// <summary>Escape cancels the popup; other keys are the form's own.</summary>
        internal virtual void ProcessKeyDown(KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape)
            {
                CancelPopup();
                e.Handled = true;
            }
        }

        internal virtual void ProcessKeyPress(KeyPressEventArgs e)
        {
        }

        /// <summary>Called before the form is shown, to take the editor's value.</summary>
        internal virtual void OnBeforeShowPopup()
        {
        }

        internal Size CalcFormSize()
        {
            return CalcFormSizeCore();
        }

        internal void LayoutPopup()
        {
            ViewInfo.CalcViewInfo(ClientRectangle);
            LayoutContent(ViewInfo.ContentRect);
            Invalidate(true);
        }
    }
}
