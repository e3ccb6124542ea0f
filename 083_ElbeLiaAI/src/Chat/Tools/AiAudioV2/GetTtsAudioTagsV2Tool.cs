/*
 * Serves a fixed block of guidance text about bracketed audio tags in TTS scripts, behind the AI
 * Audio V2 feature gate. The tool takes no arguments and changes nothing in the project.
 */
using System.ComponentModel;
using Zaldaren.Configuration;
using ElbeLia.AI.Analytics;
using ElbeLia.AI.Chat.Tools.Args;
using ElbeLia.AI.Chat.Tools.ToolResults;
using Zaldaren.Undo;

namespace ElbeLia.AI.Chat.Tools.AiAudioV2
{
    [Description("Returns guidance for ElevenLabs audio tags used inside TTS script text. Call before writing expressive delivery, emotion, whispers, laughs, accents, sound effects, or other performance cues in Text. Audio tags only work with models whose SupportsAudioTags is true in GetTtsModelsV2Tool.")]
    internal sealed class GetTtsAudioTagsV2Tool : SyncToolBase<EmptyToolArgs>
    {
        /// <summary>
        /// The guidance is a raw string literal, so the whitespace before the closing quotes is
        /// removed from every line. That lets the text stay indented here without the indent
        /// reaching the model. It names eleven_v3 and eleven_v4 as the tag-aware models and gives
        /// rules for placing tags: right before or after the words they change, short phrases,
        /// combining without conflicts. It then lists tag categories with examples, paired good and
        /// bad usages, and tips on matching voices, punctuation, SSML alternatives and Stability.
        /// Being internal const, other code in the assembly can reuse the same text.
        /// </summary>
        internal const string Guidance = """
            Audio tags are performance cues wrapped in square brackets inside the TTS script.
            They work only with eleven_v3 and eleven_v4 (SupportsAudioTags is true in GetTtsModelsV2Tool), and the same
            rules apply to both. Other models (eleven_multilingual_v2, eleven_flash_v2_5) do not interpret them.
            If the user does not need expressive delivery, skip tags instead of inventing them.

            Place a tag immediately before (or immediately after) the words it modifies, or at a natural pause. Tag each
            passage whose delivery should change rather than relying on an earlier tag to carry over. Keep each tag to a
            short descriptive phrase, such as [warm, intimate narration], not a full sentence. You can combine tags for more
            complex delivery, e.g. [whispering, fearful] or [sighs] [tired], but avoid conflicting tags in the same clause.
            Describe the voice clearly — [low, gravelly voice] rather than [gravel] — so a delivery tag is not read as a sound cue.

            Categories and example tags:
            - Emotions: [sad], [angry], [happily], [sorrowful], [excited], [nervous], [worried], [surprised], [frustrated],
              [annoyed], [tired], [sarcastically], [curious], [cautiously], [panicking]
            - Delivery / volume: [whispers], [whispering], [shouts], [shouting], [booming], [quietly], [loudly], [softly]
            - Pacing / narrative: [slowly], [rushed], [drawn out], [pause], [pauses], [stammers], [awe], [dramatic tone]
            - Human reactions: [laughs], [laughing], [chuckles], [sighs], [clears throat], [coughing], [gasps], [gulps],
              [swallows], [exhales]
            - Accents / character (use sparingly; results vary by voice): [strong French accent], [British accent],
              [Australian accent], [pirate voice]
            - Sound effects (use only when the user wants them): [applause], [clapping], [explosion], [gunshot]

            Good:
            [whispering] I think someone's nearby. [pause] Stay quiet.
            He cuts past one defender — [excited] here comes the cross — [shouting] Goal!
            [nervously] I'm not sure this will work. [gulps] But let's try anyway.

            Bad (too long / full sentences in the brackets):
            [speaks with a slight nervous tremor while gradually becoming more confident throughout the lesson]
            [says this in an excited but also slightly sarcastic tone as if telling a joke to coworkers]

            Tips:
            - Match tags to the voice. A voice can attempt a tag it was not trained on (a calm voice asked to [shout]),
              but the result may not be convincing, and a voice that doesn't suit the delivery may read the tag aloud
              instead of performing it. Tag-heavy scripts need a voice with a wide emotional range.
            - Use tags intentionally at emotional beats — do not tag every sentence.
            - Punctuation and layout still matter: ellipses (...) add a trailing pause and weight, a line break adds a
              longer beat, commas give natural breaths, full stops and exclamation marks shape the emotion, and
              CAPITALIZATION adds emphasis.
            - SSML, including break tags, is not supported. Instead: pauses with [pause], an ellipsis, or a line break;
              slower speech with [slowly] or [drawn out]; faster with [rushed]; emphasis with [shouts] or capitals; a
              higher pitch with an emotion such as [excited]; a lower one with [softly] or [sorrowful].
            - For maximum responsiveness to tags, keep Stability toward creative/natural (lower/mid), not fully robust.
            """;

        public override ResponseType ResponseType => ResponseType.Conversation;

        /// <summary>
        /// This runs synchronously because the result is a constant and needs no I/O or thread
        /// switch. The args and undo group are not used.
        /// </summary>
        protected override IToolResult Execute(string toolCallId, EmptyToolArgs args, IUndoGroup undoGroup)
        {
            // This is the same gate and wording as the other V2 tools, so the chat sees one
            // consistent message when the feature is off.
            if (!Features.AiAudioVoicesV2.IsAvailable())
            {
                return ToolResult.Failure("These AI Audio tools need the new AI Audio voices, which aren't turned on. Tell the user AI Audio isn't available in this chat right now.");
            }

            // Every successful call returns the identical Guidance text.
            return ToolResult.Success(Guidance);
        }
    }
}
