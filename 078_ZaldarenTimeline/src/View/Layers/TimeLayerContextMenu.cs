/*
 * Builds and updates the right-click menu for timeline layers. BuildMenu clears the popup and
 * refills it with command items in named groups. It adds cue point entries only when the time
 * manager holds cue points, and it places the alignment commands in a submenu it builds by hand;
 * the items the menu may later drop are kept in fields. SyncMenuToSelectedLayers calls BuildMenu
 * again and then strips the items the current selection cannot use, through RemoveItem, which
 * searches the top level and then the alignment submenu. The nested item classes each carry a cue
 * point and pass it to the align or delete command when activated.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Text;
using Zaldaren.Collections.Generic;
using Zaldaren.Configuration;
using Zaldaren.Drawing;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Resources.Properties;
using Zaldaren.Ribbon;
using Zaldaren.Ribbon.Items.Menuing;
using Zaldaren.Ribbon.Rendering;
using Zaldaren.Runtime.InteropServices;
using Zaldaren.Timeline.Interfaces.Model;
using Zaldaren.Timeline.Model;
using static Zaldaren.Windows.Forms.Instances;
using Zaldaren.Windows.Forms.Ribbon;

namespace Zaldaren.Timeline.View.Layers
{
    /// <summary>
    /// The popup's contents are rebuilt on every sync, so a removal lasts only until the next call
    /// to SyncMenuToSelectedLayers.
    /// </summary>
    public class TimeLayerContextMenu : RibbonMenuContextPopup
    {
        /// <summary>
        /// These items are held in fields so SyncMenuToSelectedLayers can remove them by reference.
        /// miAlignToPlayhead sits inside alignmentMenu rather than Menu.
        /// </summary>
        private RibbonMenuItem miAdjustTiming;
        private RibbonMenuItem miBringItem;
        private RibbonMenuItem miSendItem;
        private RibbonMenuItem miShowUntilEnd;
        private RibbonMenuItem miAlwaysShow;
        private RibbonMenuItem miDeleteFromTimeline;
        private RibbonMenuItem miAlignment;
        private RibbonMenuItem miAlignToPlayhead;
        private RibbonMenuItem miAlignToTimelineCuePoint;
        private RibbonMenuItem miCut;
        private RibbonMenuItem miCopy;
        private RibbonMenuItem miPaste;
        private RibbonMenuItem miPasteSpecial;
        private RibbonMenuItem miAudioEditor;
        private RibbonMenuItem miDeleteAllTimelineCuePoints;
        private RibbonMenuItem miActionFineTuning;

        /// <summary>
        /// This is the submenu under miAlignment. RemoveItem searches it when an item is not at the
        /// top level.
        /// </summary>
        private RibbonMenu alignmentMenu;

        /// <summary>
        /// These names are passed to AddItem as group names. The timing group uses a resource
        /// string instead of a constant.
        /// </summary>
        private const string ClipboardGroupName = "Clipboard";
        private const string MediaGroupName = "Media";
        private const string RenameGroupName = "Rename";
        private const string DeleteGroupName = "Delete";
        private const string OrderGroupName = "Order";
        private const string CuePointGroupName = "CuePoint";
        private const string TimelineGroupName = "Timeline";
        private const string CaptureGroupName = "Capture";
        private const string AccessibilityGroupName = "Accessibility";

        #region "Constructors"

        /// <summary>
        ///     Define public constructor
        /// </summary>
        public TimeLayerContextMenu()
        {
            // BuildMenu reads TimelineService and its time manager, so the timeline context must
            // already supply them when the menu is constructed.
            InitializeComponent();
        }

        #endregion

        private void InitializeComponent()
        {
            BuildMenu();
        }

        #region "Virtual Properties"

        /// <summary>
        /// BuildMenu reads the cue points and the current time through this property, and
        /// SyncMenuToSelectedLayers compares layer time parents against its time manager.
        /// </summary>
        public virtual ITimelineService TimelineService => TimelineContext.TimelineService;

        #endregion

        #region "Virtual Methods"

        /// <summary>
        /// Clearing first makes the method repeatable. Each call reassigns the item fields, except
        /// that the two cue point fields keep their items from an earlier build when there are no
        /// cue points now.
        /// </summary>
        protected virtual void BuildMenu()
        {
            Menu.Items.Clear();

            miCut = AddItem("Cut", ClipboardGroupName);
            miCopy = AddItem("Copy", ClipboardGroupName);
            miPaste = AddItem("Paste", ClipboardGroupName);
            miPasteSpecial = AddItem("PasteSpecial", ClipboardGroupName);
            AddItem("TimelineRenameShapeType", RenameGroupName);
            miDeleteFromTimeline = AddItem("DeleteFromTimeline", DeleteGroupName);

            AddItem("SoundPreview", MediaGroupName);
            AddItem("EditTextToSpeech", MediaGroupName);
            miAudioEditor = AddItem("PopupTimelineAudioEditor", MediaGroupName);

            // Availability is checked on each build, so a rebuild picks up a change in the feature
            // state.
            if (FeatureExtensions.IsAvailable(Features.AiAssistantSubscription))
            {
                AddItem("EditAiTextToSpeech", MediaGroupName);
                AddItem("EditAiSoundEffects", MediaGroupName);
            }

            // These hooks are empty here. A derived class can override them to insert its own
            // items at this position, because items appear in the order they are added.
            AddChangeAudioMenu(MediaGroupName);
            AddItem("PopupTimelineAudioExport", MediaGroupName);
            AddItem("RibbonMovieEditor", MediaGroupName);
            AddChangeVideoMenu(MediaGroupName);
            AddItem("ThreeSixtyDegreeImageEdit", MediaGroupName);
            AddItem("ShowInAssetLibrary", MediaGroupName);
            AddCaptionsMenu(MediaGroupName);
            // This item is added without a group name argument, unlike its neighbours.
            AddItem("EditMathEquation");

            // Each ordering entry is a top-level item whose submenu holds the two concrete
            // commands. RemoveItem can drop the parent but not those inner items.
            miBringItem = AddItem("BringForwardOrFront", OrderGroupName);
            RibbonMenu bringForwardMenu = new RibbonMenu();
            bringForwardMenu.Items.Add(new RibbonMenuItem(UICommands.GetCommand("BringToFront")));
            bringForwardMenu.Items.Add(new RibbonMenuItem(UICommands.GetCommand("BringForward")));
            miBringItem.Items.Add(bringForwardMenu);

            miSendItem = AddItem("SendBackwardOrBack", OrderGroupName);
            RibbonMenu sendBackMenu = new RibbonMenu();
            sendBackMenu.Items.Add(new RibbonMenuItem(UICommands.GetCommand("SendToBack")));
            sendBackMenu.Items.Add(new RibbonMenuItem(UICommands.GetCommand("SendBackward")));
            miSendItem.Items.Add(sendBackMenu);

            // The match is exact. For example, with cue points at 1000 and 2500 and a current time
            // of 2500, the add entry is left out; at 2400 it is shown.
            if (TimelineService.TimeManager.TimelineCuePoints.Find(item => item.PaintTime == TimelineService.CurrentTime) is null)
                AddItem("AddCuePointAtPlayhead", CuePointGroupName);
            // The delete-all and align entries exist only when at least one cue point is present.
            // With none, their fields are not touched.
            if (TimelineService.TimeManager.TimelineCuePoints.Count > 0)
            {
                miDeleteAllTimelineCuePoints = AddItem("DeleteAllCuePoints", CuePointGroupName);
                miAlignToTimelineCuePoint = AddItem("AlignToCuePoint", CuePointGroupName);

                RibbonMenu snapToMenu = new RibbonMenu();
                // Cue points with Id -1 are excluded and the rest are listed by ascending Id. For
                // example, Ids 3, -1 and 1 produce menu entries for 1 then 3.
                List<ITimelineCuePoint> cuePoints = TimelineService.TimeManager.TimelineCuePoints.FindAll(item => item.Id != -1);
                cuePoints.Sort((item1, item2) => item1.Id.CompareTo(item2.Id));
                foreach (ITimelineCuePoint cuePoint in cuePoints)
                    snapToMenu.Items.Add(new SnapToTimelineCuePointMenuItem(cuePoint.Name, cuePoint));
                miAlignToTimelineCuePoint.Items.Add(snapToMenu);
            }

            AddItem("FitTimelineToLongestObject", TimelineGroupName);
            AddItem("ResetTimelineToDefault", TimelineGroupName);
            AddItem("RevertToSourceTimeline", TimelineGroupName);

            // The alignment submenu is built by hand rather than through AddItem, so that
            // miAlignToPlayhead can be removed on its own later.
            alignmentMenu = new RibbonMenu();
            miAlignToPlayhead = new RibbonMenuItem(UICommands.GetCommand("AlignToPlayhead"));
            alignmentMenu.Items.Add(miAlignToPlayhead);

            alignmentMenu.Items.Add(new RibbonMenuItem(UICommands.GetCommand("AlignPlayheadToObjectStart")));
            alignmentMenu.Items.Add(new RibbonMenuItem(UICommands.GetCommand("AlignPlayheadToObjectEnd")));

            // The parent item takes its text from a resource and shares the Timing group with the
            // timing items added after it.
            miAlignment = new RibbonMenuItem(Properties.Resources.AlignmentMenuItem)
                              {
                                  GroupName = Resources.Properties
                                                       .Resources.Timing
                              };
            // The parent is added to Menu and then given its submenu. A sync may later remove the
            // whole parent, or only the playhead entry inside it.
            Menu.Items.Add(miAlignment);
            miAlignment.Items.Add(alignmentMenu);

            miShowUntilEnd = AddItem("ShowUntilEndOnTimeline", Resources.Properties.Resources.Timing);
            miAlwaysShow = AddItem("AlwaysShowOnTimeline", Resources.Properties.Resources.Timing);
            miAdjustTiming = AddItem("Timing", Resources.Properties.Resources.Timing);

            miActionFineTuning = AddItem("ActionFineTuning", CaptureGroupName);

            // The accessibility constant serves as both the command name and the group name.
            AddItem(AccessibilityGroupName, AccessibilityGroupName);
        }

        protected internal override void OnBeforePopup(BeforePopupEventArgs e)
        {
            // Cancels the popup if the menu has no items in it
            if (Menu.Items.Count == 0)
            {
                e.Cancel = true;
            }

            // The base handler still runs after a cancel and sees e.Cancel already set.
            base.OnBeforePopup(e);
        }

        /// <summary>
        ///     Adds the change audio menu.
        /// </summary>
        /// <param name="menuGroup">The menu group.</param>
        protected virtual void AddChangeAudioMenu(string menuGroup)
        {
        }

        /// <summary>
        ///     Adds the change video menu.
        /// </summary>
        /// <param name="menuGroup">The menu group.</param>
        protected virtual void AddChangeVideoMenu(string menuGroup)
        {
        }

        /// <summary>
        ///     Adds the captions menu.
        /// </summary>
        /// <param name="menuGroup">The menu group.</param>
        protected virtual void AddCaptionsMenu(string menuGroup)
        {
        }

        /// <summary>
        ///     update the menu items of the context menu
        /// </summary>
        public virtual void SyncMenuToSelectedLayers(ITimeManager timeManager, List<Layer> layers, ITimelineCuePoint selectedTimelineCuePoint)
        {
            // Rebuilds once per sync so items removed by an earlier sync are restored before the
            // removals below are applied.
            BuildMenu();

            // show the delete time layer cueu point if we are still on a time layer cue point
            if (selectedTimelineCuePoint != null)
            {
                // The Contains check matters because the field can still hold an item from an
                // earlier build that had cue points. Here the entry goes just before delete-all
                // with DeleteCuePoint text; otherwise it is appended at the end with DeleteMarker
                // text.
                if (miDeleteAllTimelineCuePoints != null && Menu.Items.Contains(miDeleteAllTimelineCuePoints))
                    Menu.Items.Insert(Menu.Items.IndexOf(miDeleteAllTimelineCuePoints), new DeleteTimelineCuePointMenuItem(Resources.Properties.Resources.DeleteCuePoint, selectedTimelineCuePoint));
                else
                    Menu.Items.Add(new DeleteTimelineCuePointMenuItem(Resources.Properties.Resources.DeleteMarker, selectedTimelineCuePoint));
            }

            // With no selection, every layer-dependent entry is dropped, while
            // clipboard-independent and timeline-wide items such as cue point and fit-timeline
            // entries stay.
            if (layers == null || layers.Count == 0)
            {
                RemoveItem(miCut);
                RemoveItem(miCopy);
                RemoveItem(miPaste);
                RemoveItem(miPasteSpecial);
                RemoveItem(miAdjustTiming);
                RemoveItem(miBringItem);
                RemoveItem(miSendItem);
                RemoveItem(miAlwaysShow);
                RemoveItem(miShowUntilEnd);
                RemoveItem(miDeleteFromTimeline);
                RemoveItem(miAlignToPlayhead);
                RemoveItem(miAlignment);
                RemoveItem(miAlignToTimelineCuePoint);
                RemoveItem(miAudioEditor);
                RemoveItem(miActionFineTuning);
            }

            // Collects the time index of the first time layer and of each later one that has the
            // same time parent, without duplicates.
            ITimeManager timeParent = null;
            List<int> indexes = new List<int>();

            if (layers != null)
            {
                foreach (Layer layer in layers)
                {
                    // Layers that are not TimeLayer instances add no removals.
                    if (layer is TimeLayer timeLayer)
                    {
                        if (timeParent == null)
                        {
                            timeParent = timeLayer.Time.TimeParent;
                            indexes.Add(timeLayer.Time.Index);
                        }
                        else
                        {
                            if (timeLayer.Time.TimeParent == timeParent && !indexes.Contains(timeLayer.Time.Index))
                                indexes.Add(timeLayer.Time.Index);
                        }

                        // Removals build up across the loop, so an item stays only if every
                        // selected time layer allows it. Here any layer with child times removes
                        // Timing.
                        if (timeLayer.Time is { HasChildren: true })
                        {
                            RemoveItem(miAdjustTiming);
                        }

                        // A layer whose time belongs to a parent other than the service's root
                        // time manager loses both ordering entries.
                        if (timeLayer.Time is { TimeParent: not null } && TimelineService.TimeManager is not null && timeLayer.Time.TimeParent != TimelineService.TimeManager)
                        {
                            RemoveItem(miBringItem);
                            RemoveItem(miSendItem);
                        }

                        // With more than one visible layer selected, ordering and
                        // delete-from-timeline are removed. With one or none, nothing is removed
                        // here.
                        if (layers.FindAll(x => x.Visible).Count > 1)
                        {
                            RemoveItem(miBringItem);
                            RemoveItem(miSendItem);
                            RemoveItem(miDeleteFromTimeline);
                        }

                        // Fine tuning is offered only when the layer's time object implements
                        // ISupportsFineTuning.
                        if (timeLayer.Time is not ISupportsFineTuning)
                        {
                            RemoveItem(miActionFineTuning);
                        }

                        if (!timeLayer.SupportsShowUntilEnd)
                        {
                            RemoveItem(miShowUntilEnd);
                        }

                        if (!timeLayer.SupportsAlwaysShow)
                        {
                            RemoveItem(miAlwaysShow);
                        }

                        // Always-show is removed in three ways: the layer does not support it, an
                        // end time is being edited conditionally, or the context forbids showing
                        // always.
                        if (timeLayer.Time is { EditingConditionalEndTime: true })
                        {
                            RemoveItem(miAlwaysShow);
                        }
                        
                        if (!timeLayer.TimeLayerContext.CanDeleteFromTimeline)
                        {
                            RemoveItem(miDeleteFromTimeline);
                        }

                        if (!timeLayer.TimeLayerContext.CanAlignToPlayhead)
                        {
                            RemoveItem(miAlignToPlayhead);
                        }
                        
                        if (!timeLayer.TimeLayerContext.CanShowAlways)
                        {
                            RemoveItem(miAlwaysShow);
                        }
                    }
                }
            }
        }
        

        /// <summary>
        ///     Remove a menu item.
        /// </summary>
        /// <param name="item">
        ///     The menu item.
        /// </param>
        protected virtual void RemoveItem(RibbonMenuItem item)
        {
            // The top level is checked first, then the alignment submenu. An item found in
            // neither, including a stale or null field, leaves both unchanged.
            if (Menu.Items.Contains(item))
            {
                Menu.Items.Remove(item);
            }
            else if (alignmentMenu?.Items.Contains(item) == true)
            {
                alignmentMenu.Items.Remove(item);
            }
        }

        #endregion

        #region Menu Items

        /// <summary>
        /// This is the base class for entries bound to one cue point, whose name is shown as
        /// literal text.
        /// </summary>
        internal abstract class TimelineCuePointMenuItem : MenuItem
        {
            public ITimelineCuePoint TimelineCuePoint { get; set; }

            /// <summary>
            /// The cue point is stored for the command that the subclass executes on activation.
            /// </summary>
            internal TimelineCuePointMenuItem(string text, ITimelineCuePoint timelineCuePoint) : base(text) { TimelineCuePoint = timelineCuePoint; }

            protected override void DrawText(RenderingContext context, Rectangle bounds, string text, Font font, TextFormattingInformation textFormat, DrawState state, Color color)
            {
                // Disables the hotkey prefix so an ampersand in a cue point name is drawn as a
                // literal character, matching the measurement below.
                textFormat.StringFormat.HotkeyPrefix = HotkeyPrefix.None;
                base.DrawText(context, bounds, text, font, textFormat, state, color);
            }

            protected override Size MeasureText(Graphics graphics, string text, Font font, TextFormattingInformation textFormat)
            {
                // Non-empty text is measured by GDI without prefix processing, so the width matches
                // how the name is drawn; empty text falls back to the base measurement.
                if (text.Length > 0)
                    return System.Windows.Forms.TextRenderer.MeasureText(graphics, text, font, new Size(int.MaxValue, int.MaxValue),
                        System.Windows.Forms.TextFormatFlags.NoPadding | System.Windows.Forms.TextFormatFlags.SingleLine | System.Windows.Forms.TextFormatFlags.NoPrefix);

                return base.MeasureText(graphics, text, font, textFormat);
            }
        }

        internal sealed class SnapToTimelineCuePointMenuItem : TimelineCuePointMenuItem
        {
            internal SnapToTimelineCuePointMenuItem(string text, ITimelineCuePoint timelineCuePoint) : base(text, timelineCuePoint) { }

            /// <summary>
            /// After the base handling, the AlignToCuePoint command runs with this item's cue point
            /// as its parameter, and true is returned.
            /// </summary>
            protected override bool OnActivate(ActivateEventArgs e)
            {
                base.OnActivate(e);
                UICommands.GetCommand("AlignToCuePoint").Execute(TimelineCuePoint);
                return true;
            }
        }

        /// <summary>
        /// This entry is created only by SyncMenuToSelectedLayers, for the currently selected cue
        /// point.
        /// </summary>
        internal sealed class DeleteTimelineCuePointMenuItem : TimelineCuePointMenuItem
        {
            internal DeleteTimelineCuePointMenuItem(string text, ITimelineCuePoint timelineCuePoint) : base(text, timelineCuePoint) { }

            protected override bool OnActivate(ActivateEventArgs e)
            {
                base.OnActivate(e);
                // The cue point is passed as the parameter of the DeleteTimelineCuePoint command.
                UICommands.GetCommand("DeleteTimelineCuePoint").Execute(TimelineCuePoint);
                return true;
            }
        }

        #endregion
    }
}
