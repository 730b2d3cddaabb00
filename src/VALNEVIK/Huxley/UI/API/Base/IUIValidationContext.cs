using System;
using VALNEVIK.Huxley.UI.API.Enums;

namespace VALNEVIK.Huxley.UI.API.Base
{
    /// <summary>
    /// Tells whether the object on screen is being edited; a scope sets the state until it is
    /// disposed.
    /// </summary>
    public interface IUIValidationContext
    {
        ObjectValidationState ValidationStatus { get; }

        IDisposable CreateValidationStatusScope(ObjectValidationState state);
    }
}
