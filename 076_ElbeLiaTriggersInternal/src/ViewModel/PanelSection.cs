/*
 * The fixed set of trigger-panel sections, each with a display label and an Index that sets sort
 * order. The constructor is private, so the six static instances are the only ones, and their
 * comparison relies on Index.
 */
using System;

namespace ElbeLia.Triggers.Internal.ViewModel;

internal sealed class PanelSection : IComparable<PanelSection>
{
    #region Sections

    public static readonly PanelSection Player;
    public static readonly PanelSection Unassigned;
    public static readonly PanelSection Objects;
    public static readonly PanelSection SlideTimeline;
    public static readonly PanelSection SlideKeyPress;
    public static readonly PanelSection SlideVariable;

    #endregion Sections

    static PanelSection()
    {
        // Indices follow assignment order here: SlideTimeline 0, SlideKeyPress 1, SlideVariable 2,
        // Unassigned 3, Objects 4, Player 5. Reordering these lines reorders the panel.
        var index = 0;
        SlideTimeline = new PanelSection(index++, Properties.Resources.SlideTriggers);
        SlideKeyPress = new PanelSection(index++, Properties.Resources.KeyPressTriggers);
        SlideVariable = new PanelSection(index++, Properties.Resources.VariableTriggers);
        Unassigned = new PanelSection(index++, Properties.Resources.UnassignedTriggers);
        Objects = new PanelSection(index++, Properties.Resources.ObjectTriggers);
        Player = new PanelSection(index++, Properties.Resources.PlayerTriggers);
        
    }

    private PanelSection(int index, string displayText)
    {
        Index = index;
        DisplayText = displayText;
    }

    public string DisplayText { get; }

    public int Index { get; }

    #region Implementation of IComparable<in PanelSection>

    public int CompareTo(PanelSection other)
    {
        if (ReferenceEquals(this, other)) return 0;
        // A null other sorts before any section.
        if (other is null) return 1;
        return Index.CompareTo(other.Index);
    }

    #endregion Implementation of IComparable<in PanelSection>
}
