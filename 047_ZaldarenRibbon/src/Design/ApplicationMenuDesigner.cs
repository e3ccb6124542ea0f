/*
 * Seeds a newly sited application menu at design time. It adds one main menu item, then loads the
 * exit and options button images from embedded resources. Each image is assigned as a property
 * change, so the designer's undo and serialization see the edit.
 */
using System;
using System.Design;
using System.ComponentModel.Design;
using Zaldaren.Ribbon.Items.Menuing;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using Zaldaren.Ribbon.Controls;
using Zaldaren.Ribbon.Items;

namespace Zaldaren.Ribbon.Design
{
    internal class ApplicationMenuDesigner : PopupDesigner
    {
        #region Site Defaults
        [Obsolete]
        public override void OnSetComponentDefaults()
        {
            base.AddWidgetCore(typeof(MainMenuItem));
            Image image = Image.FromStream((typeof (ApplicationMenu).Assembly.GetManifestResourceStream("Zaldaren.Ribbon.Resources.exit.png")));
            // Changing is raised before the assignment and changed after it, so the host records
            // the edit; the null old and new values report only that the property changed.
            RaiseComponentChanging(TypeDescriptor.GetProperties(Component)["ExitButtonImage"]);
            ApplicationMenu.ExitButtonImage = image;
            RaiseComponentChanged(TypeDescriptor.GetProperties(Component)["ExitButtonImage"], null, null);

            image = Image.FromStream((typeof (ApplicationMenu).Assembly.GetManifestResourceStream("Zaldaren.Ribbon.Resources.options.png")));
            RaiseComponentChanging(TypeDescriptor.GetProperties(Component)["OptionsButtonImage"]);
            ApplicationMenu.OptionsButtonImage = image;
            RaiseComponentChanged(TypeDescriptor.GetProperties(Component)["OptionsButtonImage"], null, null);
            
        }
        #endregion

        #region Things that need to be handled by the actual control
        private ApplicationMenu ApplicationMenu
        {
            get
            {
                return Component as ApplicationMenu;
            }
        }
        #endregion
    }
}
