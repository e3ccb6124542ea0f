/*
 * Reports which H.264-style profile a profile name denotes, ignoring case. A null or blank name
 * gives false for every flag.
 */
namespace Zaldaren.Video.Encoder.MediaInfo
{
    using System;

    public class VideoEncodingProfile
    {
        private readonly string profile;

        /// <summary>
        /// Baseline also covers "Constrained Baseline". Names such as "High 10" match none of the
        /// three flags.
        /// </summary>
        public bool Baseline => string.IsNullOrWhiteSpace(profile) ? false : profile.Equals("Baseline", StringComparison.OrdinalIgnoreCase) || profile.Equals("Constrained Baseline", StringComparison.OrdinalIgnoreCase);
        public bool Main => string.IsNullOrWhiteSpace(profile) ? false : profile.Equals("Main", StringComparison.OrdinalIgnoreCase);
        public bool High => string.IsNullOrWhiteSpace(profile) ? false : profile.Equals("High", StringComparison.OrdinalIgnoreCase);

        internal VideoEncodingProfile(string profile)
        {
            this.profile = profile;
        }
    }
}
