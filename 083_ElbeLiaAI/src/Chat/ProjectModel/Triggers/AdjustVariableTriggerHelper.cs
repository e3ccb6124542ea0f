using System.Globalization;
using Zaldaren.Design;
using Zaldaren.Design.Triggers;
using ElbeLia.AI.Chat.ProjectModel;

namespace ElbeLia.AI.Chat.ProjectModel.Triggers;

/// <summary>
/// Handles Action == adjustVar: writes the model's operator and its one value source (another variable,
/// a random range, or a value of the variable's type) back onto the trigger, as
/// <see cref="AdjustVariableDataModel"/> reads them.
/// </summary>
internal static class AdjustVariableTriggerHelper
{
    internal static void Apply(
        ITriggerBase trigger,
        TriggerModel triggerModel,
        ISlideBase slideBase,
        ProjectModelHelper projectModelHelper)
    {
        var model = triggerModel.AdjustVariableData;
        if (trigger.Data.Action != Action.adjustVar || model == null)
        {
            return;
        }

        var data = trigger.Data;
        if (model.VariableOperator.HasValue)
        {
            data.VariableOperator = model.VariableOperator.Value;
        }

        // The value source the model names replaces the stored one; a model naming none keeps it.
        if (model.ValueVariableId != null)
        {
            if (projectModelHelper.TryGetVariable(slideBase, model.ValueVariableId, out IVariable? variable, out _))
            {
                data.UseVariable1 = true;
                data.UseRandom = false;
                data.Variable1Guid = variable!.Guid;
            }

            return;
        }

        if (model.UseRandom == true)
        {
            data.UseRandom = true;
            data.UseVariable1 = false;
            if (model.RandomMin.HasValue)
            {
                data.RandomMin = model.RandomMin.Value;
            }

            if (model.RandomMax.HasValue)
            {
                data.RandomMax = model.RandomMax.Value;
            }

            return;
        }

        if (model.BoolValue.HasValue)
        {
            data.UseVariable1 = false;
            data.UseRandom = false;
            data.BoolValue = model.BoolValue.Value ? bool.TrueString : bool.FalseString;
        }
        else if (model.NumberValue.HasValue)
        {
            data.UseVariable1 = false;
            data.UseRandom = false;
            data.VariableValue1 = model.NumberValue.Value.ToString(CultureInfo.InvariantCulture);
        }
        else if (model.StringValue != null)
        {
            data.UseVariable1 = false;
            data.UseRandom = false;
            data.VariableValue1 = model.StringValue;
        }
    }
}
