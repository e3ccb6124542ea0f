/*
 * A ribbon button bound to a properties tab. It loads the tab's data only on its first activation
 * and marks itself checked every time it is activated.
 */
#nullable disable
using System.Drawing;
using Zaldaren.Ribbon;
using Zaldaren.Ribbon.Items;
using Zaldaren.Windows.Forms.Ribbon;

namespace Zaldaren.Design.UI.PlayerProperties
{
    public class PlayerButton : RibbonButton
    {
        private bool activated;

        public PlayerButton(string text, Image img, IBasePlayerPropertiesTab tab, string quickAssesKey)
        {
            Text = text;
            Image = img;
            TextContentRelation = TextContentRelation.Vertical;
            Stretch = true;
            AutoToggle = AutoToggleType.None;
            Tab = tab;
            TabStop = true;
            QuickAccessKey = quickAssesKey;
        }

        public virtual IBasePlayerPropertiesTab Tab { get; set; }

        protected override bool OnActivate(ActivateEventArgs e)
        {
            // activated is set even when Tab is null, so a tab assigned after the first activation
            // is never loaded by this button.
            if (!activated && Tab != null)
            {
                Tab.LoadData();
            }
            activated = true;
            Checked = true;
            return base.OnActivate(e);
        }
    }
}
