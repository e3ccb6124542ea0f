namespace Zaldaren.Windows.Forms
{
    /// <summary>
    /// A side panel shown as a tab of a <see cref="SidePanelHost"/>: the host selects it for its
    /// editing context or its tab strip type and shows its tab while its command is visible.
    /// </summary>
    public class BaseSidePanel : SidePanelBase, ITabStripTab
    {
        /// <summary>The editing context the panel belongs to; the host selects the panel when that context starts.</summary>
        public string EditingContext { get; set; } = string.Empty;

        /// <summary>The kind of tab strip the panel's tab goes on.</summary>
        public virtual int TabStripType { get; set; }

        public bool TabVisible => Command?.Visible ?? Visible;

        public string TabText => Text;
    }
}
