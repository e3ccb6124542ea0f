/*
 * Exposes a project's scenes as review scenes, mapping each scene name to a new ReviewScene. The
 * mapping runs lazily on every enumeration, so it reflects the scenes present at that moment.
 */
using System.Linq;
using System.Collections;
using Zaldaren.Player;
using System.Collections.Generic;

namespace Zaldaren.Design.Publish.ThreeSixty.Model;

internal sealed class ReviewScenes : IEnumerable<IThreeSixtyReviewScene>
{
    private readonly IProject project;

    public ReviewScenes(IProject project) => this.project = project;

    public IEnumerator<IThreeSixtyReviewScene> GetEnumerator() => project.Scenes.Select(scene => new ReviewScene(scene.Name)).GetEnumerator();

    IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
}
