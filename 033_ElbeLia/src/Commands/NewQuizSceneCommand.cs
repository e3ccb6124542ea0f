/*
 * Adds a scene through the simulation-scene base command and marks it as a quiz scene. The add and
 * the type change happen as one undo step, after switching to the design view.
 */
using Zaldaren.Design;
using Zaldaren.Design.Commands;

using Zaldaren.Resources;
using ElbeLia.Properties;

using Zaldaren.Enums;


namespace ElbeLia.Commands
{
   public sealed class NewQuizSceneCommand : NewSimulationSceneCommand
   {
      internal NewQuizSceneCommand()
      {
         Shortcut = System.Windows.Forms.Shortcut.None;

         Image = StockResources.GetSharedImage( StockImages.SceneWithSimType_QuizScene_24 );

         Events = ProjectEvent.CurrentProjectChanged | ProjectEvent.CurrentSceneChanged;

         // Disabled until the first update, which runs again on project or scene changes.
         Enabled = false;
      }

      public override string Text => ElbeLia.Properties.Resources.QuizScene;

      public override string ToolTipTitle => ElbeLia.Properties.Resources.NewQuizSceneToolTip;


      protected override void OnExecute( params object[] values )
      {
         View = Zaldaren.Design.UI.ViewType.Design;

         // Grouping makes the add and the quiz type undo together.
         using( UndoManager.BeginUndoGrouping( ElbeLia.Properties.Resources.NewQuizScene ) )
         {
             DoAddScene();
         }
      }

      protected override IScene DoAddScene()
      {
         // If the base returns something other than a simulation scene, this returns null and sets
         // no type.
         ISimulationScene scene = base.DoAddScene() as ISimulationScene;

         if( scene != null )
         {
            scene.SceneType = SceneType.Quiz;

            return scene;
         }

         return null;
      }
   }
}
