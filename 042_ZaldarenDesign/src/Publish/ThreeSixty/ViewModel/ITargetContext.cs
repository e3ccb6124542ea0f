/*
 * Base contract for a publish target context; it reports only whether the context is valid.
 */
using Zaldaren.Windows.Forms.ViewModel;

namespace Zaldaren.Design.Publish.ThreeSixty.ViewModel
{
    internal interface ITargetContext
    {
        bool IsValid { get; }
    }
}
