/*
 * Adds a test for whether a wrapped variable's type is the BuildIn variable type.
 */
using Zaldaren.Design.Triggers;
using ElbeLia.Triggers.Internal.ViewModel;
using Enums = Zaldaren.Enums;

namespace ElbeLia.Triggers.Internal;

static class VariableExtensions
{
	public static bool IsBuiltIn(this IVariableWrapper variable) => variable.VariableType == Enums.VariableType.BuildIn;
}
