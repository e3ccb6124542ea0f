/*
 * Builds the variable choices for a trigger condition picker in two shapes: a flat list and a
 * grouped list. The constructor stores its inputs and resolves a slide-number description lookup
 * for the trigger's slide, then builds both lists at once, so later changes to the variables are
 * not reflected. Variables whose Guid is in SlideNumberVariables become described options. In the
 * grouped list they move into one expandable "Slide Numbers" entry, split by mode. An optional
 * "New Variable…" option heads both lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zaldaren.Collections;
using Zaldaren.Design.Properties;
using Zaldaren.Design.Triggers;
using Zaldaren.Enums;
using Zaldaren.Configuration;
using ElbeLia.SlideNumbers;
using Autofac;
using Action = System.Action;

namespace ElbeLia.Triggers.Internal.ViewModel.Blocks;

internal sealed class GroupedVariableOptions
{

    private readonly IEnumerable<IVariableWrapper> variables;
    private readonly Func<IVariableWrapper, bool> isSelectedFunc;
    private readonly Func<IVariableWrapper, Action> createSelectVariableAction;
    /// <summary>
    /// Holds either no entries or exactly one "New Variable…" option, so both lists can concatenate
    /// it without a null check.
    /// </summary>
    private readonly TriggerOption[] newVariableOption;
    private readonly IReadOnlyDictionary<Guid, Lazy<string>> descriptionLookup;

    public IList<ITriggerOption> All { get; }
    public IList<ITriggerOption> Grouped { get; }

    public GroupedVariableOptions(IEnumerable<IVariableWrapper> variables, Action createNewVariableAction, Func<IVariableWrapper, bool> isSelectedFunc, Func<IVariableWrapper, Action> createSelectVariableAction, ISlide triggerSlide)
    {
        this.variables = variables;
        this.isSelectedFunc = isSelectedFunc;
        this.createSelectVariableAction = createSelectVariableAction;
        newVariableOption = Array.Empty<TriggerOption>();
        // Resolved before All and Grouped are built, because Create reads it for every
        // slide-number variable.
        descriptionLookup = ContainerFactoryBase.Container.Resolve<ISlideNumberDescriptionLookupFactory>().CreateLookup(triggerSlide.LegacySlide);
        if (createNewVariableAction != null)
        {
            // Added only when the caller supplies a create action; with null, the lists start
            // directly with variables.
            newVariableOption = [new TriggerOption(Zaldaren.Design.Properties.Resources.NewVariableEllipsis, string.Empty, false, createNewVariableAction)];
        }

        // Must run after every field above is set, since both builders read them.
        All = GetVariableOptions();
        Grouped = GetGroupedVariableOptions();
    }

    /// <summary>
    /// Sorting on a bool puts false first, so non-BuildIn variables come before BuildIn ones, and
    /// names are ordered within each group with NaturalStringComparer.
    /// </summary>
    private IList<ITriggerOption> GetVariableOptions() => newVariableOption.Concat(variables
        .OrderBy(variable => variable.VariableType == VariableType.BuildIn)
        .ThenBy(variable => variable.Name, new NaturalStringComparer())
        .Select(Create)
    ).ToList<ITriggerOption>();

    /// <summary>
    /// Non-slide-number variables are listed flat in the same order as All. The expandable
    /// slide-number entry is always appended last, even when its dictionary is empty.
    /// </summary>
    private IList<ITriggerOption> GetGroupedVariableOptions()
    {

        var groupedSlideNumberVariableOptions = GetGroupedSlideNumberVariableOptions();

        var groupedVariables = new Dictionary<string, IList<ITriggerOption>>();

        // Each mode key is mapped to its localized group name; any mode other than Project or Menu
        // throws.
        foreach (var mode in groupedSlideNumberVariableOptions.Keys)
        {
            switch (mode)
            {
                case SlideNumbersMode.Project:
                    groupedVariables.Add(Zaldaren.Design.Properties.Resources.Project, groupedSlideNumberVariableOptions[SlideNumbersMode.Project]);
                    break;
                case SlideNumbersMode.Menu:
                    groupedVariables.Add(Zaldaren.Design.Properties.Resources.Menu, groupedSlideNumberVariableOptions[SlideNumbersMode.Menu]);
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        return newVariableOption.Concat(
            variables
                .Where(variable => !SlideNumberVariables.Contains(variable.Guid))
                .OrderBy(variable => variable.VariableType == VariableType.BuildIn)
                .ThenBy(variable => variable.Name, new NaturalStringComparer())
                .Select(Create)
            ).Append(new ExpandableTriggerOption(Zaldaren.Design.Properties.Resources.Slide_Numbers, Zaldaren.Design.Properties.Resources.BuiltIn, groupedVariables))
            .ToList<ITriggerOption>();
    }


    /// <summary>
    /// Filters to slide-number variables, applies the same sort as All, and groups them by mode;
    /// the order inside each group follows the sort.
    /// </summary>
    private Dictionary<SlideNumbersMode, List<ITriggerOption>> GetGroupedSlideNumberVariableOptions() => variables
        .Where(variable => SlideNumberVariables.Contains(variable.Guid))
        .OrderBy(variable => variable.VariableType == VariableType.BuildIn)
        .ThenBy(variable => variable.Name, new NaturalStringComparer())
        .GroupBy(variable => SlideNumberVariables.GetVariableMode(variable.Guid))
        .ToDictionary(groupBy => groupBy.Key, grouping => grouping.Select(Create).ToList());

    private ITriggerOption Create(IVariableWrapper variable)
    {
        if (!SlideNumberVariables.Contains(variable.Guid))
        {
            return CreateTriggerOption(variable);
        }
        return CreateSlideNumberTriggerOption(variable);
    }

    private ITriggerOption CreateTriggerOption(IVariableWrapper variable)
    {
        // The group name is BuiltIn for System, BuildIn and any unlisted type, and Project only
        // for User.
        return new TriggerOption(variable.Name, GetGroupName(), isSelectedFunc(variable), createSelectVariableAction(variable));

        string GetGroupName()
        {
            return variable.VariableType switch
            {
                VariableType.System or VariableType.BuildIn => Zaldaren.Design.Properties.Resources.BuiltIn,
                VariableType.User => Zaldaren.Design.Properties.Resources.Project,
                _ => Zaldaren.Design.Properties.Resources.BuiltIn
            };
        }
    }

    private ITriggerOption CreateSlideNumberTriggerOption(IVariableWrapper variable)
    {
        // The lookup must contain the variable's Guid. Reading Value forces the lazy description
        // while the option is created.
        return new DescriptionTriggerOption(variable.Name, descriptionLookup[variable.Guid].Value, Zaldaren.Design.Properties.Resources.Slide_Numbers, isSelectedFunc(variable), createSelectVariableAction(variable));
    }
}
