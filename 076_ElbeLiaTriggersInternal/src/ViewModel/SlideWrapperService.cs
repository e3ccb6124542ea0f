/*
 * Hands out one cached SlideWrapper per slide Guid, adapting design-layer slides and layers to the
 * trigger ISlide interface. The whole cache is cleared when the project sends Disposing, and a
 * single entry is dropped when a slide's Removed message arrives. Each wrapper gets its shapes
 * through ShapeWrapperService, so shape wrappers are shared with that cache, and it uses its own
 * IShapeLookup, built by the factory, for FindShape. RootSlide and SubSlides build new wrappers
 * outside the cache, so equality compares the underlying slide rather than the wrapper reference.
 */
using System.Collections.Concurrent;
using Zaldaren.ApplicationDispatcher;
using Zaldaren.Design;
using Zaldaren.Design.Triggers;
using Zaldaren.Model.Player;
using ElbeLia.Triggers.Properties;
using Zaldaren.Timeline.Interfaces.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using static Zaldaren.Design.Slides.Messages;

namespace ElbeLia.Triggers.Internal.ViewModel
{
	internal sealed class SlideWrapperService : ISlideWrapperService, IDisposable
	{
		/// <summary>
		/// Typed as IDictionary, so Remove and the indexer go through the dictionary interface
		/// rather than the concurrent-specific methods.
		/// </summary>
		private readonly IDictionary<Guid, ISlide> cache = new ConcurrentDictionary<Guid, ISlide>();
		private readonly IDisposable clearSubscription;
		private readonly IDisposable removeSlideSubscription;
		private readonly ShapeLookup.Factory shapeLookupFactory;

		private readonly ShapeWrapperService shapeWrapperService;

		public SlideWrapperService(ShapeWrapperService shapeWrapperService,
			ShapeLookup.Factory shapeLookupFactory,
			IMessageDispatcher messageDispatcher)
		{
			this.shapeWrapperService = shapeWrapperService;
			this.shapeLookupFactory = shapeLookupFactory;
			this.clearSubscription = messageDispatcher.GetObservable<ProjectFileBase<Zaldaren.Design.IProject>.Messages.Disposing>()
				.Subscribe(_ => cache.Clear());
			this.removeSlideSubscription = messageDispatcher.GetObservable<Removed>()
				.Subscribe(message => cache.Remove(message.Slide.Guid));
		}

		public void Dispose()
		{
			clearSubscription.Dispose();
			removeSlideSubscription.Dispose();
		}

		public ISlide Get(ISlideBase slideBase)
		{
			// On a miss the new wrapper is stored through the indexer and returned; a hit returns
			// the stored instance.
			if (!cache.TryGetValue(slideBase.Guid, out ISlide slide))
			{
				slide = cache[slideBase.Guid] =
					new SlideWrapper(slideBase, shapeWrapperService, shapeLookupFactory, this);
			}

			return slide;
		}

		private sealed class SlideWrapper : ISlide, IHasRole
		{
			private readonly ShapeWrapperService shapeWrapperService;
			private readonly ShapeLookup.Factory shapeLookupFactory;
			private readonly IShapeLookup shapeLookup;
			private readonly ISlideWrapperService slideWrapperService;

			public SlideWrapper(ISlideBase slideBase, ShapeWrapperService shapeWrapperService,
				ShapeLookup.Factory shapeLookupFactory, ISlideWrapperService slideWrapperService)
			{
				this.shapeWrapperService = shapeWrapperService;
				this.shapeLookupFactory = shapeLookupFactory;
				this.slideWrapperService = slideWrapperService;
				// The lookup is built once per wrapper, so FindShape and BeginShapeCache share it.
				this.shapeLookup = shapeLookupFactory(slideBase);
				this.LegacySlide = slideBase;
			}

			public Guid Guid => LegacySlide.Guid;

			public string Name => LegacySlide.Name;

			/// <summary>
			/// Null when the slide, its root slide or the root's scene is missing; otherwise a new
			/// scene wrapper is built on every read.
			/// </summary>
			public IScene Scene => LegacySlide?.RootSlide?.Scene != null
				? new SceneWrapper(LegacySlide.RootSlide.Scene, slideWrapperService)
				: null;

			public string DisplayName => LegacySlide.DisplayName;

			public string SelfReferenceBlockText =>
				LegacySlide is ISubSlide ? Resources.ThisLayerLower : Resources.ThisSlideLower;

			public IEnumerable<IShape> Shapes =>
				LegacySlide.Shapes.Select(shape => shapeWrapperService.Get(shape)).ToList();

			public IEnumerable<IShape> SelectedShapes => LegacySlide.SelectedShapes
				.Select(shape => shapeWrapperService.Get(shape)).ToList();

			/// <summary>
			/// A root slide returns itself. A layer gets a new, uncached wrapper of its root, which
			/// still compares equal to the cached one through Equals.
			/// </summary>
			public ISlide RootSlide => LegacySlide.RootSlide != LegacySlide
				? new SlideWrapper(LegacySlide.RootSlide, shapeWrapperService, shapeLookupFactory, slideWrapperService)
				: this;

			/// <summary>
			/// Only a root design slide has sub-slides; any other slide base yields an empty list.
			/// </summary>
			public IEnumerable<ISlide> SubSlides
			{
				get
				{
					List<ISlide> slides = new List<ISlide>();

					if (LegacySlide is Zaldaren.Design.ISlide rootSlide)
					{
						slides.AddRange(
							rootSlide.SubSlides.Select(subSlide => new SlideWrapper(subSlide, shapeWrapperService,
								shapeLookupFactory, slideWrapperService)));
					}

					return slides;
				}
			}

			public IEnumerable<ITimelineCuePoint> TimelineCuePoints =>
				LegacySlide.TimelineCuePoints.Select(timelineCuePoint => new TimelineCuePointWrapper(timelineCuePoint));

			public ISlideBase LegacySlide { get; }

			public string SelfReferenceOptionText => IsLayer ? Zaldaren.Design.Properties.Resources.ThisLayer : Zaldaren.Design.Properties.Resources.ThisSlide;

			/// <summary>
			/// The slide duration is read as milliseconds, so 5000 gives five seconds.
			/// </summary>
			public TimeSpan Duration => TimeSpan.FromMilliseconds(LegacySlide.Duration);

			/// <summary>
			/// An embedded slide supplies its own navigation settings; any other slide uses its
			/// root slide's, and the result is null when the cast does not apply.
			/// </summary>
			public INavigationConfiguration NavigationConfiguration =>
				LegacySlide is IEmbeddedSlide
					? LegacySlide as INavigationConfiguration
					: LegacySlide.RootSlide as INavigationConfiguration;

			/// <summary>
			/// Buttons are tried in the order Next, Previous, Submit. The final (true, Guid.Empty)
			/// entry always matches, so Guid.Empty is returned when none is enabled; with no Next
			/// but a Previous button, the result is the Previous button's trigger Guid.
			/// </summary>
			public Guid FirstEnabledPlayerButtonGuid =>
				new[]
				{
					(NavigationConfiguration.HasNextButton, TriggerCollection.nextbuttonTriggerGuid),
					(NavigationConfiguration.HasPreviousButton, TriggerCollection.PrevButtonTriggerGuid),
					(NavigationConfiguration.HasSubmitButton, TriggerCollection.submitbuttonTriggerGuid),
					(true, Guid.Empty)
				}.FirstOrDefault(tuple => tuple.Item1).Item2;

			public bool IsLayer => LegacySlide.IsLayer;

			public IShape FindShape(Guid shapeGuid)
			{
				Zaldaren.Design.IShape shape = shapeLookup.FindShape(shapeGuid);
				return shape != null ? shapeWrapperService.Get(shape) : null;
			}

			/// <summary>
			/// The caller disposes the returned handle to end the lookup's cache scope.
			/// </summary>
			public IDisposable BeginShapeCache()
			{
				return shapeLookup.BeginCache();
			}

			/// <summary>
			/// Equality and the hash both rest on LegacySlide, so wrappers built outside the cache
			/// match cached ones for the same slide.
			/// </summary>
			public override bool Equals(object obj)
			{
				if (obj == null)
				{
					return false;
				}

				if (ReferenceEquals(this, obj))
				{
					return true;
				}

				if (obj.GetType() != GetType())
				{
					return false;
				}

				return Equals((SlideWrapper) obj);
			}

			public override int GetHashCode()
			{
				return LegacySlide != null ? LegacySlide.GetHashCode() : 0;
			}

			private bool Equals(SlideWrapper other)
			{
				return Equals(LegacySlide, other.LegacySlide);
			}

			/// <summary>
			/// The getter requires the slide to implement IHasRole, or the cast throws; setting the
			/// role always throws NotSupportedException.
			/// </summary>
			public string Role
			{
				get => ((IHasRole) LegacySlide).Role;
				set => throw new NotSupportedException();
			}

			public ISlideBase SlideBase => LegacySlide;
		}
	}
}
