/*
 * Flags enum: Decision is 2 and Answer is 4, so both together give 6.
 */
using Zaldaren.Attributes;
using System;

namespace Zaldaren.Design.Shapes;

[Flags]
[LocalizableDescription(typeof(ScoreTypeInfo))]
public enum ScoreType
{
    None = 0,
    Decision = 2,
    Answer = 4,
}
