/*
 * Exports the selected shapes of the current slide as an image file. Text picks a label from the
 * kind of selection. Browse shows a save dialog and maps the chosen filter to an ImageFormat and
 * an extension. SaveShapesAsImageHelper writes the file, and if the file then exists, the shell
 * opens its folder with the file selected. The command shows only while a slide is being edited,
 * shapes are selected and no sound is set in the formatter context.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Zaldaren.Design.Characters;
using Zaldaren.Enums;
using Zaldaren.IO;
using Zaldaren.Resources;
using Zaldaren.Runtime.InteropServices;
using Zaldaren.Windows.Forms;
using static Zaldaren.Windows.Forms.Instances;
using Zaldaren.Windows.Forms.VisualStyles;
using Zaldaren.Design.UI.Ribbon;

namespace Zaldaren.Design.Commands;

public class SaveAsPictureCommand : BaseCommand
{
    public override string Text
    {
        get
        {
            // The order matters: characters are tested first, then pictures or vector graphics,
            // then video, and any other mix gets the generic label. Enumerable.All is true for an
            // empty sequence, so an empty selection gets the character label.
            if (FormatterContext.Shapes.All(shape => shape is ICharacterShape))
            {
                return Design.Properties.Resources.ExportCharacterAsPictureCommandText;
            }

            if (FormatterContext.Shapes.All(shape => shape is Shapes.IPictureShape or Shapes.IVectorGraphicShape))
            {
                return Design.Properties.Resources.ExportImageAsPictureCommandText;    
            }

            if (FormatterContext.Shapes.All(shape => shape is Shapes.Controls.IVideoShape))
            {
                return Design.Properties.Resources.ExportPosterFrameCommandText;    
            }
            
            return Design.Properties.Resources.ExportShapeAsPictureCommandText;
        }
    }

    public override string ToolTipTitle
    {
        get { return string.Empty; }
    }

    protected SaveAsPictureCommand()
    {
        Image = StockResources.GetSharedImage(StockImages.Picture);
        Events = ProjectEvent.None;
    }

    public override Image? GetImage(object? context)
    {
        // Every shape being a picture suppresses the icon, and so does an empty selection. Any
        // other selection uses the base image.
        var picture = FormatterContext.Shapes.All(shape => shape is Shapes.IPictureShape);
        if (picture)
            return null;

        return base.GetImage(context);
    }
            
    protected override void OnExecute(params object[] values)
    {
        if (ProjectProvider.CurrentSlide == null)
            return;

        var fileName = string.Empty;
        // PNG is only the starting value, and Browse overwrites both format and name when the user
        // confirms.
        var format = ImageFormat.Png;
        if (Browse(ref fileName, ref format))
        {
            // The shapes come from the slide's own selected collection, not from
            // FormatterContext.Shapes.
            new SaveShapesAsImageHelper().SaveImage(ProjectProvider.CurrentSlideBase.Shapes.Selected,fileName, format);

            // SaveImage returns nothing, so the folder is opened only when the file is found on
            // disk afterwards.
            if (File.Exists(fileName))
            {
                shell32.OpenFolderAndSelectFiles(Path.GetDirectoryName(fileName), fileName);
            }
        }
    }

    protected override void OnUpdate()
    {
        Visible = false;
        Enabled = false;
            
        // The command is hidden and disabled unless a slide is being edited, and then it is shown
        // only when enabled.
        if (EditingSlide && ProjectProvider.CurrentSlideBase != null)
        {
            var shapes= ProjectProvider.CurrentSlideBase.Shapes.Selected;
            Enabled = shapes.Count > 0 && FormatterContext.Sound == null;
            Visible = Enabled;
        }
    }
        
    private bool Browse(ref string fileName, ref ImageFormat format)
    {
        using (SaveFileDialog fileDialog = new SaveFileDialog())
        {
            // The dialog title reuses the command label with the mnemonic and any "..." removed.
            fileDialog.Title = Text.StripMnemonic().Replace("...", "", System.StringComparison.Ordinal);
            fileDialog.Filter = Zaldaren.Windows.Forms.Instances.EnvironmentSettings.PictureSaveFilter;
            // Index 3 matches the PNG case in the switch below, so PNG is preselected.
            fileDialog.FilterIndex = 3;
            fileDialog.DefaultExt = ".png";
            // The dialog adds no extension itself. One is appended below only when the typed name
            // has none.
            fileDialog.AddExtension = false;
            fileDialog.InitialDirectory = Zaldaren.Windows.Forms.Instances.EnvironmentSettings.PictureDirectory;
            // Only the file-name part of a unique path in the picture directory is set as the
            // default name.
            fileDialog.FileName = Path.GetFileName(FileHelper.GetUniqueFileName(Path.Combine(fileDialog.InitialDirectory, Design.Properties.Resources.SaveAsPictureFileNameDefault)));
           

            if (Dialog.ShowDialog(fileDialog) == DialogResult.OK)
            {
                fileName = fileDialog.FileName;
                Zaldaren.Windows.Forms.Instances.EnvironmentSettings.PictureDirectory = Path.GetDirectoryName(fileName);
                string extension = ".png";
                format = ImageFormat.Png;
                // Each one-based filter index picks a format and an extension. Any index outside 1
                // to 7 keeps the PNG defaults.
                switch (fileDialog.FilterIndex)
                {
                    case 1 :
                        format = ImageFormat.Gif;
                        extension = ".gif";
                        break ;

                    case 2 :
                        format = ImageFormat.Jpeg;
                        extension = Zaldaren.Windows.Forms.Common.DescriptionOfEnum(AssetType.Jpeg);
                        break ;

                    case 3 :
                        format = ImageFormat.Png;
                        extension = ".png";
                        break ;

                    case 4 :
                        format = ImageFormat.Tiff;
                        extension = ".tif";
                        break;

                    case 5 :
                        format = ImageFormat.Bmp;
                        extension = ".bmp";
                        break;

                    case 6 :
                        format = ImageFormat.Wmf;
                        extension = ".wmf";
                        break;

                    case 7 :
                        format = ImageFormat.Emf;
                        extension = ".emf";
                        break;
                }

                // An extension the user typed is kept even when it differs from the chosen filter.
                // For example, "shot.jpg" saved with filter 3 keeps that name but is written with
                // the Png format.
                if (!Path.HasExtension(fileName))
                    fileName = Path.ChangeExtension(fileName, extension);
                return true;
            }

            return false;
        }
    }
}
