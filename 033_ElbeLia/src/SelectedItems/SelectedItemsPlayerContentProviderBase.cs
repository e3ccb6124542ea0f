/*
 * Abstract player content made from a subset of a project's slides, which subclasses store in the
 * shared slides field and refresh when the selection changes. Data tied to the selection is
 * computed from that list: duration, slide count, search data, transcripts, translation units and
 * the slide bank. Everything else is forwarded to the project that ProjectProvider.Current returns
 * at the moment of the call. That includes frame, scoring, quizzes, variables, languages and
 * windows. Subclasses supply the start scene, the outline, the scene list and which player frame
 * parts exist. BeginWrite and EndWrite must be called as a pair, because undo registration stays
 * off between them.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Zaldaren.Bridgewater.Frame;
using Zaldaren.Bridgewater.Meta;
using Zaldaren.Bridgewater.Player;
using Zaldaren.Bridgewater.Player.Objects;
using Zaldaren.Bridgewater.Player.Windows;
using Zaldaren.Collections;
using Zaldaren.Design;
using Zaldaren.Design.Publish;
using Zaldaren.Enums;
using Zaldaren.Model;
using Zaldaren.Player;
using Zaldaren.Globalization;
using Zaldaren.Translation;

namespace ElbeLia.SelectedItems
{
	public abstract class SelectedItemsPlayerContentProviderBase : IPlayerContentProvider, IPlayerContent, ISlideNumbering
	{
		/// <summary>
		/// Assigned by subclasses. It must be non-null before any member that enumerates it is
		/// read.
		/// </summary>
		protected IList<ISlide> slides;

		public abstract IPlayerScene GetStartScene { get; }

		public abstract IPlayerOutline Outline { get; }

		protected abstract bool HasPlayerBottomButtons { get; }

		protected abstract bool HasPlayerSideBar { get; }

		protected abstract bool HasPlayerTitleLinks { get; }

		/// <summary>
		/// The frame size depends on the abstract flags, so only frame parts used by the selection
		/// enlarge it.
		/// </summary>
		public Size SizeWithFrame => Project.GetSizeWithFrame(HasPlayerBottomButtons, HasPlayerSideBar, HasPlayerTitleLinks);

		public Size Size => Project.Size;

		public virtual PlayerWriterType PublishType => PlayerWriterType.Project;

		public IPlayerCache Cache => Project.PlayerCache;

		public IPlayerPublishSettings PlayerPublishSettings => Project.PlayerPublishSettings;

		public IPlayerFrameData PlayerFrameData => Project.PlayerData;

		public RenderingEngineType RenderingEngineType => Project.RenderingEngineType;
		public abstract IList<IPlayerScene> GetScenes(IPlayerService service);

		/// <summary>
		/// Cast requires every slide to implement IPlayerSearch, otherwise enumerating the result
		/// throws.
		/// </summary>
		public IList<IPlayerSearch> SearchData => slides.Cast<IPlayerSearch>().ToList();

		public IList<IPlayerTranscript> Transcripts => slides.Cast<IPlayerTranscript>().ToList();

		public IPlayerContent PlayerContent => this;


		public IEnumerable<ITranslationTextUnit> GetTranslationTextItemsForTarget(TranslationTarget target, ILanguage language)
			=> slides.SelectMany(slide => slide.GetTranslationTextItemsForTarget(target, language));



		/// <summary>
		/// Static and read on every access, so a change of the current project affects all
		/// forwarding members.
		/// </summary>
		protected static IProject Project => ProjectProvider.Current;

		/// <summary>
		/// Sum of slide durations, treated as milliseconds in GetMetaObject.
		/// </summary>
		private int Duration => slides.Sum(s => s.Duration);

		private int SlideCount => slides.Count;

		public IPlayerContentProgressCountProvider CreateContentProgressCountProvider(IPlayerService playerService)
		{
			return new DefaultPlayerContentProgressCountProvider(playerService, PlayerContent);
		}

		/// <summary>
		/// Starts from the project's meta object and overwrites duration and slide counts with
		/// values for the selection. For example, slides of 4000, 6000 and 5000 ms give a 15-second
		/// duration, and ViewSlides is 3.
		/// </summary>
		public bwMeta GetMetaObject(IPlayerService service, ILanguage language)
		{
			var meta = Project.GetMetaObject(service, language);
			meta.Project.Duration = MetaHelper.DurationToString(TimeSpan.FromMilliseconds(Duration));
			meta.Project.SlideMeta.ViewSlides = (uint)SlideCount;
			meta.Project.SlideMeta.SlideCountDescription = SlidesMetadata.FormatDescription(SlideCount, meta.Project.SlideMeta.Moniker, meta.Project.SlideMeta.MonikerPlural);
			return meta;
		}

		public bool UsesSlide(Guid slideGuid) => slides.Any(s => s.Guid == slideGuid);

		public IPlayerSlideBank GetSlideBank(IPlayerService service)
		{
			// Only slides that implement IPlayerSlideDraw go into the bank, and other slides are
			// ignored.
			return new SelectedSlidesSlideBank(slides.OfType<IPlayerSlideDraw>().ToList(), Project);
		}

		public Image GetThumbnail()
=> null;

		public int GetPublishFlags(PlayerParts parts)
=> Project.GetPublishFlags(parts);

		public bwFrame GetFrameObject(IPlayerService service, bwContent content)
=> Project.GetFrameObject(service, content);

		bwLanguageFrame IPlayerContent.GetLanguageFrameObject(IPlayerService service, bwContent content, bwFrame frame, ILanguage language)
=> Project.GetLanguageFrameObject(service, content, frame, language);

		public bwContent GetContentObject(IPlayerService service)
=> Project.GetContentObject(service, PlayerContent);

		public IPlayerScoring GetScoring(IPlayerService service)
=> Project.GetScoring(service);

		public IList<IPlayerQuiz> GetQuizzes(IPlayerService service) => Project.GetQuizzes(service);

		public IList<IPlayerTimer> GetTimers(IPlayerService service) => Project.GetTimers(service);

		public IList<bwWindow> GetWindows(IPlayerService service) => Project.GetWindows(service);

		public IList<ILanguage> GetLanguages(IPlayerService service) => Project.GetLanguages(service);

		public IList<bwVariable> GetVariables(IPlayerService service) => Project.GetVariables(service);

		public IList<bwPlayerVariable> GetPlayerVariables(IPlayerService service) => Project.GetPlayerVariables(service);

		/// <summary>
		/// Undo registration stays disabled until EndWrite runs, whether or not writing was
		/// cancelled.
		/// </summary>
		public void BeginWrite()
		{
			Project.AddMaxPictureAssetSizes(null);
			Project.UndoManager.DisableUndoRegistration();
		}

		public void EndWrite(bool cancelled) => Project.UndoManager.EnableUndoRegistration();


		public IList<bwActionLink> GetActionLinks(IPlayerService playerService) => Project.GetActionLinks(playerService);

		public IList<bwBackgroundPlaylist> GetBackgroundAudio(IPlayerService playerService) => Project.GetBackgroundAudio(playerService);

		/// <summary>
		/// Numbering comes from the first slide whose scene implements ISlideNumbering. If no scene
		/// does, nothing is assigned.
		/// </summary>
		public void AssignNumberingData(bwContent content) => slides.Select(s => s.Scene).OfType<ISlideNumbering>().FirstOrDefault()?.AssignNumberingData(content);

		/// <summary>
		/// Extra scenes that subclasses append after their content scenes. A Story whose player
		/// type is not "unified" gets a prompt scene and a message scene built from its quiz
		/// manager. Any other Story gets only the prompt scene, and non-Story projects get none.
		/// </summary>
		protected IEnumerable<IPlayerScene> GetMessageScenes()
		{
			if (Project is Story story && Project.PlayerFrameData.PlayerType != "unified")
			{
				return new IPlayerScene[]
				{
					new PromptScene(Project.PlayerData),
					ProjectFile.ProjectRules.CreateMessageScene(Project.MessageSceneName, story.QuizManager)
				};
			}

			if (Project is Story)
			{
				return [new PromptScene(Project.PlayerData)];
			}

			return [];
		}

		/// <summary>
		/// Narrows the project's own slide bank to the slides referenced by the selected draw
		/// slides.
		/// </summary>
		private sealed class SelectedSlidesSlideBank : IPlayerSlideBank
		{
			private readonly List<IPlayerSlideDraw> selectedSlideDraws;
			private readonly IProject project;

			public SelectedSlidesSlideBank(List<IPlayerSlideDraw> selectedSlideDraws, IProject project)
			{
				this.selectedSlideDraws = selectedSlideDraws;
				this.project = project;
			}

			/// <summary>
			/// An empty bank object is returned, not the project's.
			/// </summary>
			public bwSlideBank GetSlideBankObject(IPlayerService service) => new();

			/// <summary>
			/// Returns null rather than an empty list when there are no draw slides or when the
			/// project bank is missing or empty.
			/// </summary>
			public IList<IPlayerSlide> GetSlides(IPlayerService service)
			{
				if (selectedSlideDraws.Count <= 0)
				{
					return null;
				}

				var storyboard = project.GetSlideBank(service);
				var slides = storyboard?.GetSlides(service);

				if (slides == null || !slides.Any())
				{
					return null;
				}

				var collection = new List<IPlayerSlide>(slides);
				var slideRefs = new List<bwSlideRef>();
				// Collects slide references from every selected draw slide, skipping any that
				// return null.
				foreach (var slideDraw in selectedSlideDraws)
				{
					var drawSlideRefs = slideDraw.GetSlideRefs();
					if (drawSlideRefs != null)
					{
						slideRefs.AddRange(drawSlideRefs);
					}
				}

				// Keeps a bank slide only if its UniqueKey equals some reference's SlideId. For
				// example, with bank slides A, B and C and references to A and C, the result is A
				// and C.
				collection.RemoveAll(slide => slideRefs.Find(refs => refs.SlideId == (slide as ISlide).UniqueKey) == null);

				return collection;
			}
		}
	}
}
