/*
 * Drives the XLIFF export options dialog. ShowDialog builds a fresh view and fills it with a
 * default file name, a filtered culture list, and the stored player language and conformance
 * level. On OK it copies the user's choices into FileName, SourceCultureInfo and ConformanceLevel
 * and writes them back to the shared export settings. The base class receives only the
 * export-tagged XLIFF filter providers, which it uses for dialog filters and the default
 * extension.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using Autofac.Features.Metadata;
using Zaldaren.Globalization.Internal.UI;

namespace Zaldaren.Globalization.Internal.Xliff;

internal sealed class ExportOptionsViewModel : ExportOptionsViewModelBase, IXLiffExportOptionsViewModel
{
    /// <summary>
    /// Persisted settings that prefill the dialog and are updated after each confirmed export.
    /// </summary>
    private readonly IGlobalizationExportSettings globalizationExportSettings;
    /// <summary>
    /// Called once per ShowDialog, so each dialog gets a new view that is disposed when the call
    /// ends.
    /// </summary>
    private readonly Func<IXliffTranslationExportOptionsView> xliffExportOptionsViewFactory;

    public XliffVersion ConformanceLevel { get; private set; }

    public CultureInfo SourceCultureInfo { get; private set; }

    public ExportOptionsViewModel(Func<IXliffTranslationExportOptionsView> xliffExportOptionsViewFactory,
        IGlobalizationExportSettings globalizationExportSettings,
        IEnumerable<Meta<IFileDialogFilterProvider>> fileDialogFilterProviders) : base(SelectFilters(fileDialogFilterProviders))
    {
        this.xliffExportOptionsViewFactory = xliffExportOptionsViewFactory;
        this.globalizationExportSettings = globalizationExportSettings;
    }

    public bool ShowDialog(IWin32Window parent, string projectFileName, bool projectContainsCaptions, string warningMessage)
    {
        using IXliffTranslationExportOptionsView view = xliffExportOptionsViewFactory();
        // Browsing opens the file picker with the base filter string and writes the picked name
        // back into the view.
        view.SelectNewFileRequested += (_, _) =>
        {
            SelectNewFile(GetFilterString(), view.FileName, fileName => view.Set(fileName));
        };
        // Closing goes through the base validation, which receives the event args and the current
        // file name.
        view.CloseRequested += (_, args) => { ViewClosingValidation(view.FileName, args); };
        // The view must be filled before it is shown; the last export file name is one input to
        // the default file name.
        view.Set(GetDefaultFileName(globalizationExportSettings.LastXliffTranslationExportFileName, projectFileName), 
            GetAvailableCultureInfos(),
                globalizationExportSettings.CurrentPlayerLanguage, globalizationExportSettings.DefaultConformanceLevel,
                projectContainsCaptions, warningMessage);
        // On cancel, the properties and the settings keep their previous values.
        if (view.ShowDialog(parent) != DialogResult.OK)
        {
            return false;
        }
        FileName = view.FileName;
        SourceCultureInfo = view.SelectedSourceCultureInfo;
        ConformanceLevel = view.ConformanceLevel;
        // Saved so the next dialog starts with this file and level.
        globalizationExportSettings.LastXliffTranslationExportFileName = FileName;
        globalizationExportSettings.DefaultConformanceLevel = ConformanceLevel;
        // Also records the export target as the last import file, with XLIFF as its type.
        globalizationExportSettings.LastImportFileName = FileName;
        globalizationExportSettings.LastImportTranslationType = TranslationType.Xliff;
        return true;
    }

    protected override string GetDefaultFileExtension(IEnumerable<IFileDialogFilterProvider> fileDialogFilterProviders)
    {
        // First throws if no XLIFF provider is present; otherwise the first listed extension of
        // the first match is used.
        return fileDialogFilterProviders.First(provider => provider.TranslationType == TranslationType.Xliff).FileExtensions[0];
    }

    private static IEnumerable<IFileDialogFilterProvider> SelectFilters(IEnumerable<Meta<IFileDialogFilterProvider>> fileDialogFilterProvider)
    {
        // Only providers registered with an "Export" metadata key and of XLIFF type reach the base
        // class.
        return fileDialogFilterProvider.Where(meta => meta.Metadata.ContainsKey("Export") && meta.Value.TranslationType == TranslationType.Xliff)
            .Select(meta => meta.Value);
    }

    private static (CultureInfo cultureInfo, bool isSupported)[] GetAvailableCultureInfos()
    {
        // Every remaining culture is paired with false as isSupported, and the invariant culture
        // is removed.
        return GetFilteredCultureInfos()
            .Except([CultureInfo.InvariantCulture])
            .Select(info => (info, false))
            .ToArray();

        IEnumerable<CultureInfo> GetFilteredCultureInfos() =>
            CultureInfo.GetCultures(CultureTypes.AllCultures)
                .Where(c => !IsPseudoLocale(c)
                            && !IsChineseRegional(c)
                            && !IsUnsupportedScriptVariant(c)
                            && !IsImpliedNeutralDescendant(c)
                            && !IsPosixOrNonstandard(c));
    }

    private static bool IsPseudoLocale(CultureInfo c) => c.Name is "en-XA" or "ar-XB";

    private static bool IsChineseRegional(CultureInfo c) => c.Name is "zh-CHS" or "zh-CHT";

    /// <summary>
    /// Names with two or more hyphens are dropped unless they start with "sr-", so "az-Latn-AZ" is
    /// excluded and "sr-Latn-RS" is kept.
    /// </summary>
    private static bool IsUnsupportedScriptVariant(CultureInfo c) =>
        !c.Name.StartsWith("sr-", StringComparison.OrdinalIgnoreCase) &&
        c.Name.Count(ch => ch == '-') >= 2;

    private static bool IsImpliedNeutralDescendant(CultureInfo c) => c.Name is "en-150" or "es-419";

    private static bool IsPosixOrNonstandard(CultureInfo c) =>
        c.Name.Contains("POSIX", StringComparison.OrdinalIgnoreCase) ||
        c.Name.Contains('_', StringComparison.Ordinal);
}
