/*
 * Presents two IScoringData implementations as one, so each property read runs as an experiment
 * and each write reaches both. Getters hand the control's value to Use and the candidate's to Try,
 * then return whatever RunExperiment produces. Setters assign the same value to Control and then
 * to Candidate, which keeps the pair in step for later reads. Branching data is wrapped the same
 * way in its own experiment object.
 */
using System;
using System.Runtime.Serialization;

namespace Zaldaren.Design.Experiments
{
    [System.Serializable]
    internal sealed class ShapeScoringDataExperiment : Experiment<IScoringData>, IScoringData, Zaldaren.Runtime.Serialization.IXElementCreator
    {
        /// <summary>
        /// Cached wrapper for BranchingData, created on the first read and reused afterwards.
        /// </summary>
        private IBranchingData branchingData;

        public ShapeScoringDataExperiment(Func<IScoringData> oldScoringDataFunc, Func<IScoringData> newScoringDataFunc) : base(oldScoringDataFunc, newScoringDataFunc)
        {
        }

        #region Migration

        /// <summary>
        /// Deserialization builds both implementations from the same SerializationInfo and marks
        /// the result as Upgraded.
        /// </summary>
        private ShapeScoringDataExperiment(SerializationInfo info, StreamingContext context)
            : base(new ShapeScoringData(info, context),
                  new Zaldaren.Design.DataModel.Shapes.ShapeScoringData(info, context))
        {
            Upgraded = true;
        }

        #endregion

        public bool Correct
        {
            get => RunExperiment(experiment =>
            {
                experiment.Use(() => Control.Correct);
                experiment.Try(() => Candidate.Correct);
            });

            // Writing both sides means the next getter comparison starts from identical input; the
            // other setters follow the same pattern.
            set
            {
                Control.Correct = value;
                Candidate.Correct = value;
            }
        }

        public int Points
        {
            get => RunExperiment(experiment =>
            {
                experiment.Use(() => Control.Points);
                experiment.Try(() => Candidate.Points);
            });

            set
            {
                Control.Points = value;
                Candidate.Points = value;
            }
        }

        public Guid FeedbackGuid
        {
            get => RunExperiment(experiment =>
            {
                experiment.Use(() => Control.FeedbackGuid);
                experiment.Try(() => Candidate.FeedbackGuid);
            });

            set
            {
                Control.FeedbackGuid = value;
                Candidate.FeedbackGuid = value;
            }
        }

        public bool ShowFeedback
        {
            get => RunExperiment(experiment =>
            {
                experiment.Use(() => Control.ShowFeedback);
                experiment.Try(() => Candidate.ShowFeedback);
            });

            set
            {
                Control.ShowFeedback = value;
                Candidate.ShowFeedback = value;
            }
        }

        public bool IncludeInShuffle
        {
            get => RunExperiment(experiment =>
            {
                experiment.Use(() => Control.IncludeInShuffle);
                experiment.Try(() => Candidate.IncludeInShuffle);
            });

            set
            {
                Control.IncludeInShuffle = value;
                Candidate.IncludeInShuffle = value;
            }
        }

        /// <summary>
        /// The lambdas read Control and Candidate on each call, so the cached wrapper follows
        /// whatever those properties return later.
        /// </summary>
        public IBranchingData BranchingData => branchingData ?? (branchingData = new ShapeBranchingDataExperiment(() => Control.BranchingData, () => Candidate.BranchingData));

        public IShape Shape
        {
            get => RunExperiment(experiment =>
            {
                experiment.Use(() => Control.Shape);
                experiment.Try(() => Candidate.Shape);
            });

            set
            {
                Control.Shape = value;
                Candidate.Shape = value;
            }
        }
    }
}
