using Zaldaren.Model;
using Zaldaren.Windows.Forms.Ribbon;
using System.ComponentModel;

namespace Zaldaren.Design.UI.Ribbon.Popups.Context;

/// <summary>
/// The context menu of the slide master strip; Layout is the master or layout that was
/// right-clicked while the menu is shown (null otherwise).
/// </summary>
[ToolboxItem(false)]
public sealed class SlideMasterContextPopup : RibbonMenuContextPopup
{
    public IBaseLayout Layout { get; set; }
}
