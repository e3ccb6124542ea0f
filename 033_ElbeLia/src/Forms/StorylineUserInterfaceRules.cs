namespace ElbeLia.Forms;

using Zaldaren.Design;

using Zaldaren.Windows.Forms;

public sealed class StorylineUserInterfaceRules : IUserInterfaceRules
{
    public int QuestionControlMinimumWidth => 460;

    public bool ProjectViewIsQuestionList => false;

    public int RightSidePanelWidth
    {
        get
        {
            // Widths depend on the interface culture, so this is re-read on every get and is not
            // cached.
            switch (ZaldarenCultureCodeInfo.CodeToEnum(Workspace.CurrentUiCulture.ToString()))
            {
                // French and German get wider panels than the 350 default, and the left minimum
                // goes from 180 to 200. (Italian, 415 and 200 in another version, is not among this
                // version's interface languages.)
                case ZaldarenCultureCode.French:
                    return 444;
                case ZaldarenCultureCode.German:
                    return 394;
                default:
                    return 350;
            }
        }
    }

    public int LeftPanelMinimumWidth
    {
        get
        {
            switch (ZaldarenCultureCodeInfo.CodeToEnum(Workspace.CurrentUiCulture.ToString()))
            {
                case ZaldarenCultureCode.French:
                    return 200;
                case ZaldarenCultureCode.German:
                    return 200;
                default:
                    return 180;
            }
        }
    }
}
