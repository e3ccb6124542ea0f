using System.Xml.Serialization;

namespace Zaldaren.DataModel.Enums
{
    /// <summary>
    /// Enum representing the mode of viewing slides.
    /// </summary>
    public enum ProjectSlidesViewedMode
    {
        /// <summary>
        /// Viewing all slides in the project.
        /// </summary>
        [XmlEnum("project")]
        AllSlidesInProject,

        /// <summary>
        /// Viewing slides in the menu.
        /// </summary>
        [XmlEnum("menu")]
        SlidesInMenu,

        /// <summary>
        /// Viewing numbered slides in the project.
        /// </summary>
        [XmlEnum("project-numbered")]
        NumberedSlidesInProject
    }
}
