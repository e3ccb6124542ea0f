/*
 * Eight label styles with explicit values 0 to 7, so reordering members keeps stored numbers.
 */
namespace Zaldaren.Windows.Forms.Metro
{
#nullable enable

    public enum MetroLabelType : int
    {
        Normal = 0,
        Header = 1,
        SubHeader = 2,
        Primary = 3,
        Secondary = 4,
        SectionHeader = 5,
        Subtitle = 6,
        SubHeaderBlack = 7
    }
}
