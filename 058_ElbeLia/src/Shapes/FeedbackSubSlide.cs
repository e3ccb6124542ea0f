/*
 * Represents a feedback layer tied to a choice shape, whose title is taken from that shape's plain
 * text or name, then from the base title, then from a stored default name. When the layer is
 * exported to the player, it turns off the layer's "submit" control. On write, it adds a focus
 * action to the first tab-enabled object, fired when the transition-in completes. The choice
 * shape's guid and the default name are copied by the copy constructor and persisted both as XML
 * attributes and through the SerializationInfo path.
 */
using Zaldaren;
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Linq.Expressions;
using System.Timers;
using System.Windows.Controls;
using System.Xml.Linq;
using System.Xml.Serialization;
using Zaldaren.Design;
using static Zaldaren.Design.Assets;
using Zaldaren.Design.Publish;
using Zaldaren.Design.Publish.Player;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Triggers;
using Zaldaren.Drawing;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Drawing.Theme;
using Zaldaren.Enums;
using Zaldaren.Globalization;
using Zaldaren.Model;
using Zaldaren.Player;
using Zaldaren.ProjectVisitor;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Timeline;
using Zaldaren.Timeline.Interfaces.Model;
using Zaldaren.Timeline.Model;
using Zaldaren.Translation;
using Zaldaren.Windows.Forms.Spelling;
using Bwp = Zaldaren.Bridgewater.Player;
using Zaldaren.Bridgewater.Player.Objects;
using Zaldaren.Bridgewater.Player.Objects.StageObjects;
using En = Zaldaren.Bridgewater.Player.Actions;
using Eo = Zaldaren.Bridgewater.Player.Events.Object;

namespace ElbeLia.Shapes
{
    [Serializable()]
    public sealed class FeedbackSubSlide : SubSlide, IFeedbackSubSlide
    {
        internal const string LocalName = "feedBackLayer";
        protected override XName XName
        {
            get { return LocalName; }
        }

        /// <summary>
        /// Fallback title, used only when the base title is null or empty.
        /// </summary>
        string defaultname = string.Empty;
        /// <summary>
        /// Guid.Empty means no linked choice shape, so Title skips the shape lookup.
        /// </summary>
        Guid choiceshapeguid = Guid.Empty;

        public FeedbackSubSlide(ISubSlides subSlides) : base(subSlides) { }
        public FeedbackSubSlide(ISubSlides subSlides,string defaultName, Guid choiceShapeGuid)
            : base(subSlides)
        {
            this.choiceshapeguid = choiceShapeGuid;
            this.defaultname = defaultName;
        }

        public FeedbackSubSlide(FeedbackSubSlide other, CopyOptions copyOptions) : base(other, copyOptions)
        {
            choiceshapeguid = other.choiceshapeguid;
            defaultname = other.defaultname;
        }

        public FeedbackSubSlide(XElement xelement, IXContext context) : base(xelement, context) { }

        public override string Title
        {
            get
            {
                // A non-empty guid is resolved on every Title read, so renaming or retyping the
                // choice shape changes the title without updating this object.
                if (choiceshapeguid != Guid.Empty)
                {
                    var shape = Slide.GetShape(choiceshapeguid);
                    var txt = shape as ITextBoxBase;

                    // Text box content wins over the shape name; for example, a choice text box
                    // reading "Paris" gives the title "Paris" whatever the shape is named.
                    if (txt != null && ! string.IsNullOrEmpty(txt.PlainText))  // Issue #179 ensures no markup, eg urls.
                        return txt.PlainText;
                    
                    // Reached when the shape is not a text box or its text is empty; a null shape
                    // (guid not found on the slide) falls through to the base title.
                    if (shape != null && !string.IsNullOrEmpty(shape.Name))
                        return shape.Name;
                }


                var val = base.Title;
                // For example, if the base title is "" and defaultname is "Feedback 1", the title
                // becomes "Feedback 1".
                if (string.IsNullOrEmpty(val) && !string.IsNullOrEmpty(defaultname))  // include if user has blank out title.
                    val = defaultname;

                return val;
            }
        }

        public override bwSlideLayer GetSlideLayerObject(IPlayerService service, bwSlide slide)
        {
            var bwObj = base.GetSlideLayerObject(service, slide);
            // The layer object is built by the base class first, so the control change is applied
            // to the finished object.
            PlayerFrameControls.EnablePlayerControl(bwObj, "submit", false, false);
            return bwObj;
       
        }
        public override void OnWrite(IPlayerService service, bwSlideBase slideBase)
        {
            base.OnWrite(service, slideBase);
            // Null when no object is tab-enabled, in which case no focus action is added.
            var firstobj = GetFirstTabObject(slideBase);
            if (firstobj != null)
                slideBase.FindEvent(typeof(Eo.bwEvtTransitionInComplete), true).AddAction(new En.Object.bwActSetFocus(firstobj.Id, eValueType.str));
        }

        private bwStageObject GetFirstTabObject(bwSlideBase slideBase)
        {
           // Lowest TabIndex among tab-enabled objects; ties keep their list order because OrderBy
           // is a stable sort.
           return   slideBase.Objects.Objects
                        .Where(s => s.TabEnabled)
                        .OrderBy(s => s.TabIndex)
                        .FirstOrDefault();
        }
      

        public override XElement CreateXElement(IXWriter writer)
        {
            var element = base.CreateXElement(writer);

            // The attribute names here must match the ones ReadXElement reads back.
            element.Add(new XAttribute("choiceG", choiceshapeguid),
                        new XAttribute("defaultName", defaultname)); 
            return element;
        }

        public override void ReadXElement(XElement xelement, IXContext context)
        {
            base.ReadXElement(xelement, context);

            // The explicit Guid conversion throws if "choiceG" is missing, while the string
            // conversion below yields null for a missing "defaultName"; Title tolerates a null
            // default name through IsNullOrEmpty.
            choiceshapeguid = (Guid)xelement.Attribute("choiceG");
            defaultname = (string)xelement.Attribute("defaultName"); 
        }

        public FeedbackSubSlide(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context) { }
        public override void GetObjectData(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
        {
            base.GetObjectData(info, context);
            // These keys must match the names tested in SetObjectData.
            info.AddValue("choiceshapeguid", choiceshapeguid);
            info.AddValue("defaultname", defaultname);          
        }
        protected override bool SetObjectData(System.Runtime.Serialization.SerializationEntry entry, System.Runtime.Serialization.IFormatterConverter c, System.Runtime.Serialization.StreamingContext context)
        {
            // Short-circuit chain: each entry is consumed by the first handler that recognises it,
            // and false is returned when none does.
            return base.SetObjectData(entry, c, context) ||
            
            entry.GetGuid(c, "choiceshapeguid", ref choiceshapeguid) ||
            entry.GetString(c, "defaultname", ref defaultname);
        }
     }
}
