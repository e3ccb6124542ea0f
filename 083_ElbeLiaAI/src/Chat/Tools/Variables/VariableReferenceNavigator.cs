/*
 * Opens a trigger for editing from a usage link. The public overload takes the current project and
 * resolves the navigator and wizard launcher from the Autofac container. The trigger is then found
 * by scanning slide bases, including base layout slides. When found, its owning slide, layer or
 * shape is shown before the edit wizard opens; with no project, an empty trigger id or no match,
 * nothing happens and false is returned.
 */
using System;
using Zaldaren.Configuration;
using Zaldaren.Design;
using Zaldaren.Design.Triggers;
using ElbeLia.AI.Chat.ProjectModel;
using Zaldaren.Wpf;
using Autofac;

namespace ElbeLia.AI.Chat.Tools.Variables;

/// <summary>
/// Handles navigation for variable usage links (trigger and condition references).
/// </summary>
internal static class VariableReferenceNavigator
{
    public static bool TryNavigateTrigger(Guid triggerId, Guid contextId = default)
    {
        var project = ProjectProvider.Current;
        if (project == null || triggerId == Guid.Empty)
        {
            return false;
        }

        return TryNavigateTrigger(
            project,
            ContainerFactoryBase.Container.Resolve<IProjectNavigator>(),
            ContainerFactoryBase.Container.Resolve<ITriggerWizardLauncher>(),
            triggerId,
            contextId);
    }

    internal static bool TryNavigateTrigger(
        IProject project,
        IProjectNavigator projectNavigator,
        ITriggerWizardLauncher triggerWizardLauncher,
        Guid triggerId,
        Guid contextId)
    {
        var trigger = FindTrigger(project, triggerId, contextId);
        if (trigger == null)
        {
            return false;
        }

        NavigateToTriggerContext(trigger, projectNavigator);
        triggerWizardLauncher.LaunchEdit(trigger);
        return true;
    }

    /// <summary>
    /// Owners that are not a slide, layer or shape show nothing, yet TryNavigateTrigger still
    /// launches the editor.
    /// </summary>
    internal static void NavigateToTriggerContext(ITriggerBase trigger, IProjectNavigator projectNavigator)
    {
        switch (trigger.ITrigger)
        {
            case ISlide slide:
                projectNavigator.ShowSlide(slide, true, false);
                break;
            case ISubSlide subSlide:
                projectNavigator.ShowSlide(subSlide, true, false);
                break;
            case IShape shape:
                projectNavigator.ShowShape(shape, true);
                break;
        }
    }

    /// <summary>
    /// The first slide base with a match wins, in the order EnumerateSlideBases yields them.
    /// </summary>
    private static ITriggerBase? FindTrigger(IProject project, Guid triggerGuid, Guid contextId)
    {
        foreach (var slideBase in ProjectModelHelper.EnumerateSlideBases(project, baseLayoutSlides: true))
        {
            if (TryFindTriggerOnSlideBase(slideBase, triggerGuid, contextId, out var trigger))
            {
                return trigger;
            }
        }

        return null;
    }

    private static bool TryFindTriggerOnSlideBase(
        ISlideBase? slideBase,
        Guid triggerGuid,
        Guid contextId,
        out ITriggerBase? trigger)
    {
        trigger = null;

        // An empty context searches the slide's own triggers and every shape. Otherwise only the
        // slide or shape whose Guid equals the context is searched; a shape Guid, for example,
        // skips the slide-level triggers and all other shapes.
        if (contextId == Guid.Empty || contextId == slideBase.Guid)
        {
            trigger = slideBase.Triggers.FindTriggerByGuid(triggerGuid);
            if (trigger != null)
            {
                return true;
            }
        }

        foreach (var shape in slideBase.Shapes)
        {
            if (contextId != Guid.Empty && contextId != shape.Guid)
            {
                continue;
            }

            trigger = shape.Triggers.FindTriggerByGuid(triggerGuid);
            if (trigger != null)
            {
                return true;
            }
        }

        return false;
    }
}
