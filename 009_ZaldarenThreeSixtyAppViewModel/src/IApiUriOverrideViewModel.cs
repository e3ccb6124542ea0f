/*
 * Address override for one API; the default version is a byte and the override version is text,
 * with per-field errors reported through IDataErrorInfo.
 */
using System.ComponentModel;

namespace Zaldaren.ThreeSixty.App.ViewModel
{
    public interface IApiUriOverrideViewModel : IDataErrorInfo
    {
        string ApiFriendlyName { get; }
        string ApiPropertyName { get; }
        string DefaultUri { get; set; }
        byte DefaultApiVersion { get; set; }
        string OverrideUri { get; set; }
        string OverrideApiVersion { get; set; }
        bool UseOverride { get; set; }
    }
}
