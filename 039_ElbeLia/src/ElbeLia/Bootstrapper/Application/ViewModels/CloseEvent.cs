using ElbeLia.Bootstrapper.Application.Views;
using Microsoft.Practices.Prism.PubSubEvents;

namespace ElbeLia.Bootstrapper.Application.ViewModels;

/// <summary>
/// The payload is the view to close. Subscribers compare it to decide which window closes.
/// </summary>
internal sealed class CloseEvent : PubSubEvent<TopLevelView>
{
}
