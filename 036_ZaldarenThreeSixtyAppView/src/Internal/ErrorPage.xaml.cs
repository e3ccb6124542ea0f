/*
 * User control adding a `Title` dependency property, null unless set.
 */
namespace Zaldaren.ThreeSixty.App.View.Internal;

internal partial class ErrorPage
{
    public ErrorPage()
    {
        this.InitializeComponent();
    }

    public string Title
    {
        get => (string)this.GetValue(TitleProperty);
        set => this.SetValue(TitleProperty, value);
    }
}
