/*
 * Stores one tab stop's location and alignment, both settable after construction. ToString formats
 * them, so a location of 36 gives "{location: 36px, alignment: ... }".
 */
namespace ElbeLia.Import.PowerPoint.ObjectModel
{
    /// <summary>
    ///   Represents a single tab setting.
    /// </summary>
    internal sealed class TabInfo
    {
        public TabInfo(float location, MsoTabAlignment alignment)
        {
            Location = location;
            Alignment = alignment;
        }

        public MsoTabAlignment Alignment { get; set; }

        public float Location { get; set; }

        public override string ToString()
        {
            return string.Format("{{location: {0}px, alignment: {1} }}", Location, Alignment);
        }
    }
}
