using System.Collections.Generic;
using System.Linq;
using Zaldaren.Design;
using Zaldaren.Design.Triggers;
using Guid = System.Guid;
using Design = Zaldaren.Design;

namespace ElbeLia.Triggers.Internal.ViewModel;

internal sealed class SceneWrapper : IScene {
	private readonly Design.IScene scene;
	private readonly ISlideWrapperService slideWrapperService;

	public IEnumerable<ISlide> Slides {
		get {
			// Built fresh as a list on every read, so each access calls the wrapper service again
			// and callers get a snapshot that later scene changes don't alter.
			return scene.Slides
				.Select(slide => slideWrapperService.Get(slide))
				.ToList();
		}
	}

	public string DisplayName => scene.DisplayName;

	public Guid Guid => scene.Guid;

	public SceneWrapper(Design.IScene scene, ISlideWrapperService slideWrapperService) {
		this.scene = scene;
		this.slideWrapperService = slideWrapperService;
	}
}
