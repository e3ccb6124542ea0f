/*
 * Places an image or a video into a slide placeholder. Image insertion records the affected
 * collections in an undo group and suspends stage updates while the shape is created. Callers
 * choose the source by overload: a file path or an image container. Video insertion is delegated
 * to the insert-video command produced by the injected factory.
 */
using System;
using Zaldaren.Design.Shapes;
using Zaldaren.Undo;
using Zaldaren.Windows.Forms;

namespace Zaldaren.Design.Commands
{
     internal sealed class PlaceholderItemInserter : IPlaceholderItemInserter
     {
          private readonly Func<IInsertVideoCommand> insertVideoCommandFunc;

          /// <summary>
          /// The factory is stored rather than called, so a command instance is obtained at each
          /// video insertion.
          /// </summary>
          public PlaceholderItemInserter(Func<IInsertVideoCommand> insertVideoCommandFunc)
          {
               this.insertVideoCommandFunc = insertVideoCommandFunc;
          }

          public void InsertPlaceholderImage(IPlaceholder placeholder, string imageFilePath, string transactionName)
          {
               InsertPlaceholderImage(placeholder, transactionName, () =>
               {
                    // Vector files become vector graphic shapes; any other file becomes a picture
                    // shape.
                    if (AssetTypeCalculator.IsVector(imageFilePath))
                    {
                         ShapeFactory.CreateShape<IVectorGraphicShape>(shape => shape.Initialize(placeholder, imageFilePath));
                    }
                    else
                    {
                         ShapeFactory.CreateShape<IPictureShape>(shape => shape.Initialize(placeholder, imageFilePath));
                    }
               });
          }

          public void InsertPlaceholderImage(IPlaceholder placeholder, IImageContainer imageContainer, string displayName, string transactionName)
          {
               InsertPlaceholderImage(placeholder, transactionName, () =>
               {
                    // Builds the picture from an in-memory image container, with a display name in
                    // place of a file.
                    ShapeFactory.CreateShape<IPictureShape>(shape => shape.Initialize(placeholder, imageContainer, displayName));
               });
          }

          public void InsertPlaceholderVideo(IPlaceholder placeholder, string videoFilePath, string displayName)
          {
               this.insertVideoCommandFunc().InsertIntoPlaceholder(placeholder, videoFilePath, displayName);
          }

          /// <summary>
          /// Inserts a new image into a placeholder using the supplied image creation action.
          /// </summary>
          /// <param name="placeholder">The placeholder that receives the image.</param>
          /// <param name="transactionName">Name of the transaction.</param>
          /// <param name="imageCreationAction">Creates the image shape.</param>
          private static IUndoManager UndoManager => ProjectFile.Current?.UndoManager;

          /// <summary>
          /// Shared by both image overloads. The parent item's children and the slide's shapes are
          /// recorded before creation, and the parent item itself after it, so one undo step covers
          /// the whole insertion.
          /// </summary>
          private static void InsertPlaceholderImage(IPlaceholder placeholder, string transactionName, Action imageCreationAction)
          {
               using (var undoGroup = UndoManager.BeginUndoGrouping(transactionName))
               {
                    BaseCommand.Stage.BeginUpdate();
                    try
                    {
                         var placeholderItem = placeholder.Parent;
                         if (placeholderItem != null)
                         {
                              undoGroup.Add(placeholderItem.Children);
                         }

                         undoGroup.Add(placeholder.Slide.Shapes);
                         imageCreationAction();

                         if (placeholderItem != null)
                         {
                              undoGroup.Add(placeholderItem);
                         }
                    }
                    finally
                    {
                         // The call sits in finally, so the stage's updates resume even when
                         // creation throws.
                         BaseCommand.Stage.EndUpdate();
                    }
               }
          }
     }
}
