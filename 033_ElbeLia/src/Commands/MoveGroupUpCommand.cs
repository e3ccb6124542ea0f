/*
 * Menu command that moves the selected question group one step up in the question bank grid list.
 * It is enabled only when a grid list instance exists and that list reports the move as possible.
 */
using System.Windows;

using Zaldaren.Design.Commands;

using ElbeLia.Shared;
using ElbeLia.UI.Quiz;
using Zaldaren.Windows.Forms;

namespace ElbeLia.Commands
{
   public sealed class MoveGroupUpCommand : BaseCommand
   {
      internal MoveGroupUpCommand()
      {
         Events = ProjectEvent.CurrentProjectChanged | ProjectEvent.CurrentSceneChanged | ProjectEvent.CurrentSlideChanged | ProjectEvent.CurrentSceneChanged;
         
         Image = SR.GetSharedImage( "Quiz.up16.png" );
      }


      public override string Text => Properties.Resources.AndUp;

      public override string ToolTipTitle => Properties.Resources.MoveGroupUpToolTip;


      protected override void OnExecute( params object[] values )
      {
          // Assumes the grid list instance exists; OnUpdate disables the command when it does not.
          // true selects the upward direction.
          QuestionBankGridListUserControl.Instance.GridList.MoveSelectedGroup(true);
      }


      protected override void OnUpdate()
      {
         // The null check comes first, so CanMoveSelectedGroup is only called on an existing
         // instance.
         Enabled = ( QuestionBankGridListUserControl.Instance != null ) && QuestionBankGridListUserControl.Instance.GridList.CanMoveSelectedGroup(true);
         
         Visible = true;
      }

 
   }
}
