/*
 * Describes a slide background as one of several payload kinds chosen by Type: a fill, an image,
 * an EMF or vector data, each held in its own property. Each typed constructor sets both the kind
 * and the matching payload and leaves the others null. Optional image and text libraries are
 * written out only when they are non-empty. Slide map registration is passed on only to the main
 * image.
 */
using System;
using System.Collections.Generic;
using Zaldaren.Bridgewater.Common.Drawing;
using Zaldaren.Bridgewater.Player.Objects.Data;
using Zaldaren.Bridgewater.Player.SlideMap;
using Zaldaren.Bridgewater.Serialization.Json;
using Newtonsoft.Json;

namespace Zaldaren.Bridgewater.Player.Objects
{
	public class bwBackground : bwInfiniteLifetimeMarshalByRefObject
	{
		private eBgType m_eType;
		private bwFill m_Fill;
		private bwImageData m_ImageData;
		private bwEmfData m_EmfData;
		private bwVectorData m_VectorData;
		private List<bwImageData> m_lImageLib;
		private List<bwTextData> m_lTextLib;

		/// <summary>
		/// Used by serializers; Type keeps the enum's default value and every payload stays null
		/// until its property is set.
		/// </summary>
		public bwBackground()
		{
		}

		public bwBackground(bwFill fill)
		{
			m_eType = eBgType.fill;
			m_Fill = fill;
		}
		
		public bwBackground(bwImageData image)
		{
			m_eType = eBgType.image;
			m_ImageData = image;
		}
		
		public bwBackground(bwEmfData emf)
		{
			m_eType = eBgType.emf;
			m_EmfData = emf;
		}

		public bwBackground(bwVectorData vector)
		{
			m_eType = eBgType.vector;
			m_VectorData = vector;
		}

		[System.Xml.Serialization.XmlAttribute("type")]
		public eBgType Type
		{
			get { return m_eType;}
			set { m_eType = value; }
		}

		[System.Xml.Serialization.XmlElement("fill")]
		public bwFill Fill
		{
			get { return m_Fill; }
			set { m_Fill = value; }
		}

		[System.Xml.Serialization.XmlElement("imagedata")]
		[JsonProperty(PropertyName = "imagedata")]
		public bwImageData Image
		{
			get { return m_ImageData; }
			set { m_ImageData = value; }
		}

		[System.Xml.Serialization.XmlElement("emfdata")]
		public bwEmfData Emf
		{
			get { return m_EmfData; }
			set { m_EmfData = value; }
		}
		
		[System.Xml.Serialization.XmlElement("vectordata")]
		public bwVectorData VectorData
		{
			get { return m_VectorData; }
			set { m_VectorData = value; }
		}

		/// <summary>
		/// XmlSerializer and Json.NET both honour ShouldSerialize methods named after a property,
		/// so a null or empty list leaves out the imagelib element.
		/// </summary>
		public bool ShouldSerializeImageLib()
		{
			return (m_lImageLib != null && m_lImageLib.Count > 0);
		}

		[System.Xml.Serialization.XmlArray("imagelib")]
		[System.Xml.Serialization.XmlArrayItem(typeof(bwImageData), ElementName = "imagedata")]
		public List<bwImageData> ImageLib
		{
			get { return m_lImageLib; }
			set { m_lImageLib = value; }
		}

		public bool ShouldSerializeTextLib()
		{
			return (m_lTextLib != null && m_lTextLib.Count > 0);
		}

		[System.Xml.Serialization.XmlArray("textlib")]
		[System.Xml.Serialization.XmlArrayItem(typeof(bwTextData), ElementName = "textdata")]
		public List<bwTextData> TextLib
		{
			get { return m_lTextLib; }
			set { m_lTextLib = value; }
		}

		/// <summary>
		/// Only the main Image receives the slide map reference; ImageLib entries, EMF and vector
		/// data are not touched, and a background without an image does nothing.
		/// </summary>
		public void AddSlideMapAsset(bwSlideMapRef slideRef)
		{
			if (Image != null)
			{
				Image.AddSlideMapAsset(slideRef);
			}
		}
	}
}
