namespace Zaldaren.ThreeSixty.Model
{
    public enum StockMediaType
    {
        Photo,
        Illustration,
        Icon,
        Video,
        /// <summary>A vector drawing, delivered as SVG.</summary>
        Diagram,
        /// <summary>A sound clip.</summary>
        Audio,
        /// <summary>A slide background picture.</summary>
        Background,
        /// <summary>A character (people pictures); placeholders do not offer it.</summary>
        Character,
        /// <summary>An icon for a marker on 360° media.</summary>
        ThreeSixtyDegreeMediaIcon
    }
}
