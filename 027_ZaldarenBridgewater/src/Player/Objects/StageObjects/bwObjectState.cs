using Zaldaren.Bridgewater.Player.Objects.Data;
using System;
using System.Collections.Generic;
using System.Xml.Schema;
using System.Xml.Serialization;
using Newtonsoft.Json;
using Zaldaren.Bridgewater.Player.SlideMap;

namespace Zaldaren.Bridgewater.Player.Objects.StageObjects {
	/// <summary>
	/// Represents the state for a stage object.
	/// </summary>
	[Serializable()]
	public sealed class bwObjectState : bwInfiniteLifetimeMarshalByRefObject {
		/// <summary>
		/// Element name for a single state of a stage object.
		/// </summary>
		public const string XML_NODE_NAME = "state";	// The node name
        /// <summary>
        /// Name used for the object's default state.
        /// </summary>
        public const string DEFAULT_STATE = "_default";

		/// <summary>
		/// Null after the default constructor until Data is set or loaded.
		/// </summary>
		private bwObjectData m_oObjectData;				// <data>
		/// <summary>
		/// Name starts empty rather than null.
		/// </summary>
		private string m_strName = "";					// name attribute

        /// <summary>
        /// Custom tags associated with this object state
        /// </summary>
        [XmlIgnore()]
        [JsonIgnore()]
        public List<object> Tags { get; } = new List<object>();


        /// <summary>
        /// Default Constructor
        /// </summary>
        public bwObjectState() : base() { }

		/// <summary>
		/// Parameterized Constructor
		/// </summary>
		/// <param name="strName"></param>
		/// <param name="oObjectData"></param>
		public bwObjectState(string strName, bwObjectData oObjectData) : base()
		{
			m_strName = strName;
			m_oObjectData = oObjectData;
		}

		/// <summary>
		/// The name attribute for the state.
		/// </summary>
		[XmlAttribute("name")]
		public string Name
		{
			get { return m_strName; }
			set { m_strName = value; }
		}

		/// <summary>
		/// The bwObjectData element that holds all properties for this state.
		/// </summary>
		[XmlElement("data")]
		public bwObjectData Data
		{
			get { return m_oObjectData; }
			set { m_oObjectData = value; }
		}        

        /// <summary>
        /// Adds a bwSlideMapAsset to the current state's stageobject data.
        /// </summary>        
        public void AddSlideMapAsset(bwSlideMapRef slideRef)
        {
            // With no data the asset is silently dropped rather than throwing.
            if (Data != null)
                Data.AddSlideMapAsset(slideRef);
        }
	}
}
