// Stand-in for EO.WebBrowser.DOM (browser control library, not obtainable): the page's elements found by id
// in the HTML text of the page, with their attributes. No script runs, so this is the page as loaded.
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace EO.WebBrowser.DOM
{
    public class Window
    {
        public Window(Document document)
        {
            this.document = document;
        }

        // The field name follows the browser's DOM.
        public readonly Document document;
    }

    public class Document
    {
        private static readonly Regex tagRegex = new Regex(@"<([a-zA-Z][a-zA-Z0-9]*)((?:\s+[^\s=/>]+(?:\s*=\s*(?:""[^""]*""|'[^']*'|[^\s>]+))?)*)\s*/?>", RegexOptions.Compiled);
        private static readonly Regex attrRegex = new Regex(@"([^\s=/>]+)(?:\s*=\s*(?:""([^""]*)""|'([^']*)'|([^\s>]+)))?", RegexOptions.Compiled);
        private readonly string html;

        public Document(string html)
        {
            this.html = html ?? string.Empty;
        }

        /// <summary>The first element whose id attribute equals id, or null.</summary>
        public Element getElementById(string id)
        {
            foreach (Match tag in tagRegex.Matches(html))
            {
                var attributes = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                foreach (Match attr in attrRegex.Matches(tag.Groups[2].Value))
                {
                    var value = attr.Groups[2].Success ? attr.Groups[2].Value : attr.Groups[3].Success ? attr.Groups[3].Value : attr.Groups[4].Success ? attr.Groups[4].Value : string.Empty;
                    attributes[attr.Groups[1].Value] = System.Net.WebUtility.HtmlDecode(value);
                }
                string elementId;
                if (attributes.TryGetValue("id", out elementId) && elementId == id)
                {
                    return new Element(attributes);
                }
            }
            return null;
        }
    }

    public class Element
    {
        private readonly Dictionary<string, string> attributes;

        public Element(Dictionary<string, string> attributes)
        {
            this.attributes = attributes;
        }

        /// <summary>The attribute value (for example "value" of an input), or null when it is absent.</summary>
        public object this[string name]
        {
            get
            {
                string value;
                return attributes.TryGetValue(name, out value) ? value : null;
            }
        }
    }
}
