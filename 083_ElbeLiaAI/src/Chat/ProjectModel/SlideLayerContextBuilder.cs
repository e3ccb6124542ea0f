/*
 * Lists the layers of the root slide that owns the given slide or layer, sorted by Index, as
 * minimal SlideLayerModel entries. It returns an empty array when the root is not an ISlide or has
 * no SubSlides.
 */
using System.Collections.Generic;
using System.Linq;
using Zaldaren.Design;

namespace ElbeLia.AI.Chat.ProjectModel;

internal static class SlideLayerContextBuilder
{
	internal static SlideLayerModel[] Build(ISlideBase slideBase)
	{
		var rootSlide = SlideContextHelper.GetRootSlide(slideBase) as ISlide;
		if (rootSlide?.SubSlides == null)
		{
			return [];
		}

		var layers = new List<ISubSlide>();
		foreach (var layer in rootSlide.SubSlides)
		{
			layers.Add(layer);
		}

		return layers.OrderBy(layer => layer.Index)
					 .Select(layer => new SlideLayerModel
					 {
						 SlideKind = SlideKind.Layer,
						 Id = layer.UniqueKey,
						 DisplayName = layer.DisplayName,
						 RootSlideId = rootSlide.UniqueKey
					 }).ToArray();
	}
}
