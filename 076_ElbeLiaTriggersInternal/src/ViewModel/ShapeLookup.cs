using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Disposables;
using Zaldaren.Design;
using Design = Zaldaren.Design;

namespace ElbeLia.Triggers.Internal.ViewModel;

internal sealed class ShapeLookup : IShapeLookup {
	public delegate IShapeLookup Factory(ISlideBase slideBase);

	private int cacheDepth;
	private readonly ISlideBase slideBase;
	private readonly ConcurrentDictionary<Guid, Design.IShape> shapeCache = new();

	public ShapeLookup(ISlideBase slideBase) {
		this.slideBase = slideBase;
	}

	public Design.IShape FindShape(Guid shapeGuid) {
		// Searches the slide itself, plus its root slide when it is a sub-slide, or the root
		// slide's sub-slides when it is a slide; the first match wins.
		Design.IShape FindShape(Guid guid) {
			var slideBases = new List<ISlideBase> { slideBase };

			if (slideBase is ISubSlide subSlide) {
				slideBases.Add(subSlide.RootSlide);
			}

			if (slideBase is Design.ISlide slide) {
				slideBases.AddRange(slide.RootSlide.SubSlides);
			}

			return (from potentialSlideBase in slideBases.Distinct()
					where potentialSlideBase is not null
					from shape in potentialSlideBase.Shapes
					where TriggerObjectHelper.ShapeHasGuid(guid, shape)
					select shape)
						.FirstOrDefault();
		}

		// Outside a BeginCache scope every call searches afresh, so shape changes are seen
		// immediately.
		if (cacheDepth <= 0) {
			return FindShape(shapeGuid);
		}

		// A missed lookup caches null too, so a shape added during the scope stays unfound until
		// the cache clears.
		return shapeCache.GetOrAdd(shapeGuid, guid => {
			return FindShape(guid);
		});
	}

	/// <summary>
	/// Scopes nest: the cache is cleared only when the outermost scope is disposed, bringing the
	/// depth back to zero.
	/// </summary>
	public IDisposable BeginCache() {
		cacheDepth++;

		return Disposable.Create(() => {
			if (--cacheDepth <= 0) {
				shapeCache.Clear();
			}
		});
	}
}
