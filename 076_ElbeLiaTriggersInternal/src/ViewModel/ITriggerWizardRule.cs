/*
 * A rule with a single parameterless Apply step.
 */
using System;
using Zaldaren.Design.Triggers;
using Action = System.Action;
namespace ElbeLia.Triggers.Internal.ViewModel;
internal interface ITriggerWizardRule
{
    void Apply();
}
