/*
 * Turns a DrawingML colour element into a base colour plus an ordered list of modifier elements.
 * FromColorNode picks one of six subclasses from the node's own qualified name, and FromParentNode
 * from the first matching child. The protected constructor collects the node's children as
 * modifiers. GetThemeColor asks the virtual GetBaseColor for a starting ThemeColor and appends the
 * stored modifiers in document order. IsSepia tests for one fixed base colour with a specific tint
 * and saturation modulation pair.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Xml;

using Zaldaren.Design;
using Zaldaren.Design.Drawing;

namespace ElbeLia.Import.PowerPoint.OpenXml
{
    internal abstract class ColorInfoEx
    {
        // Sepia values
        private static readonly Color SepiaColor = Color.FromArgb(0, 217, 195, 165);

        private const int SepiaTint = 50;

        private const int SepiaSaturationModulation = 180;

        /// <summary>
        /// Stays null until the first AddElement call, so a colour with no modifiers keeps no list;
        /// GetThemeColor and IsSepia test for null before use.
        /// </summary>
        private List<IThemeColorElement> elements;

        public virtual Color BaseColor { get; protected set; } = Color.Empty;

        /// <summary>
        /// Matching uses the qualified name including the "a:" prefix, so a node written under
        /// another prefix falls through to null.
        /// </summary>
        public static ColorInfoEx FromColorNode(XmlNode colorNode, XmlNamespaceManager namespaceManager)
        {
            switch (colorNode.Name)
            {
                case "a:schemeClr":
                    return new SchemeColorInfoEx(colorNode, namespaceManager);
                case "a:srgbClr":
                    return new HexRGBColorInfoEx(colorNode, namespaceManager);
                case "a:scrgbClr":
                    return new PercentRGBColorInfoEx(colorNode, namespaceManager);
                case "a:hslClr":
                    return new HSLColorInfoEx(colorNode, namespaceManager);
                case "a:prstClr":
                    return new PresetColorInfoEx(colorNode, namespaceManager);
                case "a:sysClr":
                    return new SystemColorInfoEx(colorNode, namespaceManager);
            }

            return null;
        }

        public void AddElement(IThemeColorElement element)
        {
            if (this.elements == null)
            {
                this.elements = new List<IThemeColorElement>();
            }

            this.elements.Add(element);
        }

        /// <summary>
        /// Empties the list but keeps it allocated; if no list exists yet, it does nothing.
        /// </summary>
        public void ClearElements()
        {
            if (this.elements != null)
            {
                this.elements.Clear();
            }
        }

        /// <summary>
        /// Scans children in document order and builds from the first one with a known colour name,
        /// ignoring any later ones. Returns null when none matches, including when there are no
        /// children.
        /// </summary>
        public static ColorInfoEx FromParentNode(XmlNode parentNode, XmlNamespaceManager namespaceManager)
        {
            foreach (XmlNode parentNodeChild in parentNode.ChildNodes)
            {
                switch (parentNodeChild.Name)
                {
                    case "a:schemeClr":
                        return new SchemeColorInfoEx(parentNodeChild, namespaceManager);
                    case "a:srgbClr":
                        return new HexRGBColorInfoEx(parentNodeChild, namespaceManager);
                    case "a:scrgbClr":
                        return new PercentRGBColorInfoEx(parentNodeChild, namespaceManager);
                    case "a:hslClr":
                        return new HSLColorInfoEx(parentNodeChild, namespaceManager);
                    case "a:prstClr":
                        return new PresetColorInfoEx(parentNodeChild, namespaceManager);
                    case "a:sysClr":
                        return new SystemColorInfoEx(parentNodeChild, namespaceManager);
                }
            }

            return null;
        }

        /// <summary>
        /// This version ignores both arguments and converts BaseColor, which stays Color.Empty
        /// unless a subclass sets it. Overrides can resolve the colour from the slide or background
        /// instead.
        /// </summary>
        public virtual ThemeColor GetBaseColor(ISlide slide, BackgroundInfo backgroundInfo)
        {
            return (ThemeColor)this.BaseColor;
        }

        protected ColorInfoEx(XmlNode colorNode, XmlNamespaceManager namespaceManager)
        {
            // Each child node becomes one modifier, looked up by local name, so the namespace
            // prefix does not affect which element is created.
            foreach (XmlNode childNode in colorNode.ChildNodes)
            {
                var element = ThemeColor.CreateElement(childNode.LocalName);

                // Elements that carry a number read it from the "val" attribute. A failed read is
                // swallowed, and the element is still added with whatever value it already held.
                var valueElement = element as IValueType;
                if (valueElement != null)
                {
                    try
                    {
                        valueElement.Value = OpenXmlTypeConverter.GetNumberAttributeValue(childNode, 0, "val");
                    }
                    catch
                    {
                    }
                }

                // Children for which CreateElement returns null are skipped, so they leave no gap
                // in the modifier order.
                if (element != null)
                {
                    this.AddElement(element);
                }
            }
        }

        public ThemeColor GetThemeColor(ISlide slide, BackgroundInfo backgroundInfo)
        {
            // The base colour comes first and modifiers follow in document order; for example, a
            // colour node with a tint child then a satMod child yields base, tint, satMod.
            var result = this.GetBaseColor(slide, backgroundInfo);
            if (this.elements != null)
            {
                foreach (var element in this.elements)
                {
                    result.AddElement(element);
                }
            }

            return result;
        }

        public bool IsSepia
        {
            get
            {
                // Having no modifiers rules sepia out at once, and so does having more than two.
                if (this.elements == null || this.elements.Count > 2)
                {
                    return false;
                }

                // Find returns the first match, so a list holding two tint elements leaves
                // saturation null and the result false.
                var tint = (ITint)this.elements.Find(x => x is ITint);
                var saturation = (ISaturationModulation)this.elements.Find(x => x is ISaturationModulation);

                // All three must hold exactly: base colour equal to SepiaColor, tint value 50 and
                // saturation modulation value 180.
                return tint != null && saturation != null &&
                       this.BaseColor == SepiaColor && tint.Value == SepiaTint &&
                       saturation.Value == SepiaSaturationModulation;
            }
        }
    }
}
