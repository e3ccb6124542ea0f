/*
 * Extends the line list with the trigger component it shows, its legend text, and a render flag.
 */
namespace Zaldaren.Triggers.Internal.ViewModel
{
    internal interface IWizardTriggerItem : ILines
    {
        TriggerComponent ComponentType { get; }

        string LegendText { get; }

        bool ShouldRender { get; }
    }
}
