using Zaldaren.Collections.Generic;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Enums;

namespace Zaldaren.Design.Shapes
{
    /// <summary>
    /// Where the player goes after feedback is shown.
    /// </summary>
    public enum FeedbackBranchType
    {
        /// <summary>
        /// Advance to default
        /// </summary>
        Default,

        /// <summary>
        /// Advance to a specific slide
        /// </summary>
        Slide,

        /// <summary>
        /// Advance to the end of the course
        /// </summary>
        End
    }
}
