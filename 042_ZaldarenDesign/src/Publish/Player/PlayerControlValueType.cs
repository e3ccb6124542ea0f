/*
 * Models one named value type, a "type" element with its list of allowed values.
 * PlayerControlOptions selects value types by exact Name; the copy constructor copies the name and
 * clones Values.
 */
using Zaldaren.Runtime.Serialization;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Zaldaren.Design.Publish.Player
{
    [Serializable]
	[XmlRoot("type")]
	public sealed class PlayerControlValueType
	{
		[XmlAttribute("name")]
		public string Name { get; set; }

        [XmlArray("values")]
		[XmlArrayItem(typeof(PlayerControlValueTypeValue), ElementName = "value")]
		public List<PlayerControlValueTypeValue> Values { get; set; }

	    public PlayerControlValueType()
	    {
	        
	    }
        public PlayerControlValueType(PlayerControlValueType other, CopyOptions copyOptions)
	    {
            Name = other.Name;
            Values = other.Values.CloneMember(copyOptions);
	    }
    }
}
