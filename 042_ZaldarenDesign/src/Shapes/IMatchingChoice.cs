/*
 * Choice paired with the answer it matches, exposed read-only.
 */
using Zaldaren.Collections.Generic;
using Zaldaren.Globalization;
using Zaldaren.Runtime.Serialization;

namespace Zaldaren.Design.Shapes
{
    public interface IMatchingChoice : IChoice
    {
        #region Properties

        IAnswer Match { get; }

        #endregion
    }
}
