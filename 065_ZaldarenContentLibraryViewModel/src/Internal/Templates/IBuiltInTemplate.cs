/*
 * Declares a built-in template contract whose only member is a description string.
 */
namespace Zaldaren.ContentLibrary.ViewModel.Internal.Templates;

internal interface IBuiltInTemplate
{
    string Description { get; }
}
