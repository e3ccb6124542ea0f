/*
 * Theme that owns slide masters, assets, optional embed references and thumbnails, plus attributes
 * for name, display index, producing application, type and autofit defaults. When serialized to a
 * file, it stores a master id list and writes the masters as separate parts; otherwise it embeds
 * the masters and thumbnail images directly. On reading, it restores each thumbnail image from a
 * fixed media part name when the matching embed reference has text.
 */
using Zaldaren.Configuration;
using Zaldaren.DataModel.Design.Media;
using Zaldaren.DataModel.Enums;
using Zaldaren.DataModel.SimpleTypes;
using System;
using System.Drawing;
using System.Xml.Linq;

using Zaldaren.DataModel.SchemaManagement;

namespace Zaldaren.DataModel.Design.Themes
{
    [ChildElementInfo(typeof(MasterSlidesModel))]
    [ChildElementInfo(typeof(MasterIdListModel))]
    [ChildElementInfo(typeof(ThemeAssetsModel))]
    [ChildElementInfo(typeof(ThemeEmbedRefLargeModel))]
    [ChildElementInfo(typeof(ThemeEmbedRefSmallModel))]
    [ChildElementInfo(typeof(ThemeThumbnail60X44Model))]
    [ChildElementInfo(typeof(ThemeThumbnail28X28Model))]
    [Schema("theme")]
    public sealed class ThemeModel : CollectionItemModel
    {
        [Schema("name")]
        public StringValue Name { get; set; } = string.Empty;

        [Schema("displayIdx")]
        public Int32Value DisplayIndex { get; set; } = -1;

        [Schema("appName")]
        public StringValue ApplicationName { get; set; } = string.Empty;

        [Schema("type")]
        public EnumValue<ThemeType> Type { get; set; } = ThemeType.BuiltIn;

        [Schema("UseNewAutofitDefaults")]
        public BooleanValue UseNewAutofitDefaults { get; set; } = false;

        public MasterIdListModel MasterIdList
        {
            get => GetElement<MasterIdListModel>();
            set => SetElement(value);
        }

        public MasterSlidesModel MasterSlides
        {
            get => GetElement<MasterSlidesModel>();
            set => SetElement(value);
        }

        public ThemeAssetsModel Assets
        {
            get => GetElement<ThemeAssetsModel>();
            set => SetElement(value);
        }

        [NotRequired]
        public ThemeEmbedRefLargeModel EmbedRefLarge
        {
            get => FindElement<ThemeEmbedRefLargeModel>();
            set => SetElement(value);
        }

        [NotRequired]
        public ThemeEmbedRefSmallModel EmbedRefSmall
        {
            get => FindElement<ThemeEmbedRefSmallModel>();
            set => SetElement(value);
        }

        [NotRequired]
        public ThemeThumbnail60X44Model Thumbnail60X44
        {
            get => FindElement<ThemeThumbnail60X44Model>();
            set => SetElement(value);
        }

        [NotRequired]
        public ThemeThumbnail28X28Model Thumbnail28X28
        {
            get => FindElement<ThemeThumbnail28X28Model>();
            set => SetElement(value);
        }

        public ThemeModel()
        {

        }

        /// <summary>
        /// Builds the theme straight from the element by calling Load with the given context.
        /// </summary>
        public ThemeModel(XElement element, Zaldaren.Package.IModelWriterContext context)
        {
            Load(element, context);
        }

        /// <summary>
        /// Fixed media part names for finding the thumbnails when reading. The embed reference text
        /// is only checked for being non-empty and is not used as the name.
        /// </summary>
        public string ThumbnailLargeTargetName => "auxiliaryThemeThumbnail.jpg";
        public string ThumbnailSmallTargetName => "auxiliaryThemeThumbnailSmall.jpg";

        protected override bool CanAddChildContent(ModelElement childElement, Zaldaren.Package.IModelWriter writer)
        {
            bool writingToFile = writer.IsWritingToFile();

            // For example, a file writer gets MasterIdList but neither MasterSlides nor the two
            // thumbnails, while any other writer gets the masters and thumbnails inline and no id
            // list.
            return childElement switch
            {
                MasterIdListModel => writingToFile,
                MasterSlidesModel => !writingToFile,
                ThemeThumbnail60X44Model => !writingToFile,
                ThemeThumbnail28X28Model => !writingToFile,
                _ => base.CanAddChildContent(childElement, writer),
            };
        }

        public override XElement CreateXElement(Zaldaren.Package.IModelWriter writer = null)
        {
            // Overwritten on every serialization with the full name of the entry assembly, so a
            // value loaded from input is not kept.
            this.ApplicationName = AssemblyEx.GetEntryAssembly().FullName;

            // The id list is rebuilt from the current masters before base serialization writes it,
            // and WriteParts also writes each master's part.
            if (writer.IsWritingToFile())
            { // Only write the Slide/Layouts/Masters list when writing to file
                // Write Parts
                this.MasterIdList = MasterSlides.WriteParts(writer);
            }

            return base.CreateXElement(writer);
        }



        protected internal override void ReadXElement(XElement element, Zaldaren.Package.IModelWriterContext context = null)
        {
            // Base reading runs first so the embed reference children exist before they are
            // checked below.
            base.ReadXElement(element, context);

            // Without a context no media parts can be looked up, so the thumbnails stay as read
            // from the element.
            if(context != null)
            {
                // Load Theme thumbnails
                if (!string.IsNullOrEmpty(EmbedRefLarge?.Text))
                {
                    var part = context.GetMediaDataPart(ThumbnailLargeTargetName);
                    // A missing media part leaves the thumbnail unset rather than failing.
                    if (part != null)
                    {
                        Thumbnail60X44 = new ThemeThumbnail60X44Model() { Image = part.GetImage() };
                    }
                }    
                
                if (!string.IsNullOrEmpty(EmbedRefSmall?.Text))
                {
                    var part = context?.GetMediaDataPart(ThumbnailSmallTargetName);
                    if (part != null)
                    {
                        Thumbnail28X28 = new ThemeThumbnail28X28Model() { Image = part.GetImage() };
                    }
                }    
            }

        }

        protected override ModelElement CloneModel(bool deep)
        {
            return CloneModel<ThemeModel>(deep);
        }
    }
}
