/*
 * Design-time support for a combo box. Initialize fetches the designer host, change and selection
 * services. The associated-components list holds the combo box's popup, read through the
 * IPopupWidgetHost interface, so design-time copy and delete carry the popup with the combo box.
 */
using System;
using System.Collections.Generic;
using System.Design;
using System.ComponentModel.Design;
using Zaldaren.Ribbon.Items.Menuing;
using System.ComponentModel;
using System.Drawing.Drawing2D;
using System.Collections;
using Zaldaren.Ribbon.Items;

namespace Zaldaren.Ribbon.Design
{
    internal class ComboBoxDesigner : WidgetDesigner
    {
        #region Fields
        private IDesignerHost designerHost;
        private IComponentChangeService changeService;
        private ISelectionService selectionService;
        #endregion

        #region Initialization
        public override void Initialize(IComponent component)
        {
            base.Initialize(component);
            designerHost = (IDesignerHost)GetService(typeof(IDesignerHost));
            changeService = (IComponentChangeService)GetService(typeof(IComponentChangeService));
            selectionService = (ISelectionService)GetService(typeof(ISelectionService));
        }
        #endregion

        #region Associated components
        public override ICollection AssociatedComponents
        {
            get
            {
                // There is no null check here, so the array holds one element even when
                // PopupWidget is null.
                return new Object[] { ((IPopupWidgetHost)ComboBox).PopupWidget };
            }
        }
        #endregion

        #region Required Properties
        private ComboBox ComboBox
        {
            get
            {
                return Component as ComboBox;
            }
        }
        #endregion
    }
}
