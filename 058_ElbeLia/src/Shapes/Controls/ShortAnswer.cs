/*
 * A short-answer text entry shape that keeps a list of accepted answers and mirrors it into two
 * named triggers, one for a correct entry and one for an incorrect one, both firing on the Enter
 * key and showing a sub-slide. Each trigger is found by name in Triggers or else created and
 * added, and its conditions are rebuilt from the answer list whenever Initialize,
 * InitializeStageObject or the trigger properties touch it, so list edits take effect on the next
 * such access. The answers are saved to XML and to binary serialization, while slide targets and
 * case sensitivity live in the triggers' Data.
 */
using MessagePack;
using Zaldaren;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Windows.Forms;
using System.Xml.Linq;
using Zaldaren.Collections.Generic;
using Zaldaren.Configuration;
using Zaldaren.Design;
using Zaldaren.Design.Triggers;
using Zaldaren.Drawing.Drawing2D;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Enums;
using Zaldaren.Globalization;
using Zaldaren.Runtime.Serialization;
using ElbeLia.Forms.ShortAnswer;
using ElbeLia.Properties;
using Action = Zaldaren.Design.Triggers.Action;

namespace ElbeLia.Shapes.Controls
{
    [Serializable]
    public sealed class ShortAnswer : ShortAnswerBase, IShortAnswerUIProvider, ITrigger
	{
	    /// <summary>
	    /// Element name used for this shape in XML, returned through XName.
	    /// </summary>
	    public const string LocalName = "shortAnswer";

	    protected override XName XName => (XName)LocalName;

	    /// <summary>
	    /// Cached correct-answer trigger, null until first resolved; no constructor sets it, so a
	    /// copied or loaded shape finds the trigger already in Triggers by name instead of making a
	    /// new one.
	    /// </summary>
	    private ITriggerBase shortanswercorrecttrigger;
	    private ITriggerBase shortanswerincorrecttrigger;

	    public override void Initialize(ISlideBase slide)
	    {
            base.Initialize(slide);

            name = ElbeLia.Properties.CaptureResources.Resources.ShortAnswer;

		    // Resolves both triggers right after base setup so a new shape owns them at once.
		    CreateShortAnswerCorrectTriggerInstance();
			CreateShortAnswerInCorrectTriggerInstance();
	    }

        /// <summary>
        /// Accepted answers; AddCorrectString skips duplicates using case-sensitive string
        /// equality, so "Paris" and "paris" can both be stored.
        /// </summary>
        private List<string> correctanswers = new List<string>();

        public ShortAnswer() { }

	    public ShortAnswer(ShortAnswer other, CopyOptions copyOptions) : base(other,copyOptions)
	    {
	        correctanswers = ObjectCloner.CloneMember(other.correctanswers, copyOptions);
	    }

	    public ShortAnswer(XElement xelement, IXContext context) : base(xelement, context)
        {
        }

		protected override bool HasCustomTriggerEditor => true;

		private void CreateShortAnswerCorrectTriggerInstance()
		{
			if (shortanswercorrecttrigger == null)
			{
				foreach (var trigger in Triggers)
				{
				    // The name match ignores case, so a trigger named "shortanswercorrecttrigger"
				    // is reused rather than a second one being added.
				    if (string.Compare(trigger.Name, "ShortAnswerCorrectTrigger", true) != 0) continue;
				    shortanswercorrecttrigger = trigger;
				    break;
				}
                if (shortanswercorrecttrigger == null)
                {
			        shortanswercorrecttrigger = new TextEntryBaseTrigger("ShortAnswerCorrectTrigger", TriggerType.InternalEditable, HasCustomTriggerEditor)
			        {
			            Data =
			            {
			                OnKeyPressData = Keys.Enter,
			                Action = Action.showSubSlide,
			                OnStringEvent = "OnKeyPress"
			            }
			        };

			        Triggers.Add(shortanswercorrecttrigger);
                }
            }
			// Conditions are rebuilt from scratch each time: one per answer, joined with And, each
			// comparing the variable at VariableGuid to that answer; answers "Paris" and "Rome"
			// with CaseSensitive false give two EqualityIgnoreCase conditions.
			shortanswercorrecttrigger.Conditions.Clear();
		    for (int i = 0; i < CorrectAnswers.Count; i++)
		    {
		        shortanswercorrecttrigger.Conditions.AddCondition(conditionItem =>
		        {
		            conditionItem.AndOr = TriggerANDOR.And;
		            // The operator follows the trigger's stored CaseSensitive flag, so a rebuild
		            // keeps the setting last chosen through the CaseSensitive property.
		            conditionItem._Operator = shortanswercorrecttrigger.Data.CaseSensitive ? Operators.Equality : Operators.EqualityIgnoreCase;
		            conditionItem.Value1 = CorrectAnswers[i];
		            conditionItem.VariableGuid = VariableGuid;
		        });
		    }
        }

        /// <summary>
        /// Each read refreshes the conditions first, so CorrectSlideGuid and CaseSensitive act on a
        /// trigger that matches the current answers.
        /// </summary>
        ITriggerBase ShortAnswerCorrectTrigger
        {
            get
            {
                CreateShortAnswerCorrectTriggerInstance();
                return shortanswercorrecttrigger;
            }
        }

        private void CreateShortAnswerInCorrectTriggerInstance()
        {
            if (shortanswerincorrecttrigger == null)
            {
                foreach (var trigger in Triggers)
                {
                    if (string.Compare(trigger.Name, "ShortAnswerInCorrectTrigger", true) != 0) continue;
                    shortanswerincorrecttrigger = trigger;
                    break;
                }
                if (shortanswerincorrecttrigger == null)
                {
                    shortanswerincorrecttrigger = new TextEntryBaseTrigger("ShortAnswerInCorrectTrigger", TriggerType.InternalEditable, HasCustomTriggerEditor)
                    {
                        Data =
                        {
                            OnKeyPressData = Keys.Enter,
                            Action = Action.showSubSlide,
                            OnStringEvent = "OnKeyPress"
                        }
                    };

                    Triggers.Add(shortanswerincorrecttrigger);
                }
            }
            // Counterpart of the correct trigger: one Inequality condition per answer, joined with
            // Or; answers "Paris" and "Rome" give two InequalityIgnoreCase conditions when case is
            // ignored.
            shortanswerincorrecttrigger.Conditions.Clear();
            for (int i = 0; i < CorrectAnswers.Count; i++)
            {
                shortanswerincorrecttrigger.Conditions.AddCondition(conditionItem =>
                {
                    conditionItem.AndOr = TriggerANDOR.Or;
                    conditionItem._Operator = shortanswerincorrecttrigger.Data.CaseSensitive ? Operators.Inequality :Operators.InequalityIgnoreCase;
                    conditionItem.Value1 = CorrectAnswers[i];
                    conditionItem.VariableGuid = VariableGuid;
                });
            }
        }

        ITriggerBase ShortAnswerInCorrectTrigger
		{
			get
			{
				CreateShortAnswerInCorrectTriggerInstance();
				return shortanswerincorrecttrigger;
			}
		}

		/// <summary>
		/// The Enter key setting is read from and written to VariableTrigger, not to either answer
		/// trigger.
		/// </summary>
		public Keys KeyPressData { get { return VariableTrigger.Data.OnKeyPressData; } set { VariableTrigger.Data.OnKeyPressData = value; } }

		public Guid CorrectSlideGuid
		{
			get { return ShortAnswerCorrectTrigger.Data.ShowSubSlideGuid; }
			set { ShortAnswerCorrectTrigger.Data.ShowSubSlideGuid = value; }
		}

		public Guid InCorrectSlideGuid
		{
			get { return ShortAnswerInCorrectTrigger.Data.ShowSubSlideGuid; }
			set { ShortAnswerInCorrectTrigger.Data.ShowSubSlideGuid = value; }
		}

		public bool CaseSensitive
		{
			get { return ShortAnswerCorrectTrigger.Data.CaseSensitive; }
			set
			{
				// Both triggers store the flag so later rebuilds pick matching operators; the
				// existing conditions are then switched in place, without a rebuild.
				ShortAnswerCorrectTrigger.Data.CaseSensitive = value;
				ShortAnswerInCorrectTrigger.Data.CaseSensitive = value;

                if(shortanswercorrecttrigger!=null)
				foreach (var condition in shortanswercorrecttrigger.Conditions.ToArray())
				{
				        condition._Operator = value ? Operators.Equality :Operators.EqualityIgnoreCase;
				}

			    if(shortanswerincorrecttrigger!=null)
                foreach (var condition in shortanswerincorrecttrigger.Conditions.ToArray())
                {
                    condition._Operator = value ? Operators.Inequality : Operators.InequalityIgnoreCase;
                }
                
            }
		}

        /// <summary>
        /// Replaces the list with a copy of answers; the triggers are not touched here and pick up
        /// the change on their next refresh.
        /// </summary>
        public void SetCorrectAnswers(IEnumerable<string> answers)
        {
            correctanswers = new List<string>(answers);
        }

        public IReadOnlyList<string> CorrectAnswers => correctanswers;
        
        public void AddCorrectString(string value)
		{
		    if(correctanswers.Contains(value)) return;
            correctanswers.Add(value);
		}

		public void RemoveCorrectString(string value)
		{
            // Values not in the list are ignored; Remove drops only the first equal entry.
            if (!correctanswers.Contains(value)) return;
            correctanswers.Remove(value);
		}

		bool ITrigger.Edit()
		{
			return ShortAnswerUi.ShowShortAnswerUi(this);
		}

		protected override void InitializeStageObject(InitializeStageObjectArgs args)
		{
			// The variable, correct and incorrect triggers are created and their conditions
			// refreshed before base initialization runs.
			CreateVariableTriggerInstance();
			CreateShortAnswerCorrectTriggerInstance();
			CreateShortAnswerInCorrectTriggerInstance();

			base.InitializeStageObject(args);

			// After base setup, the variable trigger is tied to the stage object through its Id.
			VariableTrigger.Data.ChicoStageObjectId = args.StageObject.Id;
		}

		public override XElement CreateXElement(IXWriter writer)
		{
			 var element = base.CreateXElement(writer);

            // Answers are written as an answerLst element holding one answer child per entry, in
            // list order, the shape ReadXElement reads back.
            element.Add(
			    correctanswers.ToArray().ToList()
			        .CreateXElement("answerLst", item => new XElement("answer", item))
		    );

		    return element;
		}
        public override void ReadXElement(XElement xelement, IXContext context)
        {
            base.ReadXElement(xelement, context);

            // Replaces the answer list with the text of each child of answerLst.
            correctanswers = xelement.Element("answerLst").ToList((item) => item.Value);
        }

        private ShortAnswer(SerializationInfo info, StreamingContext context) : base(info, context)
		{
		}

		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			base.GetObjectData(info, context);

            // Stored under the key correctanswers, which SetObjectData looks for when reading
            // back.
            info.AddValue("correctanswers", correctanswers);
		}

		protected override bool SetObjectData(SerializationEntry entry, IFormatterConverter c, StreamingContext context)
		{
			// Base members are offered the entry first; only entries the base does not claim reach
			// the answer lookup.
			if (base.SetObjectData(entry, c, context))
			{
				return true;
			}
			if (Serialization.GetValue(entry, "correctanswers") is object correctanswersObj)
			{
                // The value is read as an ArrayList and OfType keeps only its string items,
                // dropping any others.
                this.correctanswers = ((System.Collections.ArrayList)correctanswersObj).OfType<string>().ToList();
				return true;
			}
			return false;
		}

		public override void Delete()
		{
			// cleanup user variables
            Project.Variables.TryRemove(createdvarguid,Guid);

			base.Delete();
		}
    }
}
