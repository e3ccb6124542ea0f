using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Windows.Forms;
using Zaldaren.DataModel.Collections;
using Zaldaren.DataModel.Design.Scenes;
using Zaldaren.DataModel.Design.Slides;
using Zaldaren.Design.DataModel.Clipboard;
using Zaldaren.Design.Internal;
using Zaldaren.Design.Triggers;
using Zaldaren.Globalization;
using Zaldaren.Model;
using Zaldaren.Windows.Forms;

namespace Zaldaren.Design.DataModel.Scenes
{
    /// <summary>
    ///     Scenes.
    /// </summary>
    [Serializable]
    public abstract class Scenes<TModel, TChildModel, TSlidesModel> :
        ModelCollectionBase<TModel, TChildModel, IScene>, IScenes, ITranslationNode, IBranchList,
        ITranslationItemsProvider, ITriggerBranching
        where TModel : ScenesModel, new()
        where TChildModel : SceneModel<TSlidesModel>, new()
        where TSlidesModel : SlidesModel, new()
    {
        /// <summary>
        ///     Gets the project.
        /// </summary>
        /// <value>The project.</value>
        public IProject Project { get; set; }
        /// <summary>
        ///     Gets the project file.
        /// </summary>
        /// <value>The project file.</value>
        public IProjectFile ProjectFile => Project.ProjectFile;
        protected override bool IsUndoManagerAvailable => true;
        /// <summary>
        ///     Called when [insert].
        /// </summary>
        /// <param name="index">The index.</param>
        /// <param name="value">The value.</param>
        protected override void OnInsertComplete(int index, IScene value)
        {
            // The project is notified after the base insert completes, so handlers already see the
            // scene in the collection. The same order applies on removal.
            base.OnInsertComplete(index, value);
            this.Project.NotifySceneAdded(value);
        }
        /// <summary>
        ///     Called when [remove complete].
        /// </summary>
        /// <param name="index">The index.</param>
        /// <param name="value">The value.</param>
        protected override void OnRemoveComplete(int index, IScene value)
        {
            base.OnRemoveComplete(index, value);
            this.Project.NotifySceneRemoved(value);
        }
        /// <summary>
        ///     Creates the new instance.
        /// </summary>
        /// <returns></returns>
        protected virtual IScene CreateSceneInstance() => SceneFactory.CreateScene();
        /// <summary>
        ///     Adds a new Scene.
        /// </summary>
        /// <returns>The newly created scene.</returns>
        public virtual IScene New()
        {
            IScene scene = CreateSceneInstance();
            Add(scene);
            return scene;
        }
        /// <summary>
        ///     Gets the <see cref="Scene"/> with the specified <see cref="Guid"/>.
        /// </summary>
        /// <param name="guid">The <see cref="Guid"/>.</param>
        /// <returns>The <see cref="Scene"/>.</returns>
        public IScene GetScene(Guid guid) => GetItem(guid);
        #region ## Constructors ##

        /// <summary>
        ///     Initializes a new instance of the <see cref="Scenes" /> class.
        /// </summary>
        protected Scenes(IProject project, TModel model)
            : base(model) => this.Project = project;
        /// <summary>
        ///     Initializes a new instance of the <see cref="Scenes" /> class.
        /// </summary>
        /// <param name="info">The info.</param>
        /// <param name="context">The context.</param>
        protected Scenes(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
        /// <summary>
        ///     Initializes a new instance of the <see cref="Scenes" /> class.
        /// </summary>
        /// <param name="model">The model.</param>
        protected Scenes(TModel model)
            : base(model)
        {
        }

        #endregion

        #region IBranchList Members

        /// <summary>
        /// Gives a snapshot list. Changes to it do not affect the collection.
        /// </summary>
        IList IBranchList.List => this.ToList<IScene>();

        #endregion

        #region ## Overrides ##

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources.
        /// </summary>
        protected override void DisposeManagedResources()
        {
            // Child resources are released and the base cleanup runs before Project is cleared, so
            // both can still reach the project while they run.
            this.DisposeChildResources();
            base.DisposeManagedResources();
            this.Project = null;
        }
        #endregion
        /// <summary>
        /// Cuts the specified scene or scenes.
        /// </summary>
        /// <param name="scene">The scene.</param>
        public virtual void Cut(params IScene[] scene)
        {
            Copy(scene);
            // Removes through this collection, so the scenes leave the collection they were cut
            // from. The clipboard is filled first, so the scenes are copied before they are
            // removed.
            foreach (IScene item in scene) this.Remove(item);
        }
        /// <summary>
        /// Copies this instance.
        /// </summary>
        public void Copy()
            =>
                Copy(new[]
                    {
                        ProjectProvider.CurrentScene
                    });
        /// <summary>
        /// Copies the specified item.
        /// </summary>
        /// <param name="scenes"></param>
        public void Copy(params IScene[] scenes)
        {
            IDataObject data;
            // The clipboard data is disposed once SetDataObject returns. The true argument asks
            // the clipboard to keep the data after the application exits. When scenes is null,
            // data is null and the using block receives null, which C# allows.
            using (GetTemporaryDataObject(scenes, false, out data)) ClipboardEx.SetDataObject(data, true);
        }
        /// <summary>
        /// Duplicates the specified scenes.
        /// </summary>
        /// <param name="scenes">The scenes.</param>
        public void Duplicate(params IScene[] scenes)
        {
            IDataObject data;
            // Same as Copy except that the clipboard data is marked as a duplicate operation. This
            // method only puts the scenes on the clipboard; it does not insert anything.
            using (GetTemporaryDataObject(scenes, true, out data)) ClipboardEx.SetDataObject(data, true);
        }
        /// <summary>
        /// Gets the temporary scene data object.
        /// </summary>
        /// <param name="scenes">The scenes.</param>
        /// <param name="isDuplicateOperation">if set to <c>true</c> [is duplicate operation].</param>
        /// <param name="dataObject">The data object.</param>
        /// <returns></returns>
        public IDisposable GetTemporaryDataObject(IScene[] scenes, bool isDuplicateOperation, out IDataObject dataObject)
        {
            dataObject = null;
            // A null array returns null for both the disposable and the data object. An empty
            // array still builds clipboard data.
            if (scenes == null) return null;

            SceneClipboardData data = new SceneClipboardData(Project, scenes, isDuplicateOperation);
            dataObject = data.GetDataObject();
            // The caller owns the returned object and must dispose it after the data object has
            // been used.
            return data;
        }
        /// <summary>
        /// Pastes the specified data.
        /// </summary>
        /// <param name="data">The data.</param>
        /// <param name="pasteFormatting">The paste formatting.</param>
        /// <returns></returns>
        public virtual bool Paste(IDataObject data, PasteFormatting pasteFormatting)
        {
                if (data != null)
                {
                    // None is treated as Local, so Duplicate(), which passes None, pastes with
                    // local formatting.
                    if (pasteFormatting == PasteFormatting.None) pasteFormatting = PasteFormatting.Local;

                    // Trigger dictionary updates are suspended for the whole paste and resumed in
                    // the outer finally block, even when the paste returns early or throws. That
                    // finally block runs after EndScenePaste.
                    TriggerCollection.BeginDictionaryUpdate(false);
                    try
                    {
                        Project.BeginScenePaste();
                        try
                        {
                            using (SceneClipboardData sceneData =
                                data.GetTypedData<SceneClipboardData>(SceneClipboardData.DataFormat.Name))
                            {
                                if (sceneData != null)
                                {
                                    // If restoring the project-level data fails, the paste stops
                                    // before any scene is inserted and returns false. Both finally
                                    // blocks still close the scene paste and the dictionary
                                    // update.
                                    if (!sceneData.ProjectData.Restore(data, Project, pasteFormatting))
                                        return false;
                                    ITheme theme = Project.DefaultTheme;
                                    sceneData.ProjectData.Update(theme);
                                    int pos = -1;
                                    // Scenes are inserted after the current scene only when this
                                    // collection is the project's main scene list. Any other
                                    // collection always appends.
                                    if (Project.Scenes == this)
                                    {
                                        IScene position = ProjectProvider.CurrentScene;
                                        if (position != null)
                                        {
                                            pos = position.Index + 1;
                                            // When the current scene is the last one, pos would
                                            // equal Count, so -1 is used to append instead. For
                                            // example, with 3 scenes and the current scene at
                                            // index 2, pos becomes 3, which is not below 3, so the
                                            // scenes are appended.
                                            if (pos >= Project.Scenes.Count) pos = -1;
                                        }
                                    }
                                    List<IScene> scenes = new List<IScene>();
                                    foreach (IScene scene in sceneData.Scenes)
                                    {
                                        // Each clipboard scene is cloned, so pasting the same
                                        // clipboard data again creates new instances rather than
                                        // reusing the stored ones.
                                        IScene newscene = (IScene) scene.Clone();
                                        if (pos == -1) Add(newscene);
                                        else
                                        {
                                            this.Insert(pos, newscene);
                                            // Incrementing pos keeps a multi-scene paste in
                                            // clipboard order. Scenes A and B pasted at 2 end up
                                            // at 2 and 3.
                                            pos++;
                                        }
                                        // The update runs after insertion, so the scene is already
                                        // part of the collection when the project data is applied
                                        // to it.
                                        sceneData.ProjectData.Update(newscene);
                                        scenes.Add(newscene);
                                    }
                                    ProjectFile.NotifyScenesPasted(scenes);
                                    // Paste notifications go out only after every scene has been
                                    // inserted, so handlers see the complete pasted set.
                                    scenes.ForEach(scene => scene.Slides.NotifyOnPasted(Zaldaren.ThreeSixty.Model.EventArgs.Create(false)));
                                    return true;
                                }
                            }
                        }
                        finally
                        {
                            Project.EndScenePaste();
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
            IDataObject data = ClipboardEx.GetDataObject();
            // Returns false when the clipboard holds no data object.
            return data != null && Paste(data, pasteFormatting);
        }
        /// <summary>
        /// Duplicates this instance.
        /// </summary>
        public virtual void Duplicate()
        {
            // The outer BeginScenePaste wraps both the copy and the paste, so Paste's own
            // Begin/End pair is nested inside it.
            Project.BeginScenePaste();
            try
            {
                // Duplicate() goes through the real clipboard and replaces whatever the user had
                // stored there.
                Copy();
                Paste(PasteFormatting.None);
            }
            finally
            {
                Project.EndScenePaste();
            }
        }
        #region ITranslationUnitsProvider

        public IEnumerable<ITranslationNode> GetNodes() => this;

        #endregion

        #region ITranslationNode Members

        /// <summary>
        /// Gets the unique ID used to cache the audit on this translation node.
        /// </summary>
        /// <returns>The unique ID.</returns>
        public Guid TranslationNodeGuid => Guid.Empty;

        #endregion

        #region ITranslationItemsProvider Members

        /// <summary>
        /// Gets the translation items for target.
        /// </summary>
        /// <param name="target">The target.</param>
        /// <returns>
        /// The <see cref="ITranslationUnit" />.
        /// </returns>
        IEnumerable<ITranslationUnit> ITranslationItemsProvider.GetTranslationItemsForTarget(TranslationTarget target)
            => this.GetNestedTranslationUnits(target);
        #endregion

        #region ITriggerBranching Members

        /// <summary>
        /// Gets a value indicating whether this instance has branching.
        /// </summary>
        /// <value><c>true</c> if this instance has branching; otherwise, <c>false</c>.</value>
        bool ITriggerBranching.HasBranching(TriggerBranchingType triggerBranchingType)
            => this.Cast<ITriggerBranching>().Any(scene => scene.HasBranching(triggerBranchingType));

        #endregion
    }
}
