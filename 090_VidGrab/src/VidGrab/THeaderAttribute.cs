namespace VidGrab
{
    /// <summary>
    /// Supported header attributes for files and streams that have the property to contain attribute data.
    /// </summary>
    public enum THeaderAttribute
    {
        /// <summary>
        /// to specify title of the file or stream
        /// </summary>
        ha_Title,
        /// <summary>
        /// to specify description of the file or stream
        /// </summary>
        ha_Description,
        /// <summary>
        /// to specify author of the file or stream
        /// </summary>
        ha_Author,
        /// <summary>
        /// to specify copyright of the file or stream 
        /// </summary>
        ha_Copyright,
        /// <summary>
        /// to specify album artist of the file or stream
        /// </summary>
        ha_AlbumArtist,
        /// <summary>
        /// to specify album title of the file or stream
        /// </summary>
        ha_AlbumTitle,
        /// <summary>
        /// to specify composer of the file or stream
        /// </summary>
        ha_Composer,
        /// <summary>
        /// to specify contents distributor of the file or stream.
        /// </summary>
        ha_ContentDistributor,
        /// <summary>
        /// to specify director of the file or stream
        /// </summary>
        ha_Director,
        /// <summary>
        /// to specify encoding time of the file or stream  in UTF-16 string type "2003-02-11 16:56:17"
        /// </summary>
        ha_EncodingTime,
        /// <summary>
        /// to specify genre of the file or stream
        /// </summary>
        ha_Genre,
        /// <summary>
        /// to specify language of the file or stream
        /// </summary>
        ha_Language,
        /// <summary>
        /// to specify parental rating of the file or stream
        /// </summary>
        ha_ParentalRating,
        /// <summary>
        /// to specify producer of the file or stream
        /// </summary>
        ha_Producer,
        /// <summary>
        /// to specify provider of the file or stream
        /// </summary>
        ha_Provider,
        /// <summary>
        /// to specify tool name of the file or stream
        /// </summary>
        ha_ToolName,
        /// <summary>
        /// to specify tool version of the file or stream
        /// </summary>
        ha_ToolVersion,
        /// <summary>
        /// to specify writer of the file or stream
        /// </summary>
        ha_Writer,
        /// <summary>
        /// to specify the name of the artist for AVI files
        /// </summary>
        ha_IARL,
        /// <summary>
        /// to specify the name of the committee for AVI files
        /// </summary>
        ha_ICMS,
        /// <summary>
        /// to specify the name of the committee member(s) for AVI files
        /// </summary>
        ha_ICMT,
        /// <summary>
        /// to specify the date and time of creation for AVI files
        /// </summary>
        ha_ICRD,
        /// <summary>
        /// to specify the organization that published the video for AVI files
        /// </summary>
        ha_ICRP,
        /// <summary>
        /// to specify the size of the video as 'width?height' for AVI files
        /// </summary>
        ha_IDIM,
        /// <summary>
        /// to specify the resolution of the video in DPI for AVI files
        /// </summary>
        ha_IDPI,
        /// <summary>
        /// to specify the name of the person who produced the video for AVI files
        /// </summary>
        ha_IENG,
        /// <summary>
        /// to specify the category of the video for AVI files
        /// </summary>
        ha_IGNR,
        /// <summary>
        /// to specify the key words for AVI files
        /// </summary>
        ha_IKEY,
        /// <summary>
        /// to specify the logo for AVI files
        /// </summary>
        ha_ILGT,
        /// <summary>
        /// to specify the original source material (eg. the media that was used to seed the digitisation process) for AVI files
        /// </summary>
        ha_IMED,
        /// <summary>
        /// to specify the physical palette of the video if it exists for AVI files
        /// </summary>
        ha_IPLT,
        /// <summary>
        /// to specify the name of the organization that created the digital material for AVI files
        /// </summary>
        ha_IPRD,
        /// <summary>
        /// to specify the name of the software package that creates the video for AVI files
        /// </summary>
        ha_ISFT,
        /// <summary>
        /// to specify the name of the organization that sponsored the production of the video for AVI files
        /// </summary>
        ha_ISHP,
        /// <summary>
        /// to specify the name of the organization which provided the original subject for AVI files
        /// </summary>
        ha_ISRC,
        /// <summary>
        /// to specify the catalogue number on the original source media for AVI files
        /// </summary>
        ha_ISRF,
        /// <summary>
        /// to specify the name of the person who (or process that) retrieves the video from the original source media for AVI files
        /// </summary>
        ha_ITCH
    };
}
