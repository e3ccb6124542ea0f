/*
 * Cleans serialized slide XML of known differences before the experiment base compares control and
 * candidate output. The static pass strips slide-level attributes, then walks triggers,
 * backgrounds, shapes and layers and sends each to the cleaner for its kind. Layers recurse
 * through SlideExperiment<ISubSlide>, so nested slides get the same treatment at any depth. The
 * instance override applies the static pass to both trees after the base class's own cleanup.
 */
using System;
using Zaldaren.Design.DataModel.Shapes;
using System.Xml.Linq;
using System.Xml.XPath;

namespace Zaldaren.Design.Experiments
{
    [System.Serializable]
    public class SlideExperiment<T> : Experiment<T>
        where T : ISlideBase
    {
        protected SlideExperiment(T oldSlide, T newSlide) : base(oldSlide, newSlide)
        {

        }

        protected SlideExperiment(Func<T> oldSlideFunc, Func<T> newSlideFunc) : base(oldSlideFunc, newSlideFunc)
        {

        }

        /// <summary>
        /// Each tree is cleaned on its own; nothing passes between the two.
        /// </summary>
        public static void RemoveKnownDifferencesFromXml(XElement element1, XElement element2)
        {
            RemoveKnownDifferencesFromXml(element1);

            RemoveKnownDifferencesFromXml(element2);
        }

        public static void RemoveKnownDifferencesFromXml(XElement element)
        {
            RemoveStateAttributes(element);

            RemoveLogoAttributes(element);

            RemoveEmptyTimeContextListElement(element);

            var trigLst = element.Element("trigLst");

            if (trigLst != null)
            {
                foreach (var triggerElement in trigLst.Elements())
                {
                    TriggerExperiment.RemoveKnownDifferencesFromXml(triggerElement);
                }
            }

            // The absolute path covers bg elements anywhere in the document that contains element,
            // not only those under this slide.
            foreach (var bgElement in element.XPathSelectElements("//bg"))
            {
                AppearanceExperiment.RemoveKnownDifferencesFromXml(bgElement);
            }

            var shapeLst = element.Element("shapeLst");

            if (shapeLst != null)
            {
                foreach (var shapeElement in shapeLst.Elements())
                {
                    var localName = shapeElement.Name.LocalName;

                    // Panels and drag-drop panels go to PanelExperiment; any other shape name
                    // falls back to the generic shape cleaner.
                    if (localName == "pnl" || localName == "dragDropPnl")
                    {
                        var experimenter = new PanelExperiment();

                        experimenter.RemoveKnownDifferences(shapeElement);
                    }
                    else
                    {
                        // A throwaway instance is built only to reach the instance method
                        // RemoveKnownDifferences(XElement).
                        var experimenter = new ShapeExperiment<IShape>();

                        experimenter.RemoveKnownDifferences(shapeElement);
                    }
                }
            }

            var sldLayerLst = element.Element("sldLayerLst");

            if (sldLayerLst != null)
            {
                foreach (var subSlideElement in sldLayerLst.Elements())
                {
                    SlideExperiment<ISubSlide>.RemoveKnownDifferencesFromXml(subSlideElement);
                }
            }

            void RemoveStateAttributes(XElement node)
            {
                node.Attribute("state")?.Remove();
            }

            void RemoveLogoAttributes(XElement node)
            {
                node.Element("navData")?.Attribute("logo")?.Remove();
            }

            void RemoveEmptyTimeContextListElement(XElement node)
            {
                // Only an empty tmCtxLst under panTime is removed; one with children is kept, and
                // a missing panTime is skipped.
                var timeContextList = node.Element("panTime")?.Element("tmCtxLst");

                if (timeContextList != null && !timeContextList.HasElements)
                {
                    timeContextList.Remove();
                }
            }
        }

        public override void RemoveKnownDifferences(XElement element1, XElement element2)
        {
            base.RemoveKnownDifferences(element1, element2);

            RemoveKnownDifferencesFromXml(element1, element2);
        }

        public static XElement RunSlideExperiment(T control, T candidate, XElement xelement)
        {
            // A candidate with no owner takes the control's owner before the experiment runs.
            if (candidate.Owner == null)
            {
                candidate.SetOwnerInternal(control.Owner);
            }

            var experimenter = new SlideExperiment<T>(control, candidate);

            return experimenter.Run(xelement);
        }
    }
}
