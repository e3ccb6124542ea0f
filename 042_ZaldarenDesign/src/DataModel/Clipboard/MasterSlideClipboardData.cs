/*
 * Clipboard payload for copied master slides. It keeps a copy of the list and gathers assets,
 * variables and extra data from those masters that act as project data providers. It also unions
 * every master's manifest feature names. GetDataObject adds the object under its own per-type
 * format. Disposal releases the master slides only for a deserialized copy, flagged by
 * OnDeserialization, so the source project's masters are left alone.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Zaldaren.Design.Properties;
using Zaldaren.Model;
using Zaldaren.Windows.Forms;

namespace Zaldaren.Design.DataModel.Clipboard
{
    [Serializable]
    public sealed class MasterSlideClipboardData : ClipboardDataBase, IMasterSlideClipboardData, IDeserializationCallback
    {
        /// <summary>
        /// The per-type format name is the key this object is stored under on the data object.
        /// </summary>
        public static readonly System.Windows.Forms.DataFormats.Format DataFormat =
            Windows.Forms.ClipboardEx.GetVersionSpecificDataFormat(typeof(MasterSlideClipboardData));

        [NonSerialized]
        private bool disposeMasters;

        public MasterSlideClipboardData(IProject project, IEnumerable<IMasterSlide> masterSlides) :
            base(project, false)
        {
            disposeMasters = false;
            MasterSlides = new List<IMasterSlide>(masterSlides);

            // OfType quietly skips masters that are not data providers. Those add no assets,
            // variables or extra data, but their feature names are still collected below.
            var projectDataProviders = MasterSlides.OfType<IClipboardProjectDataProvider>().ToList();
            ProjectData.Assets.GetAssets(project, projectDataProviders);
            ProjectData.Variables.GetVariables(project, projectDataProviders);
            ProjectData.ExtraData.GetExtraData(project, projectDataProviders);

            var manifestFeatureNames = new HashSet<string>();
            foreach (var layout in MasterSlides)
            {
                manifestFeatureNames.UnionWith(layout.ManifestFeatureNames);
            }

            ManifestFeatureNames = manifestFeatureNames;
        }

        public List<IMasterSlide> MasterSlides { get; }

        public override System.Windows.Forms.IDataObject GetDataObject()
        {
            System.Windows.Forms.IDataObject dataObject = base.GetDataObject();
            // autoConvert is false, so the payload is stored only under this format.
            dataObject.SetData(DataFormat.Name, false, this);

            return dataObject;
        }

        protected override void DisposeManagedResources()
        {
            base.DisposeManagedResources();

            // True only after deserialization, so only clipboard copies are disposed.
            if (disposeMasters)
            {
                foreach (IMasterSlide master in MasterSlides)
                    master.Dispose();
            }
        }

        public void OnDeserialization(object sender)
        {
            disposeMasters = true;
        }
    }
}
