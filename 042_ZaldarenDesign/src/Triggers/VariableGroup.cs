/*
 * Pairs a group kind with its variables. Variables is kept exactly as passed in, not copied, and
 * IsAvailable is true when that sequence yields at least one item at the moment it is read. The
 * constructor is internal, so groups are built only inside this assembly.
 */
using System.Collections.Generic;
using System.Linq;

namespace Zaldaren.Design.Triggers
{
    public sealed class VariableGroup
    {
        public enum GroupType:int
        {
            Accessiblity,
            ElapsedTime,
            SlideNumbers,
            Quiz,
            User,
	        xApi,
            BackgroundAudio
        }
        public GroupType Type { get; }

        public IEnumerable<IVariable> Variables { get; }

        public bool IsAvailable
        {
            get { return this.Variables.Any(); }
        }

        internal VariableGroup(GroupType type, IEnumerable<IVariable> variables )
        {
            this.Type = type;
            this.Variables = variables;
        }


    }
}
