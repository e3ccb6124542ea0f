/*
 * Two-value enum that separates survey decisions from graded decisions; Survey is the zero
 * default.
 */
using Zaldaren.Collections;
using Zaldaren.Collections.Generic;
using Zaldaren.Design.ErrorList.Issues;
using Zaldaren.Design.TabOrder;
using Zaldaren.Globalization;
using Zaldaren.Runtime.Serialization;

namespace Zaldaren.Design.Shapes
{
    #region Enums

    public enum DecisionType
    {
        Survey,
        Graded
    }

    #endregion
}
