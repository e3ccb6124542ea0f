/*
 * Holds one row of the progress card: a fixed title and whether a connector follows it, plus
 * detail, state and connector fill that only code in this assembly can set. State changes also
 * raise IsPending, IsRunning and IsComplete. The view executes ConnectorFilledCommand when a fill
 * animation ends, and the command hands this row back to the callback given at construction.
 */
using System;
using System.Windows.Input;

#nullable enable
namespace Zaldaren.Wpf.ViewModel;

public sealed class TranslationProgressStep : NotifyPropertyChangedSource
{
    private string? detail;
    private Zaldaren.Translation.TranslationStepState state;
    private double connectorFill;

    internal TranslationProgressStep(string title, bool hasNextStep,
        Action<TranslationProgressStep> connectorFilled)
    {
        this.Title = title;
        this.HasNextStep = hasNextStep;
        this.ConnectorFilledCommand = new Command(() => connectorFilled(this));
    }

    public string Title { get; }

    public string? Detail
    {
        get => this.detail;
        internal set => this.SetField(ref this.detail, value);
    }

    public Zaldaren.Translation.TranslationStepState State
    {
        get => this.state;
        internal set
        {
            // The derived flags are raised only when SetField reports that the state actually
            // changed.
            if (this.SetField(ref this.state, value))
            {
                NotifyPropertiesChanged(nameof(this.IsPending), nameof(this.IsRunning), nameof(this.IsComplete));
            }
        }
    }

    public bool IsPending => this.State == Zaldaren.Translation.TranslationStepState.Pending;

    public bool IsRunning => this.State == Zaldaren.Translation.TranslationStepState.Running;

    public bool IsComplete => this.State == Zaldaren.Translation.TranslationStepState.Complete;

    public bool HasNextStep { get; }

    public double ConnectorFill
    {
        get => this.connectorFill;
        internal set => this.SetField(ref this.connectorFill, value);
    }

    public ICommand ConnectorFilledCommand { get; }

    /// <summary>
    /// Set once the connector is known to be drawn full; it is internal and raises no change
    /// notification, so bindings cannot observe it.
    /// </summary>
    internal bool IsConnectorFilled { get; set; }
}
