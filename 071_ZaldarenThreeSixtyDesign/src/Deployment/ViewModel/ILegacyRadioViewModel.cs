/*
 * Declares one radio option with a label, a value and a support-case flag.
 */
using System.ComponentModel;

namespace Zaldaren.ThreeSixty.Design.Deployment.ViewModel
{
    public interface ILegacyRadioViewModel : INotifyPropertyChanged
    {
        string Label { get; }

        string Value { get; }

        bool IsSupportCase { get; }
    }
}
