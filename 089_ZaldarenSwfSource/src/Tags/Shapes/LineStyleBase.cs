namespace Zaldaren.SwfSource.Tags.Shapes
{
    /// <summary>
    /// LineStyle abstract class
    /// </summary>
    public class LineStyleBase
    {
        /// <summary>
        /// Create a new LineStyle instance
        /// </summary>
        public LineStyleBase()
        {
        }
    }
}
