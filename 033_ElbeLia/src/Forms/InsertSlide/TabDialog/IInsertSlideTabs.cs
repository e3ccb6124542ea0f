using System.Drawing;
using Zaldaren.Windows.Forms;

namespace ElbeLia.Forms.InsertSlide.TabDialog;

/// <summary>
/// Extended tabs interface for the InsertSlide dialog.
/// </summary>
public interface IInsertSlideTabs : ITabs
{
    /// <summary>
    /// Resize the dialog size
    /// </summary>
    Size DialogSize { get; set; }

    /// <summary>
    /// Minimum dialog size
    /// </summary>
    Size DialogMinimumSize { get; set; }

    /// <summary>
    /// Determine if dialog is a model window or not
    /// </summary>
    bool DialogModal { get; set; }
}
