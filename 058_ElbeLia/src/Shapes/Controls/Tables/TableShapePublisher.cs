/*
 * Turns a table shape's cell text into player stage objects. BuildText walks the cell text
 * elements from the paint calculator and matches each to its cell and cell rectangle by key. For
 * each one it builds a clipped vector shape at the cell bounds, holding a margin-sized rectangle
 * and a text entry laid out relative to that rectangle. The text is stored either as variable text
 * or as plain vector text, depending on project features and the language output mode. Alt text
 * and per-language references are attached before the shape joins the group. AddShowActions
 * separately schedules a show action at time zero for every child of a group.
 */
using Zaldaren.Design.Publish;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using Zaldaren.Bridgewater.Player;
using Zaldaren.Bridgewater.Player.Actions;
using Zaldaren.Bridgewater.Player.Objects;
using Zaldaren.Bridgewater.Player.Objects.Data;
using Zaldaren.Bridgewater.Player.Objects.StageObjects;
using Zaldaren.Bridgewater.Player.Objects.VarText;
using Zaldaren.Configuration;
using Zaldaren.Design;
using Zaldaren.Design.Publish.Player;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Triggers;
using Zaldaren.Drawing;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Enums;
using Zaldaren.Globalization;
using Zaldaren.Model.Text;
using Zaldaren.Player;
using ElbeLia.Shapes.Controls.Tables.Model;
using Zaldaren.Text.Forms;
using Zaldaren.Windows.Forms.Publishing;
using VerticalAlign = Zaldaren.Enums.VerticalAlign;
using TextDirection = Zaldaren.Enums.TextDirection;

namespace ElbeLia.Shapes.Controls.Tables;

internal static class TableShapePublisher
{
  /// <summary>
  /// Added to the table shape's index so each cell text shape is ordered one step above the table
  /// itself.
  /// </summary>
  private const int TextIndexOffset = 1;

  /// <summary>
  /// The stage object is cast to bwObjGroup, so it must be a group; each child's show action is
  /// keyed as rootKey.childId.
  /// </summary>
  internal static void AddShowActions(bwStageObject stageObject, string rootKey, IPlayerTimeline timeline)
  {
    foreach (bwStageObject item in ((bwObjGroup)stageObject).Objects.Objects)
    {
      timeline.AddAction(
        0,
        PlayerUtils.GetShowAction($"{rootKey}.{item.Id}"));
    }
  }

  /// <summary>
  /// When the cell has a shape, that shape's publish settings decide tab enabling and index; with
  /// no shape, tabbing stays disabled and the index is -1.
  /// </summary>
  private static void AssignTabIndex(
    bool isTableAccessible,
    ITableObjectsProvider tableObjectsProvider,
    bwSlideBase slideBase,
    string cellId,
    bwVectorShape rectObject)
  {
    IShape shape = tableObjectsProvider.TableCellShapeManager.ShapeAt(
      tableObjectsProvider.Table.ElementAt(cellId));

    bool accessible = isTableAccessible && (shape?.IsAccessible ?? false);

    rectObject.TabEnabled = shape?.IsAccessibleToPublish ?? accessible;
    rectObject.TabIndex = shape?.GetTabIndexForPublish(slideBase) ?? -1;
  }

  public static void BuildText(
    IPlayerService service,
    bwObjGroup tableShapeStageObjectGroup,
    ITableObjectsProvider tableObjectsProvider,
    bwSlideBase slideBase)
  {
    ITextBoxBase tableShape = tableObjectsProvider.TableShape;

    foreach (TableCellTextElement cellTextElement in tableObjectsProvider.TablePaintElementCalculator
               .TableCellTextElements)
    {
      ITableCell tableCell = tableObjectsProvider.Table.ElementAt(cellTextElement.CellId);

      // Prefixing the group id keeps ids distinct across tables that share cell keys, e.g. group
      // "g1" and key "k" give "txt_g1_k".
      string textId = "txt_" + GetUniqueCellId(tableShapeStageObjectGroup, tableCell);

      IShape tableCellShape = tableObjectsProvider.TableCellShapeManager.ShapeAt(tableCell, true);

      // First throws InvalidOperationException if no rectangle carries this cell's key.
      var cellRectangleInfo = tableObjectsProvider.TablePaintElementCalculator
        .TableRectangles
        .First(rectangle => rectangle.CellId == tableCell.UniqueKey);

      // Bounds are truncated to int by the casts, and clipping keeps the text inside the cell
      // area.
      var rectObject = new bwVectorShape(
        textId,
        (int)cellRectangleInfo.Bounds.X,
        (int)cellRectangleInfo.Bounds.Y,
        (int)cellRectangleInfo.Bounds.Width,
        (int)cellRectangleInfo.Bounds.Height,
        tableObjectsProvider.TableShape.Index + TextIndexOffset)
      {
        ClipToBounds = true
      };

      rectObject.Data = new bwObjectData { VectorData = new bwVectorData() };

      var layoutBounds =
        Rectangle.Round(cellTextElement.EditorBounds);

      // Editor bounds move from table coordinates to coordinates relative to the cell rectangle,
      // because the shape sits at the cell origin, e.g. editor (105, 52) in cell (100, 50) becomes
      // (5, 2).
      layoutBounds.Offset(-(int)cellRectangleInfo.Bounds.X, -(int)cellRectangleInfo.Bounds.Y);

      rectObject.Data.RowSpan = tableCell.RowSpan;
      rectObject.Data.ColSpan = tableCell.ColumnSpan;

      rectObject.Data.Row = cellTextElement.TableCellLocation.Row;
      rectObject.Data.Col = cellTextElement.TableCellLocation.Column;

      rectObject.Data.VectorData.SetDefaultShapeHot();
      // The rectangle grows the text area by the cell margins on every side, e.g. layout (5, 2,
      // 80, 20) with margins of 5 gives (0, -3, 90, 30).
      rectObject.Data.VectorData.DrawRectangle(new RectangleF(
        layoutBounds.X - tableCell.Style.Margins.Left,
        layoutBounds.Y - tableCell.Style.Margins.Top,
        layoutBounds.Width + tableCell.Style.Margins.Left + tableCell.Style.Margins.Right,
        layoutBounds.Height + tableCell.Style.Margins.Top + tableCell.Style.Margins.Bottom));

      var tableCellTextBaseFormat = new TableCellTextBaseFormat(tableObjectsProvider, tableCell, 1f);

      using (var editor = new TextEditor(tableCellTextBaseFormat))
      {
        string text = tableCell.Text;

        // In separated-folder output each publish targets one language, so that language's text
        // replaces the default cell text.
        if (service.LanguageOutputType == LanguageOutputType.SeparatedIntoIndividualFolders)
        {
          text = tableCell.GetTextForLanguage(service.PublishSettings.Language);
        }

        editor.LoadRtfOrState(text);

        editor.Control.Document.Scale = tableShape.DocumentScaleFactor;
        editor.Control.VerticalAlignment = tableCell.Style.VerticalAlign;
        editor.Control.Wrap = tableShape.WrapText;
        editor.Control.Autofit = TextAutofit.None;
        editor.Control.LayoutBounds =
          TextBoxBaseLayer.RotateBoundsForTextDirection(tableCell.Style.TextDirection, layoutBounds);

        AssignTabIndex(
          tableObjectsProvider.TableShape.IsAccessible,
          tableObjectsProvider,
          slideBase,
          tableCell.UniqueKey,
          rectObject);

        // The variable-text path is taken when the project supports text variables or when all
        // languages are combined into one folder.
        bool supportsVariables =
          ProjectProvider.Current.Supports(ProjectFeature.TextVariables) ||
          service.LanguageOutputType == LanguageOutputType.CombinedIntoOneFolder;

        var textBounds = layoutBounds.Size;

        bwTextData bwTextData;

        if (supportsVariables)
        {
          TextBox.WrapVariableText(
            ProjectProvider.Current.Variables.GetVisibleVariableInfo(
              tableObjectsProvider.TableShape.Slide.RootSlide,
              true),
            ref text,
            service,
            tableShapeStageObjectGroup,
            tableObjectsProvider.TableShape.Slide.RootSlide.GetAbsoluteKey(slideBase));

          var textBoxBase = tableCellShape as ITextBoxBase;

          IVarTextData varTextData = textBoxBase.GetTextForPublish(
            service,
            text,
            textId,
            textBounds.Width,
            editor.Control.Document.Scale,
            tableCellTextBaseFormat,
            textBoxBase.LayoutBounds);

          var translationTextUnit = tableObjectsProvider.TableCellShapeManager
            .ShapeAt(tableCell, true) as ITranslationTextUnit;

          // The translation id prefers the path id, then the unit's own id, and falls back to an
          // empty string.
          string tableCellShapeTranslationUnitId = translationTextUnit?.Path?.Id
                                                   ?? translationTextUnit?.Id
                                                   ?? string.Empty;

          var vAlign = GetVerticalAlignment(tableCell.Style.VerticalAlign);
          bool useDeviceFont = textBoxBase.UseDeviceFont(editor.Control.Document.Text);

          // The factory captures the size, alignment and flags computed above and builds the text
          // data when AddVarText calls it.
          bwTextData = rectObject.AddVarText(
            textId,
            (a, linkId) => new bwTextData(
              a,
              varTextData,
              textBounds.Width,
              textBounds.Height,
              vAlign,
              textBoxBase.WrapText,
              textBoxBase.TextShadow,
              textBoxBase.ScrollOnOverflow,
              linkId,
              useDeviceFont,
              tableCellShapeTranslationUnitId));
        }
        else
        {
          // Without variables the text data starts empty, and the editor's plain document text is
          // then stored as vector text.
          bwTextData = rectObject.AddTextData(
            textId,
            string.Empty,
            (e, linkId, translationUnitId) => new bwTextData(e, linkId, translationUnitId));

          bwTextData.VectorText = new bwVectorData
          {
            Text = editor.Control.Document.Text
          };
        }

        // The text origin is the layout top-left for variable text and (0, 0) otherwise.
        PointF topLeft = supportsVariables
          ? layoutBounds.Location
          : default;

        var angle = (int)tableCell.Style.TextDirection.ToAngle();

        if (angle != 0)
        {
          if (supportsVariables)
          {
            // For variable text a 90-degree direction starts at the top-right corner and a
            // 270-degree one at the bottom-left; any other angle keeps the layout location.
            switch (tableCell.Style.TextDirection)
            {
              case TextDirection.Rotated90:
                topLeft = layoutBounds.TopRight();
                break;

              case TextDirection.Rotated270:
                topLeft = layoutBounds.BottomLeft();
                break;
            }
          }
          else
          {
            // Rotate around the centre of the layout bounds.
            topLeft = topLeft.RotatePoint(layoutBounds.Center(), angle);
          }
        }

        // Registers the text by id on the cell's vector data at the computed origin and angle.
        rectObject.Data.VectorData.AddText(bwTextData.Id, topLeft.X, topLeft.Y, angle, tableCell.TextShadow, false);

        // The shape's alt text is set first; in separated-folder mode it is then replaced by the
        // alt text for the published language.
        rectObject.Data.VectorData.AltText = tableCellShape.GetAltText(service, out bool overridesShapeText);

        rectObject.Data.VectorData.AltTextOverridesText = overridesShapeText;

        if (service.LanguageOutputType == LanguageOutputType.SeparatedIntoIndividualFolders)
        {
          rectObject.Data.VectorData.AltText =
            tableCellShape.GetAltTextForLanguage(service, service.PublishSettings.Language);
        }
        else if (service.LanguageOutputType == LanguageOutputType.CombinedIntoOneFolder)
        {
          // In combined mode the alt text becomes a reference that resolves each language through
          // the shape.
          rectObject.Data.VectorData.AltTextRef = LanguageReferenceHelper.CreateLanguageTextReference(
            service,
            slideBase.Slide,
            lang => tableCellShape.GetAltTextForLanguage(service, lang));

          var textBoxBase = tableCellShape as ITextBoxBase;

          // The text is marked as accessibility text, offset by the left and top margins.
          bwTextData.Type = TextType.acctext;
          bwTextData.XAccOffset = tableCell.Style.Margins.Left;
          bwTextData.YAccOffset = tableCell.Style.Margins.Top;

          var visibleVariableInfo = ProjectProvider.Current.Variables.GetVisibleVariableInfo(
            tableObjectsProvider.TableShape.Slide.RootSlide,
            true);

          // For each language, that language's cell text is wrapped for variables and converted
          // with the same width, scale and format as the main text.
          bwTextData.VarTextRef = LanguageReferenceHelper.CreateLanguageHtml5TextReference(
            service,
            slideBase.Slide,
            (language) =>
            {
              string languageText = tableCell.GetTextForLanguage(language);

              TextBox.WrapVariableText(
                visibleVariableInfo,
                ref languageText,
                service,
                tableShapeStageObjectGroup,
                tableObjectsProvider.TableShape.Slide.RootSlide.GetAbsoluteKey(slideBase));

              return textBoxBase.GetTextForPublish(
                  service,
                  languageText,
                  textId,
                  textBounds.Width,
                  editor.Control.Document.Scale,
                  tableCellTextBaseFormat,
                  textBoxBase.LayoutBounds)
                .AsLanguageStringValue;
            });
        }

        // The editor text is handed to the service when the text is plain, or when the feature
        // flag is on and languages are combined into one folder; an identity matrix is used as the
        // layout transform.
        if (!supportsVariables ||
            (FeatureExtensions.IsAvailable(Features.DefaultModernPlayerToCombinedIntoOneFolder) &&
             service.LanguageOutputType == LanguageOutputType.CombinedIntoOneFolder))
        {
          using var matrix = new Matrix();
          editor.Control.LayoutTransform = matrix;
          service.AddText((ITextProvider)editor.Control, textId, textId, bwTextData);
        }

        // The line style is cleared and the fill ended before the shape joins the group.
        rectObject.Data.VectorData.ClearLineStyle();
        rectObject.Data.VectorData.EndFill();

        tableShapeStageObjectGroup.AddObject(rectObject);
      }
    }
  }

  /// <summary>
  /// Maps Middle to center and Bottom to bottom; Top and any other value map to top.
  /// </summary>
  private static eVAlign GetVerticalAlignment(VerticalAlign verticalAlign)
  {
    return verticalAlign switch
    {
      VerticalAlign.Middle => eVAlign.center,
      VerticalAlign.Bottom => eVAlign.bottom,
      _ => eVAlign.top
    };
  }

  /// <summary>
  /// Joins the group id and the cell key with an underscore.
  /// </summary>
  private static string GetUniqueCellId(bwObjGroup tableShapeStageObjectGroup, ITableCell tableCell)
    => tableShapeStageObjectGroup.Id + "_" + tableCell.UniqueKey;
}
