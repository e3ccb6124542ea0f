/*
 * Seeds a newly sited color picker with a fixed palette of ten colors, appended after the parent
 * widget designer's own defaults have run.
 */
using System;
using System.Collections.Generic;
using System.Design;
using System.ComponentModel.Design;
using Zaldaren.Ribbon.Items;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using Zaldaren.Ribbon.Controls;

namespace Zaldaren.Ribbon.Design
{
    internal class ColorPickerDesigner : ParentWidgetDesigner
    {
        #region Site Defaults
        [Obsolete]
        public override void OnSetComponentDefaults()
        {
            base.OnSetComponentDefaults();
            // The three-argument FromArgb sets only red, green and blue, so every palette entry is
            // fully opaque.
            Color[] colors = new Color[] { 
                            Color.FromArgb(192, 0, 0), 
                            Color.FromArgb(255, 0, 0), 
                            Color.FromArgb(255, 192, 0), 
                            Color.FromArgb(255, 255, 0), 
                            Color.FromArgb(146, 208, 80), 
                            Color.FromArgb(0, 176, 80), 
                            Color.FromArgb(0, 176, 240), 
                            Color.FromArgb(0, 112, 192), 
                            Color.FromArgb(0, 32, 96), 
                            Color.FromArgb(112, 48, 160)
                        };
            // AddRange appends to whatever Colors already holds, so the ten entries follow any
            // colors present, and running the defaults again adds them a second time.
            ColorPicker.Colors.AddRange(colors);
            
        }
        #endregion

        #region Required Properties
        private ColorPicker ColorPicker
        {
            get
            {
                return Component as ColorPicker;
            }
        }
        #endregion
    }
}
