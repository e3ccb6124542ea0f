/*
 * Compares an existing recording with one rebuilt from XML, after removing differences that are
 * known and expected. Both elements lose their direct "embedRef" child, and each six-digit
 * "backClr" colour gets an opaque alpha prefix. This lets RRGGBB and AARRGGBB forms of the same
 * colour compare equal. One static Run overload wraps the XML in a new recording model as the
 * candidate, and the other takes a candidate that is already built.
 */
using Zaldaren.Design.Experiments;
using ElbeLia.Capture.Interfaces;
using ElbeLia.DataModel.Capture.Recording;
using System.Xml.Linq;
using System.Xml.XPath;

namespace ElbeLia.Experiments
{
    public sealed class RecordingExperiment : Experiment<IRecording>
    {
        public RecordingExperiment(IRecording oldRecording, IRecording newRecording) : base(oldRecording, newRecording)
        {
        }

        public override bool CanRunExperiments => Design.ProjectFile.CanRunExperiments;

        public override void RemoveKnownDifferences(XElement element1, XElement element2)
        {
            base.RemoveKnownDifferences(element1, element2);
            // Only a direct child named "embedRef" is removed, not nested ones.
            element1.Element("embedRef")?.Remove();
            element2.Element("embedRef")?.Remove();

            foreach (var e in element1.XPathSelectElements(".//*[@backClr]"))
            {
                PrependAlphaValue(e.Attribute("backClr"));
            }

            foreach (var e in element2.XPathSelectElements(".//*[@backClr]"))
            {
                PrependAlphaValue(e.Attribute("backClr"));
            }


            // Only six-character values are changed, so "336699" becomes "FF336699" while
            // eight-character values stay as they are.
            void PrependAlphaValue(XAttribute colorAttribute)
            {
                if (colorAttribute != null && colorAttribute.Value.Length == 6)
                {
                    colorAttribute.Value = "FF" + colorAttribute.Value; // "FF" for fully opaque
                }
            }
        }

        public static XElement Run(IRecording oldRecording, XElement xelement)
        {
            Recording candidate = new Recording(new Zaldaren.DataModel.Storyline.Recording.RecordingModel { InnerElement = xelement });
            var experiment = new RecordingExperiment(oldRecording, candidate);
            return experiment.Run(xelement);
        }

        public static XElement Run(IRecording control, IRecording candidate, XElement xelement)
        {
            var experiment = new RecordingExperiment(control, candidate);
            return experiment.Run(xelement);
        }
    }
}
