/*
 * Receives avatar data as a Stream through Update.
 */
using System.IO;

namespace Zaldaren.ThreeSixty.App.ViewModel.Internal;

internal interface IAvatarListener
{
    void Update(Stream avatarStream);
}
