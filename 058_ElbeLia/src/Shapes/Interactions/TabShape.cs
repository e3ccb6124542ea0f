/*
 * Implements a tab button that belongs to a tabs interaction and owns one sub-slide (layer) of its
 * slide. It links to both only by GUID and looks them up again on every access, by searching the
 * slide's shapes or the slide's sub-slide collection; an empty GUID or a failed lookup gives null.
 * When the tab's text changes, the linked sub-slide is renamed to match. When the tab is removed,
 * the sub-slide is removed too, inside one undo group. Both GUIDs are saved and restored through
 * XML attributes and through binary serialization entries, and the tab also sets up appearances
 * for its hover, down, unselected and visited states.
 */
using Bridgewater = Zaldaren.Bridgewater;
using Enums = Zaldaren.Enums;
using Zaldaren;
using Zaldaren.Collections;
using Zaldaren.Design;
using Zaldaren.Design.Shapes.Simple.Buttons;
using Zaldaren.Design.Triggers;
using Zaldaren.Runtime.Serialization;
using ElbeLia.Properties.CaptureResources;
using ElbeLia.Shapes.Interactions;
using Zaldaren.Timeline.Interfaces.Model;
using Zaldaren.Timeline.Model;
using Zaldaren.Undo;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using System.Xml.Linq;
using System;
using System.Collections.Generic;
using System.Linq;

namespace ElbeLia.Shapes.Interactions
{
    [Serializable]
    public sealed class TabShape : ButtonShape
    {
        #region Members

        /// <summary>
        /// XML element name written for this shape. TabShapeRenderer uses the same string.
        /// </summary>
        public const string LocalName = "tab";

        protected override XName XName => LocalName;

        /// <summary>
        /// GUID of the owning TabsInteraction on the same slide. Guid.Empty means no link, and
        /// TabsInteraction then returns null.
        /// </summary>
        Guid interactionguid = Guid.Empty;
        /// <summary>
        /// GUID of the sub-slide this tab shows. Guid.Empty means none, and SubSlide then returns
        /// null.
        /// </summary>
        Guid subslideguid = Guid.Empty;

        #endregion

        #region Initialization

        public override void Initialize(ISlideBase slide)
        {
            base.Initialize(slide);
            // Clears the name after the base initialization, so whatever name the base assigned
            // does not remain.
            name = string.Empty;
        }

        internal void Initialize(ISlideBase slide, Guid interactionGuid)
        {
            // The public Initialize runs first, so the interaction link is set only after the base
            // setup has finished.
            Initialize(slide);
            interactionguid = interactionGuid;
        }

        #endregion

        /// <summary>
        /// State name that SetDefaultShapeAppearance and OnLostFocus both match case-insensitively.
        /// </summary>
        internal readonly string UnselectedName = "Unselected";

        #region Constructor

        public TabShape()
        {
        }

        /// <summary>
        /// The copy keeps the same two GUIDs, so it resolves to the same sub-slide and the same
        /// interaction as the source.
        /// </summary>
        public TabShape(TabShape other, CopyOptions copyOptions) : base (other, copyOptions) 
        {
            subslideguid = other.subslideguid;
            interactionguid = other.interactionguid;
        }

        public TabShape(XElement xelement, IXContext context) : base(xelement, context)
        {

        }

        #endregion

        #region Properties

        /// <summary>
        /// The getter searches the slide's shapes on each call. The explicit cast throws if the
        /// shape with that GUID is not a TabsInteraction.
        /// </summary>
        public TabsInteraction TabsInteraction
        {
            get
            {
                if (interactionguid == Guid.Empty)
                    return null;

                return (TabsInteraction)Slide.Shapes.Find(shape => shape.Guid == interactionguid);
            }
        }

        public override string PluralTriggerDescription => Resources.TheTabs;

        protected override string DefaultTypeName => Resources.Tab;

        #endregion

        #region OnPaintAppearance

        /// <summary>
        /// Widens each margin by 10 over the base value; for example, a base left margin of 5
        /// becomes 15.
        /// </summary>
        public override IMargins GetTextMargins()
        {
            var margins = base.GetTextMargins();
            var offset = 10;
            margins.Left += offset;
            margins.Right += offset;
            margins.Top += offset;
            margins.Bottom += offset;
            return margins;
        }

        /// <summary>
        /// Returns the runtime type, so the group type is TabShape itself and not an inherited
        /// button type.
        /// </summary>
        protected internal override Type GetGroupType()
        {
            return GetType();
        }

        #endregion

        #region Overrides

        protected override string DefaultName => Resources.Tab;

        protected override string InteractionTypeId => "Tab";

        /// <summary>
        /// Keeps the sub-slide's name equal to the tab's plain text. If there is no sub-slide,
        /// nothing else happens.
        /// </summary>
        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);

            var subSlide = SubSlide;
            if (subSlide != null)
                subSlide.Name = PlainText;
        }

        /// <summary>
        /// The base removal runs first, then the tab's own sub-slide is removed.
        /// </summary>
        protected override void OnRemoved(EventArgs e)
        {
            base.OnRemoved(e);
            RemoveSubSlide();
        }

        #endregion

        #region Tab Methods

        /// <summary>
        /// Acts only when the sub-slide resolves and Slide is an ISlide. This shape and the slide's
        /// sub-slide collection are registered with the undo group before either changes, so the
        /// removal and the cleared GUID fall in the same RemoveLayer grouping.
        /// </summary>
        private void RemoveSubSlide()
        {
            var subSlide = SubSlide;
            if (subSlide != null)
            {
                var slide = Slide as ISlide;
                if (slide != null)
                {
                    using (var undoGroup = UndoManager.BeginUndoGrouping(Resources.RemoveLayer, null))
                    {
                        undoGroup.Add(this);
                        undoGroup.Add(slide.SubSlides);

                        slide.SubSlides.Remove(subSlide);
                        subslideguid = Guid.Empty;
                    }
                }
            }
        }

        /// <summary>
        /// Returns null for an empty GUID or when Slide is not an ISlide. Otherwise it matches each
        /// sub-slide's Guid through ICollectionItem.
        /// </summary>
        private ISubSlide GetSubSlide(Guid guid)
        {
            if (guid == Guid.Empty)
                return null;

            var slide = Slide as ISlide;
            if (slide != null)
                return slide.SubSlides.Find(subSlide => ((ICollectionItem)subSlide).Guid.Equals(guid));
            return null;
        }

        /// <summary>
        /// The getter repeats the lookup each time. The setter only stores the GUID (null stores
        /// Guid.Empty) and does not add the sub-slide to the slide.
        /// </summary>
        internal ISubSlide SubSlide
        { 
            get { return GetSubSlide(subslideguid);}
            set 
            {
                if (value == null)
                    subslideguid = Guid.Empty;
                else
                    subslideguid = value.Guid;
            }
        }

        /// <summary>
        /// Makes the sub-slide the selected time manager of its own slide, using the default change
        /// reason. The as-cast passes null if the sub-slide is not an ITimeManager.
        /// </summary>
        public void ShowSubSlide()
        {
            var subSlide = SubSlide;
            if (subSlide != null)
                subSlide.Slide.SetSelectedTimeManager(subSlide as ITimeManager, default(TimeManagerChangeReason));
        }

        #endregion

        #region Aware of the layer

        protected override Type LayerType => typeof(TabShapeLayer);

        #endregion

        #region Aware of the Renderer

        public override Type RendererType => typeof(TabShapeRenderer);

        #endregion

        #region ImmediateEdit

        public override bool ImmediateEdit => true;

        #endregion

        #region Rotate

        public override bool CanRotate => false;

        #endregion

        #region Set Appearance

        /// <summary>
        /// One appearance key, "Tab", which CreateDefaultShapeAppearanceInstance receives.
        /// </summary>
        public override IList<object> GetDefaultShapeAppearanceKeys()
        {
            return new List<object> { "Tab" };
        }

        /// <summary>
        /// Starts from the base appearance, then replaces its quick style with SubtleEffectAccent5
        /// and resets its shadow.
        /// </summary>
        protected override IAppearance CreateDefaultShapeAppearanceInstance(object key)
        {
            var appearance = base.CreateDefaultShapeAppearanceInstance(key);
            QuickStyles quickStyles = QuickStyles.Load();
            appearance.QuickStyle = quickStyles[QuickStyles.SubtleEffectAccent5];
            appearance.Shadow.Reset();
            return appearance;
        }

        /// <summary>
        /// For each named state, a case-insensitive lookup finds the state or adds it if missing.
        /// Hover, Down and Visited are reset before their quick style is set. Unselected keeps its
        /// other settings and only its quick style changes.
        /// </summary>
        public override void SetDefaultShapeAppearance()
        {
            base.SetDefaultShapeAppearance();

            QuickStyles quickStyles = QuickStyles.Load();
            IShapeStates stateInfos = States;

            var normalState = stateInfos.FirstOrDefault(state => state.Name.Equals("Normal",StringComparison.OrdinalIgnoreCase));

            var hoverState = stateInfos.FirstOrDefault(state => state.Name.Equals("Hover",StringComparison.OrdinalIgnoreCase));
            if (hoverState == null){
                hoverState = stateInfos.Add("Hover");
            }
            hoverState.Appearance.Reset();
            hoverState.Appearance.QuickStyle = quickStyles[QuickStyles.SubtleEffectAccent2];
            
            
            var downState = stateInfos.FirstOrDefault(state => state.Name.Equals("Down", StringComparison.OrdinalIgnoreCase));
            if (downState == null){
                downState = stateInfos.Add("Down");
            }
            downState.Appearance.Reset();
            downState.Appearance.QuickStyle = quickStyles[QuickStyles.SubtleEffectAccent5];

            var unselectedState = stateInfos.FirstOrDefault(state => state.Name.Equals(UnselectedName, StringComparison.OrdinalIgnoreCase));
            if (unselectedState == null)
            {
                unselectedState = stateInfos.Add(UnselectedName);
            }
            unselectedState.Appearance.QuickStyle = quickStyles[QuickStyles.SubtleEffectAccent1];
            

            var visitedState = stateInfos.FirstOrDefault(state => state.Name.Equals("Visited", StringComparison.OrdinalIgnoreCase));
            if (visitedState == null)
            {
                visitedState = stateInfos.Add("Visited");
            }
            visitedState.Appearance.Reset();
            visitedState.Appearance.QuickStyle = quickStyles[QuickStyles.SubtleEffectAccent1];
        }

        /// <summary>
        /// On losing focus, a tab that is not its parent interaction's selected tab switches to the
        /// Unselected state. FirstOrDefault yields null if that state is missing.
        /// </summary>
        protected override void OnLostFocus(EventArgs e)
        {
            base.OnLostFocus(e);
            if (Parent is TabsInteraction tabsInteraction 
                && tabsInteraction.SelectedTab != this)
            {
                EditingContextState = States.FirstOrDefault(state => state.Name.Equals(UnselectedName, StringComparison.OrdinalIgnoreCase)) as IShapeStateInfo;
            }
        }
        #endregion
        #region Serialize/Deserialize Methods

        /// <summary>
        /// Writes the sub-slide GUID as sldLayerG and the interaction GUID as intrG. ReadXElement
        /// reads back the same names.
        /// </summary>
        public override XElement CreateXElement(IXWriter writer)
        {
            var xelement = base.CreateXElement(writer);

            xelement.Add(
                    new XAttribute("sldLayerG", subslideguid),
                    new XAttribute("intrG", interactionguid)
                );

            return xelement;
        }

        public override void ReadXElement(XElement xelement, IXContext context)
        {
            base.ReadXElement(xelement, context);

            // The explicit XAttribute-to-Guid conversion throws if the attribute is absent or its
            // text is not a GUID.
            subslideguid = (Guid)xelement.Attribute("sldLayerG");
            interactionguid = (Guid)xelement.Attribute("intrG");

        }

        #endregion
        #region Serializable

        private TabShape(SerializationInfo info, StreamingContext context) : base(info, context) 
        {
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);

            // These keys must match the names checked in SetObjectData.
            info.AddValue("subslideguid", subslideguid);
            info.AddValue("interactionguid", interactionguid);
        }

        /// <summary>
        /// Each entry is offered to the base class first. A true result means the entry was
        /// consumed; false means no level recognized its name.
        /// </summary>
        protected override bool SetObjectData(SerializationEntry entry, IFormatterConverter c, StreamingContext context)
        {
            if (base.SetObjectData(entry, c, context))
                return true;

            if (Zaldaren.Runtime.Serialization.Serialization.GetGuid(entry, c, "subslideguid", ref subslideguid))
                return true;

            if (Zaldaren.Runtime.Serialization.Serialization.GetGuid(entry, c, "interactionguid", ref interactionguid))
                return true;

            return false;
        }

        #endregion

        #region Publish

        /// <summary>
        /// Runs only when both the sub-slide and the interaction resolve. For Interactive playback
        /// it adds a release event whose action adds (choice count − Index − 1) to the
        /// selected-step variable. For example, with 4 choice shapes and Index 1, the action adds
        /// "2", formatted with the invariant culture.
        /// </summary>
        private void PublishTriggers(Bridgewater.Player.Objects.StageObjects.bwStageObject ccobj, Bridgewater.Player.Objects.bwSlide slide)
        {
            if (SubSlide != null)
            {
                var tabsinteraction = TabsInteraction;
                if (tabsinteraction != null)
                {
                    if (tabsinteraction.PlaybackType == Enums.InteractionPlaybackType.Interactive)
                    {
                        var cnt = tabsinteraction.ChoiceShapes.Count;
                        var mouse = new Bridgewater.Player.Events.Object.Mouse.bwEvtRelease();
                        ccobj.AddEvent(mouse);
                        mouse.AddAction(new Bridgewater.Player.Actions.Object.bwActAdjustVar(tabsinteraction.SelectedStepIndexVariable,
                            Bridgewater.Player.Actions.Object.eVarOperator.add, Bridgewater.Player.Objects.eValueType.num,
                            (cnt - Index - 1).ToString(System.Globalization.CultureInfo.InvariantCulture)));
                    }
                    else if (tabsinteraction.PlaybackType == Enums.InteractionPlaybackType.Linear ||
                        tabsinteraction.PlaybackType == Enums.InteractionPlaybackType.Presentation)
                    {
                        var trans = TriggerPublish.FindEventOfType(slide.Events, typeof(Bridgewater.Player.Events.Object.bwEvtTransitionInComplete));
                    }
                }
            }
        }

        #endregion
    }
}
