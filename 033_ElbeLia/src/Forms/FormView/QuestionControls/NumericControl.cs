/*
 * Edits the numeric answer conditions of an interaction shape as up to eight rows, each a
 * compare-type combo with an A and a B spinner, plus an any/all selector below them. Setting
 * Interaction or calling UpdateInteractionUi copies the interaction's choices into the rows, with
 * the loadingInteraction flag keeping spinner and combo events from writing back meanwhile. Any
 * user edit goes through ApplySettingsToInteraction, which rebuilds the whole choice list from the
 * rows inside one undo group. UpdateVisibleControls shows rows only down to the last used one,
 * plus one blank row after the add button is pressed, and resizes the control to fit.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Zaldaren.Collections;
using Zaldaren.Enums;
using ElbeLia.Properties;
using Resources = ElbeLia.Properties.Resources;
using ElbeLia.Shapes;
using ElbeLia.Shapes.Interactions;
using Zaldaren.Undo;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Metro;

namespace ElbeLia.Forms.FormView.QuestionControls;

/// <summary>
/// UI for numeric interactions
/// </summary>
[ToolboxItem(false)]
public sealed partial class NumericControl : BaseUserControl
{
    /// <summary>
    /// Parallel arrays indexed by row: combos[i], spinAs[i] and spinBs[i] always belong to the same
    /// row, in designer order 1 to 8.
    /// </summary>
    private readonly MetroComboBox[] combos;
    private readonly MetroNumericUpDown[] spinAs;
    private readonly MetroNumericUpDown[] spinBs;
    private const int bottomMargin = 2;

    /// <summary>
    /// Set by the add button to reveal the first blank row below the last used one; cleared by any
    /// combo commit or by delete.
    /// </summary>
    private bool showExtraRow = false;
    /// <summary>
    /// Index of the bottom visible row, recomputed by UpdateVisibleControls and used by delete to
    /// pick the row to clear.
    /// </summary>
    private int lastVisibleIndex = 0;
    public bool UseHistory { get; set; }
    INumericInteractionShape interaction;
    /// <summary>
    /// True while LoadInteractionProperties fills the controls, so the ValueChanged events it
    /// triggers do not rebuild the choices from half-loaded rows.
    /// </summary>
    bool loadingInteraction = false;

    public NumericControl()
    {
        // Must run before the arrays are built, since they hold the designer-created controls.
        InitializeComponent();
        combos = new[] { comboBoxValue1, comboBoxValue2, comboBoxValue3, comboBoxValue4, comboBoxValue5, comboBoxValue6, comboBoxValue7, comboBoxValue8 };
        spinAs = new[] { spinButtonA1, spinButtonA2, spinButtonA3, spinButtonA4, spinButtonA5, spinButtonA6, spinButtonA7, spinButtonA8 };
        spinBs = new[] { spinButtonB1, spinButtonB2, spinButtonB3, spinButtonB4, spinButtonB5, spinButtonB6, spinButtonB7, spinButtonB8 };
        buttonDelete.Click += buttonDelete_Click;
        comboBoxAnyAll.SelectionChangeCommitted += ComboBoxAnyAllSelectionChangeCommitted;
        buttonAddChoice.Click += buttonAddChoice_Click;
        // Combos are filled before UpdateEnabledControls so that its cast of SelectedEnum has a
        // value for every row.
        PopulateCombos();
        InitializeSpinners();
        UpdateEnabledControls();
    }

    void PopulateCombos()
    {
        foreach (var c in combos)
        {
            c.DropDownStyle = ComboBoxStyle.DropDownList;
            c.LoadEnum(typeof(InteractionNumericCompareType));
            c.SelectedIndex = 0;
            c.SelectionChangeCommitted += ComboSelectionChangeCommitted;
        }

        comboBoxAnyAll.LoadEnum(typeof(InteractionNumericEvalType));
        comboBoxAnyAll.SelectedIndex = 0;
    }

    void InitializeSpinners()
    {
        var allSpinners = new System.Collections.Generic.List<MetroNumericUpDown>(spinAs);
        allSpinners.AddRange(spinBs);
        foreach (var spin in allSpinners)
        {
            // Overrides the designer's 0 to 100 range with the full float range and up to eight
            // decimals.
            spin.DecimalPlaces = 8;
            spin.AlwaysShowDecimals = false;
            spin.Minimum = float.MinValue;
            spin.Maximum = float.MaxValue;
            spin.ValueChanged += SValueChanged;
        }
    }

    void SValueChanged(object? sender, EventArgs e) => UpdateInteraction();

    void ComboSelectionChangeCommitted(object? sender, EventArgs e)
    {
        // The blank extra row is hidden again; if the user just gave it a type, it now counts as
        // used and stays visible.
        showExtraRow = false;
        UpdateEnabledControls();
        UpdateInteraction();
    }

    void ComboBoxAnyAllSelectionChangeCommitted(object? sender, EventArgs e) => UpdateInteraction();

    void buttonAddChoice_Click(object? sender, EventArgs e)
    {
        showExtraRow = true;
        UpdateVisibleControls();
    }

    void buttonDelete_Click(object? sender, EventArgs e)
    {
        // Clears the bottom visible row, writes the shortened list to the interaction, then
        // recalculates which rows show.
        combos[lastVisibleIndex].SelectedIndex = 0;
        showExtraRow = false;
        UpdateInteraction();
        UpdateVisibleControls();
    }

    void UpdateEnabledControls()
    {
        for (int i = 0; i < combos.Length; i++)
        {
            var type = (InteractionNumericCompareType)combos[i].SelectedEnum!;
            // B is only needed for range comparisons; A is needed for every type except none.
            spinBs[i].Enabled = type == InteractionNumericCompareType.Between ||
                                type == InteractionNumericCompareType.NotBetween;
            spinAs[i].Enabled = type != InteractionNumericCompareType.none;
        }

        UpdateVisibleControls();
    }

    void UpdateVisibleControls()
    {
        var lastControl = combos.Length - 1;
        var lastused = lastControl;
        // Scans from the bottom: lastControl ends at the first unused row after the last used one,
        // lastused at that used row. Example: rows 0 and 1 used gives lastControl 2 and lastused
        // 1, so 2 rows show, or 3 with showExtraRow. With every row none, lastControl is 0 and
        // lastused stays 7, so the lastControl == 0 test shows only row 0.
        for (int i = combos.Length - 1; i > -1; i--)
        {
            if (combos[i].SelectedEnum == null || (InteractionNumericCompareType)combos[i].SelectedEnum! == InteractionNumericCompareType.none)
            {
                lastControl = i;
            }
            else
            {
                lastused = i;
                break;
            }
        }

        lastVisibleIndex = showExtraRow || lastControl == 0 ? lastControl : lastused;

        for (var i = 0; i < combos.Length; i++)
        {
            var combo = combos[i];
            var spinA = spinAs[i];
            var spinB = spinBs[i];
            var visible = i <= lastVisibleIndex;
            combo.Visible = spinA.Visible = spinB.Visible = visible;
        }

        // Sizes the control so the bottom panel fits just under the last visible row.
        Height = panelBottom.Height + combos[lastVisibleIndex].Bottom + bottomMargin;

        PositionButtons();

        // Adding is allowed only when the bottom visible row has a type and is not the eighth row.
        buttonAddChoice.Enabled = combos[lastVisibleIndex].SelectedEnum != null &&
                                  (InteractionNumericCompareType)combos[lastVisibleIndex].SelectedEnum! !=
                                  InteractionNumericCompareType.none
                                  && lastVisibleIndex != combos.Length - 1;
        buttonDelete.Enabled = lastVisibleIndex != 0;
        combos[lastVisibleIndex].Focus();
    }

    void PositionButtons()
    {
        // Places the add button just above the bottom panel and bottom-aligns delete with it.
        buttonAddChoice.Top = panelBottom.Top - buttonAddChoice.Height - bottomMargin;
        buttonDelete.Top = buttonAddChoice.Bottom - buttonDelete.Height;
    }

    void UpdateInteraction() => ApplySettingsToInteraction(Interaction);

    public INumericInteractionShape? Interaction
    {
        get => interaction;
        set
        {
            // Assigning an interaction immediately refreshes every row from it.
            interaction = value;
            LoadInteractionProperties();
        }
    }

    public void UpdateInteractionUi() => LoadInteractionProperties();

    void LoadInteractionProperties()
    {
        loadingInteraction = true;
        try
        {
            if (Interaction != null)
            {
                for (int i = 0; i < combos.Length; i++)
                {
                    // Rows past the choice count are reset to none and zero; a choice that is not
                    // an IInteractionFreeFormChoice leaves its row as it was.
                    if (i < Interaction.Choices.Count)
                    {
                        var choice = Interaction.Choices[i] as IInteractionFreeFormChoice;
                        if (choice != null)
                        {
                            combos[i].SelectedEnum = choice.NumericCompareType;
                            spinAs[i].Value = choice.NumberA;
                            spinBs[i].Value = choice.NumberB;
                        }
                    }
                    else
                    {
                        combos[i].SelectedEnum = InteractionNumericCompareType.none;
                        spinAs[i].Value = 0d;
                        spinBs[i].Value = 0d;
                    }
                }

                comboBoxAnyAll.SelectedEnum = Interaction.EvalType;
            }

            UpdateEnabledControls();
        }
        finally
        {
            loadingInteraction = false;
        }
    }

    void ApplySettingsToInteraction(INumericInteractionShape? numericInteraction)
    {
        // Ignores events raised while the controls are being loaded.
        if (loadingInteraction) return;

        if (numericInteraction != null) interaction = numericInteraction;

        // All changes form one undo step; the interaction is added to the operation before its
        // choices are cleared, then choices are recreated in row order from rows whose type is not
        // none, so unused rows in between leave no gaps.
        using (var operation = Interaction.UndoManager.BeginUndoGrouping(Resources.EditChoices))
        {
            operation.Add(Interaction);

            Interaction.ClearChoices();
            for (int i = 0; i < combos.Length; i++)
                if ((InteractionNumericCompareType)combos[i].SelectedEnum! != InteractionNumericCompareType.none)
                {
                    var choice = (IInteractionFreeFormChoice)Interaction.AddChoice();
                    choice.NumericCompareType = (InteractionNumericCompareType)combos[i].SelectedEnum!;
                    choice.NumberA = spinAs[i].Value;
                    choice.NumberB = spinBs[i].Value;
                }

            Interaction.EvalType = (InteractionNumericEvalType)comboBoxAnyAll.SelectedEnum!;
        }
    }
}
