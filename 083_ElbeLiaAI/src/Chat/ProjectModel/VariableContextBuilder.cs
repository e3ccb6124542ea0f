using System.Linq;
using Zaldaren.Design;
using Zaldaren.Design.Triggers;
using Zaldaren.Enums;

namespace ElbeLia.AI.Chat.ProjectModel;

/// <summary>
/// The project's variables for the assistant's context: the user variables, and the built-in ones
/// when asked for. Ids are those of <see cref="VariableContextIdHelper"/>.
/// </summary>
internal static class VariableContextBuilder
{
	internal static VariableContextModel[] Build(IProject project, ISlideBase? owningSlide = null, bool includeBuiltInVariables = false)
	{
		var variables = project?.Variables ?? owningSlide?.Project?.Variables;
		if (variables == null)
		{
			return [];
		}

		return variables.Cast<IVariable>()
			.Where(variable => variable.VariableType == VariableType.User || includeBuiltInVariables)
			.OrderBy(variable => variable.Name)
			.Select(variable => new VariableContextModel
			{
				Id = VariableContextIdHelper.GetContextId(variable.Guid, variables),
				Name = variable.Name,
				DisplayName = variable.Name,
				DataType = variable.VariableDataType.ToString(),
				CanAdjust = variable.VariableAccess == VariableAccess.readwrite
			}).ToArray();
	}
}
