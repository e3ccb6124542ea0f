using System.Windows;

namespace Zaldaren.ThreeSixty.App.ViewModel.Internal;

/// <summary>
/// Base of labels, marquees and buttons: text and visibility that subclasses set and views observe.
/// </summary>
internal abstract class LabelBase : NotifyPropertyChangedSource, ILabel, Design.ViewModel.ILabel
{
    private Visibility visibility;
    private string text;

    public Visibility Visibility
    {
        get => visibility;
        protected set => SetField(ref visibility, value);
    }

    public string Text
    {
        get => text;
        protected set => SetField(ref text, value);
    }
}
