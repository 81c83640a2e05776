/*
 * Shows the news item in a fullscreen window. On enable it requests the news and marks it read if
 * it is unread. SetNews skips empty results and results whose timestamp matches the last render.
 * Otherwise UpdateData clears the content and converts the HTML message chunk by chunk into Unity
 * rich text. Text is accumulated and flushed into a new Text instance whenever an img tag appears,
 * so text blocks and images keep document order. Parse keeps span, list and link state in fields
 * across chunks, so chunks must be fed in order from one parser run.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Majestic12;
using drataVio;
using drataVio.core;
using drataVio.core.actions;
using drataVio.models;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;
using Text = UnityEngine.UI.Text;
using Transform = UnityEngine.Transform;

namespace prefabs {
    public class NewsPageController : FullscreenWindow {
        /// <summary>
        /// Maps CSS keyword font sizes to rich-text size values. A value that is not in this table,
        /// such as "14px", emits no size tag.
        /// </summary>
        private static readonly Dictionary<string, int> FONT_SIZES = new Dictionary<string, int> { { "xx-small", 15 }, { "x-small", 20 }, { "small", 25 }, { "medium", 30 }, { "large", 35 }, { "x-large", 40 }, { "xx-large", 45 } };
        public Text newsHeader;
        public Text newsDate;
        public GameObject newsContent;
        public Text textPrefab;
        public NewsImage imagePrefab;
        /// <summary>
        /// Nesting depth of currently open span tags, used to match a closing span with the span
        /// that emitted a color or size tag.
        /// </summary>
        private int _spanCount;
        private bool _parsedListIsNumbered;
        private DateTime? _lastParse;
        /// <summary>
        /// Span depth at which a &lt;color&gt; tag was emitted, so only the matching closing span
        /// writes &lt;/color&gt;; -1 means none is open.
        /// </summary>
        private int _parsingColored = -1;
        /// <summary>
        /// Span depth at which a &lt;size&gt; tag was emitted, following the same rule as
        /// _parsingColored; -1 means none is open.
        /// </summary>
        private int _parsingSized = -1;
        /// <summary>
        /// Set to -1 outside lists and 0 when a list opens, then incremented by each li; the value
        /// is the number shown for ordered entries.
        /// </summary>
        private int _parsingListEntry = -1;
        /// <summary>
        /// Set by each li and cleared once the entry's first non-blank text has received its
        /// marker.
        /// </summary>
        private bool _listMarkerPending;
        /// <summary>
        /// The href of the enclosing a element, handed to images created inside it; empty outside
        /// links.
        /// </summary>
        private string _linkUrl = string.Empty;

        private void OnEnable() {
            new GetNews().Run(result => { SetNews(result); });
            if (Models.user.NewsUnread()) {
                new MarkNewsRead().Run();
            }
        }

        private void SetNews(GetNews.Result news) {
            if (news.IsEmpty()) return;
            // A result with the same timestamp as the last render is skipped, so reopening the
            // window does not destroy and rebuild identical content.
            if (_lastParse != null && _lastParse == news.dt.Value) return;
            UpdateData(news);
        }

        public void OnSocialLinkClick(string externalSiteName) {
            App.OpenExternalSite(externalSiteName);
        }

        private void UpdateData(GetNews.Result news) {
            Clear();
            newsHeader.text = news.title;
            // "d" is the short date pattern of the current culture, applied after converting to
            // local time.
            newsDate.text = news.dt.Value.ToLocalTime().ToString("d");
            try {
                CreateNews(news.message);
            } catch (Exception e) {
                // A malformed message is logged rather than rethrown, and content created before
                // the failure stays visible.
                Debug.LogException(e);
            }

            // Recorded even after a parse failure, so the same message is not reparsed each time
            // the window opens.
            _lastParse = news.dt;
        }

        private void CreateNews(string html) {
            HTMLparser p = new HTMLparser();
            p.Init(System.Text.Encoding.UTF8.GetBytes(html));
            p.SetEncoding(System.Text.Encoding.UTF8);
            p.SetChunkHashMode(false);
            // The whitespace-compression flag set below is also read in Parse, which uses it to
            // drop text chunks made only of whitespace.
            p.bKeepRawHTML = true;
            p.bDecodeEntities = true;
            p.bDecodeMiniEntities = true;
            p.bCompressWhiteSpaceBeforeTag = true;
            string text = string.Empty;
            HTMLchunk chunk;
            // ParseNext returns null once the input is exhausted.
            while ((chunk = p.ParseNext()) != null)
                if (chunk.sTag == "img") {
                    // Pending text is flushed before the image so the image appears after it.
                    if (text != string.Empty) {
                        CreateText(text);
                        text = string.Empty;
                    }

                    CreateImageFromChunk(chunk);
                } else {
                    text += Parse(p, chunk);
                }

            // Flushes text that follows the last image, or the whole message if it has no images.
            if (text != string.Empty) CreateText(text);
        }

        private void Clear() {
            foreach (Transform child in newsContent.transform) Object.Destroy(child.gameObject);
        }

        private void CreateText(string text) {
            // Replaces any run of leading newlines, including none, with exactly one. For example,
            // "\n\n\nHi" becomes "\nHi", and "Hi" also becomes "\nHi".
            text = Regex.Replace(text, "^([\n]*)", "\n");
            // Collapses runs of three or more newlines to two. For example, "a\n\n\n\nb" becomes
            // "a\n\nb".
            text = Regex.Replace(text, "([\n]{3,})", "\n\n");
            Text instance = newsContent.AddInstance(textPrefab);
            instance.text = text;
        }

        private void CreateImage(string imageUrl, float width = -1, float height = -1) {
            NewsImage instance = newsContent.AddInstance(imagePrefab);
            // Passes the link active when the img chunk was reached, so an image inside an a
            // element is linked; outside links this is an empty string.
            instance.SetImage(imageUrl, width, height, _linkUrl);
        }

        private void CreateImageFromChunk(HTMLchunk chunk) {
            System.Collections.Specialized.StringDictionary attributes = GetAttributes(chunk);
            // The StringDictionary indexer returns null for a missing key, so a missing or empty
            // src throws. UpdateData catches this, which stops the rest of the message.
            if (string.IsNullOrEmpty(attributes["src"])) {
                throw new ArgumentException("img src must not be empty");
            }

            string imageUrl = attributes["src"];
            // Non-integer values such as "100%" make int.Parse throw, which ends the message
            // through the catch in UpdateData; -1 means the size is unspecified.
            int width = attributes.ContainsKey("width") ? int.Parse(attributes["width"]) : -1;
            int height = attributes.ContainsKey("height") ? int.Parse(attributes["height"]) : -1;
            CreateImage(imageUrl, width, height);
        }

        /// <summary>
        /// Translates one chunk into a rich-text fragment and updates the list, span and link
        /// fields; chunks with no visible output return an empty string.
        /// </summary>
        private string Parse(HTMLparser parser, HTMLchunk chunk) {
            string html = string.Empty;
            string tag = chunk.sTag;
            switch (chunk.oType) {
                case HTMLchunkType.OpenTag:
                    if (tag == "br") {
                        // br yields a newline when opened, while p yields one only when closed.
                        html += "\n";
                    } else if (tag == "a") {
                        System.Collections.Specialized.StringDictionary attributes = GetAttributes(chunk);
                        if (attributes.ContainsKey("href")) _linkUrl = attributes["href"];
                    } else if (tag == "strong") {
                        html += "<b>";
                    } else if (tag == "em") {
                        html += "<i>";
                    } else if (tag == "ol" || tag == "ul") {
                        _parsingListEntry = 0;
                        _parsedListIsNumbered = tag == "ol";
                    } else if (tag == "li") {
                        _parsingListEntry += 1;
                        _listMarkerPending = true;
                    } else if (tag == "span") {
                        _spanCount += 1;
                        System.Collections.Specialized.StringDictionary attributes = GetAttributes(chunk);
                        if (attributes.ContainsKey("style")) {
                            if (attributes["style"].Contains("color")) {
                                // Captures the value after "color: " up to the next semicolon. For
                                // example, "color: #ff0000; font-size: large" yields "#ff0000".
                                string color = Regex.Match(attributes["style"], "color: ([^;]*)").Result("$1");
                                html += "<color=" + color + ">";
                                _parsingColored = _spanCount;
                            }

                            if (attributes["style"].Contains("font-size")) {
                                string fontSize = Regex.Match(attributes["style"], "font-size: ([^;]*)").Result("$1");
                                int size;
                                // Only keywords in FONT_SIZES produce a tag. For example,
                                // "font-size: large" yields <size=35>.
                                if (FONT_SIZES.TryGetValue(fontSize, out size)) {
                                    html += "<size=" + size + ">";
                                    _parsingSized = _spanCount;
                                }
                            }
                        }
                    }

                    break;
                case HTMLchunkType.CloseTag:
                    if (tag == "p") {
                        html += "\n";
                    } else if (tag == "a") {
                        _linkUrl = string.Empty;
                    } else if (tag == "strong") {
                        html += "</b>";
                    } else if (tag == "em") {
                        html += "</i>";
                    } else if (tag == "ul" || tag == "ol") {
                        _parsingListEntry = -1;
                    } else if (tag == "li") {
                        html += "\n";
                    } else if (tag == "span") {
                        // A closing span writes closing tags only if this depth opened them; the
                        // depth is decremented afterwards in every case.
                        if (_parsingColored == _spanCount) {
                            html += "</color>";
                            _parsingColored = -1;
                        }

                        if (_parsingSized == _spanCount) {
                            html += "</size>";
                            _parsingSized = -1;
                        }

                        _spanCount--;
                    }

                    break;
                case HTMLchunkType.Text:
                    // Whitespace-only text chunks are dropped.
                    if (parser.bCompressWhiteSpaceBeforeTag && chunk.oHTML.Trim().Length == 0) {
                    } else {
                        // The first text of each list entry gets an indented marker: the third li
                        // of an ol gets "  3. ", and any ul entry gets "  - ".
                        if (_parsingListEntry > 0 && _listMarkerPending) {
                            html += "  " + (_parsedListIsNumbered ? _parsingListEntry + ". " : "- ");
                            _listMarkerPending = false;
                        }

                        html += chunk.oHTML;
                    }

                    break;
            }

            return html;
        }

        /// <summary>
        /// Copies the chunk's parallel name and value arrays into a StringDictionary, whose keys
        /// are stored in lowercase. A repeated attribute name makes Add throw.
        /// </summary>
        private static System.Collections.Specialized.StringDictionary GetAttributes(HTMLchunk chunk) {
            System.Collections.Specialized.StringDictionary attributes = new System.Collections.Specialized.StringDictionary();
            if (chunk.iParams == 0) {
                return attributes;
            }

            for (int i = 0; i < chunk.iParams; i++) {
                attributes.Add(chunk.sParams[i], chunk.sValues[i]);
            }

            return attributes;
        }
    }
}
