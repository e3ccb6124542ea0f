/*
 * Supplies player content for the currently selected slides, deriving scenes as the distinct
 * parents of those slides. The list of scenes decides the mode. If every scene is a slide bank,
 * the publish type adds SceneSlides, the outline lists the selected slides directly, and bank
 * scenes are kept. Otherwise bank scenes are dropped and the injected outline is used. Each
 * remaining scene is wrapped so it exposes only its selected slides. A subscription reloads both
 * lists whenever the selection changes, and Dispose ends it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zaldaren.Bridgewater.Player.Objects;
using Zaldaren.Design;
using Zaldaren.Player;

namespace ElbeLia.SelectedItems;

public sealed class SelectedSlidesPlayerContentProvider : SelectedItemsPlayerContentProviderBase, IDisposable
{
	private IList<IScene> scenes;
	private readonly ISelectedSlidesProvider selectedSlidesProvider;
	private readonly IDisposable whenSelectionChangedSubscription;
	private readonly SelectedSlidesPlayerOutline selectedSlidesPlayerOutline;
	private readonly QuestionBankSelectedSlidesOutline questionBankSelectedSlidesOutline;

	public SelectedSlidesPlayerContentProvider(ISelectedSlidesProvider selectedSlidesProvider, SelectedSlidesPlayerOutline playerOutline)
	{
		this.selectedSlidesProvider = selectedSlidesProvider;
		selectedSlidesPlayerOutline = playerOutline;
		questionBankSelectedSlidesOutline = new QuestionBankSelectedSlidesOutline(selectedSlidesProvider);
		SetSelectedSlides();
		whenSelectionChangedSubscription = selectedSlidesProvider.WhenSelectionChanged.Subscribe(_ => SetSelectedSlides());
	}

	public void Dispose() => whenSelectionChangedSubscription.Dispose();

	/// <summary>
	/// Null when nothing is selected or the first slide is not an IPlayerScene.
	/// </summary>
	public override IPlayerScene GetStartScene => slides.FirstOrDefault() as IPlayerScene;

	public override PlayerWriterType PublishType => QuestionBankSceneSlidesSelected
		? PlayerWriterType.Project | PlayerWriterType.SceneSlides
		: PlayerWriterType.Project;

	public override IPlayerOutline Outline =>
		QuestionBankSceneSlidesSelected
			? questionBankSelectedSlidesOutline
			: selectedSlidesPlayerOutline;

	public override IList<IPlayerScene> GetScenes(IPlayerService service)
	{
		var result = new List<IPlayerScene>();
		var actualScenes = QuestionBankSceneSlidesSelected
			? scenes
			: scenes.Where(s => s is not IPlayerSlideBank);

		foreach (var scene in actualScenes)
		{
			// Slides are matched to their scene by Guid, keeping selection order.
			result.Add(new SelectedSlidesScene(scene, slides.Where(slide => slide.Scene.Guid == scene.Guid).OfType<IPlayerSlide>().ToList()));
		}

		result.AddRange(GetMessageScenes());

		return result;
	}

	private void SetSelectedSlides()
	{
		slides = selectedSlidesProvider.SelectedSlides.ToList();
		// Distinct keeps first-occurrence order, so slides in scenes A, B, A give the scenes A and
		// B.
		scenes = slides.Select(slide => slide.Scene).Distinct().ToList();
	}

	protected override bool HasPlayerBottomButtons => slides.Any(s => s.HasPlayerBottomButtons());

	protected override bool HasPlayerSideBar => slides.Any(s => s.HasPlayerSideBar());

	protected override bool HasPlayerTitleLinks => slides.Any(s => s.HasPlayerTitleLinks());

	/// <summary>
	/// All returns true for an empty list, so an empty selection takes the slide-bank path.
	/// </summary>
	private bool QuestionBankSceneSlidesSelected =>
		scenes.All(s => s is IPlayerSlideBank);

	/// <summary>
	/// Splits a scene's selected slides into draw slides and ordinary slides for the player.
	/// </summary>
	private sealed class SelectedSlidesScene : IPlayerScene
	{
		private readonly IScene scene;
		private readonly List<IPlayerSlide> selectedSlides;
		public string Id => scene.UniqueKey;

		public SelectedSlidesScene(IScene scene, List<IPlayerSlide> selectedSlides)
		{
			this.scene = scene;
			this.selectedSlides = selectedSlides;
		}
		public bwScene GetSceneObject(IPlayerService service) => scene.GetSceneObject(service);

		public IList<IPlayerSlideDraw> GetSlideDraws(IPlayerService service) => selectedSlides.OfType<IPlayerSlideDraw>().ToList();

		public IList<IPlayerSlide> GetSlides(IPlayerService service) => selectedSlides.Where(slide => slide is not IPlayerSlideDraw).ToList();

		/// <summary>
		/// Returns the first selected slide of the scene, whether or not it is a draw slide.
		/// </summary>
		public IPlayerSlide GetStartSlide(IPlayerService service) => selectedSlides[0];
	}

	private sealed class QuestionBankSelectedSlidesOutline : IPlayerOutline
	{
		private readonly ISelectedSlidesProvider selectedSlidesProvider;

		public QuestionBankSelectedSlidesOutline(ISelectedSlidesProvider selectedSlidesProvider) =>
			this.selectedSlidesProvider = selectedSlidesProvider;

		/// <summary>
		/// Ignores topLevel and constrainTo and reads the provider's live selection on each call.
		/// </summary>
		public IList<IPlayerOutlineItem> GetItems(IPlayerService service, bool topLevel, List<Guid> constrainTo = null) =>
			selectedSlidesProvider.SelectedSlides.OfType<IPlayerOutlineItem>().ToList();
	}
}
