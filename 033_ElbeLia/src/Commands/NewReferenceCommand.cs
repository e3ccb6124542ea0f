/*
 * Ribbon entry for a reference. Its action does nothing, and OnUpdate always hides and disables
 * it.
 */
using Zaldaren.Design;
using Zaldaren.Design.Commands;

using Zaldaren.Resources;
using ElbeLia.Properties;

namespace ElbeLia.Commands
{
   public class NewReferenceCommand : BaseCommand
   {
      /// <summary>
      /// Protected, so only derived commands create instances.
      /// </summary>
      protected NewReferenceCommand()
      {
         Image = StockResources.GetSharedImage( StockImages.Library_24 );
         Enabled = true;
      }

      public override string Text => ElbeLia.Properties.Resources.AndReferenceDotDotDot;

      public override string ToolTipTitle => string.Empty;


      protected override void OnExecute( params object[] values )
      {
      }

      protected override void OnUpdate()
      {
         var items = Zaldaren.Design.UI.Ribbon.FormatterContext.Shapes;

         Visible = false;
         // Visible is false, so the short-circuit makes Enabled false without reading items.Count.
         Enabled = Visible && ( items.Count == 1 );
      }


   }
}
