/*
 * Frame contract: settable glossary, resource, navigation and transcript data, plus adding a
 * glossary term by title, text and translation id.
 */
using Zaldaren.Bridgewater.Player.Actions;

namespace Zaldaren.Bridgewater.Frame
{
    public interface IFrame
    {
        bwGlossaryData GlossaryData { get; set; }
        bwResourceData ResourceData { get; set; }
        bwNavData NavData { get; set; }
        bwTranscriptData TranscriptData { get; set; }
        void AddGlossaryTerm(string strTitle, string strText, string translationId);
    }
}
