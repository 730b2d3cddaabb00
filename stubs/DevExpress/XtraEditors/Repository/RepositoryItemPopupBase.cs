// Stand-in for the DevExpress WinForms suite, which is not available here: only the members this project uses, with plain behaviour.
using System;
using System.ComponentModel;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;

namespace DevExpress.XtraEditors.Repository
{
    /// <summary>
    /// The settings of an editor with a popup: a drop-down button, the popup's appearance and
    /// width, and the popup events, which are raised with the editor as sender: QueryPopUp (may
    /// cancel the opening, before the popup form is made), BeforePopup (the form exists, not yet
    /// shown), Popup (shown), CloseUp (closing; may refuse the value) and Closed.
    /// </summary>
    public class RepositoryItemPopupBase : RepositoryItemButtonEdit
    {
        private int _lockEvents;
        private int _popupFormWidth;

        public RepositoryItemPopupBase()
        {
            CreateDefaultButton();
        }

        public event CancelEventHandler QueryPopUp;

        public event EventHandler BeforePopup;

        public event EventHandler Popup;

        public event CloseUpEventHandler CloseUp;

        public event ClosedEventHandler Closed;

        public override string EditorTypeName => "PopupBaseEdit";

        public bool ShowPopupShadow { get; set; } = true;

        /// <summary>Whether a click in the text opens the popup; only the button and keys open it here.</summary>
        public ShowDropDown ShowDropDown { get; set; }

        public AppearanceObject AppearanceDropDown { get; } = new AppearanceObject();

        /// <summary>The width of the popup; 0 for the editor's width.</summary>
        public int PopupFormWidth { get => _popupFormWidth; set => Set(ref _popupFormWidth, Math.Max(0, value), nameof(PopupFormWidth)); }

        /// <summary>The mask's edit mask.</summary>
        public string EditMask
        {
            get => Mask.EditMask;
            set => Mask.EditMask = value;
        }

        /// <summary>Takes the popup settings and the popup event handlers too.</summary>
        public override void Assign(RepositoryItem item)
        {
            base.Assign(item);
            if (item is RepositoryItemPopupBase source && source != this)
            {
                ShowPopupShadow = source.ShowPopupShadow;
                ShowDropDown = source.ShowDropDown;
                AppearanceDropDown.Assign(source.AppearanceDropDown);
                PopupFormWidth = source.PopupFormWidth;
                QueryPopUp = source.QueryPopUp;
                BeforePopup = source.BeforePopup;
                Popup = source.Popup;
                CloseUp = source.CloseUp;
                Closed = source.Closed;
            }
        }

        /// <summary>Adds the drop-down button.</summary>
        public void CreateDefaultButton()
        {
            Buttons.Add(new EditorButton(ButtonPredefines.Combo));
        }

        /// <summary>Holds back the editor's EditValueChanged until as many UnLockEvents.</summary>
        public void LockEvents()
        {
            _lockEvents++;
        }

        public void UnLockEvents()
        {
            if (_lockEvents > 0)
            {
                _lockEvents--;
            }
        }

        internal bool EventsLocked => _lockEvents > 0;

        internal void RaiseQueryPopUp(CancelEventArgs e)
        {
            QueryPopUp?.Invoke(OwnerEdit, e);
        }

        internal void RaiseBeforePopup()
        {
            BeforePopup?.Invoke(OwnerEdit, EventArgs.Empty);
        }

        internal void RaisePopup()
        {
            Popup?.Invoke(OwnerEdit, EventArgs.Empty);
        }

        internal void RaiseCloseUp(CloseUpEventArgs e)
        {
            CloseUp?.Invoke(OwnerEdit, e);
        }

        internal void RaiseClosed(ClosedEventArgs e)
        {
            Closed?.Invoke(OwnerEdit, e);
        }
    }
}
