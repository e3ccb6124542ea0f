/*
 * Downloads a JSON document of language data for the current UI language from one of four CDN
 * addresses, chosen by subscription region and a staging flag in the refresh-token data.
 * PopulateAsync builds the address from the culture's two-letter language code.
 * GetLanguagesJsonAsync downloads the bytes through a proxy-aware HTTP client and decodes them as
 * UTF-8. A non-blank result is written to a cache keyed by the address; otherwise the cached copy
 * is read. Failures are logged and fall back to the cache instead of propagating.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Text;
using Zaldaren.Configuration;
using Zaldaren.Diagnostics;
using Zaldaren.Net.Http;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.Web;
using Microsoft.Extensions.Logging;
using System.Threading.Tasks;

namespace ElbeLia.Localization;

internal sealed class LanguageDataByCodeDownloader
{
  private const string StageUrlFormat = "https://cdn.staging.example/" +
      "course-translations-cdn/" +
      "languageDataByCode-{0}.json";

  private const string StageUrlEuFormat = "https://cdn.eu.staging.example/" +
      "course-translations-cdn/" +
      "languageDataByCode-{0}.json";

  private const string ProdUrlFormat = "https://cdn.production.example/" +
      "course-translations-cdn/" +
      "languageDataByCode-{0}.json";

  private const string ProdUrlEuFormat = "https://cdn.eu.production.example/" +
      "course-translations-cdn/" +
      "languageDataByCode-{0}.json";

  private readonly IHttpClientFactory httpClientFactory;
  private readonly IProxyProvider proxyProvider;
  private readonly IRefreshTokenDataProvider refreshTokenDataProvider;
  private readonly ICultureSetting cultureSetting;

  public LanguageDataByCodeDownloader(
    IHttpClientFactory httpClientFactory,
    IProxyProvider proxyProvider,
    IRefreshTokenDataProvider refreshTokenDataProvider,
    ICultureSetting cultureSetting)
  {
    this.httpClientFactory = httpClientFactory;
    this.proxyProvider = proxyProvider;
    this.refreshTokenDataProvider = refreshTokenDataProvider;
    this.cultureSetting = cultureSetting;
  }

  public async Task<string> PopulateAsync(SubscriptionRegion subscriptionRegion)
  {
    // For example, a de-DE culture yields "de", which fills the {0} in the chosen format to give a
    // file name ending in languageDataByCode-de.json.
    var locale = cultureSetting.Culture.TwoLetterISOLanguageName;
    var url = GetCdnUrl(subscriptionRegion, locale);

    return await GetLanguagesJsonAsync(url).ConfigureAwait(false);
  }

  private string GetCdnUrl(SubscriptionRegion subscriptionRegion, string locale)
  {
    // The TryGetValue result is not checked. The staging format is used only when the stored value
    // is a boxed bool true; a missing key or any other value selects production.
    refreshTokenDataProvider.RefreshTokenData.TryGetValue("is_stage", out var isStageObj);
    // Any region other than US uses the EU host pair.
    var format = subscriptionRegion == SubscriptionRegion.US
        ? (isStageObj is true ? StageUrlFormat : ProdUrlFormat)
        : (isStageObj is true ? StageUrlEuFormat : ProdUrlEuFormat);
    return string.Format(CultureInfo.InvariantCulture, format, locale);
  }

  private async Task<string> GetLanguagesJsonAsync(string url)
  {
    using var httpClient = httpClientFactory.Create(proxyProvider);

    void LogError(object? sender, AsyncCompletedEventArgs e)
    {
      if (e.Error != null)
      {
        Loggers.Translation.LogError(
          e.Error,
          "Failed to download language metadata from {Url}",
          url);
      }
    }

    // The handler logs errors reported through the client's completion event. It is detached in
    // the finally block, on both the success and failure paths.
    httpClient.DownloadDataCompleted += LogError;

    string? jsonString = null;
    try
    {
      var data = await httpClient.DownloadDataAsync(new Uri(url)).ConfigureAwait(false);
      // A null or zero-length download leaves jsonString null, so the cache branch below takes
      // over.
      if (data is { Length: > 0 })
      {
        jsonString = Encoding.UTF8.GetString(data);
      }

      var cache = new ContentDeliveryNetworkCache(url);
      // Whitespace-only text also counts as missing. Only a non-blank download overwrites the
      // cached copy.
      if (string.IsNullOrWhiteSpace(jsonString))
      {
        jsonString = cache.ReadAsString();
      }
      else
      {
        cache.WriteAsString(jsonString);
      }

      return jsonString;
    }
    catch (Exception exception)
    {
      Loggers.Translation.LogError(
        exception,
        "Failed to load language metadata from {Url}",
        url);

      // On failure this is the downloaded text if it was decoded, otherwise the cached copy if
      // one can be read, otherwise null.
      if (string.IsNullOrWhiteSpace(jsonString))
      {
        // If the first cache read threw, jsonString is still blank here, so the cache is tried
        // once more. This nested try keeps a second failure from escaping; that failure is logged.
        try
        {
          jsonString = new ContentDeliveryNetworkCache(url).ReadAsString();
        }
        catch (Exception cacheException)
        {
          Loggers.Translation.LogError(
            cacheException,
            "Failed to read cached language metadata for {Url}",
            url);
        }
      }

      return jsonString;
    }
    finally
    {
      httpClient.DownloadDataCompleted -= LogError;
    }
  }
}
