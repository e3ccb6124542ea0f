namespace Zaldaren.Windows.Forms
{
    /// <summary>
    /// Interface for a ribbon tab strip.
    /// </summary>
    public interface ITabStripTab
    {
        /// <summary>
        /// Gets a value indicating whether this instance is visible in the tab strip.
        /// </summary>
        /// <value><c>true</c> if this instance is visible; otherwise, <c>false</c>.</value>
        bool TabVisible { get; }

        /// <summary>
        /// Gets the tab text.
        /// </summary>
        /// <value>The tab text.</value>
        string TabText { get; }

        /// <summary>
        /// Identifies which kind of tab strip this tab belongs to; compare it against the
        /// TabStripType constants rather than an enum, so hosts can add their own values.
        /// </summary>
        int TabStripType { get; }
    }

    /// <summary>
    /// Tab strip types
    /// </summary>
    /// <remarks>
    /// Not defining as enum so that people may defined their own.
    /// </remarks>
    public static class TabStripType
    {
        /// <summary>
        /// Zero means the tab belongs to no particular strip type.
        /// </summary>
        public const int None = 0;

        /// <summary>
        /// Triggers
        /// </summary>
        public const int Triggers = 1;
        /// <summary>
        /// Variables
        /// </summary>
        public const int Variables = 2;
        /// <summary>
        /// Zoom and presentation mode.
        /// </summary>
        public const int Zoom = 3;

        /// <summary>
        /// Scrub mode
        /// </summary>
        public const int SubSlide = 4;

        /// <summary>
        /// Single time line mode.
        /// </summary>
        public const int Slide = 5;

        /// <summary>
        /// Multiple slide mode.
        /// </summary>
        public const int Slides = 6;
        
        /// <summary>
        /// Built-in values run from 1 to 11; values from UserTabStripType upward are left free, so
        /// the numbers between 12 and 19 stay unused.
        /// </summary>
        public const int QuizResult = 7;
        public const int FeedBack = 8;
        public const int Interaction = 9;
        public const int Notes = 10;
        public const int QuizScene = 11;

        /// <summary>
        /// User defined tab strip types.
        /// </summary>
        public const int UserTabStripType = 20;
    }
}
