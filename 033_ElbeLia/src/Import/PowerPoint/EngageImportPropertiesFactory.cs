/*
 * Builds EngageImportProperties from a slide's XML node. Create reads slide-level fields (escaped
 * titles, thumbnail, master, design, layout and background settings, rich-text notes) and then the
 * optional EngageObject child; CreateFromTab reads only EngageObject and also takes the tab name.
 * When EngageObject is absent, its fields keep whatever EngageImportProperties starts with.
 */
using System;
using System.Xml;
using ElbeLia.Import.Common.Interfaces;
using ElbeLia.Import.Engage;
using ElbeLia.Import.PowerPoint.ObjectModel;
using Zaldaren.Xml;

namespace ElbeLia.Import.PowerPoint
{
    internal static class EngageImportPropertiesFactory
    {
        /// <summary>
        /// Returns a fresh object whose only set fields come from EngageObject; slide titles,
        /// thumbnail and notes stay unset.
        /// </summary>
        public static EngageImportProperties CreateFromTab(XmlNode slideNode)
        {
            var engageProperty = new EngageImportProperties();

            var engageObject = XmlHelper.GetChildNode(slideNode, "EngageObject");
            if (engageObject != null)
            {
                engageProperty.ProjectPath = XmlParser.ParseChildNodeAsString(engageObject, "project");
                engageProperty.Trap = XmlParser.ParseChildNodeAsBool(engageObject, "trap");
                engageProperty.FinishButtonLabel = XmlParser.ParseChildNodeAsString(engageObject, "finishbuttonlabel");
                // Passes null as the default, so a missing tabname node leaves TabName null.
                engageProperty.TabName = XmlParser.ParseChildNodeAsString(engageObject, "tabname", null);
                // A missing or empty finishbutton value leaves FinishButtonVisibility untouched
                // instead of parsing.
                var finishButtonVisibilityValue = XmlParser.ParseChildNodeAsString(engageObject, "finishbutton", null);
                if (!string.IsNullOrEmpty(finishButtonVisibilityValue))
                {
                    // Parsing ignores case; a value that names no member and is not numeric makes
                    // Enum.Parse throw ArgumentException.
                    engageProperty.FinishButtonVisibility =
                        (FinishButtonVisibility)Enum.Parse(typeof(FinishButtonVisibility), finishButtonVisibilityValue,
                            true);
                }
            }

            return engageProperty;
        }

        public static EngageImportProperties Create(XmlNode slideNode, IImportResizeOptions resizeOptions)
        {
            var engageProperty = new EngageImportProperties();

            // Both titles go through StringEscaper.EscapeText before being stored.
            engageProperty.SlideTitle = StringEscaper.EscapeText(XmlParser.ParseChildNodeAsString(slideNode, "SlideTitle"));
            engageProperty.ZaldarenSlideTitle =
                StringEscaper.EscapeText(XmlParser.ParseChildNodeAsString(slideNode, "ZaldarenSlideTitle"));

            engageProperty.ThumbnailPath = XmlParser.ParseChildNodeAsString(slideNode, "Thumbnail");
            engageProperty.FollowMasterBackground = XmlParser.ParseChildNodeAsBool(slideNode, "FollowMasterBackground");
            engageProperty.DisplayMasterShapes = XmlParser.ParseChildNodeAsBool(slideNode, "DisplayMasterShapes");
            engageProperty.DesignId = XmlParser.ParseChildNodeAsInt(slideNode, "DesignId");
            engageProperty.LayoutId = XmlParser.ParseChildNodeAsInt(slideNode, "LayoutId");
            engageProperty.BackgroundStyle = XmlParser.ParseChildNodeAsInt(slideNode, "BackgroundStyle");

            // Notes come from the same slide node, built as rich text by PowerPointImporter.
            engageProperty.NotesRtf = PowerPointImporter.GetRichText(null,
                resizeOptions, slideNode, int.MaxValue);

            // Same EngageObject reading as CreateFromTab except that tabname is not read here.
            var engageObject = XmlHelper.GetChildNode(slideNode, "EngageObject");
            if (engageObject != null)
            {
                engageProperty.ProjectPath = XmlParser.ParseChildNodeAsString(engageObject, "project");
                engageProperty.Trap = XmlParser.ParseChildNodeAsBool(engageObject, "trap");
                engageProperty.FinishButtonLabel = XmlParser.ParseChildNodeAsString(engageObject, "finishbuttonlabel");
                var finishButtonVisibilityValue = XmlParser.ParseChildNodeAsString(engageObject, "finishbutton", null);
                if (!string.IsNullOrEmpty(finishButtonVisibilityValue))
                {
                    engageProperty.FinishButtonVisibility =
                        (FinishButtonVisibility)Enum.Parse(typeof(FinishButtonVisibility), finishButtonVisibilityValue,
                            true);
                }
            }

            return engageProperty;
        }
    }
}
