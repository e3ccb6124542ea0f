/*
 * Holds one allowed value of a value type: a name and a display description, either read from XML
 * or replaced by PlayerControlOptions' localized map.
 */
using System;
using System.Xml.Serialization;

namespace Zaldaren.Design.Publish.Player
{
	[Serializable]
	[XmlRoot("value")]
	public sealed class PlayerControlValueTypeValue
	{
		[XmlAttribute("name")]
		public string Name { get; set; }

	    [XmlAttribute("description")]
        public string Description { get; set; }

	    public PlayerControlValueTypeValue()
	    {
	        
	    }

	    public PlayerControlValueTypeValue(PlayerControlValueTypeValue other, CopyOptions copyOptions)
	    {
	        Name = other.Name;
	        Description = other.Description;
	    }

	    /// <summary>
	    /// Returns Description, so the text shown is the localized one once mapping has run; it is
	    /// null if neither XML nor the map set it.
	    /// </summary>
	    public override string ToString()
	    {
	        return Description;
	    }

	}
}
