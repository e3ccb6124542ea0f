/*
 * An inner shadow variant whose node parsing is done entirely by the ShadowInfoEx base
 * constructor. It only fixes the shadow type to Inner and the preset to Inside, whatever the node
 * contains.
 */
using ElbeLia.Import.PowerPoint.Shapes;
namespace ElbeLia.Import.PowerPoint.OpenXml {
    using System;
    using System.Xml;
    using Zaldaren.Enums;

    sealed class InnerShadowInfoEx : ShadowInfoEx {
        public InnerShadowInfoEx(XmlNode shadowNode, XmlNamespaceManager xmlNamespaceManager)
            : base(shadowNode, xmlNamespaceManager) {
        }

        protected override ShadowType Type {
            get {
                return ShadowType.Inner;
            }
        }

        public override ShadowPreset Preset {
            get {
                return ShadowPreset.Inside;
            }
        }
    }
}
