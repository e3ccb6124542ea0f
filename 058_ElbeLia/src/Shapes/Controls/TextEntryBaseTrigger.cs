using Zaldaren;
using System;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Collections;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Triggers;
using Zaldaren.Enums;
using Zaldaren.Globalization;
using Zaldaren.ProjectVisitor;
using Zaldaren.Video;
using Zaldaren.Model;
using Zaldaren.Runtime.Serialization;
using ElbeLia.Properties;

namespace ElbeLia.Shapes.Controls;

/// <summary>
/// Contains all the implementation of a textentry( containing a textbox ) trigger.
/// </summary>
[Serializable]
public sealed class TextEntryBaseTrigger : Trigger, ITextEntryBaseTrigger
{
	#region Fields (3)

	/// <summary>
	/// The XML element name for this trigger type. Changing it breaks loading of saved projects.
	/// </summary>
	public const string LocalName = "textEntryTrig";
    const string ChicoValueType = "id";
    
	#endregion Fields (3)

	#region Properties (9)
	protected override XName XName
	{
		get
		{
			return LocalName;
		}
	}

		
		#region HasCustomEditor
		public override bool HasCustomEditor
		{
			get
			{
				// Reports a custom editor only when the owning object is an ITextEntryBase. The
				// setter ignores its value and always stores true.
				return ITrigger is ITextEntryBase;
			}
			set
			{
                base.HasCustomEditor = true;
			}
		}

		#endregion HasCustomEditor

        #region CanTranslate
        /// <summary>
        /// The entry trigger's event, action, operator and provider are all locked. They are the
        /// fixed "set variable on lost focus" behaviour created in TextEntryBase.
        /// </summary>
        public override bool CanTranslate
        {
            get
            {
                return false;
            }
        }
        #endregion CanTranslate
        #region CanChangeProvider
        public override bool CanChangeProvider
        {
            get
            {
                return false;
            }
        }
		#endregion Data Provider
		#region CanChangeAction
		public override bool CanChangeAction
		{
			get
			{
				return false;
			}
		}
		#endregion // Action
		#region CanChangeOperator
		public override bool CanChangeOperator
		{
			get
			{
				return false;
			}
		}
		#endregion CanChangeOperator
		#region ExeCanChangeOnStringEvent
		public override bool CanChangeOnStringEvent
		{
			get
			{
				return false;
			}
		}
		#endregion ExeCanChangeOnStringEvent

	
		#endregion Properties

		#region Constructors (4)

		/// <summary>
		/// Initializes a new instance of the <see cref="TextEntryBaseTrigger" /> class.
		/// </summary>
		public TextEntryBaseTrigger()
            : this(string.Empty, TriggerType.InternalEditable, true)
		{
		}
        /// <summary>
        /// Initializes a new instance of the <see cref="TextEntryBaseTrigger" /> class.
        /// </summary>
        /// <param name="Name">The name.</param>
        /// <param name="triggertype">The trigger type.</param>
        public TextEntryBaseTrigger(string Name, TriggerType triggertype, bool hascustomeditor)
            :base(Name, triggertype)
		{
			
                HasCustomEditor = hascustomeditor;
			
		}
		
        
        /// <summary>
        /// Initializes a new instance of the <see cref="TextEntryBaseTrigger" /> class.
        /// </summary>
        /// <param name="other">The other.</param>
        public TextEntryBaseTrigger(TextEntryBaseTrigger other, CopyOptions copyOptions) : base(other, copyOptions)
        {
            // A copy, and also a deserialized trigger, always has ChicoValueType reset to "id",
            // whatever the source held.
            Data.ChicoValueType = ChicoValueType;

        }

	    public TextEntryBaseTrigger(XElement xelement, IXContext context)
            : base(xelement, context)
	    {
        }
        #endregion Constructors

		#region Methods (2)

		#region OnDeserialization
		/// <summary>
		/// Called when [deserialization].
		/// </summary>
		/// <param name="sender">The sender.</param>
		public override void OnDeserialization(object sender)
		{
			base.OnDeserialization(sender);
           
            Data.ChicoValueType = ChicoValueType;
		}
		#endregion OnDeserialization
		#endregion Methods

		#region Binary Serialization

		/// <summary>
		/// Private constructor for streaming to work with security.
		/// </summary>
		private TextEntryBaseTrigger(SerializationInfo info, StreamingContext context): base(info,context)
		{

		}
  
		


		#endregion // Binary Serialization

    
    }
