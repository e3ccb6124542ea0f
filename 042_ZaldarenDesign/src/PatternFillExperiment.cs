/*
 * Exposes an old and a new pattern fill, Control and Candidate, as one IPatternFill. Getters run
 * through RunExperiment, reading Control on the Use side and Candidate on the Try side, and
 * setters write Control and then Candidate. Undo state is taken from Control by CopyData and
 * replayed into both by AssignData, after which the two fills are compared as XElementCreators.
 */
using System;
using System.Runtime.Serialization;
using Zaldaren.DataModel.Enums;
using Zaldaren.Design.Experiments;
using Zaldaren.Drawing.Theme;
using Zaldaren.Model;
using Zaldaren.Runtime.Serialization;

namespace Zaldaren.Design
{
    [Serializable]
    internal sealed class PatternFillExperiment : Experiment<IPatternFill>, IPatternFill
    {
        /// <summary>
        /// Instance form, for fills that already exist; the constructor below takes factories
        /// instead.
        /// </summary>
        public PatternFillExperiment(IPatternFill oldPatternFill, IPatternFill newPatternFill) : base(oldPatternFill, newPatternFill)
        {
        }

        public PatternFillExperiment(Func<IPatternFill> oldPatternFillFunc, Func<IPatternFill> newPatternFillFunc) : base(oldPatternFillFunc, newPatternFillFunc)
        {
        }

        /// <summary>
        /// Both fills are read from one SerializationInfo, as PatternFill and
        /// DataModel.PatternFill, and the wrapper is marked Upgraded.
        /// </summary>
        private PatternFillExperiment(SerializationInfo info, StreamingContext context) : base(new PatternFill(info, context), new DataModel.PatternFill(info, context))
        {
            Upgraded = true;
        }

        public PatternType PatternType
        {
            get
            {
                return RunExperiment<PatternType>(e =>
                {
                    e.Use(() => Control.PatternType);
                    e.Try(() => Candidate.PatternType);
                }
                );
            }
            set
            {
                Control.PatternType = value;
                Candidate.PatternType = value;
            }
        }

        public ThemeColor ForeColor
        {
            get
            {
                return RunExperiment<ThemeColor>(e =>
                    {
                        // Colors are compared by serializing each to a clr XElement and passing
                        // both to CompareXElements; BackColor below does the same.
                        e.Compare((a, b)=> CompareXElements(a.CreateXElement(null, "clr"), b.CreateXElement(null, "clr")));
                        e.Use(() => Control.ForeColor);
                        e.Try(() => Candidate.ForeColor);
                    }
                );
            }
            set
            {
                Control.ForeColor = value;
                Candidate.ForeColor = value;
            }
        }

        public ThemeColor BackColor
        {
            get
            {
                return RunExperiment<ThemeColor>(e =>
                {
                    e.Compare((a, b) => CompareXElements(a.CreateXElement(null, "clr"), b.CreateXElement(null, "clr")));
                    e.Use(() => Control.BackColor);
                    e.Try(() => Candidate.BackColor);
                }
                );
            }
            set
            {
                Control.BackColor = value;
                Candidate.BackColor = value;
            }
        }

        public IHistoryState CopyData()
        {
            // Only Control's state is snapshotted; Candidate is not consulted.
            return Control.CopyData();
        }

        public void AssignData(IHistoryState state)
        {
            // Each delegate assigns the same state and returns its fill, so
            // CompareXElementCreators checks the two restored fills; RunExperiment's result is
            // dropped.
            RunExperiment<IXElementCreator>(e => {
                e.Compare(CompareXElementCreators);
                e.Use(() => {
                    Control.AssignData(state);
                    return Control;
                });
                e.Try(() =>
                {
                    Candidate.AssignData(state);
                    return Candidate;
                });
            }
            );
        }

    }
}
