/*
 * Keeps a project's ordered, undo-aware list of scenes and handles clipboard work on them. Remove
 * and move completions can dispatch Removed or Moved messages, and insert and remove completions
 * notify the project. Copy and Cut place a SceneClipboardData on the clipboard as XML. Paste reads
 * it back, restores the project data it carries and inserts clones of its scenes. Duplicate chains
 * Copy and Paste on the current scene inside one scene-paste bracket. Translation, trigger
 * branching and node queries are answered by asking each scene.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Windows.Forms;
using System.Xml.Linq;
using Zaldaren;
using Zaldaren.Globalization;
using Zaldaren.History;
using Zaldaren.Model;
using Zaldaren.ProjectVisitor;
using Zaldaren.Runtime.Serialization;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.Translation;
using Zaldaren.Windows.Forms;
using Zaldaren.Design.Internal;
using Zaldaren.Design.Triggers;

namespace Zaldaren.Design
{
	public abstract class Scenes : HistoryCollectionBase<IScene>, IScenes, ITranslationNode, IProjectNode, IBranchList, ITranslationItemsProvider, ITriggerBranching
	{
		public const string LocalName = "sceneLst";

		public static class Messages
		{
			public sealed class Removed
			{
				public IScene Scene { get; }

				public Removed(IScene scene)
				{
					Scene = scene;
				}
			}

			public sealed class Moved
			{
				public IScene Scene { get; }

				public Moved(IScene scene)
				{
					Scene = scene;
				}
			}
		}

		public IProject Project { get; set; }

		public IProjectFile ProjectFile
		{
			get { return Project.ProjectFile; }
		}

		protected override bool IsUndoManagerAvailable => true;

		protected override void OnInsertComplete(IScene value)
		{
			base.OnInsertComplete(value);
			this.Project.NotifySceneAdded(value);
		}

		protected override void OnRemoveComplete(IScene value)
		{
			base.OnRemoveComplete(value);

			// Messages go out only when this project check passes; the project is notified of the
			// removal either way.
			if (this.Project.ShouldDispatchProjectMessagesForAiContentStagingIsolation())
			{
				ApplicationDispatcher.Messages.Dispatch(new Messages.Removed(value));
			}

			this.Project.NotifySceneRemoved(value);
		}

		protected override void OnMoveComplete(IScene value)
		{
			base.OnMoveComplete(value);

			if (this.Project.ShouldDispatchProjectMessagesForAiContentStagingIsolation())
			{
				ApplicationDispatcher.Messages.Dispatch(new Messages.Moved(value));
			}
		}

		protected virtual IScene CreateSceneInstance()
		{
			return SceneFactory.CreateScene();
		}
		
		/// <summary>
		/// Creates the scene through the overridable CreateSceneInstance and appends it at the end
		/// of the list.
		/// </summary>
		public virtual IScene New()
		{
			var scene = CreateSceneInstance();
			
			Add(scene);
			return scene;
		}
		
		public IScene GetScene(Guid guid)
		{
			return GetItem(guid);
		}

		protected override IScene CreateChildItem(XElement xelement, IXContext context)
		{
			return SceneFactory.CreateScene(xelement, context);
		}

		protected Scenes(IProject project)
		{
			Project = project;
		}

		[Obsolete("This relies on binary serialization, which is obsoleted in .NET 5+ and removed entirely in .NET 8+", true)]
		protected Scenes(SerializationInfo info, StreamingContext context) : base(info, context)
		{
		}

		protected Scenes(XElement xelement, IXContext context) : base(xelement, context)
		{
		}

		IList IBranchList.List => this.ToList();

		/// <summary>
		/// Copies from a read-only snapshot of the items rather than from the live list.
		/// </summary>
		public void CopyTo(IScene[] array, int arrayIndex) => AsReadOnly().ToList().CopyTo(array, arrayIndex);

		bool ICollection<IScene>.IsReadOnly => false;

		/// <summary>
		/// Child scenes are disposed first, then the base collection; Project is cleared only after
		/// both.
		/// </summary>
		protected override void DisposeManagedResources()
		{
			DisposeChildResources();
			base.DisposeManagedResources();
			Project = null;
		}

		/// <summary>
		/// Copies the scenes to the clipboard first, then removes each one from the project's scene
		/// list.
		/// </summary>
		public virtual void Cut(params IScene[] scene)
		{
			Copy(scene);
			foreach (var s in scene)
			{
				this.Project.Scenes.Remove(s);
			}
		}

		public void Copy()
		{
			// Copies only the project's current scene.
			Copy(new[] { ProjectProvider.CurrentScene });
		}

		public void Copy(params IScene[] scenes)
		{
			using (GetTemporaryDataObject(scenes, false, out IDataObject dataObject))
			{
				ClipboardEx.SetDataObject(dataObject, copy:true);
			}
		}

		public void Duplicate(params IScene[] scenes)
		{
			using (GetTemporaryDataObject(scenes, true, out IDataObject dataObject))
			{
				ClipboardEx.SetDataObject(dataObject, copy:true);
			}
		}

		/// <summary>
		/// Returns the clipboard container for the caller to dispose, and dataObject holds the XML
		/// generated from it. For a null array both are null, which a using block accepts.
		/// Disposing the container does not dispose the scenes, since the project constructor
		/// leaves them unowned.
		/// </summary>
		public IDisposable GetTemporaryDataObject(IScene[] scenes, bool isDuplicateOperation, out IDataObject dataObject)
		{
			dataObject = null;
			if (scenes == null)
			{
				return null;
			}
			dataObject = new DataObject();
			var sceneContainer = new SceneClipboardData(this.Project, scenes);
			dataObject.SetData(SceneClipboardData.XmlDataFormat.Name, false, sceneContainer.GenerateXmlData());
			return sceneContainer;
		}

		public virtual bool Paste(IDataObject data, PasteFormatting pasteFormatting)
		{
			if (data != null)
			{
				// None is treated as Merge.
				if (pasteFormatting == PasteFormatting.None)
				{
					pasteFormatting = PasteFormatting.Merge;
				}

				// The dictionary-update and scene-paste brackets are closed in finally blocks, so
				// they end even when Restore fails or an exception is thrown.
				TriggerCollection.BeginDictionaryUpdate(false);
				try
				{
					this.Project.BeginScenePaste();
					try
					{
						// A data object without scene data yields null, and the method falls
						// through to return false.
						using (var sceneClipboardData = data.GetSceneClipboardData() as SceneClipboardData)
						{
							if (sceneClipboardData != null)
							{
								// If the project data cannot be restored, nothing is inserted.
								if (!sceneClipboardData.ProjectData.Restore(Project, pasteFormatting))
								{
									return false;
								}

								var theme = Project.DefaultTheme;
								sceneClipboardData.ProjectData.Update(theme);

								// Pasted scenes go after the current scene when this is the
								// project's own list and holds it. They go first when the current
								// scene lies elsewhere, and at the end when there is no current
								// scene or this is another list.
								IScene insertAfterScene = null;
								var insertFirst = false;
								if (Project.Scenes == this)
								{
									IScene currentScene = ProjectProvider.CurrentScene;
									if (currentScene != null)
									{
										if (IndexOf(currentScene) >= 0)
										{
											insertAfterScene = currentScene;
										}
										else
										{
											insertFirst = true;
										}
									}
								}

								var pastedScenes = new List<IScene>();
								foreach (IScene scene in sceneClipboardData.Scenes)
								{
									// Clones are inserted, so the clipboard scenes can be disposed
									// with their container when the using block ends.
									var s = (IScene)scene.Clone();

									if (insertFirst)
									{
										InsertFirst(s);
									}
									else if (insertAfterScene == null)
									{
										Add(s);
									}
									else if (!TryInsertAfter(insertAfterScene, s))
									{
										Add(s);
									}

									// Each clone becomes the anchor for the next, which keeps
									// clipboard order. For example, with A, B, C and B current,
									// pasting X and Y gives A, B, X, Y, C.
									insertAfterScene = s;
									insertFirst = false;

									sceneClipboardData.ProjectData.Update(s);
									pastedScenes.Add(s);
								}

								// The project file is told about the whole batch before each
								// scene's slides get their paste notification.
								ProjectFile.NotifyScenesPasted(pastedScenes);
								foreach (var scene in pastedScenes)
								{
									scene.Slides.NotifyOnPasted(new Zaldaren.ThreeSixty.Model.EventArgs<bool>(false));
								}

								return true;
							}
						}
					}
					finally
					{
						this.Project.EndScenePaste();
					}
				}
				finally
				{
					TriggerCollection.EndDictionaryUpdate();
				}
			}
			return false;
		}

		public bool Paste(PasteFormatting pasteFormatting)
		{
			var data = ClipboardEx.GetDataObject();
			return data != null && Paste(data, pasteFormatting);
		}

		/// <summary>
		/// Goes through the clipboard, so it replaces what the clipboard held. The outer bracket
		/// encloses the Begin and End calls that Paste makes itself.
		/// </summary>
		public virtual void Duplicate()
		{
			this.Project.BeginScenePaste();
			try
			{
				Copy();
				Paste(PasteFormatting.None);
			}
			finally
			{
				this.Project.EndScenePaste();
			}
		}

		public IEnumerable<IProjectNode> GetNodes()
		{
			return this.OfType<IProjectNode>();
		}

		public Guid TranslationNodeGuid => Guid.Empty;

		IEnumerable<ITranslationTextUnit> ITranslationItemsProvider.GetTranslationTextItemsForTarget(TranslationTarget target, ILanguage language)
		{
			return this.OfType<ITranslationItemsProvider>().GetNestedTranslationUnits(target, language);
		}

		bool ITriggerBranching.HasBranching(TriggerBranchingType triggerBranchingType)
		{
			// Stops at the first scene that reports branching of the requested type; scenes not
			// implementing ITriggerBranching are skipped.
			foreach (var scene in this)
			{
				if (scene is ITriggerBranching branching && branching.HasBranching(triggerBranchingType))
				{
					return true;
				}
			}
			return false;
		}
	}
}
