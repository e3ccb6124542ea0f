using System;
using System.Collections.Generic;
using System.Linq;
using Zaldaren.Design.Shapes;
using HtmlAgilityPack;

namespace ElbeLia.Shapes.Controls.Tables;

internal sealed class HtmlCssClassHelper
{
    #region Fields (1)

    private readonly Dictionary<string, string> cssStyles;

	#endregion Fields

	/// <summary>
	/// Builds a map from CSS selector to declaration text. Expects the stylesheet to end with '}',
	/// and an empty string throws.
	/// </summary>
	public HtmlCssClassHelper(string styles)
    {
        styles = styles.Substring(0, styles.Length - 1); // Remove last '}' of the array.
    
        var selectorPerStyles = styles.Split('}')
            .Select(pair => pair.Split('{'))
            .Distinct();
        
        cssStyles = new Dictionary<string, string>(StringComparer.InvariantCultureIgnoreCase);
        
        foreach (var item in selectorPerStyles)
	        {
                string selector = item[0].Trim();

                if (item.Length > 1)
                {
	                
	                string style = item[1].Trim();
                    if (selector.Contains(',', StringComparison.Ordinal))
                    {
                        foreach (string select in selector.Split(','))
                        {
                            // The first rule wins for a repeated selector, for both grouped and
                            // single selectors.
                            if (!cssStyles.ContainsKey(select.Trim()))
                            {
                                cssStyles.Add(select.Trim(), style);
                                
                            }
                        }
                    }
                    else
                    {
                        cssStyles.TryAdd(selector, style);
                    }
                }
            }
    }

    #region Public
    /// <summary>
    /// Gets the class style of the node.
    /// </summary>
    /// <param name="node">The node.</param>
    /// <returns>The string with the specific class style.</returns>
    public string GetClass(HtmlNode node) => !HasClass(node) ? null : GetClassStyle(node);

    /// <summary>
    /// Gets the element style of the node.
    /// </summary>
    /// <param name="node">The node.</param>
    /// <returns>The string with the specific class style.</returns>
    public string GetElement(HtmlNode node) => !HasElement(node) ? null : GetElementStyle(node);

    /// <summary>
    /// Informs if the node has a class with css attributes.
    /// </summary>
    /// <param name="node">The node.</param>
    /// <returns>True if the node has the specified class.</returns>
    public bool HasClass(HtmlNode node) => GetClassStyle(node) != null;

    /// <summary>
    /// Informs if the node has an element with css attributes.
    /// </summary>
    /// <param name="node">The node.</param>
    /// <returns>True if the node has the specified element.</returns>
    public bool HasElement(HtmlNode node) => GetElementStyle(node) != null;

    #endregion Public

    #region Private

    /// <summary>
    /// Informs if the node has a class with css attributes.
    /// </summary>
    /// <param name="node">The node.</param>
    /// <returns>The string with the specific class style.</returns>
    private string GetClassStyle(HtmlNode node)
	{
        string style;

        string nodeClass = TableHtmlHelper.GetClass(node);

        if (string.IsNullOrEmpty(nodeClass))
        {
            return null;
        }

        // The bare ".class" rule is checked before "element.class". The last character of the
        // stored style is dropped, meaning the trailing ';' the parser expects.
        if (cssStyles.ContainsKey($".{nodeClass}"))
        {
            style = cssStyles[$".{nodeClass}"];
            return style.Substring(0, style.Length - 1);
        }

        if (cssStyles.ContainsKey($"{node.Name}.{nodeClass}"))
        {
            style = cssStyles[$"{node.Name}.{nodeClass}"];
            return style.Substring(0, style.Length - 1);
        }

        return null;
    }

    /// <summary>
    /// Informs if the node has an element with css attributes.
    /// </summary>
    /// <param name="node">The node.</param>
    /// <returns>The string with the specific class style.</returns>
    private string GetElementStyle(HtmlNode node)
    {
        // Looks up a rule for the element name itself, such as td. Like class styles, the last
        // character is trimmed.
        return cssStyles.TryGetValue(node.Name, out string style) ? style.Substring(0, style.Length - 1) : null;
    }

    #endregion Private
}
