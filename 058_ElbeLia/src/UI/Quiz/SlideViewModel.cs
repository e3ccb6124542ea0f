using Zaldaren.Design.Publish;
using ElbeLia.Slides;

namespace ElbeLia.UI.Quiz;

/// <summary>
/// One slide in the quiz settings' slide lists: ticked when the quiz holds the slide's id among
/// its question ids (a question slide, or a result slide whose results it combines).
/// </summary>
public sealed class SlideViewModel : NotifyPropertyChangedSource
{
    private bool isSelected;

    public SlideViewModel(IStorylineSlideBase slide, IQuiz quiz)
    {
        isSelected = quiz != null && quiz.QuestionIDs.Contains(slide.Guid);
    }

    public bool IsSelected
    {
        get => isSelected;
        set => SetField(ref isSelected, value);
    }
}
