using System;

namespace ElbeLia.Triggers.Internal.ViewModel;

/// <summary>
/// Key of a trigger group within an object group: triggers whose lines give equal keys are listed
/// together (by event, by action or by the objects they name).
/// </summary>
internal interface ITriggerGroupKey : IEquatable<ITriggerGroupKey>
{
}
