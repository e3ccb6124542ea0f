using Zaldaren.Collections.Generic;
using Zaldaren.Globalization;
using Zaldaren.Model;
using Zaldaren.Model.Collections;
using Zaldaren.Model.Collections.Xml;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Runtime.Serialization.SerializationInfoExtensions;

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
