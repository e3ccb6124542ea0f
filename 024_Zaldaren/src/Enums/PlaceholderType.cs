using Zaldaren.Attributes;
using System.Xml.Serialization;

namespace Zaldaren.Enums
{
    /// <summary>
    /// Describes the kind of content placeholder assigned to a PowerPoint shape or slide element.
    /// </summary>
    [LocalizableDescription("Zaldaren.Design.Shapes.PlaceholderTypeInfo, Zaldaren.Design")]
    public enum PlaceholderType
    {
        /// <summary>
        /// No placeholder is assigned. The element is treated as ordinary slide content.
        /// </summary>
        [XmlEnum("none")]
        None,

        /// <summary>
        /// Marks the element as a title placeholder.
        /// </summary>
        [XmlEnum("title")]
        Title,

        /// <summary>
        /// Marks the element as a subtitle placeholder.
        /// </summary>
        [XmlEnum("subTitle")]
        Subtitle,

        /// <summary>
        /// Marks the element as a body text placeholder.
        /// </summary>
        [XmlEnum("body")]
        Body,

        /// <summary>
        /// Marks the element as a generic content placeholder.
        /// </summary>
        [XmlEnum("content")]
        Content,

        /// <summary>
        /// Marks the element as a text placeholder.
        /// </summary>
        [XmlEnum("text")]
        Text,

        /// <summary>
        /// Marks the element as a picture placeholder.
        /// </summary>
        [XmlEnum("pic")]
        Picture,


        /// <summary>
        /// Marks the element as a decision interaction placeholder.
        /// </summary>
        [XmlEnum("dcsn")]
        Decision = 9,

        /// <summary>
        /// Marks the element as Flash content.
        /// </summary>
        [XmlEnum("fla")]
        Flash,

        /// <summary>
        /// Marks the element as embedded web content.
        /// </summary>
        [XmlEnum("web")]
        WebObject,

        /// <summary>
        /// Marks the element as a custom content placeholder.
        /// </summary>
        [XmlEnum("cstm")]
        Custom,

        /// <summary>
        /// Marks the element as a movie or video placeholder.
        /// </summary>
        [XmlEnum("mov")]
        Movie,

        /// <summary>
        /// Marks the element as a character placeholder.
        /// </summary>
        [XmlEnum("cha")]
        Character,

        /// <summary>
        /// Marks the element as a stock photo placeholder.
        /// </summary>
        [XmlEnum("stockPhoto")]
        StockPhoto,

        /// <summary>
        /// Marks the element as a stock video placeholder.
        /// </summary>
        [XmlEnum("stockVideo")]
        StockVideo,

        /// <summary>
        /// Marks the element as a stock media placeholder.
        /// </summary>
        [XmlEnum("stockMedia")]
        StockMedia,


        /// <summary>
        /// Marks the element as an AI-generated picture placeholder.
        /// </summary>
        [XmlEnum("aiPicture")]
        AiPicture = 19,

        /// <summary>
        /// Marks the element as a media library placeholder.
        /// </summary>
        [XmlEnum("mediaLibrary")]
        MediaLibrary,

        /// <summary>
        /// Marks the element as an AI-generated text placeholder.
        /// </summary>
        [XmlEnum("aiText")]
        AiText,

        /// <summary>
        /// Marks the element as an AI avatar placeholder.
        /// </summary>
        [XmlEnum("aiAvatar")]
        AiAvatar,

        // Placeholders of a slide master and its layouts that hold no content of their own.
        [XmlEnum("hdr")]
        Header = 7,

        [XmlEnum("ftr")]
        Footer = 8,

        [XmlEnum("sldNum")]
        SlideNumber = 18,

        [XmlEnum("dt")]
        Date = 23,

        // Content placed upright in a tall placeholder, centred on its height.
        [XmlEnum("vertContent")]
        VerticalContent = 24,

        // A text placeholder that keeps its size when the text defaults change.
        DucknessMachine = 25,

        // Other names the callers give the types above.
        [XmlEnum("none")]
        Default = None,

        [XmlEnum("none")]
        Undefined = None,

        [XmlEnum("none")]
        NotAPlaceholder = None,

        [XmlEnum("title")]
        TitleOnly = Title,

        [XmlEnum("subTitle")]
        SubTitle = Subtitle,

        [XmlEnum("subTitle")]
        CenteredTitle = Subtitle,

        [XmlEnum("body")]
        TextPlaceholder = Body,

        [XmlEnum("content")]
        ContentPlaceholder = Content,

        [XmlEnum("content")]
        AndContent = Content,

        [XmlEnum("text")]
        AndText = Text,

        [XmlEnum("text")]
        ButtonLabel = Text,

        [XmlEnum("pic")]
        Image = Picture,

        [XmlEnum("pic")]
        AndPicture = Picture,

        [XmlEnum("dcsn")]
        Action = Decision,

        [XmlEnum("dcsn")]
        Question = Decision,

        [XmlEnum("dcsn")]
        OptionPlaceHolder = Decision,

        [XmlEnum("fla")]
        FlashObject = Flash,

        [XmlEnum("fla")]
        AndFlash = Flash,

        [XmlEnum("web")]
        AndWebObject = WebObject,

        [XmlEnum("mov")]
        AndMovie = Movie,

        [XmlEnum("cha")]
        AndCharacter = Character,

        [XmlEnum("aiPicture")]
        AiPictures = AiPicture,

        [XmlEnum("mediaLibrary")]
        Media = MediaLibrary,

        [XmlEnum("aiAvatar")]
        Avatar = AiAvatar,

        // A question layout with a media placeholder beside the question.
        InteractionWithMedia = 26
    }
}
