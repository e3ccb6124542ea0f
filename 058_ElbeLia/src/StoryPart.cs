/*
 * Declares the package main part for story XML content, with both its target name and path set to
 * story.
 */
using Zaldaren.Document;
using Zaldaren.Document.Parts;

namespace ElbeLia;

sealed class StoryPart : MainPart
{
    public override string ContentType => "application/story+xml";

    protected internal override string TargetName => "story";

    protected internal override string TargetPath { get { return "story"; } }
}
