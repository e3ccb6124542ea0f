/*
 * Shape exposing additional appearances and a method that sets its default appearance context.
 */
using System.Collections.Generic;
namespace Zaldaren.Design;

public interface IMultiAppearanceShape
{
    #region properties
    IEnumerable<IAppearance> AdditionalAppearances { get; }
    #endregion

    #region methods
    void SetDefaultAppearanceContext();
    #endregion
}
