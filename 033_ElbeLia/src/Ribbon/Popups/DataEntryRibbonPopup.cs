/*
 * A ribbon popup holding one menu with the two text entry commands, built in the constructor.
 * Before each display PopulateMenu runs after the base handler. Disposing releases the menu after
 * the base disposal and clears the field.
 */
using Zaldaren.Design;
using Zaldaren.Design.Commands;
using ElbeLia.Commands;
using Zaldaren.Ribbon.Items;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Ribbon;
using Zaldaren.Ribbon;

namespace ElbeLia.Ribbon.Popups
{
   internal sealed class DataEntryRibbonPopup : RibbonPopup
   {
      private RibbonMenu menu;

      private void InitializeComponent()
      {
         menu = new RibbonMenu();
         menu.Items.Add(new RibbonMenuItem(Command.GetCommand("RibbonTextEntry"), string.Empty));
         menu.Items.Add(new RibbonMenuItem(Command.GetCommand("RibbonNumericTextEntry"), string.Empty));
         Items.Add(menu);
      }

      public RibbonMenu Menu => menu;

      protected internal override void OnBeforePopup(BeforePopupEventArgs e)
      {
         base.OnBeforePopup(e);
         PopulateMenu();
      }

      public void PopulateMenu()
      {
      }

      public DataEntryRibbonPopup()
      {
         InitializeComponent();
      }

      protected override void Dispose(bool disposing)
      {
         base.Dispose(disposing);
         if (disposing)
         {
            if (menu != null)
            {
               menu.Dispose();
               // Clearing the field makes a second Dispose call skip the menu.
               menu = null;
            }
         }
      }
   }
}
