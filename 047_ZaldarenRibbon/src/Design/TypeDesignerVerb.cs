using System;
using System.ComponentModel.Design;

namespace Zaldaren.Ribbon.Design
{

	internal class TypeDesignerVerb : DesignerVerb
	{

		readonly Type	type;


		/// <summary>
		/// Initializes an instance of this class with the specified text, type, and event handler.
		/// </summary>
		/// <param name="text">Display text for the verb.</param>
		/// <param name="type">Type for the verb.</param>
		/// <param name="eventHandler">Handler for the event.</param>
		public TypeDesignerVerb (string text, Type type, EventHandler eventHandler) : base (text, eventHandler)
		{
			this.type = type;
		}			


		/// <summary>
		/// Initializes an instance of this class with the specified type and event handler.
		/// </summary>
		/// <param name="type">Type for the verb.</param>
		/// <param name="eventHandler">Handler for the event.</param>
		public TypeDesignerVerb (Type type, EventHandler eventHandler) : base ("Add " + type.Name, eventHandler)
		{
			this.type = type;
		}
		


		/// <summary>
		/// Gets the type for this verb.
		/// </summary>
		public Type Type
		{
			get { return type; }
		}


	}
}
