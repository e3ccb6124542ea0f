using System.Diagnostics;


namespace Zaldaren.Media.Provider.Diagnostics
{
    /// <summary>
    /// Collection of <see cref="TraceSource"/> objects that are part of the application.
    /// </summary>
    public static class TraceSources
    {
        /// <summary>
        /// Trace for media provider
        /// </summary>
        public static readonly TraceSource MediaProvider = new TraceSource( "MediaProvider", SourceLevels.Off );
    }
}
