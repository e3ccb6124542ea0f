/*
 * Creates a new project, either at a size the caller passes in or, with no size, after saving and
 * closing the current project. The size path skips the save prompt and records the size as the
 * workspace default; the plain path reuses that default. Both paths run inside a new-project
 * activity, and when a project exists at the end it is told it is ready for interaction without
 * being awaited.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using Zaldaren.Design;
using Zaldaren.Design.Commands;
using Zaldaren.Diagnostics.Instrumentation;
using Zaldaren.Drawing;
using Zaldaren.Windows.Forms;
using static Zaldaren.Instances;
using Zaldaren.Resources;
using ElbeLia.Properties;
using Microsoft.VisualStudio.Threading;

namespace ElbeLia.Commands
{
   [Command( "New" )]
   public sealed class NewCommand : BaseCommand
   {
      internal NewCommand()
      {
         Shortcut = Shortcut.CtrlN;

         Events = ProjectEvent.CurrentProjectChanged;

         Image = StockResources.GetSharedImage( StockImages.NewFile_16 );
      }

      public override string Text => Properties.Resources.AndNewDotDotDot;

      public override string ToolTipTitle => Properties.Resources.New;


      protected override void OnExecute( params object[] values )
      {
          // Does nothing while a project is still loading.
          if( ProjectFileBase<IProject>.Loading )
             return;

          using(var eventSourceActivity = Zaldaren.Instances.EventSources.ProjectOps.Activities.NewProject())
          {
             // A Size as the first argument selects the sized path; no arguments or any other
             // value falls through to the save-and-replace path.
             if (!IsNullOrEmpty(values) && values[0] is Size)
             {
                Size size = (Size) values[ 0 ];
            
                // If creation fails, the default size is left unchanged.
                if( !MainForm.NewProject( size ) )
                   return;
            
                Workspace.DefaultProjectSize = size;
                View = Zaldaren.Design.UI.ViewType.Design;
             }
             else
             {
            
                // A false result stops the command before anything is closed, so the current
                // project stays open.
                if( !Command.Save( true ) )
                   return;
            
                if( ProjectFile.Current != null )
                {
                   Command.ShowAiAvatarGenerationInProgressIfNeeded();
            
                   // all slide pages must first be closed; the reason is that
                   // slide pages are bound to the current project;
            
                   if( MainForm != null )
                      MainForm.CloseSlidePages();
            
                   // Saved or let go: the project's recovery copies go with it.
                   ProjectFile.DeleteAutoRecoveryFiles( ProjectFile.Current.FileName );
                   // The old project is disposed and cleared before the new one is created, so
                   // nothing still holds the closed project as current.
                   ProjectFile.Current.Dispose();
                   ProjectFile.Current = null;
                }
            
                // The main form stays disabled while the project is created; the finally block
                // re-enables it even on the early return or an exception.
                MainForm.Enabled = false;
            
                try
                {
            
                   // Switches to Home first and to Design only on success, so a failed creation
                   // leaves the Home view showing.
                   View = Zaldaren.Design.UI.ViewType.Home;
            
                   if( !MainForm.NewProject( Workspace.DefaultProjectSize ) )
                      return;
            
                   View = Zaldaren.Design.UI.ViewType.Design;
                }
                finally
                {
                   MainForm.Enabled = true;
                }
             }
          }
          // Reached only when neither path returned early.
          IProject project = Project;

          if (project is null)
             return;

          // Fire-and-forget: the returned task is not awaited.
          project.DispatchReadyForInteraction(true).Forget();
      }

      protected override void OnUpdate()
      {
         // Disabled while a project is loading and while the Replace view is shown.
         Enabled = ( ProjectFileBase<IProject>.Loading == false ) && ( View != Zaldaren.Design.UI.ViewType.Replace );
         Visible = true;
      }

   }
}
