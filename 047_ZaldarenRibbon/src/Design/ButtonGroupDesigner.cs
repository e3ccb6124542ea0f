/*
 * Designer for a button group: the constructor turns off the strip layout's border and arrow
 * drawing, and a newly sited group is seeded with three buttons through AddWidgetCore.
 */
using System;
using System.Design;
using System.ComponentModel.Design;
using System.Drawing.Drawing2D;
using Zaldaren.Ribbon.Controls;
using Zaldaren.Ribbon.Items;

namespace Zaldaren.Ribbon.Design
{
    internal class ButtonGroupDesigner : StripLayoutDesigner
    {
        #region Initialize
        public ButtonGroupDesigner()
        {
            DrawBorder = false;
            DrawArrow = false;
        }
        #endregion

        #region Site Defaults
        [Obsolete]
        public override void OnSetComponentDefaults()
        {
            AddWidgetCore(typeof(Button));
            AddWidgetCore(typeof(Button));
            AddWidgetCore(typeof(Button));
        }
        #endregion
    }
}
