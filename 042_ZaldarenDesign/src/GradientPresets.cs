/*
 * Loads named gradient presets from an XML file beside the application when the type is first
 * used, and keeps them in one shared list. Each preset element becomes a GradientPreset, and its
 * child elements are read as color stops. The stops become a ColorBlend only when first requested,
 * and that blend is then cached. Display text comes from the resource table when the preset names
 * a resource and the lookup succeeds; otherwise it falls back to the name attribute.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Xml;

using Zaldaren;
using Zaldaren.Drawing;
using Zaldaren.Xml;

namespace Zaldaren.Design;

public sealed class GradientPreset
{
	private readonly string name = string.Empty;
	private readonly string resourcename = string.Empty;
	private readonly ColorStop[] stops;
	private ColorBlend colorblend;

	public GradientPreset(XmlNode node)
	{
		if (node != null && node.Name == "preset")
		{
			name = XmlHelper.GetAttribute(node, "name", name);
			resourcename = XmlHelper.GetAttribute(node, "resourcename", resourcename);

			List<ColorStop> list = new List<ColorStop>();
			foreach (XmlNode childNode in node.ChildNodes)
			{
				int position = XmlConvert.ToInt32(XmlHelper.GetAttribute(childNode, "position", "0"));
				// The hex RGB text gets an opaque alpha prefix before parsing, so "FF0000" becomes
				// 0xFFFF0000, which is opaque red; the default "FFFFFF" gives opaque white.
				Color color = Color.FromArgb(Convert.ToInt32("0xFF" + XmlHelper.GetAttribute(childNode, "color", "FFFFFF"), 16));
				list.Add(new ColorStop(position, color));
			}

			stops = list.ToArray();
		}
	}

	public string LocalizedDescription
	{
		get
		{
			if (string.IsNullOrEmpty(ResourceName))
				return Name;

			var resourceString = Zaldaren.Design.Properties.Resources.ResourceManager.GetString(ResourceName);

			return string.IsNullOrEmpty(resourceString) ? Name : resourceString;
		}
	}

	public string Name
	{
		get
		{
			return name;
		}
	}

	public string ResourceName
	{
		get
		{
			return resourcename;
		}
	}

	public ColorStop[] Stops
	{
		get
		{
			return stops;
		}
	}

	public ColorBlend ColorBlend
	{
		get
		{
			if (colorblend == null)
			{
				float[] positions = new float[stops.Length];
				Color[] colors = new Color[stops.Length];

				for (int i = 0; i < stops.Length; i++)
				{
					// Stop positions are stored as percentages, so 50 becomes 0.5 in the blend's 0
					// to 1 range.
					positions[i] = stops[i].Position / 100F;
					colors[i] = stops[i].ColorValue;
				}

				colorblend = Gradient.GetColorBlend(positions, colors);
			}
			return colorblend;
		}
	}
}

public static class GradientPresets
{
	static GradientPresets()
	{
		Presets = new List<GradientPreset>();

		var file = Path.Combine(Zaldaren.Windows.Forms.ZaldarenApplication.StartupPath, @"Presets\GradientPresets.xml");

		// If the file is missing, Presets is left empty and nothing fails.
		if (File.Exists(file))
		{
			XmlDocument document = new XmlDocument();
			document.Load(file);

			var node = document.DocumentElement.FirstChild;
			// Siblings that aren't "preset" elements are skipped.
			while (node != null)
			{
				if (node.Name == "preset")
				{
					var preset = new GradientPreset(node);
					Presets.Add(preset);
				}
				node = node.NextSibling;
			}
		}
	}

	public static List<GradientPreset> Presets { get; private set; }
}
