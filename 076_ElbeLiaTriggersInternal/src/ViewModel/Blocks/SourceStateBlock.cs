/*
 * Combo-box block for choosing the state name a trigger tests. Its options are the distinct state
 * names of every shape that the trigger's state-object Guids resolve to, sorted and placed behind
 * an unassigned entry. Validity is computed once in the constructor against the shapes of the
 * trigger's described source objects. When the state is invalid, every colour property and the
 * dashed border switch to the missing-state look, and Tooltip lists the shapes that lack the
 * state.
 */
using System.Linq;
using Zaldaren.Design.Triggers;

namespace ElbeLia.Triggers.Internal.ViewModel.Blocks;

using Zaldaren.Design;
using System.Collections.Generic;
using Color = System.Drawing.Color;
using Properties = Zaldaren.Design.Properties.Resources;
using IShape = ElbeLia.Triggers.Internal.ViewModel.IShape;
using static Zaldaren.ThreeSixty.Facade.Factory;

internal sealed class SourceStateBlock : ComboBoxBlock
{
    private readonly ITriggerUnit<string> triggerUnit;
    /// <summary>
    /// The stored value is the raw state name. The label shows its translated local name instead.
    /// </summary>
    public override string DisplayText => IsAssigned ? ShapeStateNameTranslator.GetLocalName(triggerUnit.GetCurrent(Trigger), CharacterFactory.IllustratedCharacterFactory) : Properties.Unassigned;
    protected override Color AssignedColor => TriggersListStyles.ValueFontColor;
    protected override Color AssignedSelectedColor => TriggersListStyles.SelectedValueFontColor;
    public override bool IsAssigned => !string.IsNullOrEmpty(triggerUnit.GetCurrent(Trigger));
    public override Color BackColor => IsStateValid ? base.BackColor : TriggersListStyles.StateMissingBackGroundColor;
    public override Color BackSelectedColor => IsStateValid ? base.BackSelectedColor : TriggersListStyles.StateMissingForegroundColor;
    public override Color Color => IsStateValid ? base.Color : TriggersListStyles.StateMissingForegroundColor;
    public override Color ColorSelected => IsStateValid ? base.ColorSelected : TriggersListStyles.StateMissingBackGroundColor;
    public override Color BorderColor => IsStateValid ? base.BorderColor : TriggersListStyles.StateMissingForegroundColor;
    public override Color BorderSelectedColor => IsStateValid ? base.BorderSelectedColor : TriggersListStyles.StateMissingBackGroundColor;
    public override bool BorderIsDashed => !IsStateValid;
    private bool IsStateValid { get; }
    public override string Tooltip
    {
        get
        {
            // This is recomputed on every read, unlike IsStateValid, so it reflects the source
            // shapes as they are at that moment.
            var shapesWithoutTriggerStateName =
                GetShapes()
                    .Where(shape => !TriggerObjectHelper.ShapeHasState(shape, Trigger.StateName)).
                    Select(shape => shape.DisplayName)
                    .ToList();

            // Example: if shapes A and B both lack the state, the many-shapes text gets "'A',
            // 'B'". If only A lacks it, the single-shape text gets the bare name A. If no shape
            // lacks it, the tooltip is empty.
            if (shapesWithoutTriggerStateName.Count > 1)
            {
                return string.Format(Properties.MissingStateToolTipMany, BuildShapesList(shapesWithoutTriggerStateName), Trigger.StateName);
            }

            if (shapesWithoutTriggerStateName.Count == 1)
            {
                return string.Format(Properties.MissingStateToolTipSingle, shapesWithoutTriggerStateName[0], Trigger.StateName);
            }

            return string.Empty;

            string BuildShapesList(IEnumerable<string> shapeDisplayNames) => string.Join(", ", shapeDisplayNames.Select(name => $"'{name}'"));
        }
    }

    public SourceStateBlock(ITrigger trigger, ITriggerUnit<string> triggerUnit) : base(trigger)
    {
        this.triggerUnit = triggerUnit;
        // A null or empty state name counts as valid. Otherwise every source shape must have the
        // state. With no shapes at all, All returns true and the block is valid.
        IsStateValid = string.IsNullOrEmpty(Trigger.StateName) || GetShapes().All(shape => TriggerObjectHelper.ShapeHasState(shape, Trigger.StateName));
    }

    protected override IEnumerable<ITriggerOption> GetOptions()
    {
        // Guids that no longer resolve to a shape are skipped. Distinct drops repeated names as
        // judged by the state-name objects' own equality.
        var stateNames = Trigger.StatesObjectsGuids.Select(guid => Trigger.FindShape(guid)).Where(shape => shape != null).SelectMany(shape => shape.GetAllStateNames()).Distinct();
        
        var options = stateNames
            .Select(stateName => new TriggerOption(new ShapeStateName(stateName.Name).LocalName, stateName.Category, IsSelected(stateName), CreateUnitChangeAction(triggerUnit, stateName.Name)))
            .SortShapeStates();

        return PrependUnassignedOption(triggerUnit, null, options);
    }

    /// <summary>
    /// A null current value is never selected. The comparison with the raw name uses the current
    /// culture and is case-sensitive.
    /// </summary>
    private bool IsSelected(IStateName stateName) => triggerUnit.GetCurrent(Trigger)?.Equals(stateName.Name, System.StringComparison.CurrentCulture) ?? false;

    /// <summary>
    /// Source objects without a shape are dropped, so validity and the tooltip look only at real
    /// shapes.
    /// </summary>
    private IEnumerable<IShape> GetShapes() => Trigger.GetDescription().SourceObjects.Select(sourceObject => sourceObject.Shape).Where(shape => shape != null);
}
