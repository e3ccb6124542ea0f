using System.Collections.Generic;
using Zaldaren.Translation;
using Zaldaren.Windows.Forms.Publishing;

namespace Zaldaren.Design.Publish;

/// <summary>
/// The language choices of a project's publish settings at the moment it is made; Restore puts
/// them back once a publish that changes them per language has finished.
/// </summary>
public sealed class PublishSettingBackup
{
    private readonly PublishSetting setting;
    private readonly ILanguage language;
    private readonly IList<ILanguage> languages;
    private readonly ILanguage primaryLanguage;
    private readonly LanguageOutputType languageOutputType;

    public PublishSettingBackup(PublishSetting setting)
    {
        this.setting = setting;
        language = setting.Language;
        languages = setting.Languages;
        primaryLanguage = setting.PrimaryLanguage;
        languageOutputType = setting.LanguageOutputType;
    }

    public void Restore()
    {
        setting.Language = language;
        setting.Languages = languages;
        setting.PrimaryLanguage = primaryLanguage;
        setting.LanguageOutputType = languageOutputType;
    }
}
