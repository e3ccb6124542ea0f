using System;

namespace Zaldaren.Wpf.ViewModel;

/// <summary>
/// The ribbon's language switcher popup: it opens at the ribbon button's lower right corner (in
/// device pixels), shows the translation's progress and closes through its close command.
/// </summary>
public sealed class RibbonLanguageSwitcherViewModel
{
    public RibbonLanguageSwitcherViewModel(TranslationProgressCardViewModel translationProgress, System.Drawing.Point buttonRightBottom, Action close)
    {
        TranslationProgress = translationProgress;
        ButtonRightBottom = buttonRightBottom;
        CloseCommand = new Command(close);
    }

    public TranslationProgressCardViewModel TranslationProgress { get; }

    public System.Drawing.Point ButtonRightBottom { get; }

    public Command CloseCommand { get; }
}
