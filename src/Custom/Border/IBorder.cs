/*
 * Contract for any object exposing a readable and writable Border.
 */
namespace VALNEVIK.Huxley.UI.Controls.Custom.Border
{
    public interface IBorder
    {
        Border Border { get; set; }
    }
}
