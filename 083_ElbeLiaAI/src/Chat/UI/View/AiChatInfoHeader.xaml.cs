using Autofac;
using Zaldaren.Configuration;
using ElbeLia.AI.Chat.UI.ViewModel;
using System.Windows.Controls;

namespace ElbeLia.AI.Chat.UI.View;

/// <summary>
/// Chat information header.
/// </summary>
public partial class AiChatInfoHeader : UserControl
{
    /// <summary>
    /// Initializes a new instance of the <see cref="AiChatInfoHeader"/> class.
    /// </summary>
    public AiChatInfoHeader()
    {
        InitializeComponent();
        // The view model comes from the global Autofac container, so the container must be built
        // before this control is created.
        DataContext = ContainerFactoryBase.Container.Resolve<AiChatInfoHeaderViewModel>();
    }
}
