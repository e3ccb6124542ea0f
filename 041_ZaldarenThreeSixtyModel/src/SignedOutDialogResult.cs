/*
 * Lists the results returned from the signed-out dialog: sign in, exit or cancel.
 */
namespace Zaldaren.ThreeSixty.Model
{
    public enum SignedOutDialogResult
    {
        SignIn,
        Exit,
        Cancel
    }
}
