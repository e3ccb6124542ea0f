using Zaldaren.DataModel;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Windows.Forms;
using System;
using Zaldaren.Xml;
using System.Windows.Forms;
using System.Collections.Generic;

namespace Zaldaren.Design.DataModel.Clipboard
{
    [Serializable]
    public abstract partial class ClipboardDataBase : IClipboardDataBase, IXSerializable, IManifestFeatureData
    {
        public ClipboardProjectData ProjectData { get; }

        IClipboardProjectData IClipboardDataBase.ProjectData => ProjectData;

        /// <summary>
        /// Gets the names of the manifest features.
        /// </summary>
        public ISet<string> ManifestFeatureNames { get; protected set; }

        private bool disposed = false;

        public virtual IDataObject GetDataObject()
        {
            var returnData = new DataObject();
            ProjectData?.SetClipboardData(returnData);
            return returnData;
        }

        protected ClipboardDataBase(IProject project, bool createNewVariables)
        {
            // The project data is created here and disposed together with this instance.
            ProjectData = new ClipboardProjectData(project, createNewVariables);
        }

        /// <summary>
        /// Disposes managed resources.
        /// </summary>
        protected virtual void DisposeManagedResources()
        {
            //Clean up the project resources.
            ProjectData.Dispose();
        }

        /// <summary>
        /// Disposes of the managed resources.
        /// </summary>
        public void Dispose()
        {
            // Guards against disposing the project data twice when Dispose is called again.
            if (!disposed)
            {
                DisposeManagedResources();
            }
            disposed = true;
        }

        /// <summary>
        /// Clones the instance.
        /// </summary>
        public object Clone()
        {
            return ObjectCloner.Clone(this);
        }

        /// <summary>
        /// Returns a bool indicating whether there is any data on the clipboard.
        /// </summary>
        /// <returns>True if there is data; otherwise, false.</returns>
        public static bool HasDataPresent()
        {
            IDataObject dataObject = ClipboardEx.GetDataObject();
            // Reports true if any of the five clipboard formats is present.
            return dataObject != null && (dataObject.GetDataPresent(MasterSlideClipboardData.DataFormat.Name)
                    || dataObject.GetDataPresent(LayoutClipboardData.DataFormat.Name)
                    || dataObject.GetDataPresent(SceneClipboardData.DataFormat.Name)
                    || dataObject.GetDataPresent(SlideClipboardData.DataFormat.Name)
                    || dataObject.GetDataPresent(ShapeClipboardData.DataFormat.Name));
        }
    }
}
