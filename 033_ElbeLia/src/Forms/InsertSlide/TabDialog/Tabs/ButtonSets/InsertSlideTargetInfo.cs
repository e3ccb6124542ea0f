using System;

namespace ElbeLia.Forms.InsertSlide.TabDialog.Tabs.ButtonSets;

/// <summary>
/// The localized text of each InsertSlideTarget, as the scene combo of the import buttons shows it.
/// </summary>
internal static class InsertSlideTargetInfo
{
    public static string GetDescription(this InsertSlideTarget target)
    {
        switch (target)
        {
            case InsertSlideTarget.CurrentScene:
                return ElbeLia.Properties.Resources.InsertSlideTargetCurrentScene;
            case InsertSlideTarget.SameAs:
                return ElbeLia.Properties.Resources.InsertSlideTargetSameAs;
            case InsertSlideTarget.NewScene:
                return ElbeLia.Properties.Resources.InsertSlideTargetNewScene;
            default:
                throw new ArgumentOutOfRangeException(nameof(target));
        }
    }
}
