/*
 * Lets the user draw a freeform hot spot on the stage. Executing starts a freeform add on the
 * stage, and the stage calls AddShape with the drawn points to build the shape. Whether the new
 * area counts as correct comes from the slide's freeform hotspot interaction through the base
 * class.
 */
using System;

using Zaldaren.Design;
using Zaldaren.Design.Commands;

using Zaldaren.Resources;
using ElbeLia.Design;
using Zaldaren.Windows.Forms;

using ElbeLia.Shapes;

using ElbeLia.Properties;

namespace ElbeLia.Commands
{
   public sealed class NewHotSpotFreeformCommand : NewHotspotBaseCommand
   {
      internal NewHotSpotFreeformCommand()
      {
         Shortcut = System.Windows.Forms.Shortcut.None;

         Events = ProjectEvent.None;
         Image = StockResources.GetSharedImage( StockImages.FreeForm_16 );
      }

      public override string Text => ElbeLia.Properties.Resources.AndFreeform;

      public override string ToolTipTitle => ElbeLia.Properties.Resources.Freeform;

      protected override string TransactionName => ElbeLia.Properties.Resources.InsertFreeformHotSpot;

      /// <summary>
      /// Stage callback; with no current slide, e.Shape is left unset.
      /// </summary>
      private void AddShape( object sender, StageOperationEventArgs e )
      {
         ISlideBase slide = ProjectProvider.CurrentSlideBase;

         if( slide != null )
         {
            // The undo group closes at the end of this block rather than being handed to the event
            // args as the oval and rectangle commands do.
            using (var transaction = Zaldaren.Windows.Forms.CommandBase.UndoManager.BeginUndoGrouping(ElbeLia.Properties.Resources.InsertFreeformHotSpot))
            {
               // The shapes collection is recorded before the shape is created so undo can restore
               // it.
               transaction.Add(slide.Shapes);

               e.Shape = ShapeFactory.Create<ClickableAreaFreeformShape>(
                  shape =>
                  {
                     // e.Points carries the outline the user drew.
                     shape.Initialize(slide, e.Points, NewChoiceIsCorrect(slide));
                  });
            }
         }
      }

      protected override void OnExecute( params object[] values )
      {
         Stage stage = Stage;

         // With no stage nothing starts.
         stage?.StartAdd( StageDrawStyle.Freeform, AddShape );
      }

      protected override void OnCheckChanged( EventArgs e )
      {
         base.OnCheckChanged( e );

         // Re-evaluates state after the check changes.
         Update();
      }

      protected override void OnUpdate()
      {
         Enabled = EditingSlide;
         Visible = true;
      }
   }
}
