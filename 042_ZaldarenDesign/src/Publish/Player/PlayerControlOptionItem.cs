/*
 * Base type for entries in an option group's Options list, holding the name and type attributes
 * that options and option lists share; the copy constructor copies both strings.
 */
using System;
using System.Xml.Serialization;

namespace Zaldaren.Design.Publish.Player
{
	[Serializable]
    public class PlayerControlOptionItem
	{
		[XmlAttribute("name")]
		public string Name { get; set; }

		[XmlAttribute("type")]
		public string Type { get; set; }

	    public PlayerControlOptionItem()
	    {
	        
	    }

	    public PlayerControlOptionItem(PlayerControlOptionItem other, CopyOptions copyOptions)
	    {
	        Name = other.Name;
	        Type = other.Type;
	    }
	}
}
