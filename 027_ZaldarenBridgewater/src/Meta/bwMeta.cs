/*
 * Acts as the root "meta" element of a movie's metadata. It holds one project, which the
 * constructor creates so Project is not null on a fresh object. When deserialized XML contains a
 * "project" element, the serializer replaces that project.
 */
using System.Windows;
using System.Xml;
using System.Xml.Serialization;

namespace Zaldaren.Bridgewater.Meta
{
	/// <summary>
	/// All the meta information about your movie.
	/// </summary>
	[XmlRoot("meta")]
	// This class cannot be inherited
	public sealed class bwMeta : bwInfiniteLifetimeMarshalByRefObject
	{
		#region Constructor(s)

		public bwMeta()
		{
			m_oProject = new bwProject();
		}

		#endregion

		#region Constants

		/// <summary>
		/// Same text as the XmlRoot name on the class; the two must change together.
		/// </summary>
		public const string XML_NODE_NAME = "meta";

		#endregion

		#region Public Members

		private bwProject     m_oProject;

		#endregion

		#region Public Methods
		
		//////////////////////////////////////////////////////////////////
		// Project
		//////////////////////////////////////////////////////////////////
		[XmlElement("project")]
		public bwProject Project
		{
			get { return m_oProject; }
			set { m_oProject = value; }
		}

		#endregion
	}
}
