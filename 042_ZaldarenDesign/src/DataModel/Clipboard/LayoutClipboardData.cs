/*
 * Clipboard payload for copied layouts. The constructor copies the layout list and treats each
 * layout as a project data provider to gather assets, variables and extra data from the source
 * project. It also unions the manifest feature names of all layouts. GetDataObject stores the
 * object itself under a per-type data format. The layouts are disposed only for a deserialized
 * instance, because only OnDeserialization sets the flag.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using Zaldaren.Design.Properties;
using Zaldaren.Model;

namespace Zaldaren.Design.DataModel.Clipboard
{
    [Serializable]
    public sealed class LayoutClipboardData : ClipboardDataBase, ILayoutClipboardData, IDeserializationCallback
    {
        /// <summary>
        /// The per-type format is used as the key when this object is placed on the data object.
        /// </summary>
        public static readonly System.Windows.Forms.DataFormats.Format DataFormat =
            Windows.Forms.ClipboardEx.GetVersionSpecificDataFormat(typeof(LayoutClipboardData));

        [NonSerialized]
        private bool disposeLayouts;

        public LayoutClipboardData(IProject project, IEnumerable<ILayout> layouts) : base(project, false)
        {
            disposeLayouts = false;
            Layouts = new List<ILayout>(layouts);
            
            // Cast throws if any layout does not implement IClipboardProjectDataProvider.
            var projectDataProviders = Layouts.Cast<IClipboardProjectDataProvider>().ToList();
            ProjectData.Assets.GetAssets(project, projectDataProviders);
            ProjectData.Variables.GetVariables(project, projectDataProviders);
            ProjectData.ExtraData.GetExtraData(project, projectDataProviders);

            var manifestFeatureNames = new HashSet<string>();
            foreach (var layout in Layouts)
            {
                manifestFeatureNames.UnionWith(layout.ManifestFeatureNames);
            }

            ManifestFeatureNames = manifestFeatureNames;
        }

        public List<ILayout> Layouts { get; }

        public override System.Windows.Forms.IDataObject GetDataObject()
        {
            System.Windows.Forms.IDataObject dataObject = base.GetDataObject();
            // autoConvert is false, so the object is stored only under this format.
            dataObject.SetData(DataFormat.Name, false, this);

            return dataObject;
        }

        /// <summary>
        /// Base disposal runs first. Layouts are disposed only when they are clipboard copies
        /// rather than the source project's own.
        /// </summary>
        protected override void DisposeManagedResources()
        {
            base.DisposeManagedResources();
            if (disposeLayouts)
            {
                foreach (ILayout layout in Layouts)
                    layout.Dispose();
            }
        }

        public void OnDeserialization(object sender)
        {
            disposeLayouts = true;
        }
    }
}
