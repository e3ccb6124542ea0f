/*
 * Combinable training mode flags; Show|Try|Test equals 7.
 */
using System;
namespace ElbeLia;

[Serializable]
[Flags]
public enum TrainingMode
{
    None = 0,

    Show = 1,

    Try = 2,

    Test = 4
}
