namespace Zaldaren.Bridgewater.Player.Objects
{
    /// <summary>
    /// Variables the player itself keeps for the content to read in conditions; each is named by
    /// its path from the object that evaluates the condition.
    /// </summary>
    public sealed class eFrameworkVars
    {
        /// <summary>
        /// True once the current slide's timeline has played to its end.
        /// </summary>
        public static readonly eFrameworkVars TIMELINE_COMPLETE = new eFrameworkVars(bwObject.REF_CURRENT_SLIDE + ".TimelineComplete");

        private eFrameworkVars(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }
}
