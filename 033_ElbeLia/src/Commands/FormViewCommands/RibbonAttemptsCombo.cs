/*
 * Provides a ribbon drop-down that lists every InteractionAttempts value and keeps it in step with
 * the current question's interaction. Items are built once from the enum. Update re-applies the
 * drop-down size and re-checks the item that matches the interaction. A selection change commits
 * pending form edits, writes the chosen value back, refreshes the form view and re-syncs the
 * checks.
 */
namespace ElbeLia.Commands.FormViewCommands;

using Zaldaren.Design;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using Zaldaren;
using Zaldaren.Enums;
using Zaldaren.Ribbon.Items;
using ElbeLia.Commands.TabCommands;
using ElbeLia.Forms.FormView;
using Zaldaren.Windows.Forms.Forms;
using Zaldaren.Windows.Forms.Ribbon;

internal sealed class RibbonAttemptsCombo : RibbonComboBox
{
    /// <summary>
    /// Starts at 2 and grows by 26 for each enum value in the constructor; a readonly field may
    /// still be assigned there.
    /// </summary>
    private readonly int dropDownHeight = 2;

    public RibbonAttemptsCombo()
    {
        DisplaySize = new Size(70, 22);
        ShowScrollBar = false;

        foreach (InteractionAttempts attempt in Enum.GetValues(typeof(InteractionAttempts)))
        {
            Items.Add(new RibbonAttemptsComboItem(attempt));
            // With five enum values the drop-down height becomes 2 + 5 × 26 = 132.
            dropDownHeight += 26;
        }

        DropDownSize = new Size(CalculatedDropDownWidth, dropDownHeight);
    }

    public void Update()
    {
        // Re-applies the same stored height while using the width as currently calculated.
        DropDownSize = new Size(CalculatedDropDownWidth, dropDownHeight);

        SetCheckedItem();
    }

    private void SetCheckedItem()
    {
        var interaction = RibbonTabQuestionCommand.GetInteraction();

        // With no interaction, check marks and selection stay as they were.
        if (interaction is null)
        {
            return;
        }

        foreach (RibbonAttemptsComboItem item in Items)
        {
            // Each item whose Attempt equals the interaction's value is checked and becomes
            // SelectedItem; every other item is unchecked.
            item.Checked = item.Attempt == interaction.Attempts;

            if (item.Checked)
            {
                SelectedItem = item;
            }
        }
    }

    protected override void OnSelectedItemChanged(EventArgs e)
    {
        base.OnSelectedItemChanged(e);

        var interaction = RibbonTabQuestionCommand.GetInteraction();

        if (interaction is null)
        {
            return;
        }

        // Pending edits in the question controls are committed before Attempts changes, and only
        // while the question form view is showing.
        if (MainFormBase.CurrentView == Zaldaren.Design.CurrentView.QuestionForm)
        {
            FormView.Instance.CommitControls();
        }

        if (SelectedItem is RibbonAttemptsComboItem item)
        {
            interaction.Attempts = item.Attempt;
        }

        // The controls refresh and the checks re-sync even when the selection is not an attempts
        // item.
        FormView.Instance.UpdateControls(false);

        SetCheckedItem();
    }
}

internal sealed class RibbonAttemptsComboItem : GalleryButton
{
    public InteractionAttempts Attempt { get; set; }

    /// <summary>
    /// Always shows the localized description of Attempt; a value set through the setter goes to
    /// the base but is not read back here.
    /// </summary>
    public override string Text
    {
        get => CommonUtils.GetLocalizedDescription(Attempt);
        set => base.Text = value;
    }

    public RibbonAttemptsComboItem(InteractionAttempts attempt)
    {
        MinimumSize = new Size(66, 22);
        Padding = new Zaldaren.Ribbon.WidgetEdges(2, 2, 2, 2);
        Attempt = attempt;
    }
}
