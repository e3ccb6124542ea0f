using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Zaldaren.Timeline.Interfaces.Model;
using Zaldaren.Windows.Forms;

namespace Zaldaren.Design.UI;

/// <summary>
/// The timing dialog of the timeline's selected objects: their start time and duration, in
/// seconds, given to every selected object as one undo step when OK is pressed. Written from its
/// callers (the timeline's timing command shows it, the slide view closes it when it leaves the
/// slide).
/// </summary>
public sealed class Timing : BaseDialogForm
{
    private static Timing current;

    private readonly IReadOnlyList<ITimeLayerContext> contexts;
    private readonly NumericUpDown startTime;
    private readonly NumericUpDown duration;

    private Timing(IReadOnlyList<ITimeLayerContext> contexts)
    {
        this.contexts = contexts;
        Text = Properties.Resources.TimingDotDotDot.TrimEnd('.', '…');
        var first = contexts.FirstOrDefault();
        startTime = AddField(Properties.Resources.StartTime, first?.StartTime ?? 0, 20);
        duration = AddField(Properties.Resources.Duration, first?.Duration ?? 0, 60);
        startTime.Enabled = duration.Enabled = first != null;
        ClientSize = new System.Drawing.Size(320, 100 + BottomPanelHeight);
    }

    private NumericUpDown AddField(string label, int milliseconds, int top)
    {
        Controls.Add(new Label { Text = label, Left = 20, Top = top + 3, Width = 120 });
        var field = new NumericUpDown
        {
            Left = 150,
            Top = top,
            Width = 120,
            DecimalPlaces = 2,
            Increment = 0.25m,
            Maximum = 100000m,
            Value = Math.Max(0, milliseconds) / 1000m,
        };
        Controls.Add(field);
        return field;
    }

    /// <summary>Shows the timing of <paramref name="timeLayerContexts"/> and applies what OK confirms.</summary>
    public static void Show(IReadOnlyList<ITimeLayerContext> timeLayerContexts)
    {
        CloseDialog();
        using (current = new Timing(timeLayerContexts ?? Array.Empty<ITimeLayerContext>()))
        {
            if (current.ShowDialog(ZaldarenApplication.MainForm) == DialogResult.OK)
            {
                current.Apply();
            }
        }

        current = null;
    }

    /// <summary>Closes the timing dialog if it is open, changing nothing.</summary>
    public static void CloseDialog()
    {
        if (current is { IsDisposed: false, Visible: true })
        {
            current.DialogResult = DialogResult.Cancel;
            current.Close();
        }
    }

    private void Apply()
    {
        if (contexts.Count == 0)
        {
            return;
        }

        var start = (int)(startTime.Value * 1000m);
        var length = (int)(duration.Value * 1000m);
        var undoManager = ProjectProvider.Project?.UndoManager;
        using (var group = undoManager?.BeginUndoGrouping(Properties.Resources.TimingDotDotDot.TrimEnd('.', '…')))
        {
            foreach (var context in contexts)
            {
                group?.Add(context);
                context.StartTime = start;
                context.Duration = length;
            }
        }
    }
}
