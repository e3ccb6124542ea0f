/*
 * Supplies JavaScript constant assignments, chosen by a reverse flag, and one body action that
 * returns script text.
 */
using Zaldaren.Design.Triggers.EmphasisAnimation.PublishJavascript;
using System.Collections.Generic;

namespace Zaldaren.Design.Triggers.EmphasisAnimation;

public interface IEmphasisAnimationPublishProvider
{
	IEnumerable<JavascriptConstAssignment> GetConstants(bool reverse);
	IJavascriptAnimationAction GetBodyAction();
}
