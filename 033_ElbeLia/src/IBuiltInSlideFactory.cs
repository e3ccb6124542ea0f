using Zaldaren.ContentLibrary.ViewModel.Templates;

namespace ElbeLia;

/// <summary>
/// Makes the content library's entry for one of the built-in slide layouts.
/// </summary>
public interface IBuiltInSlideFactory
{
    IBuiltInSlide Create(InsertSlideLayout insertSlideLayout);
}
