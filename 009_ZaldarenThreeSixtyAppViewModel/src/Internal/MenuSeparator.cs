using Zaldaren.ThreeSixty.Design.ViewModel;

namespace Zaldaren.ThreeSixty.App.ViewModel.Internal
{
    /// <summary>
    /// A separator line between menu entries; it has no text or command.
    /// </summary>
    internal sealed class MenuSeparator : IMenuItem
    {
    }
}
