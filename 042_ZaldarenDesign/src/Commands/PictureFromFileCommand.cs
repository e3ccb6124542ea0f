/*
 * Inserts one or more image files chosen in the media browser onto the current slide as a single
 * undoable step. SVG files become vector graphic shapes and other files become picture shapes. A
 * full disk while creating them ends with a warning instead of an exception. The new shapes are
 * grouped under the shape selected before insertion, and their assets are announced for alt-text
 * suggestions.
 */
using Zaldaren.Design.Properties;
using Zaldaren.Diagnostics;
using Zaldaren.Enums;
using Zaldaren.Model;
using Zaldaren.Resources;
using Zaldaren.Undo;
using Zaldaren.Windows.Forms;
using System.Drawing;
using System.IO;
using Zaldaren.Windows.Forms.Forms;
using Zaldaren.Design.Shapes;
using Zaldaren.ApplicationDispatcher;
using System.Collections.Generic;
using System.Linq;
namespace Zaldaren.Design.Commands
{
    using Resources = Zaldaren.Design.Properties.Resources;
    public class PictureFromFileCommand : BaseCommand
    {
        protected PictureFromFileCommand()
        {
            Image = StockResources.GetSharedImage(StockImages.InsertPictureFromFileIcon16);
            // The command refreshes when the current project or slide changes.
            Events = ProjectEvent.CurrentProjectChanged | ProjectEvent.CurrentSlideChanged;
        }

        public override string Text => Resources.PictureFromFileCommandText;

        public override string ToolTipTitle => Resources.InsertPictureCommandTransactionName;

        protected override void OnExecute(params object[] values)
        {
            var dlg = new MediaBrowser
            {
                MultiSelect = true,
                Mode = MediaBrowseMode.RasterAndVector
            };

            // Nothing happens when the browser is cancelled or no slide is current.
            if (dlg.Browse(out string[] paths) && ProjectProvider.CurrentSlide != null)
            {
                // The parent is captured before insertion, which changes the shapes on the slide.
                var parent = ProjectProvider.CurrentSlideBase.HighestSelectedShape;
                IList<IShape> pictures;
                try
                {
                    pictures = AddPictures(paths);
                }
                catch (IOException ex) when (ex.IsDiskFull())
                {
                    // The warning names the root of the temp folder's drive, for example C:\ when
                    // temp is under C:\Users.
                    MessageBoxEx.ShowWarning(string.Format(Resources.PublishResolutionNotEnoughDiskSpace, Path.GetPathRoot(Path.GetFullPath(Path.GetTempPath()))));
                    return;
                }

                ProjectProvider.CurrentSlideBase.AddShapesToGroup(pictures, parent);
                if (SlideView != null && SlideView.Visible)
                {
                    if (SlideView.ParentForm is MainFormBase mainForm)
                    {
                        mainForm.UpdateEditingContext(true);
                    }
                }
            }
        }

        /// <summary>
        /// Creates one shape per file, in file order, inside one undo group. When dragPt is given,
        /// each shape is centred on that point. With no current slide it returns an empty list
        /// without opening a group.
        /// </summary>
        private IList<IShape> AddPictures(string[] files, PointF? dragPt = null)
        {
            using (new WaitCursor())
            {
                var pictures = new List<IShape>();

                if (ProjectProvider.CurrentSlide == null)
                {
                    return pictures;
                }

                using (var undoGroup = UndoManager.BeginUndoGrouping(Resources.InsertPictureCommandTransactionName))
                {
                    // The slide's shape collection is recorded before any shape is added, so undo
                    // can restore it.
                    undoGroup.Add(ProjectProvider.CurrentSlide.ActiveShapeManager.Shapes);
                    foreach (var file in files)
                    {
                        IShape newShape;
                        if (AssetTypeCalculator.ExtractAssetType(file) == AssetType.Svg)
                        {
                            newShape = ShapeFactory.CreateShape<IVectorGraphicShape>(shape => shape.Initialize(ProjectProvider.CurrentSlideBase, file));
                            // Only SVG imports are reported to image import analytics.
                            ImageImportAnalytics.TrackImport(ImageImportSource.Unknown, newShape.Asset as VectorAsset);
                        }
                        else
                        {
                            newShape = ShapeFactory.CreateShape<IPictureShape>(shape => shape.Initialize(ProjectProvider.CurrentSlideBase, file));
                        }

                        if (dragPt != null)
                        {
                            newShape.CenterAt(dragPt.Value);
                        }

                        pictures.Add(newShape);
                    }

                    // Dispatch asset messages for the inserted pictures
                    DispatchAiAltTextSuggestions(pictures);
                    return pictures;
                }
            }
        }

        protected override void OnUpdate()
        {
            Enabled = EditingSlide;
            Visible = true;
        }

        /// <summary>
        /// Null assets are dropped and duplicates sent once. An empty list sends no message.
        /// </summary>
        private static void DispatchAiAltTextSuggestions(List<IShape> pictures)
        {
            var assets = pictures.Select(shape => shape?.Asset)
                                  .Where(asset => asset != null)
                                  .Distinct()
                                  .ToList();

            if (assets.Count == 0)
            {
                return;
            }

            Messages.Dispatch(new AssetMessages.AssetsRequiringAltTextAdded(assets, nameof(PictureFromFileCommand), true));
        }
    }
}
