/*
 * Public enum of three picture kinds: Default, New and Online.
 */
namespace VALNEVIK.Huxley.UI.Controls.External
{
    public enum PictureKind
    {
        Default,
        New,
        Online
    }
}
