/*
 * Editable block for an advanced xAPI statement stored as JSON plus a display name. Edit fills in
 * a default for whichever part is blank, opens the advanced editor dialog over the main form, and
 * only when the dialog returns true marks the trigger's statement type as advanced and writes both
 * values back through the unit.
 */
using Zaldaren.Design.Triggers;
using ElbeLia.Triggers.Internal.View;
using ElbeLia.Triggers.Properties;
using Zaldaren.Windows.Forms;
using System.Collections.Generic;
using System.Linq;
using Enums = Zaldaren.Enums;

namespace ElbeLia.Triggers.Internal.ViewModel.Blocks;

internal sealed class XApiAdvancedBlock : EditableBlock, IXApiAdvancedBlock
{
    private readonly ITriggerUnit<(string AdvancedJson, string AdvancedDisplayName)>  triggerUnit;
    private          EditingCoordinator?                                        editingCoordinator;

    public override string DisplayText { get; }

    public override System.Drawing.Color            Color { get; }

    public override IEnumerable<ILineAction> Actions { get; }

    public override EditorType EditorType => EditorType.XApi;

    public override bool IsAssigned => true;

    public XApiAdvancedBlock(ITrigger trigger, ITriggerUnit<(string AdvancedJson, string AdvancedDisplayName)> triggerUnit) : base(trigger)
    {
        this.triggerUnit = triggerUnit;
        // Display text is captured once here, so it does not follow later changes to the unit
        // until a new block is created.
        DisplayText = triggerUnit.GetCurrent(trigger).AdvancedDisplayName;
        Color = TriggersListStyles.ValueFontColor;
        Actions = Enumerable.Empty<ILineAction>();
    }

    private EditingCoordinator? GetEditingCoordinator() => editingCoordinator;
    public void SetEditingCoordinator(EditingCoordinator? editingCoordinator) => this.editingCoordinator = editingCoordinator;

    public void Edit()
    {
        (string AdvancedJson, string AdvancedDisplayName) = triggerUnit.GetCurrent(Trigger);

        if (string.IsNullOrWhiteSpace(AdvancedJson))
        {
            // Creates statement data on the trigger only when none exists, then serialises it to
            // JSON as the editor's starting text.
            Trigger.Data.XApiStatementData ??= XApiStatementDataCreator.Create();
            AdvancedJson = XApiHelper.GetJsonFromXApiStatementData(Trigger.Data.XApiStatementData,
                Trigger.Slide?.LegacySlide, Trigger.LegacyTrigger, false, false);
        }

        if (string.IsNullOrWhiteSpace(AdvancedDisplayName))
        {
            // The default name is numbered one past the count of the owner's triggers already
            // holding an advanced statement; with two such triggers the format receives 3.
            int advancedTriggerCount = Trigger.WrapperOwner.Triggers.Count(trigger =>
                                                                               trigger.Data.XApiStatementData?.StatementType == Enums.XApiStatementType.Advanced);
            AdvancedDisplayName = string.Format(ElbeLia.Triggers.Properties.Resources.DefaultAdvancedDisplayName, ++advancedTriggerCount);
        }

        if (XApiAdvancedEditorDialog.ShowXApiAdvancedEditorDialog(ref AdvancedJson,
                ref AdvancedDisplayName, Trigger, ZaldarenApplication.MainForm))
        {
            Trigger.XApiStatementType = Enums.XApiStatementType.Advanced;
            CreateUnitChangeAction(triggerUnit, (AdvancedJson, AdvancedDisplayName))();
        }
    }
}
