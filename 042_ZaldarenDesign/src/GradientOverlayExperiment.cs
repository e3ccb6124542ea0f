/*
 * Wraps two gradient overlay objects, Control and Candidate, behind the single IGradientOverlay
 * interface so that both see every change. Every property getter hands RunExperiment a Use
 * delegate that reads Control and a Try delegate that reads Candidate, and returns whatever
 * RunExperiment yields. Every setter writes the same value to Control and then to Candidate, which
 * keeps the pair holding equal settings as long as neither setter throws.
 */
using System;
using System.Collections.Immutable;
using System.Runtime.Serialization;
using Zaldaren.Design.Experiments;
using Zaldaren.Drawing.Theme;
using Zaldaren.Model;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Undo;

namespace Zaldaren.Design
{
    [Serializable]
    internal sealed class GradientOverlayExperiment : GradientExperiment<IGradientOverlay>, IGradientOverlay, IUndoRedoObject
    {
        /// <summary>
        /// Takes factory delegates instead of ready objects; when they are invoked is left to the
        /// base class.
        /// </summary>
        public GradientOverlayExperiment(Func<IGradientOverlay> oldGradientOverlayFunc, Func<IGradientOverlay> newGradientOverlayFunc) : base(oldGradientOverlayFunc, newGradientOverlayFunc)
        {
        }

        /// <summary>
        /// Deserialization path: both wrapped objects are rebuilt from the same SerializationInfo,
        /// one as GradientOverlay and one as DataModel.GradientOverlay, so they start from
        /// identical stored data.
        /// </summary>
        private GradientOverlayExperiment(SerializationInfo info, StreamingContext context) : base(new GradientOverlay(info, context), new DataModel.GradientOverlay(info, context))
        {
            // Only this constructor sets Upgraded; the public constructor leaves it untouched.
            Upgraded = true;
        }

        public bool Reverse
        {
            get
            {
                // No Compare delegate is given here, unlike the color getters in the stop and
                // pattern wrappers, so how the two reads are matched is left to RunExperiment's
                // default handling.
                return RunExperiment(experiment =>
                                     {
                                         experiment.Use(() => Control.Reverse);
                                         experiment.Try(() => Candidate.Reverse);
                                     }
                                    );
            }
            set
            {
                // Control is written first: if its setter throws, Candidate keeps its old value;
                // if Candidate's setter throws, Control already holds the new one.
                Control.Reverse = value;
                Candidate.Reverse = value;
            }
        }

        public float Alpha
        {
            get
            {
                return RunExperiment(experiment =>
                                     {
                                         experiment.Use(() => Control.Alpha);
                                         experiment.Try(() => Candidate.Alpha);
                                     }
                                    );
            }
            set
            {
                Control.Alpha = value;
                Candidate.Alpha = value;
            }
        }

        public Zaldaren.DataModel.Enums.BlendMode BlendMode
        {
            get
            {
                return RunExperiment(experiment =>
                                     {
                                         experiment.Use(() => Control.BlendMode);
                                         experiment.Try(() => Candidate.BlendMode);
                                     }
                                    );
            }
            set
            {
                Control.BlendMode = value;
                Candidate.BlendMode = value;
            }
        }

        public float Scale
        {
            get
            {
                return RunExperiment(experiment =>
                                     {
                                         experiment.Use(() => Control.Scale);
                                         experiment.Try(() => Candidate.Scale);
                                     }
                                    );
            }
            set
            {
                Control.Scale = value;
                Candidate.Scale = value;
            }
        }

        public int AdjustY
        {
            get
            {
                return RunExperiment(experiment =>
                                     {
                                         experiment.Use(() => Control.AdjustY);
                                         experiment.Try(() => Candidate.AdjustY);
                                     }
                                    );
            }
            set
            {
                Control.AdjustY = value;
                Candidate.AdjustY = value;
            }
        }
    }
}
