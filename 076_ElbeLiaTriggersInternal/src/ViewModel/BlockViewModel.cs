namespace ElbeLia.Triggers.Internal.ViewModel;

/// <summary>
/// Base of the view models that show one block of a wizard line; BlockViewModelFactory makes the
/// one that fits each block.
/// </summary>
internal abstract class BlockViewModel : NotifyPropertyChangedSource
{
}
