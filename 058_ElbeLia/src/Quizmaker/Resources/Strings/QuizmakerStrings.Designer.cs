namespace ElbeLia.Quizmaker.Resources.Strings;

using System.Diagnostics;

[global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
[DebuggerNonUserCode]
public class QuizmakerStrings
{
    private static global::System.Resources.ResourceManager resourceMan;

    private static global::System.Globalization.CultureInfo resourceCulture;

    internal QuizmakerStrings()
    {
    }

    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
    public static global::System.Resources.ResourceManager ResourceManager => resourceMan ?? (resourceMan = new global::System.Resources.ResourceManager("ElbeLia.Quizmaker.Resources.Strings.QuizmakerStrings", typeof(QuizmakerStrings).Assembly));

    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
    public static global::System.Globalization.CultureInfo Culture
    {
        get
        {
            return resourceCulture;
        }
        set
        {
            resourceCulture = value;
        }
    }
    public static string BackupTag => ResourceManager.GetString("BackupTag", resourceCulture);
}
