/*
 * Declares an editable URI override for a named service, with its default URI, an on/off switch
 * and IDataErrorInfo validation.
 */
using System.ComponentModel;

namespace Zaldaren.ThreeSixty.Design.Diagnostics.ViewModel
{
    public interface IApiServiceOverrideViewModel : INotifyPropertyChanged, IDataErrorInfo
    {
        string ServiceName { get; }

        string DefaultUri { get; }

        string OverrideUri { get; set; }

        bool UseOverride { get; set; }
    }
}
