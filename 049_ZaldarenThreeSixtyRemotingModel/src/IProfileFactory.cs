/*
 * Loads profile metadata and renders an avatar as a byte array, each result delivered through a
 * typed completion source.
 */
namespace Zaldaren.ThreeSixty.Remoting.Model
{
    public interface IProfileFactory
    {
        void LoadAsync(MarshalableCompletionSource<ThreeSixty.Model.IProfileMeta> marshalableCompletionSource);

        void RenderAvatarAsync(MarshalableCompletionSource<byte[]> marshalableCompletionSource);
    }
}
