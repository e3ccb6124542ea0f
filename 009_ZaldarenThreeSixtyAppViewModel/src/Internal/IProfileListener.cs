/*
 * Receives either profile metadata updates or a notice that loading failed.
 */
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ThreeSixty.App.ViewModel.Internal;

internal interface IProfileListener
{
    void Update(IProfileMeta profileMeta);
    void LoadingError();
}
