/*
 * Collects a description and an ordered list of resources for the resource_data element.
 * AddResource builds a bwResource from its four strings, creating the list on its first call. It
 * returns the new resource so the caller can adjust it. Resources stays null until a resource is
 * added or a list is assigned.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using Newtonsoft.Json;

namespace Zaldaren.Bridgewater.Frame
{
    public sealed class bwResourceData : bwInfiniteLifetimeMarshalByRefObject
    {
        public const string XML_NODE_NAME = "resource_data";

        private string m_strDescription = "";
        private List<bwResource> m_lResources;

        public bwResourceData()
        {
        }

        /// <summary>
        /// Adds a new object on every call without checking for an existing entry with the same
        /// url.
        /// </summary>
        public bwResource AddResource(string url, string image, string title, string translationId)
        {
            if (m_lResources == null) {
                m_lResources = new List<bwResource>();
            }

            var resource = new bwResource(url, image, title, translationId);
            m_lResources.Add(resource);

            return resource;
        }

        /// <summary>
        /// The property is named Text, but both XML and JSON write it as description.
        /// </summary>
        [XmlAttribute("description")]
        [JsonProperty(PropertyName = "description")]
        public string Text
        {
            set { m_strDescription = value; }
            get { return m_strDescription; }
        }

        [XmlArray("resources")]
        [XmlArrayItem(typeof(bwResource), ElementName = "resource")]
        public List<bwResource> Resources
        {
            set { m_lResources = value; }
            get { return m_lResources; }
        }
    }
}
