/*
 * Lets the user drag out a rectangular hot spot. Execute starts the add on the stage at once, and
 * the stage calls AddShape to create the shape, with correctness taken from the base class.
 */
using System;

using Zaldaren.Design;
using Zaldaren.Design.Commands;

using Zaldaren.Resources;
using ElbeLia.Design;

using ElbeLia.Properties;
using ElbeLia.Shapes;

namespace ElbeLia.Commands
{
   public sealed class NewHotSpotRectangleCommand : NewHotspotBaseCommand
   {
      internal NewHotSpotRectangleCommand()
      {
         Image = StockResources.GetSharedImage( StockImages.Rectangle_16 );
      }

      public override string Text => ElbeLia.Properties.Resources.AndRectangle;

      public override string ToolTipTitle => ElbeLia.Properties.Resources.Rectangle;

      protected override string TransactionName => ElbeLia.Properties.Resources.InsertHotspotRectangle;

      private void AddShape( object sender, StageOperationEventArgs e )
      {
         ISlideBase slide = ProjectProvider.CurrentSlideBase;

         if( slide != null )
         {
            // The undo group is handed to the event args rather than disposed here, so it stays
            // open beyond this callback.
            e.UndoGroup = UndoManager.BeginUndoGrouping( TransactionName );

            // The shapes collection is recorded before creation so undo can restore it.
            e.UndoGroup.Add( slide.Shapes );

            e.Shape = ShapeFactory.Create<ClickableAreaRectangleShape>(
               shape =>
               {
                  shape.Initialize( slide, NewChoiceIsCorrect( slide ) );
               } );
         }
      }

      protected override void OnExecute( params object[] values )
      {
         // With no stage nothing starts.
         Stage?.StartAdd( AddShape, null );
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
