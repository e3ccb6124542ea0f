/*
 * A list of PlayerControl serialized as "controls" with ordered and compounding flags. It can
 * render itself as preview XML. AsPreviewXML wraps every control in a control_layout element named
 * with a fresh GUID, so two calls never give identical output. AddControlStrings recurses through
 * the tree: a control with children opens an element with a nested <controls> block, and a leaf
 * becomes a self-closing element. The enabled attribute is Visible in lower case, "true" or
 * "false".
 */
using Zaldaren.Runtime.Serialization;
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml.Serialization;

// ReSharper disable once CheckNamespace
namespace Zaldaren.Design.Publish.Player
{
	[Serializable]
	[XmlRoot("controls")]
	public sealed class PlayerControls : List<PlayerControl>, ICloneable, IPlayerControls
	{
	    [XmlAttribute("ordered")]
	    public bool Ordered { get; set; }

	    [XmlAttribute("compounding")]
	    public bool Compounding { get; set; }

        public object Clone()
        {
            return ObjectCloner.Clone(this);
        }

	    public string AsPreviewXML()
	    {
	        var xml = new StringBuilder();
	        xml.Append($"<control_layout name=\"{Guid.NewGuid()}\">");
	        foreach (var control in this)
	        {
	            AddControlStrings(control, xml);
	        }
	        xml.Append("</control_layout>");
	        return xml.ToString();
	    }

	    private void AddControlStrings(PlayerControl def, StringBuilder xml)
		{
			if (def.Controls.Count > 0)
			{
				xml.Append(string.Format("<control name=\"{0}\" enabled=\"{1}\">", def.Name, def.Visible.ToString().ToLowerInvariant()));
				xml.Append("<controls>");
				foreach (var c in def.Controls)
				{
					// Leaf children are written inline; a child with children of its own recurses,
					// so nesting is unbounded.
					if (c.Controls.Count == 0)
					{
						xml.Append(string.Format("<control name=\"{0}\" enabled=\"{1}\" />", c.Name, c.Visible.ToString().ToLowerInvariant()));
					}
					else
					{
						AddControlStrings(c, xml);
					}
				}
				xml.Append("</controls>");
				xml.Append("</control>");
			}
			else
			{
				xml.Append(string.Format("<control name=\"{0}\" enabled=\"{1}\" />", def.Name, def.Visible.ToString().ToLowerInvariant()));
			}
		}

		/// <summary>
		/// Builds a new list on each access, so changes to the returned list do not affect this
		/// collection.
		/// </summary>
		IList<IPlayerControl> IPlayerControls.Controls => new List<IPlayerControl>(this);

		string IPlayerControls.AsPreviewXML() => AsPreviewXML();

		public PlayerControl FindControlByName(string name)
	    {
	        return Find(control => string.Equals(control.Name, name, StringComparison.Ordinal));
	    }
    }
}
