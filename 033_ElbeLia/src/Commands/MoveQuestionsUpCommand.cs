/*
 * Command that moves the selected question one step up in the question bank grid list through the
 * shared base helpers.
 */
using System.ComponentModel.Design;
using System.Windows;
using System.Windows.Forms;

using Zaldaren.Design.Commands;

using ElbeLia.Shared;
using Zaldaren.Windows.Forms;
using Point = System.Drawing.Point;

namespace ElbeLia.Commands
{
   public class MoveQuestionsUpCommand : MoveQuestionsBaseCommand
   {
      internal MoveQuestionsUpCommand()
      {
         // State is re-evaluated when the current project or slide changes.
         Events = ProjectEvent.CurrentProjectChanged | ProjectEvent.CurrentSlideChanged;
         
         Image = SR.GetSharedImage( "Quiz.up16.png" );
      }


      public override string Text => Properties.Resources.AndUp;

      public override string ToolTipTitle => Properties.Resources.MoveQuestionsUpToolTip;


      protected override void OnExecute( params object[] values )
      {
          // true selects the upward direction; the base does nothing when no grid list exists.
          this.MoveItems(true);
      }


      protected override void OnUpdate()
      {
         // Enabled only when exactly one item is selected and the grid list can move it up.
         Enabled = CanMoveItems(true);
      }

 
   }
}
