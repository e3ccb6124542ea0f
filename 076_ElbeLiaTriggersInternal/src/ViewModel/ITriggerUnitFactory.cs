/*
 * The factory offers an ungrouped unit and a grouped unit. Each unit reads a trigger's value of
 * type T and can set it either at once or through an Action that runs later.
 */
using System;
using Zaldaren.Design.Triggers;
using Zaldaren.Windows;
namespace ElbeLia.Triggers.Internal.ViewModel;
internal interface ITriggerUnitFactory<T>
{
    ITriggerUnit<T> Ungrouped { get; }
    ITriggerUnit<T> Grouped { get; }
}
internal interface ITriggerUnit<T>
{
    T GetCurrent(ITrigger trigger);
    System.Action CreateSetAction(ITrigger trigger, T value);
    void SetValue(ITrigger trigger, T value);
}
