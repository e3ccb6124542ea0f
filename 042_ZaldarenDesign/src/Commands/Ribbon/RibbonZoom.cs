/*
 * Ribbon zoom commands share one static zoom target, an IZoomControl held by
 * RibbonZoomBaseCommand, and read or change its zoom percent and image size.
 * RibbonZoomSliderCommand picks that target. On each update it maps the current view to the slide
 * stage, the 360-degree media editor or the project view, and hands the result to its slider and
 * to the shared static property. Setting that property to a new reference sends a zoom-changed
 * notification. Every zoom command listens for ZoomChanged, view and project events, so each one
 * recomputes its visibility, enabling and checked state from the shared target. The button-style
 * commands build their ribbon widget lazily and dispose it along with themselves.
 */
using System.Collections.Generic;
using System.Drawing;

using Zaldaren.Design.Properties;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.UI.Ribbon;
using Zaldaren.Enums;
using Zaldaren.Ribbon.Items;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Commands;
using Zaldaren.Windows.Forms.Ribbon;
using Zaldaren.Design.UI;

namespace Zaldaren.Design.Commands.Ribbon
{
    /// <summary>
    /// Base class to help create zoom control commands.
    /// </summary>
    public abstract class RibbonZoomBaseCommand : BaseCommand
    {
        #region Fields

        /// <summary>
        /// Because this field is static, one target is shared by every subclass instance. Null
        /// means no zoomable view is active, and OnUpdate then hides the commands.
        /// </summary>
        private static IZoomControl zoomstage;

        #endregion

        #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        protected RibbonZoomBaseCommand()
        {
            Shortcut = System.Windows.Forms.Shortcut.None;
            Image = null;
            // Listening for ZoomChanged is what lets the notification sent by the ZoomStage setter
            // reach these commands.
            Events = ProjectEvent.ViewChanged | ProjectEvent.CurrentProjectChanged | ProjectEvent.ZoomChanged;
            // The command starts hidden and disabled until the first update finds a zoom target.
            Visible = false;
            Enabled = false;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the zoom stage.
        /// </summary>
        public static IZoomControl ZoomStage
        {
            get { return zoomstage; }
            set
            {
                // Assigning the same target again returns early, so repeated updates that pick the
                // same stage send no zoom-changed notification.
                if (ReferenceEquals(zoomstage, value))
                {
                    return;
                }

                zoomstage = value;

                // Rather than sending out a full update, 
                // we just send out special zoom changed messages.
                Command.NotifyZoomChanged();
            }
        }

        #endregion

        #region Method Overrides

        /// <summary>
        /// Updates visibility of the group.
        /// </summary>
        protected override void OnUpdate()
        {
            // Visibility depends only on whether a target is assigned. Subclasses call this first
            // and may then overwrite it.
            Visible = ZoomStage != null;

            // Enabled needs a visible target and an open project. In the 360-degree editor view it
            // also needs the editor's CanZoom, and a missing editor or a null CanZoom counts as
            // false. For example, Visible true, HasProject true, the 360 editor view and CanZoom
            // null give false; the same inputs in any other view give true.
            Enabled = Visible && HasProject
                ? View == Views.ThreeSixtyDegreeMediaEditor ? SlideView?.ThreeSixtyDegreeMediaEditor?.CanZoom ?? false : true
                : false;
        }

        #endregion
    }

    /// <summary>
    /// Represents a quick zoom command.
    /// </summary>
    public class RibbonZoomButtonCommand : RibbonZoomBaseCommand, IRibbonWidgetCommand
    {
        #region Fields

        /// <summary>
        /// This button is created on the first read of Button and released in Dispose.
        /// </summary>
        private RibbonButton button;

        #endregion

        #region Constructor

        internal RibbonZoomButtonCommand()
        {
        }

        #endregion

        #region Properties

        /// <summary>
        /// Text to be displayed for the command.
        /// </summary>
        public override string Text
        {
            get { return string.Empty; }
        }

        /// <summary>
        /// Gets the tool tip title.
        /// </summary>
        public override string ToolTipTitle
        {
            get { return string.Empty; }
        }

        #endregion

        #region Overriden Methods

        /// <summary>
        /// Executes the command.
        /// </summary>
        protected override void OnExecute(params object[] values)
        {
          // NO-OP
        }

        #endregion

        #region IRibbonWidgetCommand Members

        /// <summary>
        /// Gets a RibbonButton that can be added to the UI.
        /// </summary>
        public RibbonButton Button
        {
            get
            {
                // The button is built once and cached. It points back to this command and has zero
                // padding.
                return button ?? (button = new RibbonButton
                {
                    Command = this,
                    Padding = new(0)
                });

            }
        }

        /// <summary>
        /// Gets the Ribbon Widget.
        /// </summary>
        public virtual WidgetBase Widget
        {
            get { return Button; }
        }

        #endregion

        /// <summary>
        /// Called when the control is being disposed.
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            // The base is disposed before the button. Clearing the field means a later read of
            // Button builds a new widget instead of returning the disposed one.
            base.Dispose(disposing);

            if (disposing)
            {
                if (button != null)
                {
                    button.Dispose();
                    button = null;
                }
            }
        }
    }

    /// <summary>
    /// Represents a zoom command.
    /// </summary>
    public sealed class RibbonZoomCommand : RibbonZoomBaseCommand
    {
        #region Fields

        #endregion

        #region Constructor

        internal RibbonZoomCommand()
        {
            Image = Resources.StockResources.GetSharedImage(Resources.StockImages.ZooomSlider_32x32_72);
            Enabled = false;
            Visible = true;
            QuickAccessKey = "Q";
        }

        #endregion

        #region Properties

        /// <summary>
        /// Text to be displayed for the command.
        /// </summary>
        public override string Text
        {
            get { return Properties.Resources.Zoom; }
        }

        /// <summary>
        /// Gets the tool tip title.
        /// </summary>
        public override string ToolTipTitle
        {
            get { return Properties.Resources.ZoomDialogToolTipTitle; }
        }

        #endregion

        #region Overriden Methods

        /// <summary>
        /// Executes the command.
        /// </summary>
        protected override void OnExecute(params object[] values)
        {
            // The shared target is passed to the dialog as it is, including null.
            ZoomDialog.Show(ZoomStage);
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();
            // Visibility is replaced by the editing-slide state, so the command can show with no
            // target. The Enabled value from the base still requires a target.
            Visible = EditingSlide;
        }

        #endregion
    }

    /// <summary>
    /// Represents a zoom fit command.
    /// </summary>
    public sealed class RibbonZoomFitCommand : RibbonZoomBaseCommand
    {
        #region Fields

        #endregion

        #region Constructor

        internal RibbonZoomFitCommand()
        {
            Image = Resources.StockResources.GetSharedImage(Resources.StockImages.ZoomToFitSlider_32x32_72);
            Enabled = false;
            Visible = true;
            QuickAccessKey = "F";
        }

        #endregion

        #region Properties

        /// <summary>
        /// Text to be displayed for the command.
        /// </summary>
        public override string Text
        {
            get { return Properties.Resources.FitToWindow; }
        }

        /// <summary>
        /// Gets the tool tip title.
        /// </summary>
        public override string ToolTipTitle
        {
            get { return Properties.Resources.ZoomFitToolTipTitle; }
        }

        #endregion

        #region Overriden Methods

        /// <summary>
        /// Executes the command.
        /// </summary>
        protected override void OnExecute(params object[] values)
        {
            if (ZoomStage != null)
            {
                // This switches the target to fit-in-window and then updates at once, so Checked
                // reflects the new size.
                ZoomStage.ImageSize = ImageSize.FitInWindow;
                Update();
            }
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();
            // This narrows the base's Enabled to the slide, outline and project views. The
            // 360-degree editor view, which the base can enable, ends up disabled here.
            Enabled &= View == Views.Slide || View == ViewType.Outline || View == Views.Project;
            // The command is always visible here, unlike the base, which hides it when no target
            // exists.
            Visible = true;
            // Checked is true only while a target exists and is in fit-in-window mode.
            Checked = ZoomStage != null && ZoomStage.ImageSize == ImageSize.FitInWindow;
        }

        #endregion
    }

    /// <summary>
    /// Represents a zoom fit command.
    /// </summary>
    public class RibbonZoomFitShortcutCommand : RibbonZoomButtonCommand, IRibbonWidgetCommand
    {
        #region Fields

        /// <summary>
        /// This field belongs to this subclass and is separate from the base's button. Widget
        /// returns this one, while the inherited Button property still builds a plain RibbonButton
        /// if it is read.
        /// </summary>
        private RibbonZoomFitButton button;

        #endregion

        #region Constructor

        public RibbonZoomFitShortcutCommand()
        {
            Image = Resources.StockResources.GetSharedImage(Resources.StockImages.ZoomToFit_16x16_72);
        }

        #endregion

        #region Properties

        /// <summary>
        /// Text to be displayed for the command.
        /// </summary>
        public override string Text
        {
            get { return string.Empty; }
        }

        /// <summary>
        /// Gets the tooltip title.
        /// </summary>
        public override string ToolTipTitle
        {
            get
            {
                // The tool tip key depends on the view: the project view uses the project text,
                // and every other view uses the slide text.
                return Resources.StockResources.GetString(View == Views.Project 
                    ? "ZoomFitProjectShortcutToolTip" 
                    : "ZoomFitSlideShortcutToolTip");
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Executes the zoom to fit command
        /// </summary>
        protected override void OnExecute(params object[] values)
        {
            if (ZoomStage != null)
            {
                // This sets fit-in-window on the shared target. With no target, nothing happens.
                ZoomStage.ImageSize = ImageSize.FitInWindow;
            }
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();

            // This is true only in the 360-degree editor view when the editor exists and can zoom.
            // Other views and a missing editor give false, so the value is never null by the time
            // GetValueOrDefault runs.
            bool? hasThreeSixtyEditor = View == Views.ThreeSixtyDegreeMediaEditor 
                ? SlideView?.ThreeSixtyDegreeMediaEditor?.CanZoom ?? (bool?)false
                : (bool?)false;

            // The base's Enabled is kept only in the slide, outline or project view, or with a
            // zoomable 360-degree editor. For example, a base value of true in any other view
            // becomes false.
            Enabled &= View == Views.Slide || View == ViewType.Outline || View == Views.Project || hasThreeSixtyEditor.GetValueOrDefault(false);
            Refresh();
        }

        /// <summary>
        /// Gets the current image size.
        /// </summary>
        public static ImageSize ImageSize
        {
            get
            {
                // With no target, fit-in-window is reported as the default.
                if (ZoomStage == null)
                {
                    return ImageSize.FitInWindow;
                }

                return ZoomStage.ImageSize;
            }
        }

        /// <summary>
        /// Gets a RibbonButton that can be added to the UI.
        /// </summary>
        public override WidgetBase Widget
        {
            // The fit button is built once with zero padding. This override replaces the base
            // Widget, which would return the plain Button.
            get { return button ?? (button = new RibbonZoomFitButton {Command = this, Padding = new(0)}); }
        }

        /// <summary>
        /// Called when being disposed.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // base.Dispose releases the inherited plain button, and then this releases the fit
            // button.
            base.Dispose(disposing);

            if (disposing)
            {
                if (button != null)
                {
                    button.Dispose();
                    button = null;
                }
            }
        }


        #endregion
    }

    /// <summary>
    /// Represents a zoom command shortcut button.
    /// </summary>
    public class RibbonZoomShortcut : RibbonZoomBaseCommand, IRibbonWidgetCommand
    {
        #region Fields

        private RibbonButton button;

        #endregion

        #region Properties

        /// <summary>
        /// Text to be displayed for the command.
        /// </summary>
        public override string Text
        {
            get
            {
                // While the command is hidden, which means there is no target, the text shows 100
                // percent without reading ZoomPercent.
                if (Visible == false)
                {
                    return string.Format(Properties.Resources.XZoomPercent, 100);
                }

                // The percent is cast to int, so any fraction is truncated: 87.9 shows as 87.
                return string.Format(Properties.Resources.XZoomPercent, (int)ZoomPercent);
            }
        }

        /// <summary>
        /// Gets the tooltip title.
        /// </summary>
        public override string ToolTipTitle
        {
            get { return Properties.Resources.ZoomToolTipTitle; }
        }

        /// <summary>
        /// Gets or sets the current zoom percent.
        /// </summary>
        public static float ZoomPercent
        {
            get
            {
                // Without a target, the getter reports 100 and the setter drops the value.
                if (ZoomStage != null)
                {
                    return ZoomStage.ZoomPercent;
                }

                return 100;
            }
            set
            {
                if (ZoomStage != null)
                {
                    ZoomStage.ZoomPercent = value;
                }
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Executes the command.
        /// </summary>
        protected override void OnExecute(params object[] values)
        {
            // This opens the same dialog as RibbonZoomCommand, on the shared target.
            ZoomDialog.Show(ZoomStage);
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();
            // A checked state disables the shortcut, on top of the base's rules.
            Enabled &= Checked == false;
            Refresh();
        }

        #endregion

        #region IRibbonWidgetCommand Members

        public RibbonButton Button
        {
            // The custom ZoomButton is built once, and Widget returns the same instance.
            get { return button ?? (button = new ZoomButton { Command = this }); }
        }

        public WidgetBase Widget
        {
            get { return Button; }
        }

        #endregion

        #region Nested type: ZoomButton

        sealed class ZoomButton : RibbonButton
        {
            protected override Size MeasureCore(Zaldaren.Ribbon.Rendering.RenderingContext context)
            {
                // The size is fixed at 43 by 19 whatever the text, so a changing percentage label
                // never resizes the button.
                return new Size(43, 19);
            }

            protected override void DrawText(Zaldaren.Ribbon.Rendering.RenderingContext context, Rectangle bounds, string text,
                Font font, Zaldaren.Ribbon.Rendering.TextFormattingInformation textFormat, Zaldaren.Ribbon.Rendering.DrawState state, Color color)
            {
                // Any draw state other than 0 replaces the passed color with the ribbon theme's
                // text color. State 0 keeps the passed color.
                if (state != 0)
                {
                    color = context.Renderer.ColorTable.RibbonText;
                }

                // The text is centered within the fixed bounds. The format object that was passed
                // in is changed before the base draws with it.
                textFormat.StringFormat.Alignment = System.Drawing.StringAlignment.Center;

                base.DrawText(context, bounds, text, font, textFormat, state, color);
            }

            public ZoomButton()
            {
                Padding = new(0);
            }
        }

        #endregion

        /// <summary>
        /// Called when [disposed].
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            if (disposing)
            {
                if (button != null)
                {
                    button.Dispose();
                    button = null;
                }
            }
        }
    }

    /// <summary>
    /// Represents a zoom slider command.
    /// </summary>
    public class RibbonZoomSliderCommand : BaseCommand, IRibbonWidgetCommand
    {
        #region Fields

        /// <summary>
        /// The slider is created on the first read of Slider and released in Dispose.
        /// </summary>
        private RibbonZoomStageSlider slider;

        #endregion

        #region Constructor

        /// <summary>
        /// The constructor is protected, so only subclasses create this command. It starts hidden
        /// and disabled, like the other zoom commands.
        /// </summary>
        protected RibbonZoomSliderCommand()
        {
            Events = ProjectEvent.ViewChanged | ProjectEvent.CurrentProjectChanged | ProjectEvent.ZoomChanged;
            Visible = false;
            Enabled = false;
        }

        #endregion

        #region Overridden Methods

        /// <summary>
        /// Text to be displayed for the command.
        /// </summary>
        public override string Text
        {
            get { return Properties.Resources.Zoom; }
        }

        /// <summary>
        /// Gets the tooltip title.
        /// </summary>
        public override string ToolTipTitle
        {
            get { return string.Empty; }
        }

        /// <summary>
        /// Executes the command.
        /// </summary>
        protected override void OnExecute(params object[] values)
        {
          // NO-OP
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the current zoom stage.
        /// </summary>
        public virtual IZoomControl ZoomStage
        {
            get
            {
                // Reading the target builds the slider if needed, because the slider holds the
                // target.
                return Slider.ZoomStage;
            }
            set
            {
                // Only a changed reference is pushed to the slider and to the shared base-command
                // target, so the shared setter's notification fires only on real changes.
                if (!ReferenceEquals(Slider.ZoomStage, value))
                {
                    Slider.ZoomStage = value;
                    RibbonZoomBaseCommand.ZoomStage = value;
                }
            }
        }

        #endregion

        #region Methods

        protected virtual void AssignStage()
        {
            // The slide and outline views zoom the slide stage, and the 360-degree editor view
            // zooms the editor. Otherwise the project view is used while editing a project, and in
            // any other case the target is null, which hides the zoom commands.
            if (View == Views.Slide || View == ViewType.Outline)
            {
                ZoomStage = SlideView.Stage;
            }
            else if (View == Views.ThreeSixtyDegreeMediaEditor)
            {
                ZoomStage = SlideView.ThreeSixtyDegreeMediaEditor;
            }
            else if (EditingProject)
            {
                ZoomStage = ProjectView;
            }
            else
            {
                ZoomStage = null;
            }
        }

        protected override void OnUpdate()
        {
            // The target is chosen first so that the visibility and enabling below use the target
            // for the current view.
            AssignStage();

            Visible = ZoomStage != null;
            if (Visible && HasProject)
            {
                // Here a missing editor or a null CanZoom counts as enabled, unlike the base zoom
                // commands, which treat it as disabled.
                Enabled = View == Views.ThreeSixtyDegreeMediaEditor 
                    ? SlideView?.ThreeSixtyDegreeMediaEditor?.CanZoom ?? true
                    : true;
            }
            else
            {
                Enabled = false;
            }

            // The slider widget mirrors the command's state only if it was already built; an
            // update never creates it.
            if (slider != null)
            {
                slider.Visible = Visible;
                slider.Enabled = Enabled;
            }
        }

        /// <summary>
        /// Gets a RibbonButton that can be added to the UI.
        /// </summary>
        public RibbonZoomStageSlider Slider
        {
            get
            {
                // The slider is built hidden, with no text and with a marker. OnUpdate sets its
                // visibility afterwards.
                return slider ?? (slider = new RibbonZoomStageSlider { ShowText = false, ShowMarker=true, Visible = false });
            }
        }

        public WidgetBase Widget
        {
            get { return Slider; }
        }

        #endregion

        /// <summary>
        /// Called when being disposed.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The slider is disposed after the base and the field is cleared. A later read of
            // Slider would build a new slider that holds no target.
            base.Dispose(disposing);

            if (disposing)
            {
                if (slider != null)
                {
                    slider.Dispose();
                    slider = null;
                }
            }
        }
    }
}
