/*
 * Exposes only whether a user is currently signed in.
 */
namespace Zaldaren.ThreeSixty.Model
{
  public interface ISignInState
  {
    bool IsSignedIn { get; }
  }
}
