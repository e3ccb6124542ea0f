using System.ComponentModel;
using System.Xml;
using Autofac;
using Zaldaren.Configuration;
using Zaldaren.Doubles.Xml;

namespace Zaldaren.Windows.Forms.Publishing
{
    /// <summary>
    /// The properties panel a publish target shows under its settings; a target's own panel
    /// derives from it and writes and reads its part of the target's state.
    /// </summary>
    [ToolboxItem(false)]
    public class PublishPropertiesBase : BaseUserControl
    {
        protected PublishPropertiesBase()
        {
        }

        public PublishPropertiesBase(IPublishTarget target)
        {
            Target = target;
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IPublishTarget Target { get; }

        /// <summary>
        /// Brings the panel up to date with its target's settings.
        /// </summary>
        public virtual void Reload()
        {
        }

        /// <summary>
        /// Whether something in the project allows only HTML5 output; the base panel knows of none.
        /// </summary>
        public virtual bool HasHtml5OnlyReasons() => false;

        public virtual void GetState(IXmlTextWriter writer)
        {
        }

        public virtual void SetState(string state)
        {
        }

        /// <summary>
        /// Lets the user edit the compression settings; returns the settings chosen, or the given
        /// ones when the dialog is cancelled.
        /// </summary>
        protected string ShowPublishCompression(string currentSettings)
        {
            return ContainerFactoryBase.Container.Resolve<IPublishCompressionSettingsProvider>()
                .GetPublishCompressionSettings(currentSettings);
        }

        /// <summary>
        /// The name of the compression the settings hold: custom when their option says so, else the
        /// standard one (also for no settings).
        /// </summary>
        protected static string GetOptimizationString(string compressionSettingsXml)
        {
            var doc = new XmlDocument();
            try
            {
                doc.LoadXml(compressionSettingsXml);
            }
            catch (XmlException)
            {
                return Zaldaren.Resources.Properties.Resources.OptimizedStandard;
            }

            var option = doc.SelectSingleNode("//" + BaseTarget.GlobalAudioCompressionPrefix + "publishcompression/option") as XmlElement;
            return string.Equals(option?.GetAttribute("value"), "custom", System.StringComparison.OrdinalIgnoreCase)
                ? Zaldaren.Resources.Properties.Resources.OptimizedCustom
                : Zaldaren.Resources.Properties.Resources.OptimizedStandard;
        }
    }
}
