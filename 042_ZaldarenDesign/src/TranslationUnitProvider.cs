/*
 * Exposes the currently open project file to translation code. Each member reads
 * ProjectFile.Current at call time, so results follow whichever project is current. Item queries
 * are delegated to the project through its provider interfaces.
 */
using System.Linq;
using Zaldaren.Globalization;
using Zaldaren.Model;
using Zaldaren.ProjectVisitor;
using Zaldaren.Text;
using Zaldaren.Translation;
using Range = Zaldaren.Text.Range;
using System.Collections.Generic;

namespace Zaldaren.Design;

public sealed class TranslationUnitProvider : ITranslationUnitProvider
{
    public string UniqueKey => ((IProjectMetadata)ProjectFile.Current.Project).LocalizationProjectId;

    public bool ContainsUntranslatableClosedCaptions => ProjectFile.Current.Project.ContainsCaptions();

    public string? Name => ProjectFile.Current.FileName;

    public IEnumerable<ITranslationTextUnit> GetTranslationTextItemsForTarget(
        TranslationTarget target, ILanguage? language)
    {
        return ((ITranslationItemsProvider)ProjectFile.Current.Project).GetTranslationTextItemsForTarget(target, language);
    }

    public IEnumerable<ITranslationMediaUnit> GetTranslationMediaItemsForTarget(
        TranslationTarget target, ILanguage? language)
    {
        return ((ITranslationMediaItemsProvider)ProjectFile.Current.Project).GetTranslationMediaItemsForTarget(target, language);
    }

    public ITranslationNode RootNode => ProjectFile.Current.Project;

    /// <summary>
    /// Marks variable references that must stay untranslated, dropping matches that name no known
    /// variable. Each range ends one past its match, so a match at index 3 of length 6 becomes 3 to
    /// 9.
    /// </summary>
    public IEnumerable<Range> DoNotTranslate(string text)
    {
        return BoxedSpansHelper.VariableRegex.OverlappingMatches(text)
            .Where(match => ProjectFile.Current.Variables.FindByName(match.Groups["variableName"].Value))
            .Select(match => new Range(match.Index, match.Index + match.Length));
    }
}
