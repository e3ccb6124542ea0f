/*
 * Holds a scene's slides and slide draws, keyed by Id, and carries the scene attributes that are
 * written to XML and JSON. The Add methods create each list on first use, set the item's parent to
 * this scene, and skip any item whose Id is already present, using the matching Find method for
 * that check. Serialization reads and writes the lists directly through their properties and omits
 * a null or empty list. AddSlideMapRef walks both lists to register every child in a slide map.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using Zaldaren.Bridgewater.Serialization.Json.Converters;
using Newtonsoft.Json;

namespace Zaldaren.Bridgewater.Player.Objects
{
    public sealed class bwScene : bwObject, bwISlideContainer
    {
        public const string XML_NODE_NAME = "scene";
        private List<bwSlideDraw> m_lSlideDraws;
        private List<bwSlide> m_lSlides;
        /// <summary>
        /// Empty by default; only the three-argument constructor fills it, otherwise it comes from
        /// the startingslide attribute or the setter.
        /// </summary>
        private string m_strStartingSlideId = "";
        private string m_strLMSId = "";
        private bool m_bExternalData = true;

        public bwScene()
        {
        }

        public bwScene(string strId, string strStartingSlideId = "", bool bExternalData = true)
            : base(strId)
        {
            IsSingleton = false;
            m_strStartingSlideId = strStartingSlideId;
            m_bExternalData = bExternalData;
        }

        [XmlIgnore]
        [JsonIgnore]
        public bool IsSingleton { get; set; }

        /// <summary>
        /// Returning false makes XmlSerializer and Json.NET skip ExternalData on output, so the
        /// flag is never written even though its attribute mapping still allows it to be read.
        /// </summary>
        public bool ShouldSerializeExternalData()
        {
            return false;
        }

        [XmlAttribute("externaldata")]
        public bool ExternalData
        {
            get
            {
                return m_bExternalData;
            }
            set
            {
                m_bExternalData = value;
            }
        }

        public void AddSlideDraw(bwSlideDraw sdDraw)
        {
            if (m_lSlideDraws == null)
            {
                m_lSlideDraws = new List<bwSlideDraw>();
            }

            // The parent is set before the duplicate check, so a draw whose Id is already present
            // still points at this scene even though it is not added; the first item with a given
            // Id is the one kept.
            sdDraw.ObjectParent = this;
            if (FindSlideDraw(sdDraw.Id) == null)
            {
                m_lSlideDraws.Add(sdDraw);
            }
        }

        public void AddSlide(bwSlide slSlide)
        {
            if (m_lSlides == null)
            {
                m_lSlides = new List<bwSlide>();
            }

            slSlide.ObjectParent = this;
            if (FindSlide(slSlide.Id) == null)
            {
                m_lSlides.Add(slSlide);
            }
        }

        public bwSlide FindSlide(string strId)
        {
            if (m_lSlides != null)
            {
                return m_lSlides.Find(
                    delegate (bwSlide slide)
                    {
                        // Ordinal, case-sensitive match. The first slide in insertion order with
                        // that Id is returned, or null when none matches or the list was never
                        // created.
                        return string.Equals(slide.Id, strId, StringComparison.Ordinal);
                    });
            }

            return null;
        }

        public bwSlideDraw FindSlideDraw(string strId)
        {
            if (m_lSlideDraws != null)
            {
                return m_lSlideDraws.Find(
                    delegate (bwSlideDraw slidedraw)
                    {
                        // String equality here is ordinal too, so draws and slides are matched by
                        // the same rule.
                        return slidedraw.Id == strId;
                    });
            }

            return null;
        }

        [XmlAttribute("lmsid")]
        public string LMSId
        {
            get
            {
                return m_strLMSId;
            }
            set
            {
                m_strLMSId = value;
            }
        }

        [XmlAttribute("isMessageScene")]
        public bool IsMessageScene { get; set; }

        [XmlAttribute("startingslide")]
        [JsonProperty(PropertyName = "startingSlide")]
        public string StartingSlideId
        {
            get
            {
                return m_strStartingSlideId;
            }
            set
            {
                m_strStartingSlideId = value;
            }
        }

        [XmlAttribute("sceneNumber")]
        [JsonProperty]
        public int SceneNumber { get; set; }

        /// <summary>
        /// Null and empty lists are both omitted, so after a round trip an empty list comes back as
        /// null.
        /// </summary>
        public bool ShouldSerializeSlideDraws()
        {
            return m_lSlideDraws != null && m_lSlideDraws.Count > 0;
        }

        [XmlArray("slidedraws")]
        [JsonProperty(PropertyName = "slidedraws")]
        [XmlArrayItem(typeof(bwSlideDraw), ElementName = "slidedraw")]
        public List<bwSlideDraw> SlideDraws
        {
            get
            {
                return m_lSlideDraws;
            }
            set
            {
                m_lSlideDraws = value;
            }
        }

        public bool ShouldSerializeSlides()
        {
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
                    // Each slide is registered as a slide ref and each draw as a slidedraw ref,
                    // with this scene's Id passed as the parent path. A slide with Id s1 in scene
                    // c2 therefore gets the path c2.s1 (see bwSlide.AddSlideMapRef).
                    slide.AddSlideMapRef(slideMap, SlideMap.eSlideMapRefType.slide, Id);
                }
            }
            if (SlideDraws != null)
            {
                foreach (bwSlideDraw slidedraw in SlideDraws)
                {
                    slidedraw.AddSlideMapRef(slideMap, SlideMap.eSlideMapRefType.slidedraw, Id);
                }
            }
        }
    }
}
