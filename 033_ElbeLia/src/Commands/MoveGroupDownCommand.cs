/*
 * Menu command that moves the selected question group one step down in the question bank grid
 * list. It is enabled only when a grid list instance exists and that list reports the move as
 * possible.
 */
using System.Windows;

using Zaldaren.Design.Commands;

using ElbeLia.Shared;
using ElbeLia.UI.Quiz;
using Zaldaren.Windows.Forms;

namespace ElbeLia.Commands
{
   public sealed class MoveGroupDownCommand : BaseCommand
   {
      internal MoveGroupDownCommand()
      {
         Events = ProjectEvent.CurrentProjectChanged | ProjectEvent.CurrentSceneChanged | ProjectEvent.CurrentSlideChanged | ProjectEvent.CurrentSceneChanged;
         
         Image = SR.GetSharedImage( "Quiz.down16.png" );
      }


      public override string Text => Properties.Resources.AndDown;

      public override string ToolTipTitle => Properties.Resources.MoveGroupDownToolTip;


      protected override void OnExecute( params object[] values )
      {
          // Assumes the grid list instance exists; OnUpdate disables the command when it does not.
          // false selects the downward direction.
          QuestionBankGridListUserControl.Instance.GridList.MoveSelectedGroup(false);
      }


      protected override void OnUpdate()
      {
         // The null check comes first, so CanMoveSelectedGroup is only called on an existing
         // instance.
         Enabled = ( QuestionBankGridListUserControl.Instance != null ) && QuestionBankGridListUserControl.Instance.GridList.CanMoveSelectedGroup(false);
         
         Visible = true;
      }

 
   }
}
