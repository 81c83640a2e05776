// Replacement for the Majestic-12 HTML parser (Majestic12), handing the parsing on to HtmlAgilityPack.
namespace Majestic12
{
    public enum HTMLchunkType
    {
        Text,
        OpenTag,
        CloseTag,
    }
}
