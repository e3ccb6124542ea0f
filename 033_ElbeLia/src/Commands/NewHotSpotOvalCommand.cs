/*
 * Lets the user drag out an oval hot spot. Execute queues the add on the stage with BeginInvoke,
 * and the stage calls AddShape to create the shape, with correctness taken from the base class.
 */
using Zaldaren.Design;
using Zaldaren.Design.Commands;

using Zaldaren.Resources;
using ElbeLia.Design;

using ElbeLia.Properties;
using ElbeLia.Shapes;

namespace ElbeLia.Commands
{
    public sealed class NewHotSpotOvalCommand : NewHotspotBaseCommand
   {
      NewHotSpotOvalCommand()
      {
         Image = StockResources.GetSharedImage( StockImages.Oval_16 );
      }

      public override string Text => ElbeLia.Properties.Resources.AndOval;

      public override string ToolTipTitle => ElbeLia.Properties.Resources.Oval;

      protected override string TransactionName => ElbeLia.Properties.Resources.InsertHotSpotOval;

      private void AddShape( object sender, StageOperationEventArgs e )
      {
         ISlideBase slide = ProjectProvider.CurrentSlideBase;

         if( slide != null )
         {
            // The undo group is opened and handed to the event args rather than disposed here, so
            // it stays open beyond this callback.
            e.UndoGroup = UndoManager.BeginUndoGrouping( TransactionName );

            // The shapes collection is recorded before the shape is created so undo can restore
            // it.
            e.UndoGroup.Add( slide.Shapes );

            e.Shape = ShapeFactory.Create<ClickableAreaOvalShape>(
               shape =>
               {
                  ( (IClickableAreaOvalShape)shape ).Initialize( slide, NewChoiceIsCorrect( slide ) );
               } );
         }
      }

      protected override void OnExecute( params object[] values )
      {
         Stage stage = Stage;

         if( stage != null )
         {
            // Deferred through BeginInvoke; the lambda reads Stage again when it runs instead of
            // using the local checked above.
            stage.BeginInvoke( () => { Stage.StartAdd( AddShape, null ); } );
         }
      }

      protected override void OnUpdate()
      {
         Enabled = EditingSlide;
         Visible = true;
      }
   }
}
