/*
 * Holds the size, URL and close request for a browser window that shows a growth engagement, and
 * passes the page's create and update JSON to the growth API without awaiting the calls. The
 * create payload is parsed and kept, so a later close can send a dismissal update with the same
 * name and a UTC timestamp. Closing happens through CloseRequested, which both the close command
 * and a browser load error raise.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Windows.Input;
using Zaldaren.Configuration;
using Zaldaren.Configuration.Subscriptions;
using ElbeLia.Internal;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.Wpf;
using Autofac;
using Microsoft.VisualStudio.Threading;
using Instances = Zaldaren.ThreeSixty.Model.Instances;
using Microsoft.Extensions.Logging;

namespace ElbeLia.Engagement;

/// <summary>view model to build up a window for displaying a growth engagement</summary>
internal sealed class EngagementViewModel : BrowserControlViewModelBase
{
    private int _width;
    private int _height;
    private string _engagementUrl;
    
    private readonly ISubscriptionFeature? _unavailableFeature;
    private readonly IGrowth _api;
    
    public event EventHandler? CloseRequested;
    
    /// <summary>
    /// Gets the width of the window. Wider than the browser to make space for the close button.
    /// </summary>
    public int FormWidth => Width + ButtonMarginWidth;

    /// <summary>
    /// Extra width added beyond the browser: a Width of 900 gives a FormWidth of 950.
    /// </summary>
    public int ButtonMarginWidth { get; } = 50;

    public int Width
    {
        get => _width;
        set
        {
            _width = value;
            NotifyPropertyChanged(nameof(Width));
            // FormWidth is derived from Width, so it must be notified here too, or bindings to it
            // would keep the old value.
            NotifyPropertyChanged(nameof(FormWidth));
        }
    }

    public int Height
    {
        get => _height;
        set
        {
            _height = value;
            NotifyPropertyChanged(nameof(Height));
        }
    }

    public string EngagementUrl
    {
        get => _engagementUrl;
        set
        {
            _engagementUrl = value;
            NotifyPropertyChanged(nameof(EngagementUrl));
        }
    }

    public string UnavailableFeatureName => _unavailableFeature?.Name ?? string.Empty;
    
    public ICommand RequestCloseCommand { get; }

    public EngagementViewModel(
        Size modalSize,
        string engagementUrl = "",
        ISubscriptionFeature? unavailableFeature = null)
    {
        Width = modalSize.Width;
        Height = modalSize.Height;
        EngagementUrl = engagementUrl;
        _unavailableFeature = unavailableFeature;

        IsBrowserVisible = false;
        // The growth API is resolved from the global container when the model is built, so the
        // container must already be set up.
        _api = ContainerFactoryBase.Container.Resolve<IGrowth>();
        RequestCloseCommand = new Command(RequestClose);
    }

    public void CreateEngagement(string json)
    {
        // The payload is parsed first, so a dismissal can be sent later even though the create
        // request itself is not awaited.
        SaveCreateEngagementData(json);
        _api
            .CreateEngagementAsync(json, System.Threading.CancellationToken.None)
            .Forget();
    }

    public void UpdateEngagement(string json)
    {
        _api
            .UpdateEngagementAsync(json, System.Threading.CancellationToken.None)
            .Forget();
    }

    protected override void IncrementPageLoadFailedCount()
    {
        // do nothing
    }

    public override void OnLoadingError()
    {
        base.OnLoadingError();
        // A failed page load closes the window directly, without the dismissal update that the
        // close command sends.
        CloseRequested?.Invoke(this, EventArgs.Empty);
    }
    
    private void RequestClose()
    {
        DismissEngagement();
        CloseRequested?.Invoke(this, EventArgs.Empty);
    }

    private EngagementData? _createEngagementData;

    private void SaveCreateEngagementData(string json)
    {
        try
        {
            _createEngagementData = JsonSerializer.Deserialize<EngagementData>(json, new JsonSerializerOptions { PropertyNamingPolicy = JsonNamingPolicy.CamelCase });
        }
        catch (Exception e)
        {
            // A payload that fails to parse leaves the earlier saved data unchanged, so a later
            // close dismisses using that data or sends nothing.
            Instances.ErrorReporter.SendSilentlyAsync(e).Forget();
            Zaldaren.Diagnostics.Loggers.AiPanel.LogError(e, "Error saving create engagement data");
        }
    }

    /// <summary>
    /// Sends an update to the engagement to mark it as dismissed.
    /// </summary>
    private void DismissEngagement()
    {
        // No data was saved from a create call, so there is no name to dismiss.
        if (_createEngagementData is null)
        {
            return;
        }
        
        // The update holds only the name and the dismissal time, formatted in UTC to milliseconds
        // with a trailing Z.
        var updateJson = JsonSerializer.Serialize(new EngagementData
        {
            Name = _createEngagementData.Name,
            DismissedAt = DateTime.UtcNow.ToString("yyyy-MM-ddTHH:mm:ss.fffZ", CultureInfo.InvariantCulture)
        });

        _api
            .UpdateEngagementAsync(updateJson, System.Threading.CancellationToken.None)
            .Forget();
    }
}
