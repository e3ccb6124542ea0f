/*
 * Base for editable text-entry controls whose typed value is stored in a project variable. Each
 * shape owns one internal trigger, named by the shape's Guid, that assigns the entry's value to a
 * variable when the control loses focus. VariableTrigger finds or creates that trigger, and
 * Variable reuses or creates the variable and points the trigger at it. Initialize, Paste and
 * UpdateGuids rely on this pair. createdvarguid records the variable this shape created so Delete
 * can remove it and both XML and binary serialization can keep it.
 */
using Enums = Zaldaren.Enums;
using Zaldaren;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Collections.Generic;
using Zaldaren.Design;
using Zaldaren.Design.ErrorList.Issues;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Triggers;
using Zaldaren.Enums;
using Zaldaren.Model;
using Zaldaren.Model.Text;
using Zaldaren.Timeline.Model;
using Zaldaren.Drawing;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Runtime.Serialization;
using ElbeLia.Properties;
using Zaldaren.Text.Model;

namespace ElbeLia.Shapes.Controls;

[Serializable]
public abstract class TextEntryBase : TextBox, ITextEntryBase
{
        #region Properties
        public abstract bool Numeric {get;set;}

        #endregion Properties

		#region Methods

		/// <summary>
		/// Sets up a text entry; the two-argument overload with true sets up a numeric one.
		/// </summary>
		public override void Initialize(ISlideBase slide)
		{
            Initialize(slide, false);
		}
        /// <summary>
        /// Order matters here: Numeric must be set before Variable is read, because reading it may
        /// create the variable and takes its data type from Numeric.
        /// </summary>
        public void Initialize(ISlideBase slide, bool isNumeric)
        {
            base.Initialize(slide);
			name = isNumeric ? Properties.CaptureResources.Resources.NumericEntry : Properties.CaptureResources.Resources.TextEntry;
			TypeName = isNumeric ? Properties.CaptureResources.Resources.NumericEntry : Properties.CaptureResources.Resources.TextEntry;
            CreateVariableTriggerInstance();
			Numeric = isNumeric;
            // Reading Variable creates or reuses the variable. The trigger is then pointed at it
            // and the project is told the variable has an owner again.
            if (Variable != null)
            {
                VariableTrigger.Data.VariableGuid = variable.Guid;
                Project.Variables.NotifyVariableOwnerRestored(variable);
            }

        }
        /// <summary>
        /// Guid of the variable this shape created. It stays Empty until CreateVariable makes one
        /// or a copy, XML or binary stream supplies it.
        /// </summary>
        protected Guid createdvarguid = Guid.Empty;
        protected TextEntryBase()
        {
        }

        protected TextEntryBase(TextEntryBase other, CopyOptions copyOptions)
            : base(other, copyOptions)
        {
            createdvarguid = other.createdvarguid;
            
        }
        protected TextEntryBase(XElement xelement, IXContext context)
            : base(xelement, context)
        {
           
        }


		public override bool AlwaysResume
		{
			get
			{
				return true;
			}
		}

		

		public override bool DeleteIfEmpty
		{
			get
			{
				return false;
			}
		}

		public override Size DefaultSize
		{
			get
			{
					return new Size(100, 30);
				
			}
		}

        /// <summary>
        /// Always Both; assigned values are ignored.
        /// </summary>
        public override Enums.Autofit Autofit
        {
            get
            {
               return Enums.Autofit.Both;
            }
            set
            {
            }
        }
        /// <summary>
        /// The setter is ignored. Scrolling is on only when the new autofit defaults and text
        /// wrapping are both on.
        /// </summary>
        public override bool ScrollOnOverflow
        {
            get
            {
                return UseNewAutofitDefaults && WrapText;
            }
            set
            {

            }
        }
        
        protected virtual void DoDropDownClicked(object sender, EventArgs e)
        {
            
        }

		protected override bool ShouldExportText()
		{
			return false;
		}
        /// <summary>
        /// Cached variable; null until Variable or Paste sets it.
        /// </summary>
        IVariable variable = null;
		private  IVariable Variable
		{
			get
			{
                if (variable == null)
                {
                    CreateVariable();
                }
                return variable;
			}
   
		}
        /// <summary>
        /// Returns at once when a variable is already cached. Otherwise it reuses the variable the
        /// trigger already refers to, if GetExistingVariable allows. Failing that, it adds a new
        /// user variable named from TypeName, String for text entries and Number for numeric ones.
        /// It then records the Guid in createdvarguid, counts one use and points the trigger at it.
        /// </summary>
        private void CreateVariable()
        { 
            if( variable != null)
                return;

            variable = GetExistingVariable();
            if(variable != null)
                return;

            if(!Numeric)
                variable = new Variable(Project.Variables.GetNextVariableName(TypeName), VariableDataType.String, string.Empty, Guid.Empty, Enums.VariableType.User);
            else
            {
                variable = new Variable(Project.Variables.GetNextVariableName(TypeName), VariableDataType.Number, string.Empty, Guid.Empty, Enums.VariableType.User);
                ((Variable) variable).DefaultEmptyIfZero = true;
            }
            createdvarguid = variable.Guid;
            variable.UseCount++;
            Project.Variables.Add(variable);
            
  
            VariableTrigger.Data.VariableGuid = createdvarguid;
        }
        /// <summary>
        /// Looks up the trigger's variable in the current project file. It is reused only while
        /// importing or when its use list is empty, so a variable already in use elsewhere is not
        /// shared.
        /// </summary>
        private IVariable GetExistingVariable()
        {
            IVariable existingvar = ProjectFile.Current.Variables.Find(VariableTrigger.Data.VariableGuid);
            if(existingvar != null)
            { 
                if (ProjectFile.Current.Importing || ProjectFile.Current.Variables.UseListForVariable(existingvar).Count == 0)
                {
                    return existingvar;
                }
            }
            return null;
        }

        /// <summary>
        /// Setting a different Guid updates the trigger data and calls Change on the trigger; an
        /// equal value does nothing.
        /// </summary>
        public Guid VariableGuid
        {
            get
            {
                return VariableTrigger.Data.VariableGuid;
            }
            set
            {
                if(VariableTrigger.Data.VariableGuid != value)
                {
                    VariableTrigger.Data.VariableGuid = value;
                    VariableTrigger.Change();
                }
            }

        }
        protected virtual TriggerAllowEditOfData TriggerAllowEditOfData
        {
            get
            {
                return Zaldaren.Enums.TriggerAllowEditOfData.variablename;
            }
        }
       
        #region CreateVariableTriggerInstance
        /// <summary>
        /// Returns early when the field is already set, so only the first call searches. It looks
        /// for the trigger whose name matches this shape's Guid, ignoring case. If none exists, it
        /// creates one that assigns the entry's value to a variable on OnLostFocus, adds it to
        /// Triggers and marks the shape dirty.
        /// </summary>
        protected virtual void CreateVariableTriggerInstance()
        {
            if(variableTrigger != null)
                return;

            foreach (ITriggerBase trigger in Triggers)
            {
                if (string.Compare(trigger.Name, Guid.ToString(), true) == 0)
                {
                    variableTrigger = trigger as ITextEntryBaseTrigger;
                    break;
                }
            }

            if (variableTrigger != null)
                return;

            variableTrigger = new TextEntryBaseTrigger(Guid.ToString(), Zaldaren.Enums.TriggerType.InternalEditable, HasCustomTriggerEditor);
            variableTrigger.AllowEditOfData = TriggerAllowEditOfData;
            variableTrigger.Data.Action = Zaldaren.Design.Triggers.Action.adjustVar;
            variableTrigger.Data.OnStringEvent = "OnLostFocus";
            variableTrigger.Data.VariableOperator = Zaldaren.Enums.Operators.Assignment;
            variableTrigger.Data.ChicoValueType = "id";
            // This may still be Guid.Empty for a new shape; CreateVariable later stores the real
            // Guid.
            variableTrigger.Data.VariableGuid = createdvarguid;

            Triggers.Add(variableTrigger);
            MakeDirty();

        }

	
        
        #endregion CreateVariableTriggerInstance
        #region UpdateGuids
        /// <summary>
        /// When the shape's Guid changes, the trigger named by the old Guid is renamed so it can
        /// still be found by name. CreateVariable then makes sure a variable exists; it does
        /// nothing if one is already cached.
        /// </summary>
        public override void UpdateGuids(Zaldaren.Collections.GuidChangedEventArgs e)
        {
            foreach (ITriggerBase trigger in Triggers)
            {
                if (string.Compare(trigger.Name, e.OldGuid.ToString(), true) == 0)
                {
                    trigger.Name = e.NewGuid.ToString();
                    CreateVariable();
               }
            }
            base.UpdateGuids(e);
        }
        #endregion UpdateGuids

        /// <summary>
        /// Whatever the base upgrade does, the stored autofit ends as Both, matching the Autofit
        /// getter.
        /// </summary>
        public override bool UpgradeAutofit()
        {
            bool result = base.UpgradeAutofit();
            autofit = Enums.Autofit.Both;
            return result;
        }

        protected virtual bool HasCustomTriggerEditor
        {
            get
            {
                return false;
            }
        }

        protected ITextEntryBaseTrigger variableTrigger;
        /// <summary>
        /// Runs CreateVariableTriggerInstance first, so callers can use Data straight away.
        /// </summary>
        protected ITextEntryBaseTrigger VariableTrigger
        {
            get
            {
                
                CreateVariableTriggerInstance();
  
                return variableTrigger;
            }
        }
        
        /// <summary>
        /// Renames the trigger named by this shape's Guid to the given guid and replaces oldguid
        /// with guid in its data. It then records guid as the created variable.
        /// </summary>
        public void SetCreatedVarGuid(Guid oldguid, Guid guid)
        {

            foreach (ITriggerBase trigger in Triggers)
            {
                if (string.Compare(trigger.Name, Guid.ToString(), StringComparison.OrdinalIgnoreCase) == 0)
                {
                    trigger.Name = guid.ToString();
                    trigger.Data.ReplaceGuidFast(oldguid, guid);
                }
            }
            createdvarguid = guid;
        }
        /// <summary>
        /// Removes the created variable, passing this shape's Guid, before the base deletes the
        /// shape.
        /// </summary>
        public override void Delete()
        {
           Project.Variables.TryRemove(createdvarguid, Guid);
           base.Delete();
        }
        /// <summary>
        /// Collects the text-entry triggers currently on the shape, in reverse order, and passes
        /// only those to the base as the triggers to exclude. The incoming list is not used.
        /// </summary>
        public override void PasteTriggers(List<ITriggerBase> excludeTriggers)
        {
            List<ITriggerBase> triggersToRemove = new List<ITriggerBase>(Triggers);
            List<ITriggerBase> triggersToKeep = new List<ITriggerBase>();
            for (int i = triggersToRemove.Count - 1; i >= 0; i--)
            {
                if (triggersToRemove[i] is ITextEntryBaseTrigger)
                {
                    triggersToKeep.Add(triggersToRemove[i]);
                }
            }
            base.PasteTriggers(triggersToKeep);
        }
        /// <summary>
        /// Remembers the first text-entry trigger before the base paste runs. Afterwards its
        /// variable is reused only if it still exists and its use count is zero after the reference
        /// lists are refreshed; if it exists but is in use, the cache is cleared so Variable finds
        /// or creates another. The old trigger's data and conditions are then copied onto this
        /// shape's trigger.
        /// </summary>
        public override void Paste(ShapePasteEventArgs e)
        {
            ITextEntryBaseTrigger existingTrigger = null;
            // first find existing trigger
            foreach (ITriggerBase trigger in Triggers)
            {
                if (trigger is ITextEntryBaseTrigger)
                {
                    existingTrigger = trigger as ITextEntryBaseTrigger;
                    break;
                }
            }
            base.Paste(e);
            
            //variable check
            if(existingTrigger != null && existingTrigger.Data.VariableGuid != Guid.Empty)
            {
                IVariable existingVar = Project.Variables.Find(existingTrigger.Data.VariableGuid);
                if (existingVar != null)
                {
                    //might be wiped out check via useCount == 0
                    Project.Variables.RefreshRefList();
                    variable =  (existingVar.UseCount == 0 ? existingVar : null);
                }
            }
            CreateVariableTriggerInstance();
            // Reading Variable fills the cache if the step above left it null.
            variable = Variable; 
            

            if (existingTrigger != null)
            {
                // transfer settings from old trigger to created text entry trigger. 
                variableTrigger.Data.CopyFrom(existingTrigger.Data);
            }
            // Set after CopyFrom so the copied data does not keep the old trigger's variable Guid.
            VariableTrigger.Data.VariableGuid = variable.Guid;
            Project.Variables.NotifyVariableOwnerRestored(variable);
            
            if (existingTrigger != null)
            {
                // transfer all conditions from old trigger to created text entry trigger. 
                foreach (ITriggerConditionItem item in existingTrigger.Conditions)
                {
                    variableTrigger.Conditions.Add(item.Clone() as ITriggerConditionItem);
                }
            }
        }

        
        #region Overrides
        public override bool CanInlineEdit
        {
            get
            {
                return true;
            }
        }
        public override bool CanChangeShapeType
        {
            get
            {
                return false;
            }

        }
        public override bool SupportsEmphasisAnimation
        {
            get
            {
                return false;
            }
        }
        /// <summary>
        /// Layers for these shapes are TextBoxLayer objects.
        /// </summary>
        protected override Type LayerType
		{
			get
			{
                return typeof(TextBoxLayer);
			}
		}
        /// <summary>
        /// Repaints the layer, if there is one, after the base handles the focus loss.
        /// </summary>
        protected override void OnLostFocus(EventArgs e)
        {
            base.OnLostFocus(e);
            Layer?.Invalidate();
        }

		#endregion // Overrides	

		#endregion // Methods


        #region XML Serialization

		public override XElement CreateXElement(IXWriter writer)
		{

			XElement xelement = base.CreateXElement(writer);
            // Written on every save so ReadXElement can restore the created variable's Guid.
            xelement.Add(new XAttribute("createVarG", createdvarguid));
			return xelement;
		}

		public override void ReadXElement(XElement xelement, IXContext context)
		{
			base.ReadXElement(xelement, context);
			// XML written without createVarG is read with an empty created-variable guid.
			createdvarguid = (Guid?)xelement.Attribute("createVarG") ?? Guid.Empty;

		}

		#endregion

        #region Binary Serialization

		protected TextEntryBase(SerializationInfo info, StreamingContext context) : base(info, context)
		{
		}

		/// <summary>
		/// Stored under "createdvarguid" so SetObjectData can read it back.
		/// </summary>
		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			base.GetObjectData(info, context);
			info.AddValue("createdvarguid", createdvarguid);
		}
        
        /// <summary>
        /// Returns true for each entry the base or this method consumed. During a clone stream the
        /// createdvarguid entry is consumed but not applied, so the clone keeps the field's initial
        /// value.
        /// </summary>
        protected override bool SetObjectData(SerializationEntry entry, IFormatterConverter c, StreamingContext context)
        {
            if (base.SetObjectData(entry, c, context))
            {
                return true;
            }

            object value;
            if ((value = Serialization.GetValue(entry, "createdvarguid")) != null)
            {
                if ((context.State & StreamingContextStates.Clone) == 0)
                {
                    createdvarguid = (Guid)value;
                }
                return true;
            }

            return false;
        }
		#endregion // Binary Serialization
      
        /// <summary>
        /// Adds OnLostFocus, ignoring case, which is the event the variable trigger fires on.
        /// </summary>
        public override bool SupportsEvent(string eventId)
        {
            return string.Compare(eventId, "OnLostFocus", StringComparison.OrdinalIgnoreCase) == 0
                                                    || base.SupportsEvent(eventId);

        }
}
