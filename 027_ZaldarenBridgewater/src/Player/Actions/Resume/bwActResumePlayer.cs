/*
 * Describes, as serializable data, a choice whether to resume the player, stored as one flag that
 * is the only input to equality and hashing.
 */
namespace Zaldaren.Bridgewater.Player.Actions.Resume
{
    /// <summary>
    /// Action: Resumes the player in case a saved resume point was detected on project initiation
    /// </summary>
    public sealed class bwActResumePlayer
        : bwAction
    {
        public bwActResumePlayer() { }
        public bwActResumePlayer(bool bResume)
        {
            m_bResume = bResume;
        }

        public const string XML_NODE_NAME = "resume_player";

        [System.Xml.Serialization.XmlAttribute("resume")]
        public bool Resume
        {
            get { return m_bResume; }
            set { m_bResume = value; }
        }
        private bool m_bResume = false;

        public override bool Equals(object obj)
        {
            var act = obj as bwActResumePlayer;
            if (act == null)
                return false;
            return this.Resume == act.Resume;
        }
        /// <summary>
        /// bool.GetHashCode returns 1 for true and 0 for false, so there are only two hash values,
        /// one per flag state.
        /// </summary>
        public override int GetHashCode()
        {
            return this.Resume.GetHashCode();
        }

    }
}
