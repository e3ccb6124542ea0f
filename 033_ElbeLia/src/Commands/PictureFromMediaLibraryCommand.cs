namespace ElbeLia.Commands
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows.Forms;
    using Zaldaren.Configuration;
    using Zaldaren.Design;
    using Zaldaren.Design.Commands;
    using Zaldaren.Resources;
    using Zaldaren.Windows.Forms.Forms;
    using Zaldaren.Design.Properties;
    using Zaldaren.Design.Shapes;
    using Zaldaren.Undo;
    using Autofac;

    /// <summary>
    /// Custom insert picture form media library command.
    /// </summary>
    public class PictureFromMediaLibraryCommand : BaseCommand
    {
        private IAssetLibraryPresenter assetLibraryPresenter;

        /// <summary>
        /// Constructs the command.
        /// </summary>
        protected PictureFromMediaLibraryCommand()
        {
            Image = 
                StockResources.GetSharedImage(
                StockImages.PictureInsert);

            Events = ProjectEvent.ShapeSelectionChanged | ProjectEvent.CurrentSlideChanged;
        }

        #region Overrides

        /// <summary>
        /// Gets the display name of the object. This property can be bound to Word<p/>
        /// templates that control the way menus are configured when an object is added to them.
        /// </summary>
        public override string Text
        {
            get
            {
                return ElbeLia.Properties.Resources.InsertFromMediaLibraryCommandText;
            }
        }

        /// <summary>
        /// Gets the title to be used as the top line of the tool tip for the command in the
        /// task pane.  If string is left blank, the tool tip will not be displayed.
        /// </summary>
        public override string ToolTipTitle
        {
            get
            {
                return Resources.InsertPictureCommandTransactionName;
            }
        }

        /// <summary>
        /// Executes the command.
        /// </summary>
        /// <param name="values"></param>
        protected override void OnExecute(params object[] values)
        {
            // The presenter is resolved on first use and then reused.
            if (this.assetLibraryPresenter == null)
            {
                this.assetLibraryPresenter = ContainerFactoryBase.Container.Resolve<IAssetLibraryPresenter>();
            }

            // replace placeholder flow
            IPlaceholder placeholder = values?.FirstOrDefault() as IPlaceholder;

            //insert from media library
            IReadOnlyList<AssetInfo> assetInfos = 
                placeholder != null ? 
                ReplacePlaceholder() : 
                assetLibraryPresenter.InsertImages();

            // A cancelled pick, an empty list or no current slide does nothing.
            if (assetInfos != null && assetInfos.Count > 0 && ProjectProvider.CurrentSlide != null)
            {               
                AddPictures(assetInfos, placeholder);            

                // refresh the editing context of the main form
                if (SlideView != null && SlideView.Visible)
                {
                    MainFormBase mainForm = SlideView.ParentForm as MainFormBase;
                    if (mainForm != null)
                    {
                        // Refreshing the editing context updates the ribbon after the inserted
                        // shapes change the selection.
                        mainForm.UpdateEditingContext(true);
                    }
                }
            }
        }

        private IReadOnlyList<AssetInfo> ReplacePlaceholder()
        {
            // replace placeholder asset
            AssetInfo assetInfo = this.assetLibraryPresenter.ReplaceImage(null);

            // result list
            List<AssetInfo> result = new List<AssetInfo>();

            // null mean cancled
            if (assetInfo == null)
            {
                // A cancelled replacement returns an empty list rather than null, so the caller's
                // count check stops it.
                return result;
            }

            // add asset to result
            result.Add(assetInfo);

            // return assets
            return result;
        }

        private void AddPictures(IEnumerable<AssetInfo> assetInfos , IPlaceholder placeholder)
        {
            // The slide is checked again because the shapes are created against the current slide
            // base.
            if (ProjectProvider.CurrentSlide != null)
            {
                // get highest selected shape.
                IShape highestSelected = ProjectProvider.CurrentSlideBase.HighestSelectedShape;

                // shapes that we will create
                List<IShape> createdShapes = new List<IShape>();

                // grouping the additions in one action.
                using (IUndoGroup undoGroup = 
                       UndoManager.BeginUndoGrouping(Resources.InsertPictureCommandTransactionName))
                {
                    // The slide's shape collection is registered with the group so that one undo
                    // reverts every insertion.
                    undoGroup.Add(ProjectProvider.CurrentSlide.ActiveShapeManager.Shapes);

                    // create a shape for each of the selected images.
                    foreach (AssetInfo assetInfo in assetInfos)
                    {
                        // Vector assets become vector graphic shapes; every other asset becomes a
                        // picture shape.
                        if (assetInfo.Asset is IVectorAsset)
                        {
                            createdShapes.Add(
                                 placeholder != null ?
                                 ShapeFactory.CreateShape<IVectorGraphicShape>(delegate (IVectorGraphicShape shape)
                                 {
                                     shape.Initialize(placeholder, assetInfo.Asset);
                                 }) :
                                  ShapeFactory.CreateShape<IVectorGraphicShape>(delegate (IVectorGraphicShape shape)
                                  {
                                      shape.Initialize(ProjectProvider.CurrentSlideBase, assetInfo.Asset);
                                  })
                                  );
                        }
                        else
                        {
                            createdShapes.Add(
                                 placeholder != null ?
                                   ShapeFactory.CreateShape<IPictureShape>(delegate (IPictureShape shape)
                                   {
                                       shape.Initialize(placeholder, assetInfo.Asset);
                                   }) :
                                    ShapeFactory.CreateShape<IPictureShape>(delegate (IPictureShape shape)
                                    {
                                        shape.Initialize(ProjectProvider.CurrentSlideBase, assetInfo.Asset);
                                    })
                                  );
                        }
                    }

                    // add the created shapes next to the highest selected shape
                    ProjectProvider.CurrentSlideBase.AddShapesToGroup(createdShapes, highestSelected);
                }
            }
        }

        /// <summary>
        /// Updates the command.
        /// </summary>
        protected override void OnUpdate()
        {
            Enabled = EditingSlide;
            Visible = true;
        }

        #endregion
    }
}
