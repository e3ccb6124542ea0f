/*
 * Implements a sub-slide layer for a results interaction, stored in XML under the name
 * resultSldLayer. Its four constructors hand creation, copying, XML loading and binary
 * deserialization straight to SubSlide. Its only behavior is GUID propagation: after the base
 * update, a GUID change is also passed to the interaction found on the root slide.
 */
using Zaldaren;
using System;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Bridgewater.Player.Actions.Media;
using Zaldaren.Bridgewater.Player.Actions.Object;
using Zaldaren.Bridgewater.Player.Objects;
using Zaldaren.Collections;
using Zaldaren.Design;
using Zaldaren.Design.Publish.Player;
using Zaldaren.Drawing;
using Zaldaren.Globalization;
using Zaldaren.Resources;
using Zaldaren.Runtime.Serialization;
using ElbeLia.Properties;
using ElbeLia.Slides;
using Zaldaren.Timeline.Model;

namespace ElbeLia.Shapes.Interactions
{
[Serializable]
public sealed class ResultSubSlide : SubSlide
{
#region Constructors

public ResultSubSlide(ISubSlides subSlides)
  : base(subSlides)
{
}

public ResultSubSlide(ResultSubSlide other, CopyOptions copyOptions)
  : base(other, copyOptions)
{
}

public ResultSubSlide(XElement xelement, IXContext context)
  : base(xelement, context)
{
}

public ResultSubSlide(SerializationInfo info, StreamingContext context)
  : base(info, context)
{
}

#endregion
#region Public Properties

internal const string LocalName = "resultSldLayer";

protected override XName XName => LocalName;
#endregion

public override void UpdateGuids(GuidChangedEventArgs e)
{
  base.UpdateGuids(e);
  // The change is forwarded only when the root slide is a storyline slide whose interaction is a
  // results interaction. In every other case only the base update applies.
  if (RootSlide is not IStorylineSlideBase storylineSlide)
  {
    return;
  }
  if (storylineSlide.GetInteraction() is not IResultsInteraction resultsInteraction)
  {
    return;
  }
  ((ITimeCollectionItem)resultsInteraction).UpdateGuids(e);
}
}
}
