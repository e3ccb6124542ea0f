/*
 * Normalizes a shape's serialized XML before the experiment base compares the two outputs,
 * stripping or rewriting parts treated as known differences. The single-element pass rewrites one
 * tree in place and hands nested backgrounds, triggers and states to the cleanup in
 * AppearanceExperiment, TriggerExperiment and SlideExperiment. The two-element pass reconciles
 * geometry across both trees. RunShapeExperiment pairs a control shape with a candidate shape and
 * runs them against one XML element.
 */
using System.Xml.Linq;
using System.Xml.XPath;

namespace Zaldaren.Design.Experiments
{
    [System.Serializable]
    public class ShapeExperiment<T> : Experiment<T>
        where T : IShape
    {
        /// <summary>
        /// Takes no shapes; SlideExperiment builds an instance this way just to call
        /// RemoveKnownDifferences on shape XML.
        /// </summary>
        public ShapeExperiment() : base()
        {

        }

        protected ShapeExperiment(T oldShape, T newShape) : base(oldShape, newShape)
        {

        }

        protected ShapeExperiment(System.Func<T> oldShapeFunc, System.Func<T> newShapeFunc) : base(oldShapeFunc, newShapeFunc)
        {
        }

        public override void RemoveKnownDifferences(XElement element)
        {
            base.RemoveKnownDifferences(element);

            // An animEffect is removed only when it is a direct child and XElement.IsEmpty is
            // true, meaning it has no content at all.
            RemoveKnownEmptyAnimationEffectNode(element);

            RemoveKnownEmptyChildListNode(element);

            // A 6-character clrKey such as "336699" becomes "FF336699"; values of any other
            // length, and a missing attribute, are left unchanged.
            PrependAlphaValue(element.Attribute("clrKey"));

            // XML names are case-sensitive, so bG and bg are scanned separately; each of the four
            // searches covers all descendants, not just children.
            foreach (XElement bGElement in element.XPathSelectElements(".//bG"))
            {
                AppearanceExperiment.RemoveKnownDifferencesFromXml(bGElement);
            }

            foreach (var bgElement in element.XPathSelectElements(".//bg"))
            {
                AppearanceExperiment.RemoveKnownDifferencesFromXml(bgElement);
            }

            foreach (var btnBgElement in element.XPathSelectElements(".//btnBg"))
            {
                AppearanceExperiment.RemoveKnownDifferencesFromXml(btnBgElement);
            }

            foreach (var contentBgElement in element.XPathSelectElements(".//contentBg"))
            {
                AppearanceExperiment.RemoveKnownDifferencesFromXml(contentBgElement);
            }


            var trigLst = element.Element("trigLst");

            if (trigLst != null)
            {
                foreach (var triggerElement in trigLst.Elements())
                {
                    TriggerExperiment.RemoveKnownDifferencesFromXml(triggerElement);
                }
            }

            var stateLst = element.Element("stateLst");

            if (stateLst != null)
            {
                foreach (var stateElement in stateLst.Elements())
                {
                    // Each shape state is cleaned with the same rules as a slide, including its
                    // own triggers, shapes and layers.
                    SlideExperiment<IShapeState>.RemoveKnownDifferencesFromXml(stateElement);
                }
            }

            RemoveEmptyNameAttributes(element);

            RemoveMarginsElement(element);

            void RemoveKnownEmptyAnimationEffectNode(XElement node)
            {
                var animEffect = node.Element("animEffect");

                if (animEffect != null && animEffect.IsEmpty)
                {
                    animEffect.Remove();
                }
            }

            void RemoveKnownEmptyChildListNode(XElement node)
            {
                var childLst = node.Element("childLst");

                if (childLst != null && !childLst.HasElements)
                {
                    childLst.Remove();
                }
            }

            void PrependAlphaValue(XAttribute colorAttribute)
            {
                if (colorAttribute != null && colorAttribute.Value.Length == 6)
                {
                    colorAttribute.Value = "FF" + colorAttribute.Value;
                }
            }

            void RemoveEmptyNameAttributes(XElement node)
            {
                if (node.Attribute("name")?.Value == string.Empty)
                {
                    node.Attribute("name")?.Remove();
                }

                // The absolute path matches named elements anywhere in the document that contains
                // node, not only below it.
                foreach (var namedElement in node.XPathSelectElements("//*[@name]"))
                {
                    var nameAttribute = namedElement.Attribute("name");

                    if (nameAttribute != null && nameAttribute.Value == string.Empty)
                    {
                        nameAttribute.Remove();
                    }
                }
            }

            void RemoveMarginsElement(XElement node)
            {
                node.Element("margins")?.Remove();
            }
        }

        /// <summary>
        /// When exactly one side has prstGeom, it is removed from that side, so its presence alone
        /// is not compared; if both sides or neither have it, nothing changes.
        /// </summary>
        public override void RemoveKnownDifferences(XElement element1, XElement element2)
        {
            base.RemoveKnownDifferences(element1, element2);

            if ((element1.Element("prstGeom") == null && element2.Element("prstGeom") != null)
             || (element1.Element("prstGeom") != null && element2.Element("prstGeom") == null))
            {
                element1.Element("prstGeom")?.Remove();
                element2.Element("prstGeom")?.Remove();
            }
        }

        public static XElement RunShapeExperiment(T control, T candidate, XElement xelement)
        {
            // A candidate with no owner borrows the control's owner before the experimenter is
            // built and run.
            if (candidate.Owner == null)
            {
                candidate.SetOwnerInternal(control.Owner);
            }

            var experimenter = new ShapeExperiment<T>(control, candidate);

            return experimenter.Run(xelement);
        }
    }
}
