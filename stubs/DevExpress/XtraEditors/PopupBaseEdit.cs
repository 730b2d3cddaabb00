// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using System;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.Accessibility;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Popup;
using DevExpress.XtraEditors.Registrator;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    /// <summary>
    /// A button editor with a popup form shown under it. ShowPopup raises QueryPopUp, makes the
    /// form (CreatePopupForm, once), raises BeforePopup, shows it and raises Popup. ClosePopup
    /// takes the form's value (AcceptPopupValue), CancelPopup does not; both raise CloseUp, call
    /// OnPopupClosed and raise Closed. The drop-down button, F4 and Alt+Down open the popup; while
    /// it is open the editor keeps the focus and hands its keys to the form (Escape cancels); a
    /// mouse press outside the editor and the popup closes it. The wheel and Up/Down call OnSpin.
    /// </summary>
    public class PopupBaseEdit : ButtonEdit
    {
        private PopupBaseForm _popupForm;
        private PopupHost _host;

        public PopupBaseEdit()
        {
            PopupCloser.Register();
        }

        public new RepositoryItemPopupBase Properties => (RepositoryItemPopupBase)base.Properties;

        public override string EditorTypeName => "PopupBaseEdit";

        [Browsable(false)]
        public bool IsPopupOpen { get; private set; }

        /// <summary>The popup form, or null while none has been made.</summary>
        protected PopupBaseForm PopupForm => _popupForm;

        /// <summary>The popup form, or null while none has been made.</summary>
        public PopupBaseForm GetPopupEditForm()
        {
            return _popupForm;
        }

        public void ShowPopup()
        {
            if (IsPopupOpen || ReadOnly || !Enabled || !Properties.Enabled)
            {
                return;
            }

            var query = new CancelEventArgs();
            Properties.RaiseQueryPopUp(query);
            if (!query.Cancel)
            {
                DoShowPopup();
            }
        }

        /// <summary>Closes the popup and takes its value.</summary>
        public void ClosePopup()
        {
            ClosePopup(PopupCloseMode.Normal);
        }

        /// <summary>Closes the popup and leaves the value as it was.</summary>
        public void CancelPopup()
        {
            ClosePopup(PopupCloseMode.Cancel);
        }

        /// <summary>Closes the popup and disposes its form; the next opening makes a new one.</summary>
        public void DestroyPopupForm()
        {
            CancelPopup();
            _host?.Dispose();
            _popupForm?.Dispose();
            _host = null;
            _popupForm = null;
        }

        protected override RepositoryItem CreateRepositoryItem()
        {
            return new RepositoryItemPopupBase();
        }

        /// <summary>Makes the popup form; none for the plain editor.</summary>
        protected virtual PopupBaseForm CreatePopupForm()
        {
            return null;
        }

        /// <summary>The popup form, made when there is none yet.</summary>
        protected virtual PopupBaseForm GetPopupFormCore()
        {
            if (_popupForm == null || _popupForm.IsDisposed)
            {
                _host?.Dispose();
                _host = null;
                _popupForm = CreatePopupForm();
            }

            return _popupForm;
        }

        protected PopupBaseForm GetPopupForm()
        {
            return GetPopupFormCore();
        }

        /// <summary>Makes the form if needed, raises BeforePopup and shows the form under the editor.</summary>
        protected virtual void DoShowPopup()
        {
            var form = GetPopupFormCore();
            if (form == null)
            {
                return;
            }

            Properties.RaiseBeforePopup();
            form.OnBeforeShowPopup();
            var size = form.CalcFormSize();
            if (_host == null || _host.IsDisposed)
            {
                _host = new PopupHost(form);
            }

            _host.ShowUnder(this, size);
            IsPopupOpen = true;
            PopupCloser.Opened(this);
            Properties.RaisePopup();
        }

        /// <summary>Takes the value the popup gave.</summary>
        protected virtual void AcceptPopupValue(object val)
        {
            EditValue = val;
        }

        /// <summary>Called after the popup has closed, before Closed is raised.</summary>
        protected virtual void OnPopupClosed(PopupCloseMode closeMode)
        {
        }

        /// <summary>The wheel or Up/Down asks to step the value; the plain editor does not step.</summary>
        protected virtual void OnSpin(SpinEventArgs e)
        {
        }

        protected override void OnEditValueChanged()
        {
            if (!Properties.EventsLocked)
            {
                base.OnEditValueChanged();
            }
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (IsPopupOpen)
            {
                _popupForm.ProcessKeyDown(e);
            }
            else if (e.KeyCode == Keys.F4 || (e.Alt && e.KeyCode == Keys.Down))
            {
                ShowPopup();
                e.Handled = true;
            }
            else if ((e.KeyCode == Keys.Up || e.KeyCode == Keys.Down) && e.Modifiers == Keys.None)
            {
                var spin = new SpinEventArgs(e.KeyCode == Keys.Up);
                OnSpin(spin);
                e.Handled = spin.Handled;
            }

            base.OnKeyDown(e);
        }

        /// <summary>While the popup is open, typed characters go to it, not into the text.</summary>
        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            if (IsPopupOpen)
            {
                _popupForm.ProcessKeyPress(e);
                e.Handled = true;
            }

            base.OnKeyPress(e);
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            if (!Visible)
            {
                CancelPopup();
            }
        }

        protected override AccessibleObject CreateAccessibilityInstance()
        {
            var type = EditorRegistrationInfo.Default.Editors.Find(EditorTypeName)?.AccessibleType ?? typeof(PopupEditAccessible);
            return (AccessibleObject)Activator.CreateInstance(type, this);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                DestroyPopupForm();
            }

            base.Dispose(disposing);
        }

        internal override void OnEditorButtonPressed(EditorButton button)
        {
            TogglePopup();
        }

        /// <summary>Closes the popup when it is open, else opens it.</summary>
        internal void TogglePopup()
        {
            if (IsPopupOpen)
            {
                ClosePopup();
            }
            else
            {
                ShowPopup();
            }
        }

        internal override void OnMaskBoxMouseWheel(MouseEventArgs e)
        {
            base.OnMaskBoxMouseWheel(e);
            if (e.Delta != 0 && !IsPopupOpen && !(e is DXMouseEventArgs args && args.Handled))
            {
                OnSpin(new SpinEventArgs(e.Delta > 0));
            }
        }

        /// <summary>Whether a mouse press on the control keeps the popup open: it is the editor, the popup or inside them.</summary>
        internal bool IsPopupPart(Control target)
        {
            for (var c = target; c != null; c = c.Parent)
            {
                if (c == this || c == _popupForm || c == _host)
                {
                    return true;
                }
            }

            return false;
        }

        internal void ClosePopup(PopupCloseMode closeMode)
        {
            if (!IsPopupOpen)
            {
                return;
            }

            var closing = new CloseUpEventArgs(_popupForm.ResultValue, closeMode == PopupCloseMode.Normal, closeMode);
            Properties.RaiseCloseUp(closing);
            IsPopupOpen = false;
            PopupCloser.Closed(this);
            _host.Close();
            if (closing.AcceptValue)
            {
                AcceptPopupValue(closing.Value);
            }

            OnPopupClosed(closeMode);
            Properties.RaiseClosed(new ClosedEventArgs(closeMode));
        }
    }
}
