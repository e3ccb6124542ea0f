/*
 * Wraps two IFormat3D implementations so every setter writes both and every getter reads both
 * through RunExperiment, returning the control's value and raising on mismatches while experiments
 * are enabled. Deserialization builds both sides from the same serialized data and marks the
 * experiment as upgraded, which makes CreateXElement ignore XML differences.
 */
using System;
using System.Drawing;
using System.Runtime.Serialization;
using Zaldaren.Animations;
using Zaldaren.DataModel.Enums;
using Zaldaren.Design.DataModel;
using Zaldaren.Model;
using Zaldaren.Runtime.Serialization;
using GitHub;
using GitHub.Internals;

namespace Zaldaren.Design.Experiments
{
    [Serializable]
    internal sealed class Format3DExperiment : Experiment<IFormat3D>, IFormat3D
    {
        public Format3DExperiment(Func<IFormat3D> oldFormat3DFunc, Func<IFormat3D> newFormat3DFunc)
            : base(oldFormat3DFunc, newFormat3DFunc)
        {
        }

        /// <summary>
        /// Both implementations read the same SerializationInfo, which GetObjectData fills with the
        /// merged entries of both sides.
        /// </summary>
        private Format3DExperiment(SerializationInfo info, StreamingContext context) : base(
            (IFormat3D) new Format3D(info, context), new DataModel.Format3D(info, context))
        {
            Upgraded = true;
        }

        public BevelType BevelTop {
            get => this.RunExperiment<BevelType>(experiment =>
            {
                experiment.Use(() => Control.BevelTop);
                experiment.Try(() => Candidate.BevelTop);
            });
            set {
                // The control is written first, so if it throws the candidate keeps its old value.
                Control.BevelTop = value;
                Candidate.BevelTop = value;
            }
        }

        public BevelType BevelBottom {
            get => this.RunExperiment<BevelType>(experiment =>
            {
                experiment.Use(() => Control.BevelBottom);
                experiment.Try(() => Candidate.BevelBottom);
            });
            set {
                Control.BevelBottom = value;
                Candidate.BevelBottom = value;
            }
        }

        public SizeF BevelTopSize {
            get => this.RunExperiment<SizeF>(experiment =>
            {
                experiment.Use(() => Control.BevelTopSize);
                experiment.Try(() => Candidate.BevelTopSize);
            });
            set {
                Control.BevelTopSize = value;
                Candidate.BevelTopSize = value;
            }
        }

        public SizeF BevelBottomSize {
            get => this.RunExperiment<SizeF>(experiment =>
            {
                experiment.Use(() => Control.BevelBottomSize);
                experiment.Try(() => Candidate.BevelBottomSize);
            });
            set {
                Control.BevelBottomSize = value;
                Candidate.BevelBottomSize = value;
            }
        }

        public ThemeColor DepthColor {
            get => this.RunExperiment<ThemeColor>(experiment =>
            {
                // ThemeColor values are compared by serializing each to a "clr" element with no
                // writer and comparing the XML, rather than by the default equality check.
                experiment.Compare(
                    (a, b) => CompareXElements(a.CreateXElement(null, "clr"),
                        b.CreateXElement(null, "clr")));
                experiment.Use(() => Control.DepthColor);
                experiment.Try(() => Candidate.DepthColor);
            });
            set {
                Control.DepthColor = value;
                Candidate.DepthColor = value;
            }
        }

        public float Depth {
            get => this.RunExperiment<float>(experiment =>
            {
                experiment.Use(() => Control.Depth);
                experiment.Try(() => Candidate.Depth);
            });
            set {
                Control.Depth = value;
                Candidate.Depth = value;
            }
        }

        public ThemeColor ContourColor {
            get => this.RunExperiment<ThemeColor>(experiment =>
            {
                experiment.Compare(
                    (a, b) => CompareXElements(a.CreateXElement(null, "clr"),
                        b.CreateXElement(null, "clr")));
                experiment.Use(() => Control.ContourColor);
                experiment.Try(() => Candidate.ContourColor);
            });
            set {
                Control.ContourColor = value;
                Candidate.ContourColor = value;
            }
        }

        public float ContourSize {
            get => this.RunExperiment<float>(experiment =>
            {
                experiment.Use(() => Control.ContourSize);
                experiment.Try(() => Candidate.ContourSize);
            });
            set {
                Control.ContourSize = value;
                Candidate.ContourSize = value;
            }
        }

        public float Angle {
            get => this.RunExperiment<float>(experiment =>
            {
                experiment.Use(() => Control.Angle);
                experiment.Try(() => Candidate.Angle);
            });
            set {
                Control.Angle = value;
                Candidate.Angle = value;
            }
        }

        public SurfaceMaterial Material {
            get => this.RunExperiment<SurfaceMaterial>(experiment =>
            {
                experiment.Use(() => Control.Material);
                experiment.Try(() => Candidate.Material);
            });
            set {
                Control.Material = value;
                Candidate.Material = value;
            }
        }

        public SurfaceLighting Lighting {
            get => this.RunExperiment<SurfaceLighting>(experiment =>
            {
                experiment.Use(() => Control.Lighting);
                experiment.Try(() => Candidate.Lighting);
            });
            set {
                Control.Lighting = value;
                Candidate.Lighting = value;
            }
        }

        /// <summary>
        /// Only the control's data is copied; the candidate is not consulted.
        /// </summary>
        public IHistoryState CopyData() => Control.CopyData();

        /// <summary>
        /// Both sides apply the same state and each returns itself, so the comparison checks the
        /// resulting objects through CompareXElementCreators. The experiment's result is discarded,
        /// and a mismatch is raised only after both assignments have run.
        /// </summary>
        public void AssignData(IHistoryState state) =>
            this.RunExperiment((IExperiment<IXElementCreator> experiment) =>
            {
                experiment.Compare(CompareXElementCreators);
                experiment.Use(() =>
                {
                    Control.AssignData(state);
                    return Control;
                });
                experiment.Try(() =>
                {
                    Candidate.AssignData(state);
                    return Candidate;
                });
            });
    }
}
