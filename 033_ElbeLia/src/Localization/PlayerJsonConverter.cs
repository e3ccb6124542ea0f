/*
 * Converts rich text into player JSON: caption blocks, XML or RTF text state, transcripts and
 * text-box content. It then annotates that JSON with "import data", the serialized XML of the
 * source block and span styles, stored as strings in style objects. For caption and XML-string
 * input, the top-level "text" object is first flattened into the root. AddImportData then matches
 * source to JSON by position: the n-th Block element, or the single IBlock, maps to blocks[n].
 * Spans are paired in order, skipping source spans with empty text.
 */
using System.Linq;
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Serialization;
using Zaldaren.Configuration;
using Zaldaren.Design;
using Zaldaren.Design.Publish.Player;
using Zaldaren.Design.Shapes;
using Zaldaren.Drawing.Imaging.Text.Records;
using Zaldaren.Enums;
using Zaldaren.Model.Text;
using Zaldaren.Model.Text.TextStyles;
using Zaldaren.Player;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Text;
using Zaldaren.Translation;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using BlockStyle = Zaldaren.Text.BlockStyle;
using Content = Zaldaren.Text.Xml.Content;
using SpanStyle = Zaldaren.Text.Xml.SpanStyle;

namespace ElbeLia.Localization
{
  internal static class PlayerJsonConverter
  {
    public static JObject GetJsonTextForCaptions(this IBlock block, Zaldaren.Text.BlockStyle blockStyle)
    {
      var obj = GetJObjectForCaptions(block, blockStyle);

      // Flattening comes first because AddImportData looks up "blocks" on the root object.
      CollapseTextObject(obj);
      AddImportData(block, obj);

      return obj;
    }

    private static JObject GetJObjectForCaptions(IBlock block, Zaldaren.Text.BlockStyle blockStyle)
    {
      var content = new Content(new List<IBlock> { block });
      // Captions are serialized without script analysis or text styles: their blocks carry no runs.
      var converter = new Zaldaren.Text.JsonConverter(content, blockStyle,
        DefaultFontCache.Instance, DefaultColorFactory.Instance, null, null);

      return converter.ConvertedJObject;
    }

    public static JObject GetJsonText(this string xmlText)
    {
      using var textEditor = new TextEditor();
      textEditor.LoadRtfOrState(xmlText);

      var obj = GetJObject(textEditor);

      CollapseTextObject(obj);
      // Parses the editor's document state rather than the input string, so the import data
      // follows the text as the editor loaded it.
      AddImportData(XDocument.Parse(textEditor.Control.Document.State), obj);

      return obj;
    }

    private static JObject GetJObject(TextEditor textEditor)
    {
      var textControl = textEditor.Control;

      return textControl.ToFormattedJObject();
    }

    public static JObject GetJsonText(TranscriptPublisher transcriptionPublisher,
      IPlayerWriter writer,
      IPlayerTranscript playerTranscript, ILanguage language)
    {
      using var textEditor =
        transcriptionPublisher.GetTextEditor(playerTranscript, writer, language, false);

      var obj = GetJObject(writer, textEditor);

      AddImportData(XDocument.Parse(textEditor.Control.Document.State), obj);

      return obj;
    }

    private static JObject GetJObject(IPlayerWriter writer, TextEditor textEditor)
    {
      var textRecords = new TextRecords();
      var textControl = textEditor.Control;

      var jObject = textControl.ToFormattedJObject();

      return writer.AddJObjectTextToEmbed(jObject,
        PlayerTextType.TranscriptText, _ => false, textControl,
        string.Empty, TextDirection.Inherit, textRecords);
    }

    public static JObject GetJsonText(this string xmlText, TextBoxBase textBoxBase, IPlayerWriter writer)
    {
      var obj = GetJObject(xmlText, textBoxBase, writer);

      // Unlike the other overloads, this one parses the caller's XML directly.
      AddImportData(XDocument.Parse(xmlText), obj);

      return obj;
    }

    private static JObject GetJObject(string xmlText, TextBoxBase textBoxBase, IPlayerWriter writer)
    {
      var textUniqueId = $"txt__default_{textBoxBase.UniqueKey}";

      var playerText = textBoxBase.GetTextForPublish(
        writer, xmlText,
        textUniqueId, (int)Math.Abs(textBoxBase.Width),
        textBoxBase.DocumentScaleFactor);

      return playerText.OriginalObject;
    }

    private static void CollapseTextObject(JObject json)
    {
      // Requires a "text" property; without one this line throws. Moving its properties to the
      // root throws if a name already exists there.
      var children = json["text"]!.Children().ToList();

      json.Remove("text");

      foreach (var child in children)
      {
        json.Add(child);
      }
    }

    private static void AddImportData(XDocument document, JObject json)
    {
      // Numbers every Block element at any depth in document order; the number selects the JSON
      // block at the same position.
      var blocks = document.Descendants("Block").Select((element, index) => (element, index)).ToList();

      foreach (var (element, index) in blocks)
      {
        var spanIndex = 0;
        var spanAddIndex = 0;

        // If the JSON has fewer blocks, jsonBlock is null. The block's style is then skipped and
        // spans fall back to an empty array.
        var jsonBlock = json["blocks"]?[index];
        var jsonSpans = jsonBlock?["spans"] ?? new JArray();
        var maxSpans = jsonSpans.Count();
        var jsonBlockStyle = jsonBlock?["style"];

        foreach (var child in element.Elements())
        {
          if (child.Name.LocalName.Equals("Span"))
          {
            // Spans with no or empty Text contribute nothing and do not advance spanIndex.
            if (!child.HasAttribute("Text") || child.Attribute("Text")
                  ?.Value.Length == 0)
            {
              if (spanIndex == 0 && index != blocks.Count)
              {
                continue;
              }
            }
            else
            {
              var styleChild = child.Elements("Style").FirstOrDefault()
                ?.ToString(SaveOptions.DisableFormatting);

              // The first non-empty span of a block whose JSON has no spans stores its style on
              // the block as importDataEmptyBlock.
              if (spanIndex == 0 && !jsonSpans.Any())
              {
                if (jsonBlockStyle != null)
                {
                  jsonBlockStyle["importDataEmptyBlock"] = styleChild;
                }
              }
              else if (maxSpans > spanAddIndex)
              {
                var text = child.Attribute("Text")?.Value ?? string.Empty;
                var found = false;
                var foundNewSpan = true;

                // One XML span can cover several consecutive JSON spans. For example, XML text
                // "Hello world" consumes JSON spans "Hello " then "world", and the loop stops once
                // the remaining text is empty. Only the first JSON span consumed gets the style. A
                // span whose text is not a prefix still gets consumed and ends the loop.
                while (spanAddIndex < maxSpans && !found && !string.IsNullOrEmpty(text))
                {
                  var jsonSpan = jsonSpans[spanAddIndex];
                  var jsonText = jsonSpan["text"]?.ToString() ?? string.Empty;

                  if (foundNewSpan && styleChild != null)
                  {
                    SetSpanImportData(jsonSpan, styleChild);

                    foundNewSpan = false;
                  }

                  if (text.StartsWith(jsonText, StringComparison.Ordinal))
                  {
                    text = text.Substring(jsonText.Length);
                    found = string.IsNullOrEmpty(text);
                  }
                  else
                  {
                    found = true;
                  }

                  spanAddIndex++;
                }
              }

              spanIndex++;
            }
          }
          else if (child.Name.LocalName.Equals("Style"))
          {
            if (jsonBlockStyle != null)
            {
              // A block-level Style element goes to the JSON block's style; if there are several,
              // the last one wins.
              jsonBlockStyle["importData"] = child.ToString(SaveOptions.DisableFormatting);
            }
          }
        }
      }
    }

    private static void AddImportData(IBlock block, JObject json)
    {
      var spanIndex = 0;

      // Caption JSON is read from its first block only.
      var jsonBlock = json["blocks"]?[0];
      var jsonSpans = jsonBlock?["spans"] ?? new JArray();
      var maxSpans = jsonSpans.Count();
      var jsonBlockStyle = jsonBlock?["style"];

      foreach (var span in block.Spans)
      {
        if (span.Text.Length == 0)
        {
          continue;
        }

        // spanIndex stays at 0 in this branch, so when the JSON has no spans every non-empty span
        // rewrites importDataEmptyBlock, and the last one wins.
        if (spanIndex == 0 && !jsonSpans.Any())
        {
          if (jsonBlockStyle != null)
          {
            jsonBlockStyle["importDataEmptyBlock"] = ToXml(new SpanStyle(span.Style), "Style");
          }
        }
        else if (maxSpans > spanIndex)
        {
          // Spans are paired one-to-one, and source spans beyond the JSON span count are dropped.
          SetSpanImportData(jsonSpans[spanIndex++], ToXml(new SpanStyle(span.Style), "Style"));
        }
      }

      if (jsonBlockStyle != null)
      {
        jsonBlockStyle["importData"] = ToXml(new Zaldaren.Text.Xml.BlockStyle(block.Style), "Style");
      }
    }

    private static void SetSpanImportData(JToken jsonSpan, string spanStyleXml)
    {
      // Non-object span tokens are left as they are. A missing style object is created so
      // importData has a place to go.
      if (jsonSpan is not JObject jsonSpanObject)
      {
        return;
      }

      var styleJson = jsonSpanObject["style"] ??
                      (jsonSpanObject["style"] = new JObject());

      styleJson["importData"] = spanStyleXml;
    }

    private static string ToXml(IXmlSerializable item, string elementName)
    {
      using var sw = new StringWriter();
      // Fragment conformance allows writing a single element with no XML declaration. Disposing
      // the writer before reading sw flushes all of its output.
      using (var xw = XmlWriter.Create(sw, new XmlWriterSettings
      {
        ConformanceLevel = ConformanceLevel.Fragment,
      }))
      {
        xw.WriteStartElement(elementName);

        item.WriteXml(xw);

        xw.WriteEndElement();
      }

      return sw.ToString();
    }
  }
}
