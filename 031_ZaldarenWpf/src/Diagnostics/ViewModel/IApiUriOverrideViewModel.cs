using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;

namespace Zaldaren.Wpf.Diagnostics.ViewModel;

/// <summary>
/// The suppression covers the Uri and Api casing in member names.
/// </summary>
[SuppressMessage("ReSharper", "InconsistentNaming")]
public interface IApiUriOverrideViewModel : IDataErrorInfo
{
    /// <summary>
    /// Gets the human-friendly name of the API.
    /// </summary>
    string ApiFriendlyName { get; }

    /// <summary>
    /// Gets the name of the <c>Api</c> property that relates to this item.
    /// </summary>
    string ApiPropertyName { get; }

    string DefaultUri { get; set; }
    byte DefaultApiVersion { get; set; }

    /// <summary>
    /// OverrideApiVersion is a string, unlike DefaultApiVersion, so that invalid entries can be
    /// reported through IDataErrorInfo.
    /// </summary>
    string OverrideUri { get; set; }
    string OverrideApiVersion { get; set; }

    /// <summary>
    /// Chooses whether the override or the default address is used.
    /// </summary>
    bool UseOverride { get; set; }
}
