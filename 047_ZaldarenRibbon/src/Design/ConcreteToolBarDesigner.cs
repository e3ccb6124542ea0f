/*
 * Designer for a toolbar strip: the constructor disables border and arrow drawing and placement
 * inside a strip, and a newly sited toolbar gets one button after the base defaults.
 */
using System;
using System.Design;
using System.ComponentModel.Design;
using System.Drawing.Drawing2D;
using Zaldaren.Ribbon.Controls;
using Zaldaren.Ribbon.Items;

namespace Zaldaren.Ribbon.Design
{
    internal class ConcreteToolBarDesigner : StripLayoutDesigner
    {
        #region Initialize
        public ConcreteToolBarDesigner()
        {
            DrawBorder = false;
            DrawArrow = false;
            AllowPlaceInStrip = false;
        }
        #endregion

        #region Site Defaults
        [Obsolete]
        public override void OnSetComponentDefaults()
        {
            base.OnSetComponentDefaults();
            AddWidgetCore(typeof(Button));
        }
        #endregion
    }
}
