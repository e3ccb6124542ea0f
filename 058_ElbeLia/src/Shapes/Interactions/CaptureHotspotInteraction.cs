/*
 * Publishes a capture hotspot interaction whose slide can play an action sub-frame as an
 * animation. After the base class adds the answer choices, the actions of each correct answer are
 * moved onto a media-complete event of the sub-frame's published stage object. The answer is then
 * left with one media-play action for that sub-frame. Every object and variable name in the moved
 * actions, including those inside if/then branches and nested condition groups, gets the
 * "_parent." prefix, set through reflection by property name.
 */
using Zaldaren;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Bridgewater.Player.Actions;
using Zaldaren.Bridgewater.Player.Actions.Media;
using Zaldaren.Bridgewater.Player.Conditions;
using Zaldaren.Bridgewater.Player.Events.Object;
using Zaldaren.Bridgewater.Player.Objects;
using Zaldaren.Bridgewater.Player.Objects.StageObjects;
using Zaldaren.Bridgewater.Player.Quizzing;
using Zaldaren.Capture.Recording;
using Zaldaren.Collections;
using Zaldaren.Model;
using Zaldaren.Player;
using Zaldaren.Runtime.Serialization;
using ElbeLia.Slides;

namespace ElbeLia.Shapes.Interactions
{
    [Serializable]
    public sealed class CaptureHotspotInteraction : FreeFormHotspotInteraction, ICaptureHotspotInteractionShape
    {
        /// <summary>
        /// Returned by XName, so the element name is formed from this string through the implicit
        /// string-to-XName conversion.
        /// </summary>
        public const string LocalName = @"capHotIntr";
        protected override XName XName
        {
            get { return LocalName; }
        }

        public CaptureHotspotInteraction()
        {
        }
       
        public CaptureHotspotInteraction(CaptureHotspotInteraction other, CopyOptions copyOptions)
            : base(other, copyOptions)
        {
        }

        public CaptureHotspotInteraction(XElement xelement, IXContext context) : base(xelement, context)
        {
        }

        /// <summary>
        /// Runtime serialization constructor, which the [Serializable] pattern reaches through
        /// reflection.
        /// </summary>
        private CaptureHotspotInteraction(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        public IActionSlide Slide
        {
            // A direct cast, so a slide that is not an IActionSlide throws InvalidCastException,
            // while a null slide gives null.
            get { return (IActionSlide)base.Slide; }
        }

        protected override void OnPublishAddChoicesComplete(IPlayerService service, bwSlide slide,
            bwInteraction interactionobj)
        {
            // The base call comes first so that the interaction's answers are in place before they
            // are rewritten.
            base.OnPublishAddChoicesComplete(service, slide, interactionobj);

            // The property pattern fails for a null slide or one whose ShowAnimation is false, and
            // in either case the answers are left unchanged.
            if (Slide is IActionContainer { ShowAnimation: true })
            {
                InjectActionMovieClipIntoCorrectAnswerInteractions(slide, interactionobj);
            }
        }

        private void InjectActionMovieClipIntoCorrectAnswerInteractions(bwSlide slide, bwInteraction interactionobj)
        {
            if (Slide.ActionSubFrame != null && interactionobj.Answers != null)
            {
                // Only correct answers are rewritten, and incorrect ones keep their actions as
                // published.
                foreach (bwAnswer item in interactionobj.Answers.Where(item => item.Status == eStatusType.correct))
                {
                    InjectMedia(slide, item);
                }
            }
        }

        private void InjectMedia(bwSlide slide, bwAnswer item)
        {
            // The sub-frame is looked up by its UniqueKey among the published slide objects, and
            // if it is not found, no answer is changed.
            bwStageObject obj = slide.Objects.FindObject(Slide.ActionSubFrame.UniqueKey);

            if (obj != null)
            {
                bwEvtMediaComplete evt = new bwEvtMediaComplete();

                // An answer with a null action list gets neither an event nor a play action.
                if (item.Actions != null)
                {
                    foreach (var action in item.Actions.Actions)
                    {
                        evt.AddAction(action);
                    }

                    // The prefix is applied to the actions held in the event's list, so for
                    // example an ObjectRef of "btnNext" becomes "_parent.btnNext".
                    FixParentIds(evt.Actions, "_parent.");

                    obj.AddEvent(evt);
                    // Clearing happens only after the actions are on the event, which leaves the
                    // play action added next as the answer's only action.
                    item.Actions.Actions.Clear();

                    // The sub-frame is named by its key as a string-typed value.
                    item.AddAction(new bwActMediaPlay(Slide.ActionSubFrame.UniqueKey, eValueType.str));
                }
            }
        }

        private static void FixParentIds(bwActionList actions, string newRelativePath)
        {
            // A null list, or a list with null Actions, ends the walk with nothing changed.
            List<bwAction> acts = actions?.Actions;

            if (acts == null)
                return;

            foreach (bwAction action in acts)
            {
                FixParentId(action, newRelativePath);
            }
        }

        private static void FixParentId(bwAction item, string newRelativePath)
        {
            if (item != null)
            {
                // An if/then action has its then and else lists and its condition rewritten in
                // turn, and after that its own properties are checked.
                if (item is bwActIfThen then)
                {
                    FixParentIds(then.ThenActions, newRelativePath);
                    FixParentIds(then.ElseActions, newRelativePath);
                    FixParentId(then.Condition.Statement, newRelativePath);
                }

                // Both property names are tried on every action, and an action type that has
                // neither stays as it is.
                FixParentId(item, newRelativePath, @"ObjectRef");
                FixParentId(item, newRelativePath, @"VarName");
            }
        }

        private static void FixParentId(bwAction item, string newRelativePath, string propertyName)
        {

            var propertyInfo = item.GetType().GetProperty(propertyName);
            if (propertyInfo != null)
            {
                if (propertyInfo.PropertyType == typeof(bwValueRef))
                {
                    var xpr = (bwValueRef)propertyInfo.GetValue(item, null);
                    // Only string-typed references get the prefix, and the value is written back
                    // through SetValue so the change takes effect even if bwValueRef is a struct.
                    if (xpr.Type == eValueType.str)
                    {
                        xpr.Value = newRelativePath + xpr.Value;
                        propertyInfo.SetValue(item, xpr, null);
                    }
                }
                else if (propertyInfo.PropertyType == typeof(string))
                {
                    var xpr = (string)propertyInfo.GetValue(item, null);
                    // Null or empty names are skipped so that no bare "_parent." value is
                    // produced.
                    if (!string.IsNullOrEmpty(xpr))
                    {
                        xpr = newRelativePath + xpr;
                        propertyInfo.SetValue(item, xpr, null);
                    }
                }
            }


        }

        private static void FixParentIds(List<bwConditionStatement> conditions, string newRelativePath)
        {
            if (conditions == null)
                return;

            foreach (var item in conditions)
            {
                FixParentId(item, newRelativePath);
            }
        }

        private static void FixParentId(bwConditionStatement conditionStatement, string newRelativePath)
        {
            if (conditionStatement != null)
            {

                // A group rewrites its nested statements and then, like any other statement, has
                // its own A and B sides checked.
                if (conditionStatement is bwConditionGroup groupStatement)
                {
                    FixParentIds(groupStatement.Statements, newRelativePath);
                }

                FixParentId(conditionStatement, newRelativePath, @"TypeA", @"ValueA");
                FixParentId(conditionStatement, newRelativePath, @"TypeB", @"ValueB");
            }
        }

        private static void FixParentId(bwConditionStatement item, string newRelativePath, string propertyTypeName, string propertyName)
        {
            string t = GetPropertyValue(item, propertyTypeName);

            if (!string.IsNullOrEmpty(t))
            {
                // Only operands of the var or property kind are prefixed, so for example TypeA
                // "var" with ValueA "score" gives "score" → "_parent.score".
                if (t == @"var" || t == @"property")
                {
                    var value = GetPropertyValue(item, propertyName);

                    if (!string.IsNullOrEmpty(value))
                    {
                        value = newRelativePath + value;
                        SetPropertyValue(item, propertyName, value);
                    }
                }
            }
        }

        /// <summary>
        /// A string property is returned as it is and an eValueType property as its enum name,
        /// while a missing property or any other type gives null.
        /// </summary>
        private static string GetPropertyValue(object item, string propertyName)
        {
            var propertyInfo = item.GetType().GetProperty(propertyName);

            if (propertyInfo != null)
            {
                if (propertyInfo.PropertyType == typeof(string))
                {
                    var value = (string)propertyInfo.GetValue(item, null);
                    return value;

                }

                if (propertyInfo.PropertyType == typeof(eValueType))
                {
                    var xpr = (eValueType)propertyInfo.GetValue(item, null);
                    return xpr.ToString();
                }
            }

            return null;
        }

        /// <summary>
        /// Only string properties are written, and any other case is ignored without an error.
        /// </summary>
        private static void SetPropertyValue(object item, string propertyName, string value)
        {
            var propertyInfo = item.GetType().GetProperty(propertyName);
            if (propertyInfo != null)
            {
                if (propertyInfo.PropertyType == typeof(string))
                {
                    propertyInfo.SetValue(item, value, null);
                }
            }
        }
    }
}
