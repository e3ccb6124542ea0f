/*
 * Builds a shared set of twelve built-in background styles and lets callers find them by position
 * or by Guid. Load creates the set on its first call, fills it through CreateDefaults and returns
 * the same instance afterwards. CreateDefaults pairs the Light1 and Light2 theme colours with the
 * Light and Dark schemes for each of three builders: solid fills, subtle path gradients and
 * moderate path gradients. Each builder creates a style, names it from its position, sets its fill
 * and appends it. The public constructor only makes an empty list.
 */
using Zaldaren.Enums;
using System.Linq;
using static System.Linq.Enumerable;
using System;
using System.Drawing;

namespace Zaldaren.Design;

public sealed class BackgroundStyles
{
    /// <summary>
    /// Assigned only after CreateDefaults has filled the new instance, so Load never hands out a
    /// partly built set.
    /// </summary>
    private static BackgroundStyles singleton;

    public IBackgroundStyle this[int index]
    {
        get => this.Styles[index];
        set => this.Styles[index] = value;
    }

    /// <summary>
    /// Scans the list in order and returns the first style with a matching Guid, or null when none
    /// matches.
    /// </summary>
    public IBackgroundStyle this[Guid g] => this.Styles.Cast<IBackgroundStyle>().FirstOrDefault(bstyle => bstyle.Guid == g);

    public BackgroundStyleCollection Styles { get; }

    private static IBackgroundStyle CreateBackgroundStyle(Guid g)
    {
        return new BackgroundStyle(g);
    }

    private void CreateColoredFill(ThemeColorType themeColor, ThemeColorScheme colorScheme, Guid g)
    {
        var bstyle = CreateBackgroundStyle(g);
        // Count + 1 is read before the Add at the end, so this is the 1-based position the style
        // will take. With four styles already present, the value is 5.
        bstyle.Name = string.Format(Properties.Resources.BackgroundStyleX, this.Styles.Count + 1);
        bstyle.ColorScheme = colorScheme;

        //general Style
        bstyle.FillType = FillType.Solid;
        bstyle.SolidFill.Color = ThemeColor.FromTheme(themeColor, 100000);

        //Overlay Styles
        bstyle.OverlayFillType = FillType.None;

        // Appended last, so the Count used for the name above did not include this style.
        this.Styles.Add(bstyle);
    }

    private void CreateSubtleEffect(ThemeColorType themeColor, ThemeColorScheme colorScheme, Guid g)
    {
        var bstyle = CreateBackgroundStyle(g);
        bstyle.Name = string.Format(Properties.Resources.BackgroundStyleX, this.Styles.Count + 1);
        bstyle.ColorScheme = colorScheme;

        // general Style
        bstyle.FillType = FillType.Gradient;

        // Gradient
        bstyle.GradientFill.Angle =
            0;
        bstyle.GradientFill.Type =
            GradientType.Path;
        // Puts the path centre at the horizontal middle of the top edge.
        bstyle.GradientFill.CenterPoint = new PointF(0.5f, 0);
        // FromLTRB stores width 0 and height 260000 (180000 - (-80000)), so Right and Bottom read
        // back as 50000 and 180000.
        bstyle.GradientFill.FillToRect =
            Rectangle.FromLTRB(50000, -80000, 50000, 180000);

        // Clears whatever stops the fill started with, so only the three stops below remain.
        bstyle.GradientFill.Stops.Clear();

        var stopElement1 = ThemeColor.FromTheme(themeColor, 100000);


        // <a:tint val="40000"/>
        // <a:satMod val="350000"/>

        stopElement1.AddElementWithValue("tint", 40000);
        // Each AddElementWithValue call appends a modifier, shown in the XML-shaped comments
        // above.
        stopElement1.AddElementWithValue("satMod", 350000);


        // The three stops go in at 0, 40 and 100 in ascending order.
        bstyle.GradientFill.AddStop(0, stopElement1);


        var stopElement2 = ThemeColor.FromTheme(themeColor, 100000);

        // <a:tint val="45000"/>
        // <a:shade val="99000"/>
        // <a:satMod val="350000"/>
        stopElement2.AddElementWithValue("tint", 45000);
        stopElement2.AddElementWithValue("shade", 99000);
        stopElement2.AddElementWithValue("satMod", 350000);

        bstyle.GradientFill.AddStop(40, stopElement2);


        var stopElement3 = ThemeColor.FromTheme(themeColor, 100000);

        // <a:shade val="20000"/>
        // <a:satMod val="255000"/>
        stopElement3.AddElementWithValue("shade", 20000);
        stopElement3.AddElementWithValue("satMod", 255000);
        // The last stop carries only a shade and a saturation modifier, with no tint.
        bstyle.GradientFill.AddStop(100, stopElement3);

        //Overlay Styles
        bstyle.OverlayFillType = FillType.None;

        // Appended after the gradient is complete, so the Count used for the name excluded this
        // style.
        this.Styles.Add(bstyle);
    }

    private void CreateModerateEffect(ThemeColorType themeColor, ThemeColorScheme colorScheme, Guid g)
    {
        var bstyle = CreateBackgroundStyle(g);
        bstyle.Name = string.Format(Properties.Resources.BackgroundStyleX, this.Styles.Count + 1);
        bstyle.ColorScheme = colorScheme;

        // general Style
        bstyle.FillType = FillType.Gradient;

        // Gradient
        bstyle.GradientFill.Angle =
            0;
        bstyle.GradientFill.Type =
            GradientType.Path;
        // All four sides equal 50000, so the rectangle has zero width and height. Unlike the
        // subtle effect, no CenterPoint is set here.
        bstyle.GradientFill.FillToRect =
            Rectangle.FromLTRB(50000, 50000, 50000, 50000);


        // Cleared so the gradient holds only the two stops added below.
        bstyle.GradientFill.Stops.Clear();
        //      <a:gradFill rotWithShape="1">
        //    <a:gsLst>
        //        <a:gs pos="0">
        //            <a:schemeClr val="phClr">
        //                <a:tint val="80000"/>
        //                <a:satMod val="300000"/>
        //            </a:schemeClr>
        //        </a:gs>
        //        <a:gs pos="100000">
        //            <a:schemeClr val="phClr">
        //                <a:shade val="30000"/>
        //                <a:satMod val="200000"/>
        //            </a:schemeClr>
        //        </a:gs>
        //    </a:gsLst>
        //    <a:path path="circle">
        //        <a:fillToRect l="50000" t="50000" r="50000" b="50000"/>
        //    </a:path>
        //</a:gradFill>

        var stopElement1 = ThemeColor.FromTheme(themeColor, 100000);

        stopElement1.AddElementWithValue("tint", 80000);
        stopElement1.AddElementWithValue("satMod", 300000);
        // The first stop takes the tint and saturation modifiers listed in the XML comment above.
        bstyle.GradientFill.AddStop(0, stopElement1);


        var stopElement2 = ThemeColor.FromTheme(themeColor, 100000);

        // <a:shade val="30000"/>
        // <a:satMod val="200000"/>
        stopElement2.AddElementWithValue("shade", 30000);
        stopElement2.AddElementWithValue("satMod", 200000);

        // Two stops at 0 and 100 make a two-colour gradient, versus three in the subtle effect.
        bstyle.GradientFill.AddStop(100, stopElement2);


        //Overlay Styles
        bstyle.OverlayFillType = FillType.None;
        // Added after both stops are attached.
        this.Styles.Add(bstyle);
    }


    /// <summary>
    /// Call order fixes both list positions and numbered names: solid fills take positions 1 to 4,
    /// subtle effects 5 to 8 and moderate effects 9 to 12. Each call appends twelve more styles
    /// without checking for existing ones. A second call would therefore repeat every Guid, and the
    /// Guid indexer would keep returning the first copy.
    /// </summary>
    public void CreateDefaults()
    {
        /*
         * colored FIll
         */

        CreateColoredFill(
            ThemeColorType.Light1,
            ThemeColorScheme.Light,
            new Guid("{1F56EAF9-283F-4066-9011-02594C58E470}"));

        CreateColoredFill(
            ThemeColorType.Light2,
            ThemeColorScheme.Light,
            new Guid("{1129A1B1-69A8-4aea-AA2A-88C64BE2C745}"));

        CreateColoredFill(
            ThemeColorType.Light2,
            ThemeColorScheme.Dark,
            new Guid("{F35094AF-F8D6-4fb7-8671-EAFB3FE91E20}"));

        CreateColoredFill(
            ThemeColorType.Light1,
            ThemeColorScheme.Dark,
            new Guid("{F44E8C0C-840A-4ee6-8E00-C07F981A40B4}")
            );

        /*
         * Subtle Effect
         */

        CreateSubtleEffect(
            ThemeColorType.Light1,
            ThemeColorScheme.Light,
            new Guid("{751EFE39-BC68-4b6f-B2EA-A85798F22E4E}")
            );

        CreateSubtleEffect(
            ThemeColorType.Light2,
            ThemeColorScheme.Light,
            new Guid("{62F85CF1-B864-4413-91E5-C7D913D527A0}")
            );

        CreateSubtleEffect(
            ThemeColorType.Light2,
            ThemeColorScheme.Dark,
            new Guid("{EDDC3AD6-3C79-4bb8-907A-ECA222C894B6}")
            );

        CreateSubtleEffect(
            ThemeColorType.Light1,
            ThemeColorScheme.Dark,
            new Guid("{FFF32F98-C8A4-4b76-8986-C1BFC0FDA1BE}")
            );

        /*
         * Moderate Effect
         */
        CreateModerateEffect(
            ThemeColorType.Light1,
            ThemeColorScheme.Light,
            new Guid("{E973D6F6-8FD4-448a-A31C-6A3366C291CF}")
            );

        CreateModerateEffect(
            ThemeColorType.Light2,
            ThemeColorScheme.Light,
            new Guid("{3A60B651-555C-4acc-BB2B-FF647C453024}")
            );

        CreateModerateEffect(
            ThemeColorType.Light2,
            ThemeColorScheme.Dark,
            new Guid("{1CD11EA6-E7E6-4e47-8233-A938D9AD57CE}")
            );

        CreateModerateEffect(
            ThemeColorType.Light1,
            ThemeColorScheme.Dark,
            new Guid("{DFA7BE63-7889-43a3-A6B2-032010FD63BB}")
            );
    }

    /// <summary>
    /// Starts empty. Only Load fills an instance with defaults.
    /// </summary>
    public BackgroundStyles()
    {
        this.Styles = [];
    }

    /// <summary>
    /// Callers get the single shared instance. Indexer setters on it change the defaults for every
    /// later caller.
    /// </summary>
    public static BackgroundStyles Load()
    {
        if (singleton == null)
        {
            var o = new BackgroundStyles();
            o.CreateDefaults();
            singleton = o;
        }
        return singleton;
    }

}
