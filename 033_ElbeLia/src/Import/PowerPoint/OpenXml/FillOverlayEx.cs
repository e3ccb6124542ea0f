/*
 * Reads a fill overlay element into a blend mode plus the fill it carries, through the single
 * entry point FromNode, since the constructor is private.
 */
namespace ElbeLia.Import.PowerPoint.OpenXml {
    using System.Xml;
    using Zaldaren.Enums;

    sealed class FillOverlayEx {
        FillOverlayEx() {
        }

        public BlendModeValue BlendMode {
            get;
            private set;
        }
        public FillInfoEx FillInfo {
            get;
            private set;
        }

        public static FillOverlayEx FromNode(XmlNode fillOverlayNode, OpenXmlPackagePart package, string workingDirectory) {
            // Anything but exactly one child is rejected with null, because that lone child is the
            // fill that FromParentNode reads below.
            if (fillOverlayNode == null || fillOverlayNode.ChildNodes == null || fillOverlayNode.ChildNodes.Count != 1) {
                return null;
            }

            var fill = new FillOverlayEx();

            var blendMode = XmlParser.ParseAttributeAsString(fillOverlayNode, "blend");
            // An absent or unrecognized blend value leaves BlendMode at the enum's default value;
            // for example, blend="mult" gives Multiply.
            switch (blendMode) {
                case "over":
                    fill.BlendMode = BlendModeValue.Overlay;
                    break;
                case "mult":
                    fill.BlendMode = BlendModeValue.Multiply;
                    break;
                case "screen":
                    fill.BlendMode = BlendModeValue.Screen;
                    break;
                case "darken":
                    fill.BlendMode = BlendModeValue.Darken;
                    break;
                case "lighten":
                    fill.BlendMode = BlendModeValue.Lighten;
                    break;
            }

            // The image path is computed for every overlay, though FillInfoEx uses it only for
            // a:blipFill children.
            fill.FillInfo = FillInfoEx.FromParentNode(fillOverlayNode, package.NamespaceManager, OpenXmlImporter.GetPictureFillNodeImagePath(fillOverlayNode, package, workingDirectory));

            return fill;
        }
    }
}
