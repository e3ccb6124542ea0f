using Zaldaren.Collections.Generic;
using Zaldaren.Model.Collections;
using Zaldaren.Model.Collections.Xml;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Enums;
using Zaldaren.Runtime.Serialization.SerializationInfoExtensions;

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
