/*
 * Binds a <fonts> element whose project_title, slide_titles and links children each carry a
 * PlayerFrameFontStyle.
 */
using System.Xml.Serialization;

namespace Zaldaren.Design.Publish.Player
{
    [XmlRoot("fonts")]
    [System.Serializable]
    public sealed class PlayerFrameFonts : IPlayerFrameFonts
    {
        [XmlElement("project_title")]
        public PlayerFrameFontStyle ProjectTitle 
        { 
            get; 
            set;
        }
        [XmlElement("slide_titles")]
        public PlayerFrameFontStyle SlideTitles 
        { 
            get; 
            set;
        }
        [XmlElement("links")]
        public PlayerFrameFontStyle Links 
        { 
            get; 
            set;
        }

        /// <summary>
        /// The interface setters cast with as, so assigning any other IPlayerFrameFontStyle
        /// implementation stores null.
        /// </summary>
        IPlayerFrameFontStyle IPlayerFrameFonts.Links { get => Links; set => Links = value as PlayerFrameFontStyle; }
        IPlayerFrameFontStyle IPlayerFrameFonts.ProjectTitle { get => ProjectTitle; set => ProjectTitle = value as PlayerFrameFontStyle; }
        IPlayerFrameFontStyle IPlayerFrameFonts.SlideTitles { get => SlideTitles; set => SlideTitles = value as PlayerFrameFontStyle; }
    }
}
