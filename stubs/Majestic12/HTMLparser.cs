// Replacement for the Majestic-12 HTML parser (Majestic12), handing the parsing on to HtmlAgilityPack.
using System.Collections.Generic;
using System.Linq;
using System.Text;
using HtmlAgilityPack;

namespace Majestic12
{
    public sealed class HTMLparser
    {
        public bool bKeepRawHTML;
        public bool bDecodeEntities;
        public bool bDecodeMiniEntities;
        public bool bCompressWhiteSpaceBeforeTag;
        byte[] _html;
        Encoding _encoding = Encoding.UTF8;
        IEnumerator<HTMLchunk> _chunks;
        string _source;

        public void Init(byte[] html)
        {
            _html = html;
            _chunks = null;
        }

        public void SetEncoding(Encoding encoding)
        {
            _encoding = encoding;
        }

        // Hash mode keys a tag's parameters in a table the game never reads: they are always given in sParams/sValues.
        public void SetChunkHashMode(bool hashMode)
        {
        }

        // The next chunk in document order (text, an opening tag, or a closing tag written in the source), null at the end.
        public HTMLchunk ParseNext()
        {
            if (_chunks == null)
            {
                var doc = new HtmlDocument();
                _source = _encoding.GetString(_html ?? new byte[0]);
                doc.LoadHtml(_source);
                _chunks = Chunks(doc.DocumentNode).GetEnumerator();
            }
            return _chunks.MoveNext() ? _chunks.Current : null;
        }

        IEnumerable<HTMLchunk> Chunks(HtmlNode parent)
        {
            foreach (var node in parent.ChildNodes)
            {
                // Comment nodes fall through both branches and give no chunk in this stub, unlike
                // Majestic-12, which returns comments as chunks of type Comment.
                if (node.NodeType == HtmlNodeType.Text)
                {
                    yield return new HTMLchunk { oType = HTMLchunkType.Text, oHTML = Decode(node.InnerHtml) };
                }
                else if (node.NodeType == HtmlNodeType.Element)
                {
                    var attributes = node.Attributes.ToArray();
                    yield return new HTMLchunk
                    {
                        oType = HTMLchunkType.OpenTag,
                        sTag = node.Name,
                        oHTML = Raw(node.OuterStartIndex),
                        iParams = attributes.Length,
                        sParams = attributes.Select(a => a.Name).ToArray(),
                        sValues = attributes.Select(a => Decode(a.Value)).ToArray(),
                    };
                    foreach (var chunk in Chunks(node))
                    {
                        yield return chunk;
                    }
                    if (node.EndNode != null && node.EndNode != node && node.EndNode.OuterStartIndex >= 0)
                    {
                        yield return new HTMLchunk { oType = HTMLchunkType.CloseTag, sTag = node.Name, oHTML = Raw(node.EndNode.OuterStartIndex) };
                    }
                }
            }
        }

        string Raw(int tagStart)
        {
            int end = _source.IndexOf('>', tagStart);
            return bKeepRawHTML ? _source.Substring(tagStart, (end < 0 ? _source.Length : end + 1) - tagStart) : "";
        }

        string Decode(string text)
        {
            if (bDecodeEntities)
            {
                return HtmlEntity.DeEntitize(text);
            }
            return bDecodeMiniEntities
                ? text.Replace("&nbsp;", "\u00a0").Replace("&lt;", "<").Replace("&gt;", ">").Replace("&quot;", "\"").Replace("&amp;", "&")
                : text;
        }
    }
}
