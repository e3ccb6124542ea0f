/*
 * Numeric answer that holds a value type and two double values, NumberA and NumberB.
 */
using Zaldaren.Collections.Generic;
using System;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Globalization;

namespace Zaldaren.Design.Shapes
{
    public interface INumericAnswer : IAnswer
    {
        #region Properties

        NumericAnswerValueType ValueType { get; set; }
        double NumberA { get; set; }
        double NumberB { get; set; }

        #endregion
    }
}
