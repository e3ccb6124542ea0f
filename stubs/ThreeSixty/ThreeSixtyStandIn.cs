// Stand-in for the 360 cloud the desktop service talks to: the web API gateway (review items, stock
// media, products, subscriptions, cloud projects, AI Connect's 3D objects, the services' status pages), Reach 360's courses, its OpenID Connect sign-in server and the Yurl upload service,
// none of which can be had here. One small HTTP service on 127.0.0.1 and a free port; the clients
// reach it through their own URL settings (the API URI override file). It answers from the state it
// keeps: uploads are stored and served back, review items are made from stored uploads and listed
// in their manifest, stock media searches the stored media, a 3D object is made of the picture sent, the product manifest lists the products
// put on it, and only the tokens it issued (and has not expired) are accepted. The subscription
// service never reports a subscription.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace Zaldaren.Stubs.ThreeSixty
{
    /// <summary>The 360 cloud stand-in; <see cref="Start"/> serves it until disposed.</summary>
    public sealed partial class ThreeSixtyStandIn : IDisposable
    {
        private readonly HttpListener listener = new HttpListener();
        private readonly ConcurrentDictionary<string, string> pendingUploads = new ConcurrentDictionary<string, string>();
        private readonly ConcurrentDictionary<string, StoredFile> uploads = new ConcurrentDictionary<string, StoredFile>();
        private readonly ConcurrentDictionary<string, string> codes = new ConcurrentDictionary<string, string>();
        private readonly ConcurrentDictionary<string, Token> accessTokens = new ConcurrentDictionary<string, Token>();
        private readonly ConcurrentDictionary<string, string> refreshTokens = new ConcurrentDictionary<string, string>();
        private readonly List<Dictionary<string, object>> reviewItems = new List<Dictionary<string, object>>();
        private readonly List<Dictionary<string, object>> products = new List<Dictionary<string, object>>();
        private readonly byte[] signingKey = Guid.NewGuid().ToByteArray();

        private ThreeSixtyStandIn(int port)
        {
            BaseAddress = new Uri($"http://127.0.0.1:{port}/");
            listener.Prefixes.Add(BaseAddress.ToString());
        }

        public Uri BaseAddress { get; }

        /// <summary>How long an issued access token is accepted.</summary>
        public TimeSpan AccessTokenLifetime { get; set; } = TimeSpan.FromHours(1);

        /// <summary>Every request served, as "METHOD path", in order.</summary>
        public ConcurrentQueue<string> Requests { get; } = new ConcurrentQueue<string>();

        public static ThreeSixtyStandIn Start()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();

            var standIn = new ThreeSixtyStandIn(port);
            standIn.listener.Start();
            Task.Run(standIn.ServeAsync);
            return standIn;
        }

        /// <summary>
        /// What the browser sign-in page hands back to the program's redirect once the user has
        /// signed in: a one-time code for that user.
        /// </summary>
        public string SignInUser(string email)
        {
            var code = NewId();
            codes[code] = email;
            return code;
        }

        /// <summary>
        /// Puts a product (a Windows desktop release of a family on a channel, ruby-cased as the
        /// manifest names them), with one stored upload as its package, on the product manifest.
        /// </summary>
        public void PublishProduct(string id, string version, string uploadKey, string family = "storyline360", string channel = "stable")
        {
            var file = uploads[uploadKey];
            lock (products)
            {
                products.Add(new Dictionary<string, object>
                {
                    ["id"] = id,
                    ["name"] = id,
                    ["version"] = version,
                    ["product_family"] = family,
                    ["product_channel"] = channel,
                    ["platform"] = new Dictionary<string, object> { ["os"] = "Windows", ["type"] = "x86" },
                    ["published_at"] = DateTime.UtcNow.ToString("o"),
                    ["package"] = new Dictionary<string, object> { ["url"] = UploadUri(uploadKey).ToString(), ["md5_checksum"] = Md5Hex(file.Content), ["file_size"] = file.Content.Length }
                });
            }
        }

        /// <summary>Stores a file as if it had been uploaded under the key prefix (stock media: "stock-media/photo"), and gives its key.</summary>
        public string Store(string fileName, byte[] content, string keyPrefix = "stand-in")
        {
            var key = $"{keyPrefix}/{NewId()}/{fileName}";
            uploads[key] = new StoredFile(fileName, content);
            return key;
        }

        public byte[] GetUpload(string key) => uploads.TryGetValue(key, out var file) ? file.Content : null;

        /// <summary>The package of the last review item of a title, or null.</summary>
        public byte[] GetReviewPackage(string title)
        {
            lock (reviewItems)
            {
                var package = (Dictionary<string, object>)reviewItems.LastOrDefault(item => (string)item["title"] == title)?["package"];
                return package == null ? null : GetUpload(Uri.UnescapeDataString(new Uri((string)package["url"]).AbsolutePath.Substring("/uploads/".Length)));
            }
        }

        public void Dispose()
        {
            listener.Close();
        }

        private async Task ServeAsync()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = await listener.GetContextAsync().ConfigureAwait(false);
                }
                catch (Exception) when (!listener.IsListening)
                {
                    return;
                }
                catch (HttpListenerException)
                {
                    return;
                }

                _ = Task.Run(() => Handle(context));
            }
        }

        private void Handle(HttpListenerContext context)
        {
            var request = context.Request;
            var response = context.Response;
            var path = request.Url.AbsolutePath.TrimEnd('/');
            Requests.Enqueue($"{request.HttpMethod} {path}");
            try
            {
                var body = ReadBody(request);
                var result = Route(request, path, body);
                response.StatusCode = result.Status;
                if (result.Location != null)
                {
                    response.RedirectLocation = result.Location;
                }

                response.ContentType = result.ContentType;
                response.OutputStream.Write(result.Body, 0, result.Body.Length);
            }
            catch (Exception exception)
            {
                // A request the stand-in cannot make sense of is a server error, as on the real service.
                response.StatusCode = 500;
                var bytes = Encoding.UTF8.GetBytes(Json.Write(new Dictionary<string, object> { ["error"] = exception.GetType().Name }));
                response.OutputStream.Write(bytes, 0, bytes.Length);
            }
            finally
            {
                response.Close();
            }
        }

        private Result Route(HttpListenerRequest request, string path, byte[] body)
        {
            var method = request.HttpMethod;
            if (method == "GET" && path == "/.well-known/openid-configuration")
            {
                return Result.FromJson(200, new Dictionary<string, object>
                {
                    ["issuer"] = BaseAddress.ToString().TrimEnd('/'),
                    ["authorization_endpoint"] = new Uri(BaseAddress, "connect/authorize").ToString(),
                    ["token_endpoint"] = new Uri(BaseAddress, "connect/token").ToString(),
                    ["end_session_endpoint"] = new Uri(BaseAddress, "connect/endsession").ToString(),
                    ["jwks_uri"] = new Uri(BaseAddress, ".well-known/jwks").ToString(),
                    ["response_types_supported"] = new object[] { "code" },
                    ["subject_types_supported"] = new object[] { "public" },
                    ["id_token_signing_alg_values_supported"] = new object[] { "HS256" }
                });
            }

            if (method == "GET" && path == "/.well-known/jwks")
            {
                return Result.FromJson(200, new Dictionary<string, object> { ["keys"] = new object[0] });
            }

            if (method == "POST" && path == "/connect/token")
            {
                return IssueTokens(ParseForm(Encoding.UTF8.GetString(body)));
            }

            if (method == "PUT" && path.StartsWith("/uploads/", StringComparison.Ordinal))
            {
                return PutUpload(Uri.UnescapeDataString(path.Substring("/uploads/".Length)), request, body);
            }

            if (method == "GET" && path.StartsWith("/uploads/", StringComparison.Ordinal))
            {
                return uploads.TryGetValue(Uri.UnescapeDataString(path.Substring("/uploads/".Length)), out var file)
                    ? new Result(200, file.Content, "application/octet-stream")
                    : Result.FromJson(404, new Dictionary<string, object> { ["error"] = "not_found" });
            }

            // The services' status pages: every service is up.
            if (method == "GET" && path.StartsWith("/status/", StringComparison.Ordinal))
            {
                return Result.FromJson(200, new Dictionary<string, object> { ["name"] = path.Substring(path.LastIndexOf('/') + 1), ["components"] = new object[0], ["status"] = "Operational" });
            }

            var cloudManager = RouteCloudManager(request, path, body);
            if (cloudManager != null)
            {
                return cloudManager;
            }

            // Everything below is the signed-in API: only a live token this service issued passes.
            var user = Authenticate(request);
            if (user == null)
            {
                return Result.FromJson(401, new Dictionary<string, object> { ["error"] = "invalid_token" });
            }

            var threeDObjects = RouteAiConnect3DObjects(request, path, body);
            if (threeDObjects != null)
            {
                return threeDObjects;
            }

            var courses = RouteReachCourses(request, path, body);
            if (courses != null)
            {
                return courses;
            }

            if (method == "GET" && path.EndsWith("/yurl", StringComparison.Ordinal))
            {
                return RequestUpload(request.QueryString);
            }

            if (path == "/review/items")
            {
                return method == "POST" ? CreateReviewItem(Json.ReadObject(Encoding.UTF8.GetString(body))) : ListReviewItems();
            }

            if (method == "GET" && path == "/content-library/images")
            {
                return SearchStockMedia(request.QueryString);
            }

            if (method == "GET" && path.StartsWith("/products", StringComparison.Ordinal))
            {
                lock (products)
                {
                    return Result.FromJson(200, new Dictionary<string, object> { ["version"] = products.Count.ToString(), ["products"] = products.ToArray() });
                }
            }

            if (path.StartsWith("/subscriptions/api", StringComparison.Ordinal))
            {
                return Result.FromJson(404, new Dictionary<string, object> { ["error"] = "no_subscription" });
            }

            return Result.FromJson(404, new Dictionary<string, object> { ["error"] = "not_found" });
        }

        private Result IssueTokens(System.Collections.Specialized.NameValueCollection form)
        {
            string email;
            switch (form["grant_type"])
            {
                case "authorization_code" when form["code"] != null && codes.TryRemove(form["code"], out email):
                case "refresh_token" when form["refresh_token"] != null && refreshTokens.TryRemove(form["refresh_token"], out email):
                    break;
                default:
                    return Result.FromJson(400, new Dictionary<string, object> { ["error"] = "invalid_grant" });
            }

            var accessToken = NewId();
            var refreshToken = NewId();
            var expires = DateTime.UtcNow + AccessTokenLifetime;
            accessTokens[accessToken] = new Token(email, expires);
            refreshTokens[refreshToken] = email;
            return Result.FromJson(200, new Dictionary<string, object>
            {
                ["access_token"] = accessToken,
                ["id_token"] = IdToken(email, expires, form["client_id"]),
                ["refresh_token"] = refreshToken,
                ["token_type"] = "Bearer",
                ["expires_in"] = (int)AccessTokenLifetime.TotalSeconds
            });
        }

        private string Authenticate(HttpListenerRequest request)
        {
            var header = request.Headers["Authorization"];
            if (header == null || !header.StartsWith("Bearer ", StringComparison.Ordinal))
            {
                return null;
            }

            var token = header.Substring("Bearer ".Length);
            if (accessTokens.TryGetValue(token, out var issued) && issued.Expires > DateTime.UtcNow)
            {
                return issued.Email;
            }

            // The id token issued with an access token is accepted too (the upload service takes it).
            var idToken = accessTokens.Values.FirstOrDefault(t => t.Expires > DateTime.UtcNow && IdTokenMatches(token, t));
            return idToken?.Email;
        }

        private Result RequestUpload(System.Collections.Specialized.NameValueCollection query)
        {
            var key = $"{query["keyPrefix"]}/{NewId()}/{query["fileName"]}";
            pendingUploads[key] = query["md5"];
            return Result.FromJson(200, new Dictionary<string, object>
            {
                ["key"] = key,
                ["type"] = MimeType(query["fileName"]),
                ["url"] = UploadUri(key).ToString()
            });
        }

        private Result PutUpload(string key, HttpListenerRequest request, byte[] body)
        {
            if (!pendingUploads.TryRemove(key, out var md5))
            {
                return Result.FromJson(403, new Dictionary<string, object> { ["error"] = "no_upload_requested" });
            }

            using (var hash = MD5.Create())
            {
                var bodyMd5 = Convert.ToBase64String(hash.ComputeHash(body));
                if (md5 != null && (bodyMd5 != md5 || request.Headers["Content-MD5"] != md5))
                {
                    return Result.FromJson(400, new Dictionary<string, object> { ["error"] = "bad_digest" });
                }
            }

            uploads[key] = new StoredFile(key.Substring(key.LastIndexOf('/') + 1), body);
            return new Result(200, new byte[0], "text/plain");
        }

        private Result CreateReviewItem(Dictionary<string, object> body)
        {
            var package = (Dictionary<string, object>)body["package"];
            var thumbnail = (Dictionary<string, object>)body["thumbnail"];
            foreach (var part in new[] { package, thumbnail })
            {
                if (!uploads.TryGetValue((string)part["key"], out var file) || Md5Hex(file.Content) != (string)part["md5_checksum"])
                {
                    return Result.FromJson(422, new Dictionary<string, object> { ["error"] = "upload_missing", ["key"] = part["key"] });
                }
            }

            var id = NewId();
            var item = new Dictionary<string, object>
            {
                ["id"] = id,
                ["product"] = body["product"],
                ["project_id"] = body["project_id"],
                ["title"] = body["title"],
                ["url"] = new Uri(BaseAddress, "review/" + id).ToString(),
                ["thumbnail"] = new Dictionary<string, object> { ["url"] = "uploads/" + thumbnail["key"], ["md5_checksum"] = thumbnail["md5_checksum"] },
                ["package"] = new Dictionary<string, object> { ["url"] = UploadUri((string)package["key"]).ToString(), ["md5_checksum"] = package["md5_checksum"] }
            };
            lock (reviewItems)
            {
                reviewItems.Add(item);
            }

            return Result.FromJson(201, item);
        }

        private Result ListReviewItems()
        {
            lock (reviewItems)
            {
                return Result.FromJson(200, reviewItems.ToArray());
            }
        }

        private Result SearchStockMedia(System.Collections.Specialized.NameValueCollection query)
        {
            const int pageSize = 20;
            var text = query["query"] ?? string.Empty;
            var type = query["type"] ?? "photo";
            var page = int.TryParse(query["page"], out var p) && p > 0 ? p : 1;
            var matches = uploads
                .Where(upload => upload.Key.StartsWith("stock-media/" + type + "/", StringComparison.Ordinal)
                                 && upload.Value.FileName.IndexOf(text, StringComparison.OrdinalIgnoreCase) >= 0)
                .OrderBy(upload => upload.Key, StringComparer.Ordinal)
                .ToList();
            var results = matches.Skip((page - 1) * pageSize).Take(pageSize).Select(upload => (object)new Dictionary<string, object>
            {
                ["id"] = upload.Key,
                ["title"] = Path.GetFileNameWithoutExtension(upload.Value.FileName),
                ["url"] = UploadUri(upload.Key).ToString(),
                ["download_url"] = UploadUri(upload.Key).ToString(),
                ["thumbnail_url"] = UploadUri(upload.Key).ToString(),
                ["type"] = type
            }).ToArray();
            return Result.FromJson(200, new Dictionary<string, object> { ["results"] = results, ["more_results"] = matches.Count > page * pageSize });
        }

        private Uri UploadUri(string key) => new Uri(BaseAddress, "uploads/" + string.Join("/", key.Split('/').Select(Uri.EscapeDataString)));

        private string IdToken(string email, DateTime expires, string audience)
        {
            var header = Base64Url(Encoding.UTF8.GetBytes(Json.Write(new Dictionary<string, object> { ["alg"] = "HS256", ["typ"] = "JWT" })));
            var payload = Base64Url(Encoding.UTF8.GetBytes(Json.Write(new Dictionary<string, object>
            {
                ["iss"] = BaseAddress.ToString().TrimEnd('/'),
                ["sub"] = email,
                ["email"] = email,
                ["aud"] = audience ?? "desktop",
                ["iat"] = (long)(DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalSeconds,
                ["exp"] = (long)(expires - new DateTime(1970, 1, 1)).TotalSeconds
            })));
            using (var hmac = new HMACSHA256(signingKey))
            {
                return header + "." + payload + "." + Base64Url(hmac.ComputeHash(Encoding.ASCII.GetBytes(header + "." + payload)));
            }
        }

        private bool IdTokenMatches(string token, Token issued)
        {
            var parts = token.Split('.');
            if (parts.Length != 3)
            {
                return false;
            }

            using (var hmac = new HMACSHA256(signingKey))
            {
                if (Base64Url(hmac.ComputeHash(Encoding.ASCII.GetBytes(parts[0] + "." + parts[1]))) != parts[2])
                {
                    return false;
                }
            }

            var payload = Json.ReadObject(Encoding.UTF8.GetString(FromBase64Url(parts[1])));
            return (string)payload["sub"] == issued.Email;
        }

        private static string MimeType(string fileName)
        {
            switch (Path.GetExtension(fileName ?? string.Empty).ToLowerInvariant())
            {
                case ".png": return "image/png";
                case ".jpg":
                case ".jpeg": return "image/jpeg";
                case ".zip": return "application/zip";
                case ".json": return "application/json";
                default: return "application/octet-stream";
            }
        }

        private static System.Collections.Specialized.NameValueCollection ParseForm(string form)
        {
            var values = new System.Collections.Specialized.NameValueCollection();
            foreach (var pair in form.Split(new[] { '&' }, StringSplitOptions.RemoveEmptyEntries))
            {
                var separator = pair.IndexOf('=');
                var name = separator < 0 ? pair : pair.Substring(0, separator);
                var value = separator < 0 ? string.Empty : pair.Substring(separator + 1);
                values.Add(Uri.UnescapeDataString(name.Replace('+', ' ')), Uri.UnescapeDataString(value.Replace('+', ' ')));
            }

            return values;
        }

        private static byte[] ReadBody(HttpListenerRequest request)
        {
            using (var memory = new MemoryStream())
            {
                request.InputStream.CopyTo(memory);
                return memory.ToArray();
            }
        }

        private static string Md5Hex(byte[] content)
        {
            using (var md5 = MD5.Create())
            {
                return string.Concat(md5.ComputeHash(content).Select(b => b.ToString("x2")));
            }
        }

        private static string NewId() => Guid.NewGuid().ToString("N");

        private static string Base64Url(byte[] bytes) => Convert.ToBase64String(bytes).TrimEnd('=').Replace('+', '-').Replace('/', '_');

        private static byte[] FromBase64Url(string text)
        {
            var padded = text.Replace('-', '+').Replace('_', '/');
            return Convert.FromBase64String(padded.PadRight(padded.Length + (4 - padded.Length % 4) % 4, '='));
        }

        private sealed class StoredFile
        {
            public StoredFile(string fileName, byte[] content)
            {
                FileName = fileName;
                Content = content;
            }

            public string FileName { get; }

            public byte[] Content { get; }
        }

        private sealed class Token
        {
            public Token(string email, DateTime expires)
            {
                Email = email;
                Expires = expires;
            }

            public string Email { get; }

            public DateTime Expires { get; }
        }

        private sealed class Result
        {
            public Result(int status, byte[] body, string contentType)
            {
                Status = status;
                Body = body;
                ContentType = contentType;
            }

            public int Status { get; }

            public byte[] Body { get; }

            public string ContentType { get; }

            public string Location { get; set; }

            public static Result FromJson(int status, object value) => new Result(status, Encoding.UTF8.GetBytes(Json.Write(value)), "application/json");
        }
    }
}
