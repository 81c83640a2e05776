// Replacement for the Majestic-12 HTML parser (Majestic12), handing the parsing on to HtmlAgilityPack.
namespace Majestic12
{
    public sealed class HTMLchunk
    {
        public HTMLchunkType oType;
        public string sTag = "";
        public string oHTML = "";
        public int iParams;
        public string[] sParams = new string[0];
        public string[] sValues = new string[0];
    }
}
