/*
 * Ribbon button for adding a scene. Clicking it runs the command registered as NewSimulationScene
 * with the same arguments, and it also supplies a scene popup that is built on first access and
 * disposed with the command.
 */
using Zaldaren.Design;
using Zaldaren.Design.Commands;
using Zaldaren.Design.UI;
using static Zaldaren.Instances;
using Zaldaren.Properties;
using Zaldaren.Resources;
using ElbeLia.Ribbon.Popups;
using ElbeLia.Design;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Commands;
using Zaldaren.Windows.Forms.Ribbon;

using Import = ElbeLia.Properties.Resources;
using ElbeLia;

namespace ElbeLia.Commands
{
   public sealed class NewSceneCommand: BaseCommand, IRibbonPopupCommand
   {
      private NewScenePopup popup;

      internal NewSceneCommand()
      {
         Shortcut = System.Windows.Forms.Shortcut.None;
         Image = StockResources.GetSharedImage( StockImages.Scene_24 );
         Events = ProjectEvent.CurrentProjectChanged | ProjectEvent.CurrentSceneChanged;
         // Disabled until the first update, which runs again on project or scene changes.
         Enabled = false;
         Visible = true;
         QuickAccessKey = "Sc";
      }


      public override string Text => Zaldaren.Resources.Properties.Resources.NewNewLineScene;

      public override string ToolTipTitle => ElbeLia.Properties.Resources.NewSceneToolTip;


      protected override void OnExecute( params object[] values )
      {
         // Looked up by name on each click; the arguments are passed through unchanged.
         Command.GetCommand( "NewSimulationScene" ).Execute( values );
      }

      protected override void OnUpdate()
      {
         // Enabled whenever a story is open.
         Enabled = ( ProgramState.Story != null );
         Visible = true;
      }

      /// <summary>
      /// Created lazily and cached until disposal.
      /// </summary>
      public IRibbonPopup Popup => popup ?? ( popup = new NewScenePopup() );

      protected override void Dispose( bool disposing )
      {
         base.Dispose( disposing );

         // Released only on explicit disposal and then cleared, so a later Popup read builds a new
         // one.
         if( disposing && popup != null )
         {
            popup.Dispose();
            popup = null;
         }
      }

   }
}
