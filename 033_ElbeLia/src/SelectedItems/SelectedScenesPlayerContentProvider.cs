/*
 * Supplies player content for the currently selected scenes, flattening their slides into the base
 * slides list. The constructor loads the selection and subscribes, so each selection change
 * reloads both lists; Dispose ends that subscription. Scenes are the selected scenes in order,
 * followed by the base message scenes. A frame part is enabled if any selected scene has it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zaldaren.Design;
using Zaldaren.Player;

namespace ElbeLia.SelectedItems;

public sealed class SelectedScenesPlayerContentProvider : SelectedItemsPlayerContentProviderBase, IDisposable
{
	private IList<IScene> scenes;
	private readonly ISelectedScenesProvider selectedScenesProvider;
	private readonly IDisposable whenSelectedChangedSubscription;

	public SelectedScenesPlayerContentProvider(ISelectedScenesProvider selectedScenesProvider, SelectedScenesPlayerOutline playerOutline)
	{
		this.selectedScenesProvider = selectedScenesProvider;
		Outline = playerOutline;

		// Loading before subscribing ensures the fields are set even if no change is ever raised.
		SetSelectedScenes();
		whenSelectedChangedSubscription = selectedScenesProvider.WhenSelectionChanged.Subscribe(_ => SetSelectedScenes());
	}

	public void Dispose() => whenSelectedChangedSubscription.Dispose();

	/// <summary>
	/// Null when no scene is selected.
	/// </summary>
	public override IPlayerScene GetStartScene => scenes.Count > 0 ? scenes[0] : null;

	public override IPlayerOutline Outline { get; }

	public override IList<IPlayerScene> GetScenes(IPlayerService service)
	{
		var sceneList = scenes.Cast<IPlayerScene>().ToList();
		sceneList.AddRange(GetMessageScenes());
		return sceneList;
	}

	private void SetSelectedScenes()
	{
		scenes = selectedScenesProvider.SelectedScenes.ToList();
		slides = scenes.SelectMany(s => s.Slides).ToList();
	}

	protected override bool HasPlayerBottomButtons => scenes.Any(s => s.HasPlayerBottomButtons());

	protected override bool HasPlayerSideBar => scenes.Any(s => s.HasPlayerSideBar());

	protected override bool HasPlayerTitleLinks => scenes.Any(s => s.HasPlayerTitleLinks());
}
