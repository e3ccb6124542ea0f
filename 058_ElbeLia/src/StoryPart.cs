using Zaldaren.Document;
using Zaldaren.Document.Parts;

namespace ElbeLia;

sealed class StoryPart : MainPart
{
    public override string ContentType => "application/story+xml";

    protected override string TargetName => "story";

    protected override string TargetPath { get { return "story"; } }
}
