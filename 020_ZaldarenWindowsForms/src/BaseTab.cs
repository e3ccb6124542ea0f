namespace Zaldaren.Windows.Forms
{
    /// <summary>
    /// Base of the panels shown as a tab's page in the tabbed dialogs; the dialog reads
    /// <see cref="IsValid"/> to enable its accept button when the page is selected.
    /// </summary>
    public class BaseTab : BaseUserControl
    {
        protected BaseTab()
        {
        }

        protected BaseTab(ITab tab)
        {
            Tab = tab;
        }

        /// <summary>The tab this page belongs to, when it was given one.</summary>
        public ITab Tab { get; set; }

        /// <summary>True when the page's content can be accepted.</summary>
        public virtual bool IsValid { get; set; } = true;
    }
}
