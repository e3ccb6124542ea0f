/*
 * Rewrites every reference to the variable oldGuid in trigger data and trigger conditions so that
 * it points at variableGuid instead. The triggers on the given shape are always rewritten. The
 * search then moves to the root slide of the shape's slide, or of ProjectProvider.CurrentSlideBase
 * if the shape's slide has none. It covers the root's own triggers, the triggers of the root's
 * shapes and, when the root is an ISlide, the same for each sub-slide. Triggers found in that
 * wider search change only when VariableGuidIsInUse reports false for oldGuid.
 */
using Zaldaren.Design.Triggers;
using System;
namespace Zaldaren.Design.Shapes.Controls;
public sealed class ControlTriggerUpdater(IVariables projectVariables)
{
    public void UpdateTriggers(IShape shape, Guid oldGuid, Guid variableGuid)
    {
        foreach (var trigger in shape.Triggers)
        {
            // force is true here, so the shape's own triggers are rewritten even while oldGuid is
            // still reported in use.
            UpdateTrigger(trigger, oldGuid, variableGuid, true);
        }
        // If neither the shape's slide nor the current slide has a root slide, only the shape's
        // own triggers are updated.
        var root = GetCurrentRootSlide(shape.Slide);
        if (root == null)
        {
            return;
        }
        UpdateTriggers(root as ITrigger, oldGuid, variableGuid);
        if (root is not ISlide slide)
        {
            return;
        }
        foreach (var subSlide in slide.SubSlides)
        {
            UpdateTriggers(subSlide as ITrigger, oldGuid, variableGuid);
        }
    }
    /// <summary>
    /// Visits the slide's own triggers and then every trigger of every shape on it. A trigger
    /// already rewritten no longer matches oldGuid, so visiting the starting shape a second time
    /// changes nothing more.
    /// </summary>
    private void UpdateTriggers(ITrigger? slide, Guid oldGuid, Guid variableGuid)
    {
        foreach (var trigger in slide.Triggers)
        {
            UpdateTrigger(trigger, oldGuid, variableGuid);
        }
        foreach (var shape in slide.Shapes)
        {
            foreach (var trigger in shape.Triggers)
            {
                UpdateTrigger(trigger, oldGuid, variableGuid);
            }
        }
    }
    private void UpdateTrigger(ITriggerBase trigger, Guid oldGuid, Guid variableGuid, bool force = false)
    {
        // A new creator is built for every trigger, so the in-use check is repeated on each call.
        var defaultVariableCreator = new ControlDefaultVariableCreator(projectVariables);
        // With force false, a trigger is left untouched whenever oldGuid is reported in use.
        if (!defaultVariableCreator.VariableGuidIsInUse(oldGuid) || force)
        {
            // Three data fields and two fields per condition are compared one by one. Only a field
            // equal to oldGuid is replaced, and any other value is kept.
            if (trigger.Data.VariableGuid == oldGuid)
            {
                trigger.Data.VariableGuid = variableGuid;
            }
            if (trigger.Data.Variable1Guid == oldGuid)
            {
                trigger.Data.Variable1Guid = variableGuid;
            }
            if (trigger.Data.VariableChangeGuid == oldGuid)
            {
                trigger.Data.VariableChangeGuid = variableGuid;
            }
            foreach (var condition in trigger.Conditions)
            {
                if (condition.VariableGuid == oldGuid)
                {
                    condition.VariableGuid = variableGuid;
                }
                if (condition.Variable2Guid == oldGuid)
                {
                    condition.Variable2Guid = variableGuid;
                }
            }
        }
    }
    /// <summary>
    /// The shape's own slide takes precedence over the project's current slide. A slide with a null
    /// RootSlide is treated as having no root.
    /// </summary>
    private ISlideBase? GetCurrentRootSlide(ISlideBase? slide)
    {
        if (slide != null && slide.RootSlide != null)
        {
            return slide.RootSlide;
        }
        if (ProjectProvider.CurrentSlideBase != null && ProjectProvider.CurrentSlideBase.RootSlide != null)
        {
            return ProjectProvider.CurrentSlideBase.RootSlide;
        }
        return null;
    }
}
