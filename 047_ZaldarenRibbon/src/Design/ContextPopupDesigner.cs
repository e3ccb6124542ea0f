/*
 * Seeds a newly sited context popup by linking it to a ribbon manager already on the design
 * surface. Initialize caches the designer host, and its container is the one searched.
 */
using System;
using System.Design;
using System.ComponentModel.Design;
using Zaldaren.Ribbon.Items.Menuing;
using System.ComponentModel;
using System.Drawing.Drawing2D;
using Zaldaren.Ribbon.Controls;
using Zaldaren.Ribbon.Items;

namespace Zaldaren.Ribbon.Design
{
    internal class ContextPopupDesigner : PopupDesigner
    {
        #region Fields
        private IDesignerHost designerHost;
        #endregion

        #region Initialization
        public override void Initialize(IComponent component)
        {
            base.Initialize(component);
            designerHost = (IDesignerHost)GetService(typeof(IDesignerHost));
        }
        #endregion

        #region Site Default
        [Obsolete]
        public override void OnSetComponentDefaults()
        {
            base.OnSetComponentDefaults();
            // Scans the container's components in order, assigns the first RibbonManager found and
            // stops; with no manager present, Manager is left untouched. The notifications around
            // the assignment let the host record it.
            foreach (Object obj in designerHost.Container.Components)
            {
                RibbonManager manager = obj as RibbonManager;
                if (manager != null)
                {
                    RaiseComponentChanging(TypeDescriptor.GetProperties(Component)["Manager"]);
                    ContextPopup.Manager = manager;
                    RaiseComponentChanged(TypeDescriptor.GetProperties(Component)["Manager"], null, null);
                    break;
                }
            }
        }
        #endregion

        #region Required Properties
        private ContextPopup ContextPopup
        {
            get
            {
                return Component as ContextPopup;
            }
        }
        #endregion
    }
}
