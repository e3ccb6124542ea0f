/*
 * Turns a DrawingML fill element into a typed fill object. IsFillNode tests whether a node is one
 * of six recognized fill elements, FromFillNode dispatches on a node's own name, and
 * FromParentNode scans a parent's children for the first such element. Solid, picture and gradient
 * fills go through their own factory methods, while group, no and pattern fills are built with
 * constructors. Only the picture fill receives the image path.
 */
namespace ElbeLia.Import.PowerPoint.OpenXml {
    using System.Xml;
    using Zaldaren.Enums;

    abstract class FillInfoEx {
        /// <summary>
        /// Callers can set it; none of the factories here assign it.
        /// </summary>
        public FillEffects FillEffects {
            get;
            set;
        }
        public abstract FillType FillType {
            get;
        }

        /// <summary>
        /// Matches on the qualified name including the prefix, so a fill element written with
        /// another prefix for the same namespace returns false.
        /// </summary>
        public static bool IsFillNode(XmlNode fillNode) {
            switch (fillNode.Name) {
                case "a:solidFill":
                case "a:blipFill":
                case "a:gradFill":
                case "a:grpFill":
                case "a:noFill":
                case "a:pattFill":
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Returns null for any node that IsFillNode would reject; imagePath is ignored unless the
        /// node is a:blipFill.
        /// </summary>
        public static FillInfoEx FromFillNode(XmlNode fillNode, XmlNamespaceManager namespaceManager, string imagePath) {
            switch (fillNode.Name) {
                case "a:solidFill":
                    return SolidFillInfoEx.FromSolidFillNode(fillNode, namespaceManager);
                case "a:blipFill":
                    return PictureFillInfoEx.FromPictureFillNode(fillNode, namespaceManager, imagePath);
                case "a:gradFill":
                    return GradientFillInfoEx.FromGradientFillNode(fillNode, namespaceManager);
                case "a:grpFill":
                    return new GroupFillInfoEx(fillNode, namespaceManager);
                case "a:noFill":
                    return new NoFillInfoEx(fillNode, namespaceManager);
                case "a:pattFill":
                    return new PatternFillInfoEx(fillNode, namespaceManager);
                default:
                    return null;
            }
        }
        /// <summary>
        /// Children are visited in document order and the first recognized fill wins, so later
        /// fills are ignored. Non-fill children are skipped, and a parent with no fill child yields
        /// null.
        /// </summary>
        public static FillInfoEx FromParentNode(XmlNode parentNode, XmlNamespaceManager namespaceManager, string imagePath) {
            foreach (XmlNode childNode in parentNode.ChildNodes) {
                switch (childNode.Name) {
                    case "a:solidFill":
                        return SolidFillInfoEx.FromSolidFillNode(childNode, namespaceManager);
                    case "a:blipFill":
                        return PictureFillInfoEx.FromPictureFillNode(childNode, namespaceManager, imagePath);
                    case "a:gradFill":
                        return GradientFillInfoEx.FromGradientFillNode(childNode, namespaceManager);
                    case "a:grpFill":
                        return new GroupFillInfoEx(childNode, namespaceManager);
                    case "a:noFill":
                        return new NoFillInfoEx(childNode, namespaceManager);
                    case "a:pattFill":
                        return new PatternFillInfoEx(childNode, namespaceManager);
                }
            }

            return null;
        }
    }
}
