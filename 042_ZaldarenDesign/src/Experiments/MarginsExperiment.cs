/*
 * Mirrors every IMargins member onto two margin objects: writes and SetAll or Set go to both,
 * while reads and the rectangle helpers run as experiments that return the control's answer. The
 * deserialization constructor reads two Margins from the same data and marks the result as
 * upgraded.
 */
using System;
using System.Drawing;
using System.Runtime.Serialization;
using Zaldaren.Model;
using Zaldaren.Runtime.Serialization;
using GitHub;

namespace Zaldaren.Design.Experiments
{
    [Serializable]
    public sealed class MarginsExperiment : Experiment<IMargins>, IMargins
    {
        /// <summary>
        /// Starts both sides as fresh, separate Margins instances so writes to one never alias the
        /// other.
        /// </summary>
        public MarginsExperiment() : base(new Margins(), new Margins())
        {
        }

        public MarginsExperiment(Func<IMargins> oldMarginsFunc, Func<IMargins> newMarginsFunc)
            : base(oldMarginsFunc, newMarginsFunc)
        {
        }

        private MarginsExperiment(SerializationInfo info, StreamingContext context)
            : base(new Margins(info, context), new Margins(info, context))
        {
            Upgraded = true;
        }

        /// <summary>
        /// Clones only the control, so the copy is a single Margins-side object rather than another
        /// experiment.
        /// </summary>
        public object Clone() => Control.Clone();

        public int Left {
            get => this.RunExperiment<int>(experiment =>
            {
                experiment.Use(() => Control.Left);
                experiment.Try(() => Candidate.Left);
            });
            set {
                Control.Left = value;
                Candidate.Left = value;
            }
        }

        public int Top {
            get => this.RunExperiment<int>(experiment =>
            {
                experiment.Use(() => Control.Top);
                experiment.Try(() => Candidate.Top);
            });
            set {
                Control.Top = value;
                Candidate.Top = value;
            }
        }

        public int Right {
            get => this.RunExperiment<int>(experiment =>
            {
                experiment.Use(() => Control.Right);
                experiment.Try(() => Candidate.Right);
            });
            set {
                Control.Right = value;
                Candidate.Right = value;
            }
        }

        public int Bottom {
            get => this.RunExperiment<int>(experiment =>
            {
                experiment.Use(() => Control.Bottom);
                experiment.Try(() => Candidate.Bottom);
            });
            set {
                Control.Bottom = value;
                Candidate.Bottom = value;
            }
        }

        /// <summary>
        /// Read-only and derived from the side values, so it only compares the two results and has
        /// no setter to mirror.
        /// </summary>
        public int Height => this.RunExperiment<int>(experiment =>
        {
            experiment.Use(() => Control.Height);
            experiment.Try(() => Candidate.Height);
        });

        public int Width => this.RunExperiment<int>(experiment =>
        {
            experiment.Use(() => Control.Width);
            experiment.Try(() => Candidate.Width);
        });

        public void SetAll(int value)
        {
            Control.SetAll(value);
            Candidate.SetAll(value);
        }

        /// <summary>
        /// Rectangle is a struct, so each side receives its own copy of r and neither can change
        /// what the other sees.
        /// </summary>
        public Rectangle Deflate(Rectangle r) => this.RunExperiment<Rectangle>(experiment =>
        {
            experiment.Use(() => Control.Deflate(r));
            experiment.Try(() => Candidate.Deflate(r));
        });

        public RectangleF Deflate(RectangleF r) => this.RunExperiment<RectangleF>(experiment =>
        {
            experiment.Use(() => Control.Deflate(r));
            experiment.Try(() => Candidate.Deflate(r));
        });

        public Rectangle Inflate(Rectangle r) => this.RunExperiment<Rectangle>(experiment =>
        {
            experiment.Use(() => Control.Inflate(r));
            experiment.Try(() => Candidate.Inflate(r));
        });

        public RectangleF Inflate(RectangleF r) => this.RunExperiment<RectangleF>(experiment =>
        {
            experiment.Use(() => Control.Inflate(r));
            experiment.Try(() => Candidate.Inflate(r));
        });

        /// <summary>
        /// Each side receives all four values in one call, not one property at a time.
        /// </summary>
        public void Set(int left, int top, int right, int bottom)
        {
            Control.Set(left, top, right, bottom);
            Candidate.Set(left, top, right, bottom);
        }
    }
}
