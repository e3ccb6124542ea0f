using Zaldaren.Document;
using Zaldaren.Document.Parts;

namespace ElbeLia;

sealed class StoryThemePart : MainPart
{
    public override string ContentType => "application/story+xml";

    protected override string TargetName => "story";

    protected override string TargetPath { get { return "theme"; } }
}
