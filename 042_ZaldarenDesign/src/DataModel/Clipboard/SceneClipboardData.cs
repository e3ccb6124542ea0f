/*
 * Clipboard payload for copied scenes. The constructor copies the scene list and passes the scenes
 * directly as providers to gather assets, variables and extra data. Master slides are gathered too
 * unless the copy is part of a duplicate operation. Manifest feature names are collected from
 * every slide of every scene. GetDataObject stores the object under a per-type format, and scenes
 * are disposed only for a deserialized copy.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Zaldaren.Model;

namespace Zaldaren.Design.DataModel.Clipboard
{
    [Serializable]
    public sealed class SceneClipboardData : ClipboardDataBase, ISceneClipboardData, IDeserializationCallback
    {
        public static readonly System.Windows.Forms.DataFormats.Format DataFormat =
            Windows.Forms.ClipboardEx.GetVersionSpecificDataFormat(typeof(SceneClipboardData));

        [NonSerialized]
        private bool disposeScenes;

        public SceneClipboardData(IProject project, IEnumerable<IScene> scenes, bool isDuplicateOperation) : base(project, false)
        {
            disposeScenes = false;
            Scenes = new List<IScene>(scenes);

            ProjectData.Assets.GetAssets(project, Scenes);
            ProjectData.Variables.GetVariables(project, Scenes);
            // For a duplicate operation, no master slides are gathered, so ProjectData carries
            // none for this payload.
            if (!isDuplicateOperation)
            {
                ProjectData.MasterSlides.GetMasterSlides(project, Scenes);
            }
            ProjectData.ExtraData.GetExtraData(project, Scenes);

            var manifestFeatureNames = new HashSet<string>();
            // Feature names come from every slide of every scene, and the set keeps each name
            // once.
            foreach(var slide in Scenes.SelectMany(scene => scene.Slides))
            {
                manifestFeatureNames.UnionWith(slide.ManifestFeatureNames);
            }

            ManifestFeatureNames = manifestFeatureNames;
        }


        public List<IScene> Scenes { get; }

        public override System.Windows.Forms.IDataObject GetDataObject()
        {
            System.Windows.Forms.IDataObject dataObject = base.GetDataObject();
            // autoConvert is false, so the object is stored only under this format.
            dataObject.SetData(DataFormat.Name, false, this);

            return dataObject;
        }

        protected override void DisposeManagedResources()
        {
            base.DisposeManagedResources();
            // Set only by OnDeserialization, so the source project's scenes are never disposed
            // here.
            if (disposeScenes)
            {
                foreach (IScene scene in Scenes)
                    scene.Dispose();
            }
        }

        public void OnDeserialization(object sender)
        {
            disposeScenes = true;
        }
    }
}
