using System.IO;
using System.Threading.Tasks;

namespace Zaldaren.ThreeSixty.Model
{
  /// <summary>
  /// Provides information about the current user's profile
  /// </summary>
  public interface IProfileFactory
  {
    /// <summary>
    /// Fetches the current user's profile from the remote service and caches it
    /// </summary>
    Task<IProfileMeta> LoadAsync();

    /// <summary>
    /// Returns a PNG-format stream of the current user's profile avatar
    /// </summary>
    Task<Stream> RenderAvatarAsync();
  }
}
