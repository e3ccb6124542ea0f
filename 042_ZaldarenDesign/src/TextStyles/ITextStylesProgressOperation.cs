using Zaldaren.Design.TextStyles.UI;

namespace Zaldaren.Design.TextStyles;

/// <summary>
/// A operation that can be run inside of a <see cref="TextStylesProgressDialog"/>.
/// </summary>
internal interface ITextStylesProgressOperation
{
    /// <summary>
    /// Do all the work before starting the progress dialog.
    /// </summary>
    void DoInitialWork();

    /// <summary>
    /// Do the remaining work while the progress dialog is shown.
    /// </summary>
    /// <param name="progressDialog"></param>
    void DoProgressWork(TextStylesProgressDialog progressDialog);
}
