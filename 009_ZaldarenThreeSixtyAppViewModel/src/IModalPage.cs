/*
 * Describes a modal page with texts, its own visibility, its cancel button's visibility, and retry
 * and cancel commands.
 */
using System.Windows;
using System.Windows.Input;

namespace Zaldaren.ThreeSixty.App.ViewModel;

public interface IModalPage
{
    string Title { get; }

    string Text { get; }

    string ButtonText { get; }

    Visibility Visibility { get; }

    Visibility CancelVisibility { get; }

    ICommand Retry { get; }

    ICommand Cancel { get; }
}
