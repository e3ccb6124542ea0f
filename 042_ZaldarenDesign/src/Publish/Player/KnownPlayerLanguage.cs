/*
 * Describes one known player language with a name, a products value, a language code and its
 * strings. It is read from XML attributes and arrays, or through ISerializable. A code assigned
 * through the LanguageCode property is converted by FrameCultureCodeUpdater from its older form.
 * The code defaults to English.
 */
using System.Runtime.Serialization;
using System.Xml.Serialization;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Windows.Forms;
using System;

namespace Zaldaren.Design.Publish.Player
{
    /// <summary>
    /// well known player language definition
    /// </summary>
    [Serializable]
    [XmlRoot("language")]
	public sealed class KnownPlayerLanguage: ISerializable
	{
		/// <summary>
		/// Constructor
		/// </summary>
		public KnownPlayerLanguage()
		{
		}

		string name = string.Empty;

        [XmlAttribute("name")]
		public string Name
		{
			get { return name; }
			set { name = value; }
		}

		string products = string.Empty;

        [XmlAttribute("products")]
		public string Products
		{
			get { return products; }
			set { products = value; }
		}

        [XmlAttribute("code")]
        public string LanguageCode
        {
            get { return languagecode; }

            // Every code set through this property, including by XML deserialization, passes
            // through V1StringToV2String.
            set { languagecode = FrameCultureCodeUpdater.V1StringToV2String(value); }
        }

        /// <summary>
        /// This English code is the value when no code is ever assigned.
        /// </summary>
        string languagecode = ZaldarenCultureCodeInfo.GetCode(ZaldarenCultureCode.English);

        KnownLanguageStrings strings;

        [XmlArray("strings")]
        [XmlArrayItem(typeof(KnownString), ElementName = "string")]
        public KnownLanguageStrings Strings
        {
            get { return strings; }
            set { strings = value; }
        }

        /// <summary>
        /// This private constructor is used by ISerializable deserialization and delegates to
        /// SetObjectData.
        /// </summary>
        KnownPlayerLanguage(SerializationInfo info, StreamingContext context)
        { 
            SetObjectData(info, context); 
        } 

        public void GetObjectData(SerializationInfo info, StreamingContext context)
        { 
            // These keys must match the ones read in SetObjectData.
            info.AddValue("name", name); 
            info.AddValue("products", products); 
            info.AddValue("languagecode", languagecode); 
            info.AddValue("strings", strings); 
        } 

        public void SetObjectData(SerializationInfo info, StreamingContext context)
        { 
            name = info.GetString("name", name); 
            products = info.GetString("products", products); 
            // The field is assigned directly here, so this path skips the conversion the
            // LanguageCode setter applies.
            languagecode = info.GetString("languagecode", languagecode);
            strings = (KnownLanguageStrings)info.TryGetValue("strings", typeof(KnownLanguageStrings));
        } 
    }
}
