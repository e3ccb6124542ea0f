/*
 * Serves the MCP tools over HTTP on a fixed loopback address as JSON-RPC posted to /mcp, sending
 * each reply back as one server-sent event. TryStart, gated by a feature flag, runs the accept
 * loop on a background task. Each request runs on its own task: it is checked for path, origin and
 * method, then dispatched to initialize, tools/list or tools/call. Tool calls look up the injected
 * tools by exact name and wrap their JSON output as text content. Stop and Dispose cancel the
 * shared token and close the listener, ending the accept loop and any open event streams.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using Zaldaren.Configuration;
using Zaldaren.Diagnostics;
using ElbeLia.Agent.Mcp;
using Microsoft.Extensions.Logging;
using ModelContextProtocol.Protocol;

namespace ElbeLia.Agent.Transport;

internal sealed class HttpMcpAuthoringAgentTransport : IAuthoringAgentTransport
{
    private const string ListenerPrefix = "http://127.0.0.1:39600/";
    private const string McpRoute = "/mcp";
    private const string ProtocolVersion = "2025-11-25";
    private static readonly ILogger Logger = Loggers.AuthoringAgent;
    /// <summary>
    /// Same null rule as the tools' options, so a null id is omitted from the JSON-RPC envelope.
    /// </summary>
    private static readonly JsonSerializerOptions JsonOptions = new()
    {
        DefaultIgnoreCondition = System.Text.Json.Serialization.JsonIgnoreCondition.WhenWritingNull
    };


    /// <summary>
    /// Kept in injection order for tools/list, while toolsByName serves tools/call.
    /// </summary>
    private readonly IReadOnlyList<RegisteredTool> tools;
    private readonly IReadOnlyDictionary<string, RegisteredTool> toolsByName;
    private readonly IFeatureService featureService;
    /// <summary>
    /// Set by TryStart and RunServerAsync and cleared or closed by Dispose, which may run on a
    /// different thread from the accept loop.
    /// </summary>
    private CancellationTokenSource? listenerCts;
    private Task? listenerTask;
    private HttpListener? listener;
    private volatile bool disposed;

    public HttpMcpAuthoringAgentTransport(
        IFeatureService featureService,
        IEnumerable<IAuthoringAgentMcpTool> tools)
    {
        this.featureService = featureService;
        this.tools = tools.Select(tool => new RegisteredTool(tool)).ToArray();
        // Names are matched ordinally, so tools/call is case-sensitive, and two tools with the
        // same definition name make ToDictionary throw during construction.
        toolsByName = this.tools.ToDictionary(tool => tool.Definition.Name, StringComparer.Ordinal);
    }

    public void TryStart()
    {
        if (!featureService.IsAvailable(Features.AuthoringAgentAutomation))
        {
            Logger.LogInformation("Authoring agent MCP transport skipped (feature unavailable).");
            return;
        }

        // A call while the loop still runs does nothing, so one instance has at most one active
        // listener.
        if (listenerTask is { IsCompleted: false })
        {
            return;
        }

        // Resetting disposed lets the transport start again after Stop.
        disposed = false;
        listenerCts = new CancellationTokenSource();
        var token = listenerCts.Token;
        listenerTask = Task.Run(() => RunServerAsync(token), CancellationToken.None);
    }

    public void Stop() => Dispose();

    /// <summary>
    /// Later calls return at once until TryStart runs again. Cancelling fires the registration in
    /// RunServerAsync, and closing the listener directly also unblocks a pending GetContextAsync.
    /// </summary>
    public void Dispose()
    {
        if (disposed)
        {
            return;
        }

        disposed = true;
        listenerCts?.Cancel();
        listener?.Close();
        listenerCts?.Dispose();
        listenerCts = null;
        listenerTask = null;
    }

    private async Task RunServerAsync(CancellationToken cancellationToken)
    {
        // The listener is stored before Start so Dispose can close it while the loop is starting.
        var httpListener = new HttpListener();
        listener = httpListener;
        httpListener.Prefixes.Add(ListenerPrefix);
        try
        {
            httpListener.Start();
        }
        catch (Exception ex)
        {
            // The task ends after logging, so listenerTask counts as completed and a later
            // TryStart tries again.
            Logger.LogError(ex, "Authoring agent MCP transport failed to start at {Prefix}.", ListenerPrefix);
            httpListener.Close();
            return;
        }

        // GetContextAsync takes no token, so closing the listener on cancellation is what unblocks
        // it.
        using var registration = cancellationToken.Register(httpListener.Close);
        Logger.LogInformation("Authoring agent MCP transport listening at {Prefix}{Route}.", ListenerPrefix, McpRoute);
        while (!cancellationToken.IsCancellationRequested)
        {
            HttpListenerContext context;
            try
            {
                // A closed listener surfaces as one of the exceptions below, each treated as
                // shutdown.
                context = await listener.GetContextAsync().ConfigureAwait(false);
            }
            catch (OperationCanceledException)
            {
                break;
            }
            catch (HttpListenerException)
            {
                break;
            }
            catch (ObjectDisposedException)
            {
                break;
            }

            // Requests are not awaited, so a slow tool call or an open event stream does not block
            // accepting others.
            _ = Task.Run(() => HandleRequestAsync(context, cancellationToken), CancellationToken.None);
        }
    }

    /// <summary>
    /// requestId stays null until the id is read, so earlier failures yield an error frame without
    /// an id.
    /// </summary>
    private async Task HandleRequestAsync(HttpListenerContext context, CancellationToken cancellationToken)
    {
        JsonElement? requestId = null;
        try
        {
            if (!string.Equals(context.Request.Url?.AbsolutePath, McpRoute, StringComparison.OrdinalIgnoreCase))
            {
                context.Response.StatusCode = (int)HttpStatusCode.NotFound;
                context.Response.Close();
                return;
            }

            // Requests without an Origin header pass; a present one must parse as an absolute URI
            // with a loopback host, or the request gets 403.
            var origin = context.Request.Headers["Origin"];
            if (!string.IsNullOrEmpty(origin) && !IsLoopbackOrigin(origin))
            {
                context.Response.StatusCode = (int)HttpStatusCode.Forbidden;
                context.Response.Close();
                return;
            }

            // MCP Streamable HTTP opens a long-lived GET SSE stream for server notifications.
            if (string.Equals(context.Request.HttpMethod, "GET", StringComparison.OrdinalIgnoreCase))
            {
                await HandleSseStreamAsync(context.Response, cancellationToken).ConfigureAwait(false);
                return;
            }

            if (!string.Equals(context.Request.HttpMethod, "POST", StringComparison.OrdinalIgnoreCase))
            {
                context.Response.StatusCode = (int)HttpStatusCode.MethodNotAllowed;
                context.Response.Close();
                return;
            }

            using var reader = new StreamReader(context.Request.InputStream, context.Request.ContentEncoding);
            var body = await reader.ReadToEndAsync(cancellationToken).ConfigureAwait(false);
            using var document = JsonDocument.Parse(body);
            var root = document.RootElement;
            // A message without an id is a JSON-RPC notification; it is acknowledged with 202 and
            // never dispatched.
            if (!root.TryGetProperty("id", out var idElement))
            {
                context.Response.StatusCode = (int)HttpStatusCode.Accepted;
                context.Response.Close();
                return;
            }

            // The id is echoed back exactly as sent, whether number or string.
            var id = idElement.Clone();
            requestId = id;
            var method = root.GetProperty("method").GetString();
            object? result = await HandleJsonMethodAsync(method, root, cancellationToken).ConfigureAwait(false);
            await WriteSseResponseAsync(context.Response, id, result, cancellationToken).ConfigureAwait(false);
        }
        catch (Exception ex)
        {
            Logger.LogWarning(ex, "Authoring agent MCP request failed.");
            // Malformed JSON, a missing method, an unknown method or tool, and tool exceptions all
            // end here as an event with code -32603 and the exception message.
            await WriteSseErrorAsync(context.Response, requestId, ex, cancellationToken).ConfigureAwait(false);
        }
    }

    /// <summary>
    /// An unparsable origin counts as not loopback.
    /// </summary>
    private static bool IsLoopbackOrigin(string origin)
        => Uri.TryCreate(origin, UriKind.Absolute, out var originUri) && originUri.IsLoopback;

    /// <summary>
    /// Holds a GET open as an event stream that carries only comment lines; no notifications are
    /// written to it.
    /// </summary>
    private static async Task HandleSseStreamAsync(HttpListenerResponse response, CancellationToken cancellationToken)
    {
        response.StatusCode = (int)HttpStatusCode.OK;
        response.ContentType = "text/event-stream";
        response.SendChunked = true;
        response.Headers["Cache-Control"] = "no-cache,no-store";
        response.Headers["X-Accel-Buffering"] = "no";

        await WriteSseCommentAsync(response, "authoring-agent-mcp", cancellationToken).ConfigureAwait(false);

        // Keep the stream open until the client disconnects or the transport stops.
        try
        {
            while (!cancellationToken.IsCancellationRequested)
            {
                // A keepalive comment goes out every 15 seconds; cancellation ends the loop
                // quietly and finally closes the response.
                await Task.Delay(TimeSpan.FromSeconds(15), cancellationToken).ConfigureAwait(false);
                await WriteSseCommentAsync(response, "keepalive", cancellationToken).ConfigureAwait(false);
            }
        }
        catch (OperationCanceledException)
        {
        }
        finally
        {
            response.Close();
        }
    }

    private async Task<object?> HandleJsonMethodAsync(string? method, JsonElement root, CancellationToken cancellationToken)
    {
        // Any other method throws NotSupportedException, which HandleRequestAsync turns into an
        // error event.
        return method switch
        {
            "initialize" => new
            {
                protocolVersion = ProtocolVersion,
                capabilities = new
                {
                    tools = new { }
                },
                serverInfo = new
                {
                    name = "storyline-authoring-agent",
                    title = "Storyline Authoring Agent",
                    version = AuthoringAgentContractVersion.Current,
                    description = "Staff-gated Storyline authoring automation tools."
                }
            },
            "tools/list" => new
            {
                tools = tools.Select(tool => tool.Definition).ToArray()
            },
            "tools/call" => await HandleToolCallAsync(root.GetProperty("params"), cancellationToken).ConfigureAwait(false),
            _ => throw new NotSupportedException("Unsupported MCP method: " + method)
        };
    }

    /// <summary>
    /// Missing arguments become a default JsonElement of kind Undefined, which the tool helpers
    /// treat as having no fields.
    /// </summary>
    private async Task<object> HandleToolCallAsync(JsonElement parameters, CancellationToken cancellationToken)
    {
        var toolName = parameters.GetProperty("name").GetString();
        var arguments = parameters.TryGetProperty("arguments", out var argumentsElement)
            ? argumentsElement
            : default;

        if (!toolsByName.TryGetValue(toolName!, out var tool))
        {
            throw new NotSupportedException("Unknown MCP tool: " + toolName);
        }

        // A failure result returned by a tool is still an ordinary tool result here; only thrown
        // exceptions become JSON-RPC errors.
        var json = await tool.Handler.InvokeAsync(arguments, cancellationToken).ConfigureAwait(false);
        // The tool's JSON string is returned as one text content item without being parsed again.
        return new
        {
            content = new object[]
            {
                new
                {
                    type = "text",
                    text = json
                }
            }
        };
    }

    private static async Task WriteSseResponseAsync(HttpListenerResponse response, JsonElement id, object? result, CancellationToken cancellationToken)
    {
        var payload = new
        {
            result,
            id,
            jsonrpc = "2.0"
        };
        var json = JsonSerializer.Serialize(payload, JsonOptions);
        await WriteSsePayloadAsync(response, json, cancellationToken).ConfigureAwait(false);
    }

    private static async Task WriteSseErrorAsync(HttpListenerResponse response, JsonElement? id, Exception ex, CancellationToken cancellationToken)
    {
        var payload = new
        {
            error = new
            {
                code = -32603,
                message = ex.Message
            },
            id,
            jsonrpc = "2.0"
        };
        var json = JsonSerializer.Serialize(payload, JsonOptions);
        await WriteSsePayloadAsync(response, json, cancellationToken).ConfigureAwait(false);
    }

    /// <summary>
    /// Each POST gets exactly one event, with the same stream headers as the GET stream, and the
    /// response is then closed.
    /// </summary>
    private static async Task WriteSsePayloadAsync(HttpListenerResponse response, string json, CancellationToken cancellationToken)
    {
        response.StatusCode = (int)HttpStatusCode.OK;
        response.ContentType = "text/event-stream";
        response.SendChunked = true;
        response.Headers["Cache-Control"] = "no-cache,no-store";
        response.Headers["X-Accel-Buffering"] = "no";

        // JsonSerializer writes without indentation, so the JSON fits one data line; the blank
        // line ends the event.
        var frame = "event: message\n" + "data: " + json + "\n\n";
        var bytes = Encoding.UTF8.GetBytes(frame);
        await response.OutputStream.WriteAsync(bytes, 0, bytes.Length, cancellationToken).ConfigureAwait(false);
        response.Close();
    }

    private static async Task WriteSseCommentAsync(HttpListenerResponse response, string comment, CancellationToken cancellationToken)
    {
        // A line starting with a colon is an SSE comment that clients ignore; the flush sends it
        // at once.
        var bytes = Encoding.UTF8.GetBytes(": " + comment + "\n\n");
        await response.OutputStream.WriteAsync(bytes, 0, bytes.Length, cancellationToken).ConfigureAwait(false);
        await response.OutputStream.FlushAsync(cancellationToken).ConfigureAwait(false);
    }

    /// <summary>
    /// Pairs each handler with its MCP Tool definition, built once by McpToolDefinitionFactory when
    /// the transport is constructed.
    /// </summary>
    private sealed class RegisteredTool
    {
        public RegisteredTool(IAuthoringAgentMcpTool handler)
        {
            Handler = handler;
            Definition = McpToolDefinitionFactory.Create(handler);
        }

        public IAuthoringAgentMcpTool Handler { get; }
        public Tool Definition { get; }
    }
}
