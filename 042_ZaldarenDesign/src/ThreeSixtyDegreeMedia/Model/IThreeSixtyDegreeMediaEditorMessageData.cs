/*
 * Serializes editor message data to JSON, optionally filtering ignored properties.
 */
namespace Zaldaren.Design.ThreeSixtyDegreeMedia.Model
{
    internal interface IThreeSixtyDegreeMediaEditorMessageData
    {
        string ToJson(bool filterIgnoredProperties = false);
    }
}
