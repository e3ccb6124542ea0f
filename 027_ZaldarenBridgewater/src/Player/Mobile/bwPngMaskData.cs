using System.Xml.Serialization;
using Newtonsoft.Json;

namespace Zaldaren.Bridgewater.Player.Mobile {
	/// <summary>
	/// Used to define an array of mask data for a particular image.
	/// </summary>
	public sealed class bwPngMaskData : bwInfiniteLifetimeMarshalByRefObject {

		// Constants.
		public const string XML_NODE_NAME = "maskdata";

		/// <summary>
		/// Public empty constructor.
		/// </summary>
		public bwPngMaskData() {
		}

		/// <summary>
		/// Public constructor.
		/// </summary>
		/// <param name="strFilename">Source image path.</param>
		/// <param name="strMask">Mask data.</param>
		public bwPngMaskData(string strFilename, string strMask) {
			// Filename is kept only in memory, while Index and Mask are what get serialized, as
			// the short attribute names "i" and "m".
			Mask     = strMask;
			Filename = strFilename;
		}

		#region Accessors

		/// <summary>
		/// Gets or sets the index.
		/// </summary>
		[XmlAttribute("i")]
		[JsonProperty("i")]
		public int Index { get; set; }

		/// <summary>
		/// Gets or sets the mask data.
		/// </summary>
		[XmlAttribute("m")]
		[JsonProperty("m")]
		public string Mask { get; set; }

		/// <summary>
		/// Gets or sets the filename.
		/// NOTE: This is not used in the XML, only post-processing.
		/// </summary>
		[XmlIgnore]
		[JsonIgnore]
		public string Filename { get; set; }

		#endregion
	}
}
