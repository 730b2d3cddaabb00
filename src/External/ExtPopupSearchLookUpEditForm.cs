/*
 * A search lookup popup form for ExtSearchLookupEdit whose constructor turns off the popup's
 * close-button blob.
 */
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Popup;

namespace VALNEVIK.Huxley.UI.Controls.External
{
    public class ExtPopupSearchLookUpEditForm : PopupSearchLookUpEditForm
    {
        public ExtPopupSearchLookUpEditForm(ExtSearchLookupEdit ownerEdit)
            : base(ownerEdit)
        {
            fCloseButtonStyle = BlobCloseButtonStyle.None;
        }
    }
}
