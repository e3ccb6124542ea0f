namespace Zaldaren.Windows.Forms.Metro
{
#nullable enable

    /// <summary>
    /// The values are explicit. LearnMore matches the LearnMoreColor entry in the colour table.
    /// </summary>
    public enum MetroLinkLabelType : int
    {
        Normal = 0,
        LearnMore = 1,
        Informational = 2,
        Sidebar = 3,
        IconWithLink = 4,
        /// <summary>A plain link, underlined at rest too.</summary>
        Underline = 5,
        Title = 6
    }
}
