/*
 * Slide master view command whose label is the quoted name of the master behind the current slide,
 * in Content strip mode. It starts hidden and is refreshed when the current slide, the shape
 * selection or the project changes.
 */
namespace ElbeLia.Commands
{
    using Zaldaren.Design;
    using Zaldaren.Design.Commands;
    using Zaldaren.Design.Properties;
    using ElbeLia.Controls;
    using Zaldaren.Timeline.Model;
    using System.Reactive.Linq;

    internal sealed class DesignNameCommand : SlideMasterViewCommand
    {
        #region Constructor

        public DesignNameCommand()
        {
            Events = ProjectEvent.CurrentSlideChanged | ProjectEvent.ShapeSelectionChanged | ProjectEvent.CurrentProjectChanged;
            Visible = false;
        }

        #endregion

        #region Properties

        public override string Text
        {
            get
            {
                if (HasProject)
                {
                    // Falls back from the current slide's master to the project's default master
                    // for "Content", and then to an empty string. A found name such as Title Only
                    // is shown as "Title Only" in quotes, and an empty name stays unquoted.
                    var name = ProjectProvider.CurrentSlide?.MasterSlide?.Name
                        ?? ProjectProvider.Current.GetDefaultMasterSlide("Content")?.Name
                            ?? string.Empty;
                    return name != string.Empty ? "\"" + name + "\"" : name;
                }
                else
                {
                    return string.Empty;
                }
            }
        }

        public override string ToolTipTitle
        {
            get
            {
                return Resources.SlideMasterViewToolTipTitle;
            }
        }

        #endregion

        #region Protected Methods

        protected override SlideMasterStripMode StripMode
        {
            get
            {
                return SlideMasterStripMode.Content;
            }
        }

        #endregion
    }
}
