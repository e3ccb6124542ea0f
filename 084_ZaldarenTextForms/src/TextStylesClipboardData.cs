using Zaldaren.Configuration;
using Zaldaren.Doubles.Windows.Forms;
using Zaldaren.Model.Text.TextStyles;
using Zaldaren.Resources;
using Zaldaren.Runtime.Serialization;
using Autofac;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;

namespace Zaldaren.Text.Forms
{

    /// <summary>
    /// Provides the clipboard format for copying and pasting text styles.
    /// </summary>
    /// <remarks>This type is used to serialize and deserialize text style information for clipboard operations,
    /// enabling transfer of formatting between different controls or applications. The format name is built from
    /// the product name, the type name and the assembly version.</remarks>
    public sealed class TextStylesClipboardData : IDisposable
    {
        private IApplication application;
        private DataFormats.Format xmlDataFormat;

        /// <summary>
        /// Resolved from the container on first use, so building an instance does not need the
        /// container.
        /// </summary>
        private IApplication Application => application ?? (application = ContainerFactoryBase.Container.Resolve<IApplication>());

        /// <summary>
        /// The format name embeds the assembly version, so data written by one version is not found
        /// by a reader of another version and comes back as an empty list.
        /// </summary>
        private DataFormats.Format XmlDataFormat => xmlDataFormat ?? (xmlDataFormat = GenerateDataFormat(typeof(TextStylesClipboardData)));

        private readonly bool shouldDisposeStyles;

        /// <summary>
        /// Gets the collection of text styles associated with this instance.
        /// </summary>
        public List<ITextStyle> TextStyles { get; }

        /// <summary>
        /// Initializes a new instance of the TextStylesClipboardData class using the specified list of text styles.
        /// </summary>
        /// <param name="textStyles">The collection of text styles to associate with this instance.</param>
        public TextStylesClipboardData(List<ITextStyle> textStyles)
        {
            TextStyles = textStyles;
        }

        /// <summary>
        /// Initializes a new instance of the TextStylesClipboardData class by extracting text styles from the specified
        /// data object.
        /// </summary>
        /// <param name="dataObject">The data object containing text styles information. If null, no styles are read.</param>
        /// <param name="textStyleFactory">A delegate that creates text style objects from XML elements.</param>
        public TextStylesClipboardData(IDataObject dataObject, Func<XElement, IXContext, ITextStyle> textStyleFactory)
        {
            // Styles built here belong to this instance and are released in Dispose; a list passed
            // to the other constructor stays with its caller.
            shouldDisposeStyles = true;

            TextStyles = new List<ITextStyle>();

            var xmlData = dataObject?.GetData(XmlDataFormat.Name) as string;
            // A missing data object, non-string data or an empty string all leave the list empty
            // without parsing.
            if (xmlData == null || string.IsNullOrEmpty(xmlData))
            {
                return;
            }

            // Malformed text throws here and is not caught.
            var xdoc = XDocument.Parse(xmlData);
            var textStylesElement = xdoc.Element(SerializationConstants.TextStyles);

            // Without a root element of the expected name the result is null and nothing is added.
            // Every child element reaches the factory with a null context, whatever its name.
            var textStyles = textStylesElement?.Elements()
                .Select(textStyleElement => textStyleFactory(textStyleElement, null))
                .ToList();

            if (textStyles != null)
            {
                TextStyles.AddRange(textStyles);
            }
        }

        /// <summary>
        /// Releases all resources used by the current instance of the class.
        /// </summary>
        /// <remarks>Only styles that were created from a data object are disposed.
        /// After calling Dispose, the instance should not be used further.</remarks>
        public void Dispose()
        {
            if (!shouldDisposeStyles)
            {
                return;
            }

            // Only styles that implement IDisposable are released.
            foreach (var disposable in TextStyles.OfType<IDisposable>())
            {
                disposable.Dispose();
            }
        }

        /// <summary>
        /// Stores text style information in the specified data object using a serialized XML format.
        /// </summary>
        /// <remarks>The stored XML data can be retrieved by other components that understand the XML
        /// data format,
        /// allowing for interoperability between different parts of the application or between different applications.
        /// </remarks>
        /// <param name="dataObject">The data object to which the text styles will be set.</param>
        public void SetDataObjectData(IDataObject dataObject)
        {
            dataObject.SetData(XmlDataFormat.Name, GenerateXml());
        }

        private string GenerateXml()
        {
            var textStylesElement = new XElement(SerializationConstants.TextStyles);

            foreach (var element in TextStyles)
            {
                textStylesElement.Add(element.CreateXElement(null));
            }

            // Written without indentation to keep the clipboard text compact.
            return new XDocument(textStylesElement).ToString(SaveOptions.DisableFormatting);
        }

        private DataFormats.Format GenerateDataFormat(Type type)
        {
            return DataFormats.GetFormat($"{Application.ProductName}+{type.FullName},{type.Assembly.GetName().Version}+xml");
        }

        private static class SerializationConstants
        {
            public const string TextStyles = "textStyles";
        }
    }
}
