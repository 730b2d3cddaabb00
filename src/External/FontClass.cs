/*
 * Public enum of six text styles: label, four headings and paragraph.
 */
namespace VALNEVIK.Huxley.UI.Controls.External
{
    public enum FontClass
    {
        Label,
        H1,
        H2,
        H3,
        H4,
        Paragraph
    }
}
