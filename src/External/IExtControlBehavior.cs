/*
 * Contract with Enable and Disable methods for a control behaviour.
 */
namespace VALNEVIK.Huxley.UI.Controls.External
{
    public interface IExtControlBehavior
    {
        void Enable();
        void Disable();

    }
}
