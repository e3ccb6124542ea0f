/*
 * Describes where a caption file came from: the authoring tool, its version if known, whether the
 * file holds one language or several, and optional source checksums. The validator reads it to
 * decide whether to handle per-language text and whether text needs its HTML encoding repaired.
 */
namespace Zaldaren.ClosedCaptions
{
    using System;
    using System.Collections.Generic;

    public class ClosedCaptionsFileSource
    {
        public ClosedCaptionsFileSource(
            ClosedCaptionsAuthoringTool authoringTool,
            ClosedCaptionsLanguageSupport languageSupport = ClosedCaptionsLanguageSupport.Single,
            Dictionary<string, string> sourceCheckSums = null) : this(authoringTool, languageSupport, (Version)null, sourceCheckSums)
        {
        }

        public ClosedCaptionsFileSource(
            ClosedCaptionsAuthoringTool authoringTool,
            ClosedCaptionsLanguageSupport languageSupport,
            Version authoringToolVersion,
            Dictionary<string, string> sourceCheckSums = null)
        {
            this.AuthoringTool = authoringTool;
            this.AuthoringToolVersion = authoringToolVersion;
            this.LanguageSupport = languageSupport;
            this.SourceCheckSums = sourceCheckSums;
        }

        public ClosedCaptionsAuthoringTool AuthoringTool { get; }

        public Version AuthoringToolVersion { get; }

        public ClosedCaptionsLanguageSupport LanguageSupport { get; }
        
        public Dictionary<string, string> SourceCheckSums { get; }

        public bool IsExternalAuthoringTool()
        {
            // Any tool other than ClosedCaptionsEditor counts as external.
            return this.AuthoringTool != ClosedCaptionsAuthoringTool.ClosedCaptionsEditor;
        }

        public bool HasKnownAuthoringToolVersion()
        {
            return this.AuthoringToolVersion != null;
        }
    }
}
