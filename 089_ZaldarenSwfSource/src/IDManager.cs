namespace Zaldaren.SwfSource
{
    /// <summary>
    /// Manager object for assigning IDs during merging.
    /// </summary>
    public abstract class IDManager
    {
        /// <summary>
        /// Gets a new character ID based on the ID passed in.
        /// </summary>
        /// <param name="sourceID"></param>
        /// <returns>The next ID to use for the Character with ID <i>sourceID</i>.</returns>
        public abstract ushort GetNextID(ushort sourceID);
    }
}
