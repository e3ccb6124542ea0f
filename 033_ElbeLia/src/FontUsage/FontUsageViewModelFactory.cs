using Microsoft.VisualStudio.Threading;
using Zaldaren.Design;
using Zaldaren.Design.UI;

namespace ElbeLia.FontUsage;

/// <summary>
/// Makes the dialog's view model for a request from the shared font usage services.
/// </summary>
internal sealed class FontUsageViewModelFactory(
    IFontUsageLoadService loadService,
    IFontUsageFontListService fontListService,
    IFontUsageReplacer replacer,
    IFontUsageAnalytics analytics,
    FontUsageViewModelBuilder builder,
    IProjectNavigator projectNavigator,
    JoinableTaskFactory joinableTaskFactory) : IFontUsageViewModelFactory
{
    public FontUsageViewModel Create(FontReplaceDialogRequest request)
    {
        analytics.TrackDialogOpened();
        return new FontUsageViewModel(request, loadService, fontListService, replacer, analytics, builder, projectNavigator, joinableTaskFactory);
    }
}
