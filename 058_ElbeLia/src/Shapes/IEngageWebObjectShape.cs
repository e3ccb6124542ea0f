/*
 * Defines a previewable web object shape backed by the asset in EngageAsset. It carries settable
 * major and minor version numbers and next-slide button options and text. Three methods refresh
 * the shape's thumbnail, output and interaction from file paths.
 */
using Zaldaren.Design;
using Zaldaren.Design.Shapes;
using Zaldaren.Enums;

namespace ElbeLia.Shapes
{
    public interface IEngageWebObjectShape : IWebObjectShape, IWebObjectPreview
    {
        IAsset EngageAsset { get; }

        int EngageVersionMajor { get; set; }

        int EngageVersionMinor { get; set; }

        ShowNextSlideButtonOptions NextSlideButtonOption { get; set; }

        string NextSlideText { get; set; }

        void UpdateThumbnail(string imagePath);

        void UpdateOutput(string path);

        void UpdateInteraction(string interactionFile);
    }
}
