/*
 * Lists the button sets for the signed-out message box. Each one pairs sign in with either exit or
 * cancel.
 */
namespace Zaldaren.ThreeSixty.Model
{
    public enum SignedOutMessageBoxButtons
    {
        SignInExit,
        SignInCancel
    }
}
