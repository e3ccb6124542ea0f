/*
 * Defines an action, read from a "set_course_status" element, that carries one completion flag in
 * its status attribute. Two of these actions are equal exactly when their flags match.
 */
using System.Xml.Serialization;

namespace Zaldaren.Bridgewater.Player.Actions.Browser
{
	public sealed class bwActCompleteCourse : bwAction
	{
		#region Constructor(s)

		public bwActCompleteCourse(
			bool status
			)
		{
			this.Status = status;
		}

		public bwActCompleteCourse()
		{
		}

		#endregion

		#region Constants

		public const string XML_NODE_NAME = "set_course_status";

		#endregion

		#region Public Methods

		//////////////////////////////////////////////////////////////////
		// Status 
		//////////////////////////////////////////////////////////////////
		[XmlAttribute("status")]
		public bool Status { get; set; }

		#endregion

		public override bool Equals(object obj)
		{
			var action = obj as bwActCompleteCourse;
			if (action == null)
				return false;

			// Only Status decides equality, so any two instances with the same flag compare equal.
			return (Status == action.Status);
		}

		public override int GetHashCode()
		{
			// A bool hashes to 1 for true and 0 for false, so there are only two hash values, and
			// they always agree with Equals.
			return Status.GetHashCode();
		}
	}
}
