/*
 * Keeps a flat pool of slides with no owning scene. AddSlide clears each slide's parent and skips
 * any slide whose Id is already held, FindSlide returns the first slide with a matching Id, and
 * AddSlideMapRef passes the given ref type and parent path unchanged to each slide.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using Zaldaren.Bridgewater.Serialization.Json.Converters;
using Newtonsoft.Json;

namespace Zaldaren.Bridgewater.Player.Objects
{
    public sealed class bwSlideBank : bwInfiniteLifetimeMarshalByRefObject, bwISlideContainer
    {
        public const string XML_NODE_NAME = "slidebank";
        private List<bwSlide> m_lSlides;

        public bwSlideBank()
        {
        }

        public void AddSlide(bwSlide slSlide)
        {
            if (m_lSlides == null)
            {
                m_lSlides = new List<bwSlide>();
            }

            // Bank slides have no parent. The parent is cleared before the duplicate check, so a
            // rejected duplicate loses its parent as well.
            slSlide.ObjectParent = null;
            if (FindSlide(slSlide.Id) == null)
            {
                m_lSlides.Add(slSlide);
            }
        }

        public bwSlide FindSlide(string strId)
        {
            if (m_lSlides == null)
            {
                return null;
            }

            return m_lSlides.Find(
                delegate (bwSlide slide)
                {
                    return (slide.Id == strId);
                });
        }

        public bool ShouldSerializeSlides()
        {
            // Null and empty lists are both omitted from output.
            return m_lSlides != null && m_lSlides.Count > 0;
        }

        [XmlArray("slides")]
        [XmlArrayItem(typeof(bwSlide), ElementName = "slide")]
        [JsonConverter(typeof(bwSlideCollectionJsonConverter))]
        public List<bwSlide> Slides
        {
            get
            {
                return m_lSlides;
            }
            set
            {
                m_lSlides = value;
            }
        }

        public void AddSlideMapRef(SlideMap.bwSlideMap slideMap, SlideMap.eSlideMapRefType refType, string id)
        {
            if (Slides != null)
            {
                foreach (bwSlide slide in Slides)
                {
                    slide.AddSlideMapRef(slideMap, refType, id);
                }
            }
        }
    }
}
