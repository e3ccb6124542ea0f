/*
 * OpenXml variant of the Word export options. It supplies the OpenXml 2- and 3-column types and a
 * thumbnail option label, and it shows the single-table checkbox. It also exposes the settings it
 * was given.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using Zaldaren.Globalization.Internal.UI;
using Autofac.Features.Metadata;

namespace Zaldaren.Globalization.Internal.Word;

internal sealed class OpenXmlExportOptionsViewModel : ExportOptionsViewModel
{
    protected override TranslationType TypeWithOriginalTextColumn => TranslationType.OpenXmlWord3Column;
    protected override TranslationType TypeWithoutOriginalTextColumn => TranslationType.OpenXmlWord2Column;

    protected override string AlternateOptionLabel { get { return Properties.Resources.IncludeSlideThumbnailsForReference;}}
    protected override bool UseSingleTableCheckbox => true;

    public IGlobalizationExportSettings ExportSettings { get; }
    
    public OpenXmlExportOptionsViewModel(
        IGlobalizationExportSettings globalizationExportSettings,
        IEnumerable<Meta<IFileDialogFilterProvider>> fileDialogFilterProviders) : base(globalizationExportSettings, fileDialogFilterProviders)
    {
        this.ExportSettings = globalizationExportSettings;
        // The base constructor received only Word2Column and Word3Column providers. Overwriting
        // the list here means the dialog's filters come from the OpenXml provider alone.
        this.fileDialogFilterProviders = new FileDialogFilterProvider[] { FileDialogFilterProvider.OpenXmlFileDialogFilterProvider };
    }

    protected override string GetDefaultFileExtension(IEnumerable<IFileDialogFilterProvider> fileDialogFilterProviders)
    {
        // Ignores the argument and always returns the OpenXml provider's first extension.
        return FileDialogFilterProvider.OpenXmlFileDialogFilterProvider.FileExtensions[0];
    }
}
