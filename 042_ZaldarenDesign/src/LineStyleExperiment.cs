/*
 * Routes a line style through two implementations, Control built from LineStyle and Candidate from
 * DataModel.LineStyle, behind the ILineStyle interface. Each getter passes RunExperiment a Use
 * delegate reading Control and a Try delegate reading Candidate. Each setter, and SetLineScale,
 * writes to Control and then to Candidate. Undo support is split: CopyData snapshots Control
 * alone, while AssignData pushes one snapshot into both objects and has them compared afterwards
 * as XElementCreators. Unlike the other wrappers in this set, the class is public.
 */
using System;
using System.Runtime.Serialization;
using Zaldaren.DataModel.Enums;
using Zaldaren.Design.Experiments;
using Zaldaren.Model;
using Zaldaren.Runtime.Serialization;

namespace Zaldaren.Design
{
    [Serializable]
    public sealed class LineStyleExperiment : Experiment<ILineStyle>, ILineStyle
    {
        /// <summary>
        /// Starts both sides from freshly constructed default styles instead of supplied objects or
        /// factories.
        /// </summary>
        public LineStyleExperiment() : base(new LineStyle(), new DataModel.LineStyle())
        {

        }
        /// <summary>
        /// Factory form; the base class decides when the two delegates run.
        /// </summary>
        public LineStyleExperiment(Func<ILineStyle> oldLineStyleFunc, Func<ILineStyle> newLineStyleFunc) : base(oldLineStyleFunc, newLineStyleFunc)
        {

        }

        /// <summary>
        /// Deserializes both sides from the same SerializationInfo and sets Upgraded, which the two
        /// public constructors leave alone.
        /// </summary>
        private LineStyleExperiment(SerializationInfo info, StreamingContext context) : base(new LineStyle(info, context), new DataModel.LineStyle(info, context))
        {
            Upgraded = true;
        }

        public float LineWidth 
        { 
            get
            {
                // No Compare delegate is given here, so matching the two widths is left to
                // RunExperiment's default handling.
                return RunExperiment(e =>
                {
                    e.Use(() => Control.LineWidth);
                    e.Try(() => Candidate.LineWidth);
                }
                );
            }
            set
            {
                // Control is written first; if its setter throws, Candidate keeps the old width,
                // and if Candidate's setter throws, Control already has the new one.
                Control.LineWidth = value;
                Candidate.LineWidth = value;
            }
        }
        
        public float LineWidthScale 
        { 
            get
            {
                return RunExperiment(e =>
                {
                    e.Use(() => Control.LineWidthScale);
                    e.Try(() => Candidate.LineWidthScale);
                }
                );
            }
            set
            {
                Control.LineWidthScale = value;
                Candidate.LineWidthScale = value;
            }
        }

        public float ArrowHeadScale 
        { 
            get
            {
                return RunExperiment(e =>
                {
                    e.Use(() => Control.ArrowHeadScale);
                    e.Try(() => Candidate.ArrowHeadScale);
                }
                );
            }
            set
            {
                Control.ArrowHeadScale = value;
                Candidate.ArrowHeadScale = value;
            }
        }

        public DashType LineDashType 
        { 
            get
            {
                return RunExperiment(e =>
                {
                    e.Use(() => Control.LineDashType);
                    e.Try(() => Candidate.LineDashType);
                }
                );
            }
            set
            {
                // Both sides are given the identical DashType member, with no conversion between
                // the two implementations.
                Control.LineDashType = value;
                Candidate.LineDashType = value;
            }
        }

        public JoinType LineJoinType 
        { 
            get
            {
                return RunExperiment(e =>
                {
                    e.Use(() => Control.LineJoinType);
                    e.Try(() => Candidate.LineJoinType);
                }
                );
            }
            set
            {
                Control.LineJoinType = value;
                Candidate.LineJoinType = value;
            }
        }
        
        public CapType LineCapType 
        { 
            get
            {
                return RunExperiment(e =>
                {
                    e.Use(() => Control.LineCapType);
                    e.Try(() => Candidate.LineCapType);
                }
                );
            }
            set
            {
                Control.LineCapType = value;
                Candidate.LineCapType = value;
            }
        }

        public CompoundType LineCompoundType 
        { 
            get
            {
                return RunExperiment(e =>
                {
                    e.Use(() => Control.LineCompoundType);
                    e.Try(() => Candidate.LineCompoundType);
                }
                );
            }
            set
            {
                Control.LineCompoundType = value;
                Candidate.LineCompoundType = value;
            }
        }

        public ArrowType ArrowBeginType 
        { 
            get
            {
                // ArrowBeginType and ArrowEndType share the ArrowType enum but are read and
                // written independently on each side.
                return RunExperiment(e =>
                {
                    e.Use(() => Control.ArrowBeginType);
                    e.Try(() => Candidate.ArrowBeginType);
                }
                );
            }
            set
            {
                Control.ArrowBeginType = value;
                Candidate.ArrowBeginType = value;
            }
        }

        public ArrowType ArrowEndType 
        { 
            get
            {
                return RunExperiment(e =>
                {
                    e.Use(() => Control.ArrowEndType);
                    e.Try(() => Candidate.ArrowEndType);
                }
                );
            }
            set
            {
                Control.ArrowEndType = value;
                Candidate.ArrowEndType = value;
            }
        }

        public ArrowSize ArrowBeginSize 
        { 
            get
            {
                return RunExperiment(e =>
                {
                    e.Use(() => Control.ArrowBeginSize);
                    e.Try(() => Candidate.ArrowBeginSize);
                }
                );
            }
            set
            {
                // ArrowBeginSize and ArrowEndSize are likewise written separately, each to Control
                // first.
                Control.ArrowBeginSize = value;
                Candidate.ArrowBeginSize = value;
            }
        }

        public ArrowSize ArrowEndSize 
        { 
            get
            {
                return RunExperiment(e =>
                {
                    e.Use(() => Control.ArrowEndSize);
                    e.Try(() => Candidate.ArrowEndSize);
                }
                );
            }
            set
            {
                Control.ArrowEndSize = value;
                Candidate.ArrowEndSize = value;
            }
        }

        public void SetLineScale(System.Drawing.SizeF newSize, System.Drawing.SizeF oldSize)
        {
            // Both sides receive the same newSize and oldSize pair, Control first.
            Control.SetLineScale(newSize, oldSize);
            Candidate.SetLineScale(newSize, oldSize);
        }

        public IHistoryState CopyData()
        {
            // The history snapshot comes from Control alone; Candidate's state is not captured
            // here, so an undo restores both sides from Control's data.
            return Control.CopyData();
        }

        public void AssignData(IHistoryState state)
        {
            // The type argument is IXElementCreator because each delegate returns its whole style
            // object after assigning, and CompareXElementCreators then checks the two restored
            // objects against each other. The value RunExperiment returns is discarded.
            RunExperiment<IXElementCreator>(e => {
                    e.Compare(CompareXElementCreators);
                    e.Use(() => {
                        // Assignment happens inside the delegates, so each side is restored only
                        // when RunExperiment invokes its delegate.
                        Control.AssignData(state);
                        return Control;
                    });
                    e.Try(()=>
                    {
                        Candidate.AssignData(state);
                        return Candidate;
                    });
                    }
                );
        }
    }
}
