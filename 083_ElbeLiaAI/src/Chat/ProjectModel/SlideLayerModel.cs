/*
 * Serializable description of one slide layer. The position and count fields help a reader place
 * it among its siblings on the root slide. Its stack fields are filled from ISubSlide data by
 * SlideModelFactory.
 */
using System.ComponentModel;

namespace ElbeLia.AI.Chat.ProjectModel;

internal sealed class SlideLayerModel : SlideModelBase
{
	public SlideLayerModel()
	{
	}

	[Description("Id of the root content slide. Use as targetLayerId for the base layer when moving shapes.")]
	public string RootSlideId { get; internal set; }

	/// <summary>
	/// SlideModelFactory sets this to subSlide.Index + 1, so Index 0 gives 1.
	/// </summary>
	[Description("Among named sublayers on this root slide only: 1-based stack position counting up from the overlay nearest the root/base slide row (matches ManageSlideLayers list ordering with index field but 1-based). 1 = nearest the base slide row.")]
	public int? StackPositionFromBottomAmongSublayers { get; internal set; }

	[Description("Count of named sublayers on the root slide (does not include the base slide row).")]
	public int? SublayerStackCountOnRootSlide { get; internal set; }

	[SchemaIgnore]
	[Description($"All named layers on this layer's root slide in stack order, including this layer. Use an entry's id as showSubSlide/hideSubSlide targetId. Null when this layer is listed inside another model.")]
	public SlideLayerModel[] RootSlideLayers { get; internal set; }
}
