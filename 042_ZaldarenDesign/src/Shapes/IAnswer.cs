using Zaldaren.Collections.Generic;
using Zaldaren.Globalization;
using Zaldaren.Model;
using Zaldaren.Runtime.Serialization;

namespace Zaldaren.Design.Shapes
{
    /// <summary>
    /// A choice with scoring.
    /// </summary>
    public interface IAnswer : IChoice
    {
        #region Properties

        /// <summary>
        /// Marks the answer as correct for grading.
        /// </summary>
        bool Correct { get; set; }

        /// <summary>
        /// Return read-only value zero if LMS Scoring End Point isn't enabled
        /// </summary>
        int Points { get; set; }
        #endregion
    }
}
