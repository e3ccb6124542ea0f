/*
 * Wraps two IBranchingData implementations, mirroring writes and Validate to both and reading
 * values through experiments that return the control's value and raise on mismatch.
 */
using System;
using System.Runtime.Serialization;
using Zaldaren.DataModel.Enums;
using Zaldaren.Design.DataModel.Shapes;
using Zaldaren.Runtime.Serialization;
using GitHub;

namespace Zaldaren.Design.Experiments
{
    [Serializable]
    internal sealed class ShapeBranchingDataExperiment : Experiment<IBranchingData>, IBranchingData
    {
        public ShapeBranchingDataExperiment(Func<IBranchingData> oldBranchingDataFunc,
            Func<IBranchingData> newBranchingDataFunc) : base(oldBranchingDataFunc, newBranchingDataFunc)
        {
        }

        /// <summary>
        /// Both sides are rebuilt from the same SerializationInfo; Upgraded is then set so XML
        /// mismatches from CreateXElement are ignored.
        /// </summary>
        private ShapeBranchingDataExperiment(SerializationInfo info, StreamingContext context) : base(
            (IBranchingData) new ShapeBranchingData(info, context), new Zaldaren.Design.DataModel.Shapes.ShapeBranchingData(info, context))
        {
            Upgraded = true;
        }

        public ShapeBranchingType BranchingType {
            get => this.RunExperiment<ShapeBranchingType>(experiment =>
            {
                experiment.Use(() => Control.BranchingType);
                experiment.Try(() => Candidate.BranchingType);
            });
            set {
                Control.BranchingType = value;
                Candidate.BranchingType = value;
            }
        }

        public Guid BranchGuid {
            get => this.RunExperiment<Guid>(experiment =>
            {
                experiment.Use(() => Control.BranchGuid);
                experiment.Try(() => Candidate.BranchGuid);
            });
            set {
                Control.BranchGuid = value;
                Candidate.BranchGuid = value;
            }
        }

        public IShape Shape {
            // The two IShape results are compared with the experiment's default comparison, since
            // no Compare callback is given.
            get => this.RunExperiment<IShape>(experiment =>
            {
                experiment.Use(() => Control.Shape);
                experiment.Try(() => Candidate.Shape);
            });
            set {
                Control.Shape = value;
                Candidate.Shape = value;
            }
        }

        /// <summary>
        /// Both sides validate against the same branch list, control first.
        /// </summary>
        public void Validate(IBranchList branchList) {
            Control.Validate(branchList);
            Candidate.Validate(branchList);
        }
    }
}
