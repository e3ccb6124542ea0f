using System.Collections.Generic;

namespace Zaldaren.ThreeSixty.Model
{
  /// <summary>
  /// Provides refresh token data
  /// </summary>
  public interface IRefreshTokenDataProvider
  {
    /// <summary>
    /// Gets the refreshToken data
    /// </summary>
    Dictionary<string, object> RefreshTokenData { get; }
  }
}
