/*
 * Hands out one cached wrapper per design-layer shape, keyed by the shape's Guid, and adapts that
 * shape to the trigger view-model IShape and IMedia interfaces. A dispatcher subscription evicts
 * an entry when a Removed or NameChanged message names its shape, so the next Get builds a fresh
 * wrapper; this matters because a wrapper reads DisplayName only once, when it is built. The slide
 * service's constructor takes this service, so slides are reached through a Lazy that is resolved
 * on the first Slide read. Parent shapes are resolved back through this same cache. Most wrapper
 * members forward to the shape on every read, while MotionPaths, Animations and EmphasisAnimations
 * build new wrapper objects each time.
 */
using System.Collections.Concurrent;
using System.Reactive.Linq;
using System.Text.RegularExpressions;
using Zaldaren.ApplicationDispatcher;
using Zaldaren.Collections;
using Zaldaren.Design;
using Zaldaren.Design.Animations;
using Zaldaren.Design.Animations.Emphasis;
using Zaldaren.Design.Characters;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Shapes.Controls;
using Zaldaren.Design.Shapes.Controls.Dials;
using Zaldaren.Design.Shapes.MotionPaths;
using Zaldaren.Design.Triggers;
using Zaldaren.Design.UI.Ribbon;
using Zaldaren.Enums;
using Zaldaren.Model;
using ElbeLia.Triggers.Internal.ViewModel;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.Undo;
using System;
using System.Collections.Generic;
using System.Linq;
using static Zaldaren.Design.Shape.Messages;

namespace ElbeLia.Triggers.Internal.ViewModel
{
	internal sealed class ShapeWrapperService : IDisposable
	{
		private readonly IDisposable shapeRemovedSubscription;
		private readonly Lazy<SlideWrapperService> slideWrapperService;

		/// <summary>
		/// GetOrAdd may run the factory more than once when two threads miss the same Guid at the
		/// same moment, but only one wrapper is stored and returned to both callers.
		/// </summary>
		private readonly ConcurrentDictionary<Guid, ShapeWrapper> cache =
			new ConcurrentDictionary<Guid, ShapeWrapper>();

		public ShapeWrapperService(Lazy<SlideWrapperService> slideWrapperService,
			IMessageDispatcher messageDispatcher)
		{
			this.slideWrapperService = slideWrapperService;
			// Both message types are cast to IShapeMessage so one handler can read the shape Guid;
			// the removed wrapper is discarded, and a Guid not in the cache is ignored.
			this.shapeRemovedSubscription = messageDispatcher.Observe(typeof(Removed), typeof(NameChanged)).Cast<IShapeMessage>()
				.Subscribe(message => { cache.TryRemove(message.Shape.Guid, out ShapeWrapper instance); });
		}

		public void Dispose()
		{
			shapeRemovedSubscription.Dispose();
		}

		public IShape Get(Zaldaren.Design.IShape shape)
		{
			// The same wrapper instance comes back for a Guid until a Removed or NameChanged
			// message or Clear drops it.
			return cache.GetOrAdd(shape.Guid, _ => new ShapeWrapper(shape, this, slideWrapperService));
		}

		public void Clear()
		{
			cache.Clear();
		}

		private sealed class ShapeWrapper : IShape, IMedia
		{
			/// <summary>
			/// The two-character CRLF alternative comes first, so a Windows line break is matched
			/// and removed as one unit; a lone CR or LF is removed too.
			/// </summary>
			private static readonly Regex NormalizationRegex = new Regex("\\r\\n|\\r|\\n", RegexOptions.Compiled);
			private readonly Lazy<SlideWrapperService> slideWrapperService;
			private readonly Zaldaren.Design.IShape shape;
			private readonly ShapeWrapperService shapeWrapperService;

			public ShapeWrapper(Zaldaren.Design.IShape shape, ShapeWrapperService shapeWrapperService,
				Lazy<SlideWrapperService> slideWrapperService)
			{
				this.shape = shape;
				this.shapeWrapperService = shapeWrapperService;
				this.slideWrapperService = slideWrapperService;
				// Read once here, so a later rename is only seen after the service evicts this
				// wrapper; for example, "Start\r\nButton" becomes "StartButton", with no space
				// inserted.
				this.DisplayName = NormalizeString(shape.DisplayName);
			}

			public Guid Guid => shape.Guid;

			/// <summary>
			///     Gets a value indicating whether this instance is background audio.
			/// </summary>
			public bool IsBackgroundAudio => false;

			/// <summary>
			///     Gets a value indicating whether this instance is a result interaction.
			/// </summary>
			public bool IsResult => shape is IResultsInteraction;

			/// <summary>
			///     Gets a value indicating whether this instance is a sound.
			/// </summary>
			public bool IsSound => shape is ISound;

			/// <summary>
			///     Gets a value indicating whether this instance is a video.
			/// </summary>
			public bool IsVideo => shape is IVideoShape;

			/// <summary>
			///     Gets a value indicating whether this instance is a slider.
			/// </summary>
			public bool IsSlider => shape is ISlider;

			/// <summary>
			///     Gets a value indicating whether this instance is an interaction.
			/// </summary>
			public bool IsInteraction => shape is IInteraction;

			/// <summary>
			///     Gets a value indicating whether this instance is a motion path.
			/// </summary>
			public bool IsMotionPath => shape is Zaldaren.Design.Shapes.MotionPaths.IMotionPath;

			/// <summary>
			///     Gets a value indicating whether this instance is a non-visual shape.
			/// </summary>
			public bool IsNonVisual => shape.IsNonVisual;

			public bool SupportsMotionPathAnimation => shape.SupportsMotionPathAnimation;
			public bool SupportsEmphasisAnimation => shape.SupportsEmphasisAnimation;

			public string DisplayName { get; }

			/// <summary>
			///     Gets a value indicating whether this instance can have triggers.
			/// </summary>
			public bool CanHaveTriggers => (shape as ITriggerProvider)?.CanHaveTriggers ?? false;

			public Zaldaren.Design.IShape LegacyShape => shape;

			public int ZOrder => shape.ZOrder;

			/// <summary>
			/// Each read wraps every motion path again and returns a new list, so callers should
			/// keep the result rather than read the property repeatedly.
			/// </summary>
			public IEnumerable<IMotionPath> MotionPaths =>
				shape.Animations.MotionPaths
					.Select<Zaldaren.Design.Shapes.MotionPaths.IMotionPath, MotionPathWrapper>(motionPath =>
						new MotionPathWrapper(motionPath, this)).Cast<IMotionPath>().ToList();

			/// <summary>
			/// Holds at most two entries, entrance before exit, and is empty when the shape has
			/// neither; only the animation type is carried, not the animation itself.
			/// </summary>
			public IEnumerable<IAnimation> Animations
			{
				get
				{
					List<IAnimation> animations = new List<IAnimation>();
					if (shape.Animations.Entrance != null)
					{
						animations.Add(new AnimationWrapper(AnimationType.Entrance));
					}

					if (shape.Animations.Exit != null)
					{
						animations.Add(new AnimationWrapper(AnimationType.Exit));
					}

					return animations;
				}
			}

			/// <summary>
			/// Deferred query over the live collection, and it passes the raw shape.DisplayName, so
			/// line breaks stay in, unlike the normalized DisplayName above.
			/// </summary>
			public IEnumerable<IEmphasisAnimation> EmphasisAnimations =>
				shape.Animations.EmphasisAnimations.Select(emphasisAnimation => new EmphasisAnimationWrapper(
					emphasisAnimation.Guid, emphasisAnimation.EmphasisType, shape.DisplayName));

			public Zaldaren.Design.ShapeGroup ShapeGroup => shape.ShapeGroup;

			/// <summary>
			/// The first read resolves the lazy slide service, and the slide wrapper comes from
			/// that service's own cache.
			/// </summary>
			public ISlide Slide => slideWrapperService.Value.Get(shape.Slide);

			/// <summary>
			/// Null when the shape does not format text.
			/// </summary>
			public string Customtext => (shape as ITextFormatter)?.PlainText;

			/// <summary>
			///     Gets the correct localised description of this shapes objects for the Wizard.
			/// </summary>
			public string PluralTriggerDescription => shape.PluralTriggerDescription;

			public IEnumerable<string> StateNames => LegacyShape.StateNames;
			public bool SupportsStates => shape.SupportsStates;

			/// <summary>
			/// Parents go through the same cache, so repeated reads return the same wrapper; a
			/// shape with no parent gives null.
			/// </summary>
			public IShape Parent => shape.Parent != null ? shapeWrapperService.Get(shape.Parent) : null;

			public IDialData DialData => shape.DialData;

			/// <summary>
			/// True only for a character shape whose configuration says Illustrated; other
			/// character types and ordinary shapes are false.
			/// </summary>
			private bool IsIllustratedCharacterShape => shape is ICharacterShape characterShape
			                                            && characterShape.Configuration.CharacterType ==
			                                            CharacterType.Illustrated;

			/// <summary>
			/// For illustrated characters, the factory's state-name set supplies a category (Item1)
			/// and the character states (Item2). The shape's own state map is flattened into
			/// name/category pairs, and any name that matches a character state is dropped,
			/// ignoring case. The character states are then appended under the character category.
			/// For example, {"Normal": ["Hover", "happy"]} with character state "Happy" gives
			/// Hover/Normal followed by every character state, including Happy, under the character
			/// category.
			/// </summary>
			public IEnumerable<IStateName> GetAllStateNames()
			{
				List<string> characterStateNames = new List<string>();
				string characterStateCategory = string.Empty;

				if (IsIllustratedCharacterShape)
				{
					ICharacterShapeStateNames stateNames =
						((ICharacterShapeFactory)new CharacterShapeFactory()).CreateStateNames(CharacterType.Illustrated);
					characterStateCategory = stateNames.Names.Item1;
					IEnumerable<IShapeStateName> characterStates = stateNames.Names.Item2;
					characterStateNames.AddRange(characterStates.Select(shapeStateName => shapeStateName.Name));
				}

				List<IStateName> stateNamesList = shape.GetAllStateNames().ToArray()
					.SelectMany(entry => entry.Value, (entry, stateName) => new
					{
						entry,
						stateName
					}).Where(a => !characterStateNames.Contains(a.stateName, StringComparer.InvariantCultureIgnoreCase))
					.Select(a => new StateName(a.stateName, a.entry.Key))
					.ToList<IStateName>();

				stateNamesList.AddRange(characterStateNames.Select(characterState =>
					new StateName(characterState, characterStateCategory)));

				return stateNamesList;
			}

			public string GetDefaultTypeName()
			{
				return shape.GetDefaultTypeName();
			}

			public void AddStateIfNeeded(string stateName)
			{
				shape.AddStateIfNeeded(stateName);
			}

			/// <summary>
			/// The collection is added to the undo group before the new animation goes in, and the
			/// time-layer context of the shape is invalidated after the change. The returned
			/// wrapper is built inside the using block, so the group closes only after it exists.
			/// </summary>
			public IEmphasisAnimation AddEmphasisAnimation(ShapeEmphasisAnimation emphasisType)
			{
				using (IUndoGroup undoGroup = UndoExtensions.UndoManager.BeginUndoGrouping(Zaldaren.Design.Properties.Resources.NewEmphasisAnimation))
				{
					undoGroup.Add(shape.Animations.EmphasisAnimations);
					IShapeEmphasisAnimation emphasisAnimation =
						EmphasisAnimationFactory.CreateEmphasisAnimation(emphasisType);
					shape.Animations.EmphasisAnimations.Add(emphasisAnimation);
					AnimationContext.InvalidateTimeLayerContext(shape);
					return new EmphasisAnimationWrapper(emphasisAnimation.Guid, emphasisAnimation.EmphasisType,
						shape.DisplayName);
				}
			}

			/// <summary>
			/// Shapes that are not trigger providers support no events.
			/// </summary>
			public bool SupportsEvent(string eventId)
			{
				return (shape as ITriggerProvider)?.SupportsEvent(eventId) ?? false;
			}

			/// <summary>
			/// Null and empty both give an empty string, so DisplayName is never null.
			/// </summary>
			private static string NormalizeString(string value)
			{
				if (string.IsNullOrEmpty(value))
				{
					return string.Empty;
				}

				return NormalizationRegex.Replace(value, "");
			}
		}
	}
}
