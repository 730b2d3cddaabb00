/*
 * Adds setting and removing a style format condition to IExtControlBehavior.
 */
namespace VALNEVIK.Huxley.UI.Controls.External
{
    public interface IStyleFormatConditionBehavior : IExtControlBehavior
    {
        void SetStyleFormatCondition();
        void RemoveStyleFormatCondition();
    }
}
