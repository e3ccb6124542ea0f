using System.Collections.Generic;
using System.Linq;
using Zaldaren.Design;

namespace ElbeLia.AI.Chat.ProjectModel;

/// <summary>
/// The timelines of a slide's root slide and of its layers (layer order), each with its cue points.
/// </summary>
internal static class TimelineContextBuilder
{
	internal static TimelineContextModel[] Build(ISlideBase slideBase)
	{
		if (slideBase == null)
		{
			return [];
		}

		var rootSlide = SlideContextHelper.GetRootSlide(slideBase);
		var timelines = new List<ISlideBase> { rootSlide };
		if (rootSlide is ISlide { HasSubSlides: true } slide)
		{
			timelines.AddRange(slide.SubSlides.Cast<ISubSlide>().OrderBy(layer => layer.Index));
		}

		return timelines.Select(owner => new TimelineContextModel
		{
			Id = owner.UniqueKey,
			Name = owner.DisplayName,
			CuePoints = (owner.TimelineCuePoints?.ToList() ?? [])
				.OrderBy(cuePoint => cuePoint.Time)
				.Select(cuePoint => new TimelineCuePointContextModel
				{
					Id = cuePoint.Id,
					Name = cuePoint.Name,
					// Timeline times are in milliseconds.
					TimeSeconds = cuePoint.Time / 1000.0
				}).ToArray()
		}).ToArray();
	}
}
