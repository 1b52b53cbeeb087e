// Stand-in for the Unity engine: WWW and WWWForm. The HTTP request is made for real (System.Net.Http), but
// synchronously inside the constructor with a 10 second timeout, so isDone is true at once and runs repeat.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;

namespace UnityEngine
{
    public class WWW : IDisposable
    {
        private static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };

        private byte[] data = new byte[0];
        private readonly Dictionary<string, string> headers = new Dictionary<string, string>();

        /// <summary>GET request.</summary>
        public WWW(string url)
        {
            Send(url, null, null);
        }

        /// <summary>POST of the form's fields (urlencoded).</summary>
        public WWW(string url, WWWForm form)
        {
            Send(url, form.data, form.headers);
        }

        /// <summary>POST of raw bytes (a null body makes a GET, as in Unity).</summary>
        public WWW(string url, byte[] postData)
        {
            Send(url, postData, null);
        }

        /// <summary>POST of raw bytes with request headers (a null body makes a GET).</summary>
        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            Send(url, postData, headers);
        }

        /// <summary>Always true: the request finished in the constructor.</summary>
        public bool isDone { get { return true; } }

        /// <summary>Null on success; the HTTP status line ("404 Not Found") or the failure message otherwise.</summary>
        public string error { get; private set; }

        public byte[] bytes { get { return data; } }

        /// <summary>The body as UTF-8 text.</summary>
        public string text { get { return Encoding.UTF8.GetString(data); } }

        /// <summary>A new texture loaded from the body.</summary>
        public Texture2D texture
        {
            get
            {
                var t = new Texture2D(2, 2);
                t.LoadImage(data);
                return t;
            }
        }

        /// <summary>Response headers, names in capitals as Unity gives them, plus "STATUS" with the status line.</summary>
        public Dictionary<string, string> responseHeaders { get { return headers; } }

        public void Dispose()
        {
        }

        private void Send(string url, byte[] body, Dictionary<string, string> requestHeaders)
        {
            try
            {
                var request = new HttpRequestMessage(body == null ? HttpMethod.Get : HttpMethod.Post, url);
                if (body != null)
                {
                    request.Content = new ByteArrayContent(body);
                    request.Content.Headers.ContentType = new MediaTypeHeaderValue("application/x-www-form-urlencoded");
                }
                if (requestHeaders != null)
                {
                    foreach (var kv in requestHeaders)
                    {
                        if (request.Content != null && kv.Key.StartsWith("Content-", StringComparison.OrdinalIgnoreCase))
                        {
                            request.Content.Headers.Remove(kv.Key);
                            request.Content.Headers.TryAddWithoutValidation(kv.Key, kv.Value);
                        }
                        else
                        {
                            request.Headers.TryAddWithoutValidation(kv.Key, kv.Value);
                        }
                    }
                }
                using (HttpResponseMessage response = client.Send(request))
                {
                    var ms = new MemoryStream();
                    using (Stream s = response.Content.ReadAsStream())
                        s.CopyTo(ms);
                    data = ms.ToArray();

                    string status = string.Format("{0} {1}", (int)response.StatusCode, response.ReasonPhrase);
                    headers["STATUS"] = string.Format("HTTP/{0} {1}", response.Version, status);
                    foreach (var h in response.Headers)
                        headers[h.Key.ToUpperInvariant()] = string.Join(", ", h.Value);
                    foreach (var h in response.Content.Headers)
                        headers[h.Key.ToUpperInvariant()] = string.Join(", ", h.Value);
                    if (!response.IsSuccessStatusCode)
                        error = status;
                }
            }
            catch (Exception e)
            {
                error = e.Message;
            }
        }
    }

    /// <summary>Form fields for a WWW POST, sent urlencoded.</summary>
    public class WWWForm
    {
        private readonly StringBuilder body = new StringBuilder();

        public WWWForm()
        {
        }

        public void AddField(string fieldName, string value)
        {
            if (body.Length > 0)
                body.Append('&');
            body.Append(Uri.EscapeDataString(fieldName)).Append('=').Append(Uri.EscapeDataString(value ?? ""));
        }

        public void AddField(string fieldName, int i)
        {
            AddField(fieldName, i.ToString(System.Globalization.CultureInfo.InvariantCulture));
        }

        /// <summary>The fields as urlencoded bytes.</summary>
        public byte[] data { get { return Encoding.UTF8.GetBytes(body.ToString()); } }

        public Dictionary<string, string> headers
        {
            get { return new Dictionary<string, string> { { "Content-Type", "application/x-www-form-urlencoded" } }; }
        }
    }
}
