/*
 * Object with a settable role string and read-only access to its ISlideBase.
 */
namespace Zaldaren.Design;

public interface IHasRole
{
    #region properties
    string Role { get; set; }

    ISlideBase SlideBase { get; }
    #endregion
}
