/*
 * Marker shape: a shape based on a text box with a title and a description, each in plain and RTF
 * form with its own text box and bounds. It can carry media such as a picture, video or asset, a
 * pictogram icon with colour, and label sizing and placement. It handles text, voice and source
 * checksums per language, and also takes on the closed-captioned audio and video and
 * localizable-sound contracts.
 */
using Zaldaren.Design.TextToSpeech;
using Zaldaren.Enums;
using Zaldaren.Model;
using System.Drawing;

namespace Zaldaren.Design.Shapes
{
    public interface IMarkerShape : ITextBoxBase, IClosedCaptionedAudio, IClosedCaptionedVideo, ILocalizableSound
    {
        #region Properties

        /// <summary>
        /// Title and Description hold the plain forms; TitleRtf and DescriptionRtf below hold the
        /// RTF forms.
        /// </summary>
        string Title { get; set; }
        string Description { get; set; }
        string TitleRtf { get; set; }
        string DescriptionRtf { get; set; }
        IMarkerTextBox DescriptionBox { get; }
        IMarkerTextBox TitleBox { get; }
        IMarkerPanel Panel { get; }
        IAppearance ContentAppearance { get; }
        IMarkerPicture Picture { get; set; }
        RectangleF MediaBounds { get; set; }
        Size MediaSize { get; }
        bool IsLabelSelected { get; set; }
        IAsset MediaAsset { get; set; }
        bool HasMedia { get; }
        Pictogram Pictogram { get; set; }
        ThemeColor IconColor { get; set; }
        bool Mute { get; set; }
        int Volume { get; set; }
        bool ShowContentOnHover { get; set; }
        bool AudioOnly { get; set; }
        bool CloseOthers { get; set; }
        MarkerAnimation MarkerAnimation { get; set; }
        MarkerPosition Position { get; set; }
        IMarkerVideo Video { get; set; }
        RectangleF LabelBounds { get; }
        int LabelWidth { get; }
        int LabelHeight { get; }
        bool HasDescription { get; }
        /// <summary>
        /// A plain object returned for use in lock statements around pictogram access.
        /// </summary>
        object PictogramLock { get; }
        RectangleF TotalTitleBounds { get; }
        RectangleF TitleBounds { get; set; }
        RectangleF DescriptionBounds { get; set; }
        RectangleF PanelBounds { get; set; }
        RectangleF LabelBoundsWithPadding { get; }
        MarkerPosition MediaPosition { get; set; }
        IShape SelectedShape { get; set; }
        IShape MediaShape { get; }
        /// <summary>
        /// Read-only lower size bound, next to the settable LabelSize below.
        /// </summary>
        Size MinimumLabelSize { get; }
        Size LabelSize { get; set; }
        Image PictogramImage { get; }
        float MarkerScale { get; }

        #endregion

        #region Methods

        /// <summary>
        /// Per-language text access; the Has methods report whether a language has its own title or
        /// description.
        /// </summary>
        string GetTitleForLanguage(Zaldaren.Translation.ILanguage language);
        string GetDescriptionForLanguage(Zaldaren.Translation.ILanguage language);
        bool HasTitleForLanguage(Zaldaren.Translation.ILanguage language);
        bool HasDescriptionForLanguage(Zaldaren.Translation.ILanguage language);
        /// <summary>
        /// sourceCheckSum defaults to null, so translated text can be set without recording a
        /// source checksum.
        /// </summary>
        void SetTitleForLanguage(Zaldaren.Translation.ILanguage language, string value, string sourceCheckSum = null);
        void SetDescriptionForLanguage(Zaldaren.Translation.ILanguage language, string value, string sourceCheckSum = null);
        /// <summary>
        /// Both Should methods compare against a checksum the caller passes in; the two Get
        /// SourceCheckSum methods below return the current ones.
        /// </summary>
        bool ShouldTitleBeTranslatedForLanguage(Zaldaren.Translation.ILanguage language, string sourceCheckSum);
        bool ShouldDescriptionBeTranslatedForLanguage(Zaldaren.Translation.ILanguage language, string sourceCheckSum);
        string GetTitleSourceCheckSum();
        string GetDescriptionSourceCheckSum();
        void SetTitleSourceCheckSumForAllLanguages();
        void SetDescriptionSourceCheckSumForAllLanguages();
        string GetSynthesizedTextForLanguage(Zaldaren.Translation.ILanguage language);
        IVoice GetVoiceForLanguage(Zaldaren.Translation.ILanguage language);
        /// <summary>
        /// Both position methods take bounds by ref, so they can return updated bounds along with
        /// the position.
        /// </summary>
        MarkerPosition GetPositionFromBounds(PointF mousePos, ref RectangleF bounds);
        MarkerPosition GetMediaPositionFromBounds(PointF mousePos, ref RectangleF bounds);
        void UpdateMediaAsset(IAsset asset);
        RectangleF GetLabelBounds(MarkerPosition p);
        void ClearMedia();
        void ClearPictogram();
        void SetOnlineVideo(IOnlineVideo onlineVideo, string embedCode);
        void InvalidateStates();

        #endregion
    }
}
