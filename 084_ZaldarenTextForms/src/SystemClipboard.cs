/*
 * Copies editor content to the Windows Forms clipboard in several formats at once and reads it
 * back, preferring the richest format available. Put clears the clipboard and fills one DataObject
 * with in-process StringContent and FlattenedStringContent objects, RTF, Unicode text and
 * serialized text styles before publishing it. Get tries the in-process object first, then RTF,
 * then Unicode text, then ANSI text. It reports which text format was used through its out
 * parameter, or null when an in-process object was used or nothing worked. The class is used
 * through its single static Instance.
 */
using Zaldaren.Model;
using Zaldaren.Model.Text.TextStyles;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace Zaldaren.Text.Forms
{
    public class SystemClipboard : IClipboard
    {
        /// <summary>
        /// The only instance, since the constructor is private.
        /// </summary>
        public static readonly SystemClipboard Instance = new SystemClipboard();

        // prevent creation
        private SystemClipboard() { }

        public void Put(IContent content, IBlockStyle baseStyle, IFontCache fontCache, IColorFactory colorFactory, ITextStyleFactory textStyleFactory)
        {
            System.Windows.Forms.Clipboard.Clear();

            var dataObject = new DataObject();

            // standard .NET text data
            var stringContent = new StringContent(content);
            // SetData with only an object stores it under its runtime type name, which is what Get
            // later asks for with GetData(Type).
            dataObject.SetData(stringContent);

            // flat content with attributes
            var flattenedStringContent = new FlattenedStringContent(content, baseStyle, fontCache, colorFactory,
                Zaldaren.Model.Text.FlattenStateOptions.InheritForeColor | Zaldaren.Model.Text.FlattenStateOptions.InheritFontFamily | Zaldaren.Model.Text.FlattenStateOptions.InheritFontSize,
                TextStyleFactoryProvider.Instance, true);
            dataObject.SetData(flattenedStringContent);

            // The autoConvert flag lets the RTF be offered to readers asking for compatible
            // formats.
            dataObject.SetData(DataFormats.Rtf, true, RichText.RtfConverter.ContentToRtf(content, baseStyle, fontCache, colorFactory));

            // plain text
            dataObject.SetData(DataFormats.UnicodeText, true, content.Text);

            // drop it on the clipboard
            var textStylesClipboardData = new TextStylesClipboardData(GetStylesForClipboard(content, baseStyle));
            
            // The style data is written into the DataObject before SetDataObject publishes it. The
            // using block disposes the style data once publishing has finished.
            using (textStylesClipboardData)
            {
                textStylesClipboardData.SetDataObjectData(dataObject);
                System.Windows.Forms.Clipboard.SetDataObject(dataObject);
            }
        }

        private static List<ITextStyle> GetStylesForClipboard(IContent content, IBlockStyle baseStyle)
        {
            // Gathers the text style of each block plus the base style, resolves each through the
            // shared factory, and drops nulls and duplicates. For example, two blocks sharing
            // style A with base style B yield [A, B].
            return content.Blocks.Select(b => b.Style.TextStyle)
                .Append(baseStyle.TextStyle)
                .Select(ts => TextStyleFactoryProvider.Instance.GetTextStyle(ts))
                .Where(s => s is not null)
                .Distinct()
                .ToList();
        }

        /// <summary>
        /// Wraps whatever object is currently on the clipboard, using the given factory to rebuild
        /// styles from their XML form.
        /// </summary>
        public static TextStylesClipboardData GetTextStylesClipboardData(Func<System.Xml.Linq.XElement, Runtime.Serialization.IXContext, ITextStyle> textStyleFactory)
        {
            IDataObject ido = System.Windows.Forms.Clipboard.GetDataObject();
            return new TextStylesClipboardData(ido, textStyleFactory);
        }

        public IContent Get(out TextDataFormat? textDataFormat, PasteFormatting pasteFormatting)
        {
            var ido = System.Windows.Forms.Clipboard.GetDataObject();
            if (ido is not null)
            {
                // PreserveFormatting asks for the flattened, attributed content, and every other
                // option asks for the plain StringContent.
                var contentTypeToGet = pasteFormatting == PasteFormatting.PreserveFormatting
                    ? typeof(FlattenedStringContent)
                    : typeof(StringContent);
                if (ido.GetData(contentTypeToGet) is IContent iContent)
                {
                    textDataFormat = null;
                    return iContent;
                }
            }

            // An RTF payload that is empty or fails to convert falls through to the plain-text
            // formats below.
            if (System.Windows.Forms.Clipboard.ContainsText(TextDataFormat.Rtf))
            {
                string localText = System.Windows.Forms.Clipboard.GetText(TextDataFormat.Rtf);
                if (!string.IsNullOrEmpty(localText))
                {
                    IContent iContent = GetIContent(localText, out textDataFormat);
                    if (iContent is not null)
                        return iContent;
                }
            }

            if (System.Windows.Forms.Clipboard.ContainsText(TextDataFormat.UnicodeText))
            {
                textDataFormat = TextDataFormat.UnicodeText;
                // Plain text is passed through Characters.ScrubText before it becomes content.
                return new StringContent(Characters.ScrubText(System.Windows.Forms.Clipboard.GetText(TextDataFormat.UnicodeText)));
            }

            if (System.Windows.Forms.Clipboard.ContainsText(TextDataFormat.Text))
            {
                textDataFormat = TextDataFormat.Text;
                return new StringContent(Characters.ScrubText(System.Windows.Forms.Clipboard.GetText(TextDataFormat.Text)));
            }

            textDataFormat = null; // no workable format
            return null;
        }

        internal static IContent GetIContent(string localText, out TextDataFormat? localTextDataFormat)
        {
            // The format is set to Rtf up front and reset to null only on a handled conversion
            // failure.
            localTextDataFormat = TextDataFormat.Rtf;

            try
            {
                return RichText.RtfConverter.RtfToContent(localText, null, null, true);
            }
            catch (Exception ex) when (ex is InvalidOperationException || (ex as AggregateException)?.InnerException is InvalidOperationException)
            {
                // Only an InvalidOperationException, thrown directly or as the inner exception of
                // an AggregateException, is handled. It is reported in the background without
                // waiting, and null is returned so Get can fall back. Any other exception
                // propagates to the caller.
                Zaldaren.Instances.ErrorReporter?.SendSilentlyAsync(ex).Forget();
                localTextDataFormat = null; // no workable format
                return null;
            }
        }
    }
}
