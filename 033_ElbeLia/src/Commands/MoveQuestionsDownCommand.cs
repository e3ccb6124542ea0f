/*
 * Command that moves the selected question one step down in the question bank grid list through
 * the shared base helpers.
 */
using System.ComponentModel.Design;
using System.Windows;
using System.Windows.Forms;

using Zaldaren.Design.Commands;

using ElbeLia.Quiz;

using ElbeLia.Shared;

using Zaldaren.Windows.Forms;
using Point = System.Drawing.Point;

namespace ElbeLia.Commands
{
   public class MoveQuestionsDownCommand : MoveQuestionsBaseCommand
   {
      internal MoveQuestionsDownCommand()
      {
         // State is re-evaluated when the current project or slide changes.
         Events = ProjectEvent.CurrentProjectChanged | ProjectEvent.CurrentSlideChanged;
         
         Image = SR.GetSharedImage( "Quiz.down16.png" );
      }

      public override string Text => Properties.Resources.AndDown;

      public override string ToolTipTitle => Properties.Resources.MoveQuestionsDownToolTip;

      protected override void OnExecute( params object[] values )
      {
          // false selects the downward direction; the base does nothing when no grid list exists.
          this.MoveItems(false);
      }

      protected override void OnUpdate()
      {
         // Enabled only when exactly one item is selected and the grid list can move it down.
         Enabled = Enabled = this.CanMoveItems(false);
      }
   }
}
