/*
 * Represents one selectable image size for WPF binding. The constructor resolves
 * AiConnectImagesHelper from the global container and uses it to turn an AiImageSize into its
 * pixel width, height and API string. IsSelected raises a change notification only when its value
 * actually changes.
 */
using Zaldaren.Configuration;
using Zaldaren.Design.Ai;
using ElbeLia.AI.Utils;
using Autofac;
using Zaldaren;

namespace ElbeLia.Ai.Images.ViewModel
{
    internal class AiImageSizeOption : NotifyPropertyChangedSource
    {
        public string Id { get; }
        public int Width { get; }
        public int Height { get; }
        public string ToolTip { get; }
        public System.Windows.Media.ImageSource ImageSource { get; }

        private bool isSelected;

        public string ApiValue { get; }

        public bool IsSelected
        {
            get => isSelected;
            set
            {
                // Returning early on an unchanged value avoids redundant notifications to bound
                // views.
                if (isSelected == value) return;
                isSelected = value;
                NotifyPropertyChanged();
            }
        }

        public AiImageSizeOption(AiImageSize aiImageSize,
            string toolTip,
            System.Windows.Media.ImageSource imageSource)
        {
            // The global container must already be built before any option is constructed; if
            // resolution fails, the exception comes out of this constructor.
            var aiImagesHelper = ContainerFactoryBase.Container.Resolve<AiConnectImagesHelper>();
            Id = aiImageSize.GetIdAttribute();
            var size = aiImagesHelper.GetSize(aiImageSize);
            ApiValue = aiImagesHelper.GetSizeApiString(size);
            Width = size.Width;
            Height = size.Height;
            ToolTip = toolTip;
            ImageSource = imageSource;
        }
    }
}
