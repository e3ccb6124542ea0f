/*
 * A ribbon button whose real action is its popup of mouse cursor choices; executing the command
 * itself does nothing. The popup is built on first access and disposed with the command.
 */
using Zaldaren.Design;
using Zaldaren.Design.Commands;
using Zaldaren.Resources;

using ElbeLia.Ribbon.Popups;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Commands;
using Zaldaren.Windows.Forms.Ribbon;

namespace ElbeLia.Commands
{
   public sealed class MouseCursorsCommand : BaseCommand, IRibbonPopupCommand
   {
      private RibbonPopup popup;

      internal MouseCursorsCommand()
      {
         Image = StockResources.GetSharedImage( StockImages.Add_16 );

         Visible = true;
         // Disabled until the first OnUpdate, which runs again whenever the current project
         // changes.
         Enabled = false;

         Events = ProjectEvent.CurrentProjectChanged;

         QuickAccessKey = "MI";
      }


      public override string Text => Properties.Resources.MouseCursorNewLine;

      public override string ToolTipTitle => Properties.Resources.MouseCursorsToolTip;


      protected override void OnExecute( params object[] values )
      {
      }

      protected override void OnUpdate()
      {
         Visible = true;
         // Usable only while a slide is being edited.
         Enabled = EditingSlide;
      }

      /// <summary>
      /// Created lazily and cached, so every caller gets the same popup until disposal.
      /// </summary>
      public IRibbonPopup Popup => popup ?? (popup = new MouseCursorPopup());

      protected override void Dispose( bool disposing )
      {
         base.Dispose( disposing );

         if( popup != null )
         {
            popup.Dispose();
            // Cleared so a later read of Popup builds a fresh popup instead of returning a
            // disposed one.
            popup = null;
         }
      }
   }
}
