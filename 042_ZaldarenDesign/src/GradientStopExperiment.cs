/*
 * Pairs one old and one new gradient stop as a single IGradientStop. Reads of Position and Color
 * are routed through RunExperiment, with Control as the Use side and Candidate as the Try side.
 * Writes and FlattenHierarchy are applied to both, Control first. Equality is defined against both
 * wrapped stops at once.
 */
using System;
using System.Runtime.Serialization;
using Zaldaren.Design.Experiments;
using Zaldaren.Drawing.Theme;
using Zaldaren.Model;
using Zaldaren.Runtime.Serialization;

namespace Zaldaren.Design
{
    [Serializable]
    internal sealed class GradientStopExperiment : Experiment<IGradientStop>, IGradientStop
    {
        public GradientStopExperiment(IGradientStop oldGradientStop, IGradientStop newGradientStop) : base(oldGradientStop, newGradientStop)
        {
        }

        /// <summary>
        /// Rebuilds both stops from one SerializationInfo, as GradientStop and
        /// DataModel.GradientStop, and marks the result Upgraded.
        /// </summary>
        private GradientStopExperiment(SerializationInfo info, StreamingContext context) : base(new GradientStop(info, context), new DataModel.GradientStop(info, context))
        {
            Upgraded = true;
        }


        public int Position
        {
            get
            {
                return RunExperiment(experiment =>
                                     {
                                         experiment.Use(() => Control.Position);
                                         experiment.Try(() => Candidate.Position);
                                     }
                                    );
            }
            set
            {
                Control.Position = value;
                Candidate.Position = value;
            }
        }

        public ThemeColor Color
        {
            get
            {
                return RunExperiment(experiment =>
                                     {
                                         // Colors are judged by their serialized form: each is
                                         // written to an XElement named clr, and the two elements
                                         // go to CompareXElements instead of relying on ThemeColor
                                         // equality.
                                         experiment.Compare((a, b) => CompareXElements(a.CreateXElement(null, "clr"), b.CreateXElement(null, "clr")));
                                         experiment.Use(() => Control.Color);
                                         experiment.Try(() => Candidate.Color);
                                     }
                                    );
            }
            set
            {
                Control.Color = value;
                Candidate.Color = value;
            }
        }

        public void FlattenHierarchy(DrawingTheme drawingTheme)
        {
            Control.FlattenHierarchy(drawingTheme);
            Candidate.FlattenHierarchy(drawingTheme);
        }

        private bool Equals(GradientStopExperiment other)
        {
            if (other == null)
                return false;
            return Control.Equals(other.Control) && Candidate.Equals(other.Candidate);
        }

        public bool Equals(IGradientStop other)
        {
            if (other == null)
                return false;
            // A plain stop counts as equal only if it equals Control and also equals Candidate.
            return Control.Equals(other) && Candidate.Equals(other);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(this, obj))
                return true;
            // A GradientStopExperiment whose pair differs still reaches the next branch, because
            // it is also an IGradientStop, and is then passed whole to each wrapped stop's Equals.
            if (obj is GradientStopExperiment a && Equals(a))
                return true;
            if (obj is IGradientStop b)
            {
                // As in the typed overload, the plain stop must equal both wrapped stops.
                return Control.Equals(b) && Candidate.Equals(b);
            }
            return false;
        }

        public override int GetHashCode()
        {
            // Only Control contributes, so two wrappers with equal Control stops hash alike
            // whatever their Candidate holds.
            return Control.GetHashCode();
        }
    }
}
