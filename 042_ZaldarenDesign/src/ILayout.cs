/*
 * Layout that adds a parent ILayouts, a ShowTitle flag and a read-only display name to
 * IBaseLayout.
 */
namespace Zaldaren.Design;

public interface ILayout : IBaseLayout
{
    #region properties
    ILayouts Layouts { get; }

    bool ShowTitle { get; set; }

    string LayoutDisplayName { get;  }
    #endregion
}
