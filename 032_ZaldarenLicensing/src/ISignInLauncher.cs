namespace Zaldaren.Licensing;

/// <summary>
///   Launches the Storyline Sign In to Zaldaren 360 flow.
/// </summary>
public interface ISignInLauncher
{
    /// <summary>
    ///   Begins the flow to sign in.
    /// </summary>
    void BeginSignIn();
}
