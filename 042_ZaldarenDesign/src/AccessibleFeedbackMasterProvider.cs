/*
 * Returns the Feedback master of the Accessible theme, caching it once the lookup is non-null.
 */
namespace Zaldaren.Design;

public static class AccessibleFeedbackMasterProvider
{
    static IMasterSlide? accessibleFeedbackMaster;

    public static IMasterSlide? AccessibleFeedbackMaster
    {
        get { return accessibleFeedbackMaster ??= ThemesProvider.Current.GetThemeByName("Accessible")?.GetMasterForRole("Feedback");  }
    }
}
