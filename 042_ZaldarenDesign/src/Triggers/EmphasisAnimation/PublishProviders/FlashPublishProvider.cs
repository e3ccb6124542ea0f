/*
 * Emphasis provider for a flash effect. It adds no constants of its own, and its body is five
 * opacity entries alternating 1, 0, 1, 0, 1.
 */
using Zaldaren.Design.Animations;
using Zaldaren.Design.Triggers.EmphasisAnimation.PublishJavascript;
using System.Collections.Generic;

namespace Zaldaren.Design.Triggers.EmphasisAnimation.PublishProviders;

public class FlashPublishProvider : EmphasisPublishProvider
{
    public FlashPublishProvider(IShapeEmphasisAnimation animation, IShape shape)
        : base(animation, shape)
    {
    }

    protected override IEnumerable<JavascriptAnimationOperation> GetBodyOperations()
    {
        // Each of the two operations is yielded several times and renders the same text each time,
        // for example {opacity: 1 }.
        var show = JavascriptAnimationOperation.Opacity(1f);
        var hide = JavascriptAnimationOperation.Opacity(0f);

        yield return show;
        yield return hide;
        yield return show;
        yield return hide;
        yield return show;
    }
}
