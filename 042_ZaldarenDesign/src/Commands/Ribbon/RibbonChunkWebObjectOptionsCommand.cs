/*
 * Opens the options dialog for the web object in the formatter context and applies the result. Its
 * seven settings are copied into a WebObject, and the dialog edits that copy rather than the
 * shape. When the dialog returns true, the values are written back inside one undo group. Six
 * ribbon commands that show these properties are then refreshed. Returning false leaves the shape
 * untouched.
 */
using System.Drawing;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.UI.Ribbon;


namespace Zaldaren.Design.Commands.Ribbon
{
    public class RibbonChunkWebObjectOptionsCommand : RibbonChunkCommand
    {
        internal RibbonChunkWebObjectOptionsCommand()
        {
            QuickAccessKey = "J";
        }

        public override string Text => Properties.Resources.WebObjectOptions;

        public override string ToolTipTitle => Resources.Properties.Resources.WebObjectOptionsToolTip;

        protected override void OnExecute(params object[] values)
        {
            // Does nothing without a current slide; the web object is only read from the formatter
            // context after this check.
            if(ProjectProvider.CurrentSlide == null)
                return;

            IWebObjectShape web = FormatterContext.WebObject;

            // Passed by ref to Show; whatever value comes back is not used afterwards.
            Size size = Size.Empty;
            // The shape's BrowserSize goes into CustomWindowSize and is copied back the same way,
            // so the two names refer to one value.
            WebObject settings = new WebObject { Url = web.Url, VideoDisplayMode = web.VideoDisplayMode, LoadMode = web.LoadMode, BrowserControls = web.BrowserControls, BrowserWindowSize = web.BrowserWindowSize, CustomWindowSize = web.BrowserSize, ScaleToFitSlide = web.ScaleToFitSlide };

            using (UI.WebObjectOptionsPresenter dlg = new UI.WebObjectOptionsPresenter(settings))
            {
                if (dlg.Show(MainForm, ref size))
                {
                    using (var token = UndoManager.BeginUndoGrouping(Properties.Resources.WebObjectChange))
                    {
                        // The shape is added to the undo group before any property is assigned, so
                        // the group receives it while it still holds its old values.
                        token.Add(web);

                        web.Url = settings.Url;
                        web.VideoDisplayMode = settings.VideoDisplayMode;
                        web.LoadMode = settings.LoadMode;
                        web.BrowserControls = settings.BrowserControls;
                        web.BrowserWindowSize = settings.BrowserWindowSize;
                        web.BrowserSize = settings.CustomWindowSize;
                        web.ScaleToFitSlide = settings.ScaleToFitSlide;
                    }

                    // Runs after the undo group is disposed, so these ribbon commands recompute
                    // their state from the shape's new values. Each command is looked up by name.
                    Command.GetCommand("RibbonWebObjectLoadMode").Update();
                    Command.GetCommand("RibbonWebObjectDisplayMode").Update();
                    Command.GetCommand("RibbonWebObjectPlayAutomatically").Update();
                    Command.GetCommand("RibbonWebObjectBrowserLabel").Update();
                    Command.GetCommand("RibbonWebObjectBrowserControls").Update();
                    Command.GetCommand("RibbonWebObjectWindowSize").Update();
                }
            }
        }
    }
}
