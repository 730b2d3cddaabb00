/*
 * Contract for a control holding a CompanyFileType, with a change event.
 */
using System;
using VALNEVIK.Huxley.UI.API.Enums;

namespace VALNEVIK.Huxley.UI.Controls.Standard
{
    public interface ICompanyFileTypeControl
    {
        CompanyFileType CompanyFileType { get; set; }
        event EventHandler CompanyFileTypeChanged;
    }
}
