/*
 * Extends the file publish action contract with an IconType from the WPF icon set.
 */
using Zaldaren.Windows.Forms.Publishing;
using Zaldaren.Wpf.Icons;

namespace Zaldaren.Design.Publish.Actions;

public interface ISharePublishAction : IFilePublishAction
{
    IconType IconType { get; }
}
