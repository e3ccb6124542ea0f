/*
 * Exposes the project's background audio settings on top of a BackgroundAudioModel: a flag for
 * having no background audio and a playlist collection that wraps the model's playlists. Changing
 * the flag registers an undo step, writes the model, then dispatches a ReportIssues message. XML
 * output is skipped when there are no playlists. History save and restore go through the
 * serialized object data, and restore sends an accessibility notification. Asset usage counting
 * and asset replacement are forwarded to each playlist in turn.
 */
using System;
using System.Runtime.Serialization;
using System.Security.Permissions;
using System.Xml.Linq;
using Zaldaren.Configuration;
using Zaldaren.DataModel;
using Zaldaren.DataModel.Design.BackgroundAudio;
using Zaldaren.DataModel.SimpleTypes;
using Zaldaren.Design.DataModel;
using Zaldaren.History;
using Zaldaren.Model;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Undo;

namespace Zaldaren.Design.DataModel.BackgroundAudio
{
	[Serializable]
	public sealed class BackgroundAudio : ModelItem<BackgroundAudioModel>, IHistoryData
	{
		private BackgroundPlaylists playlists;

		public bool NoBackgroundAudio
		{
			get { return Model.NoBackgroundAudio; }
			set
			{
				this.RegisterUndo(Properties.Resources.BackgroundAudioUndoName, "NoBackgroundAudio");
				Model.NoBackgroundAudio = value;
				// Unlike NotifyAccessibilityIssueChange, this dispatch does not check whether the
				// accessibility checker feature is available.
				ApplicationDispatcher.Messages.Dispatch(new Project.Messages.ReportIssues());
			}
		}

		public BackgroundPlaylists Playlists
		{
			// Created lazily on first access.
			get { return playlists ?? (playlists = new BackgroundPlaylists(Model.Playlists)); }
		}

		public BackgroundAudio() : this(new BackgroundAudioModel())
		{
		}

		public BackgroundAudio(BackgroundAudioModel model) : base(model)
		{
		}

		public override XElement CreateXElement(IXWriter writer, XName name = null)
		{
			// With zero playlists this returns null instead of an element, so nothing is written
			// for this item.
			if (!ShouldSerialize())
				return null;
			return base.CreateXElement(writer, name);
		}

		#region IHistoryData

		public IHistoryState Save()
		{
			return HistoryState.FromISerializable(this, true, false);
		}

		public void Restore(IHistoryState state)
		{
			// The history state is passed as the streaming context's additional object, so the
			// deserialization code can reach it.
			SetObjectData(state.Info, new StreamingContext(StreamingContextStates.Other, state));
			NotifyAccessibilityIssueChange();
		}
		#endregion

		public void AddAssetReference(IAssetUsageCalculator calculator)
		{
			foreach (var playlist in Playlists)
				playlist.AddAssetReference(calculator);
		}

		public void ReplaceAsset(IReplacementAssetInfo replacementAssetInfo)
		{
			foreach (var playlist in Playlists)
				playlist.ReplaceAsset(replacementAssetInfo);
		}

		internal static void NotifyAccessibilityIssueChange()
		{
			// Sends ReportIssues only when the accessibility checker feature is available;
			// restores and the playlist dip and pause setters call it.
			if (Features.AccessibilityChecker.IsAvailable(false))
				ApplicationDispatcher.Messages.Dispatch(new Project.Messages.ReportIssues());
		}

		private bool ShouldSerialize()
		{
			// Reading Playlists here creates the collection if it does not exist yet.
			return Playlists.Count > 0;
		}
	}
}
