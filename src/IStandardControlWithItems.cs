/*
 * Standard-control contract adding a HasItemsTag flag and a HoverHelpControlTagChanged event.
 */
using System;
using VALNEVIK.Huxley.UI.API.Base;

namespace VALNEVIK.Huxley.UI.Controls
{
    public interface IStandardControlWithItems : IStandardControl
    {
        event EventHandler HoverHelpControlTagChanged;
        bool HasItemsTag { get; set; }
    }
}
