/*
 * Creates widgets through the designer host while a static flag is raised, so code running during
 * component creation can check CreatingWidget; finally clears the flag even if CreateComponent
 * throws or the cast fails.
 */
using System;
using System.ComponentModel.Design;
using System.Windows.Forms.Design;
using Zaldaren.Ribbon.Items;

namespace Zaldaren.Ribbon.Design
{
    internal class DesignerUtilities
    {
        #region Fields
        private static bool creatingWidget;
        #endregion

        #region Create Widget
        public static WidgetBase CreateWidget(Type type, IDesignerHost designerHost)
        {
            creatingWidget = true;
            try
            {
                return (WidgetBase)designerHost.CreateComponent(type);
            }
            finally
            {
                creatingWidget = false;
            }
        }
        #endregion

        #region Properties
        public static bool CreatingWidget
        {
            get { return DesignerUtilities.creatingWidget; }
        }
        #endregion
    }
}
