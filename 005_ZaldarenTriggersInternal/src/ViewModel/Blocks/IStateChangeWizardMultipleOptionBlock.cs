/*
 * Adds a WPF Visibility value, named for a missing state, to the removable wizard option block so
 * views can bind to it.
 */
using System.Windows;
using Zaldaren.Design.Triggers;
using Zaldaren.Design.Triggers.UI;

namespace Zaldaren.Triggers.Internal.ViewModel.Blocks
{
    internal interface IStateChangeWizardMultipleOptionBlock : IWizardMultipleOptionBlock
    {
        Visibility StateMissingVisibility { get; }
    }
}
