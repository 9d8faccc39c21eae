// Stand-in for the Unity engine (not rebuilt): WWW and WWWForm, handing the request on to System.Net.Http.HttpClient; a coroutine yielding a WWW resumes once it is done.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public sealed class WWW : IDisposable
    {
        static readonly HttpClient s_Client = new HttpClient();
        Task<HttpResponseMessage> m_Request;
        byte[] m_Bytes;
        string m_Error;
        bool m_Finished;
        Texture2D m_Texture;

        public WWW(string url)
        {
            Send(url, null, null, null);
        }

        public WWW(string url, WWWForm form)
        {
            Send(url, form == null ? null : form.data, form == null ? null : form.headers, form == null ? null : form.ContentType);
        }

        public WWW(string url, byte[] postData)
        {
            Send(url, postData, null, null);
        }

        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            Send(url, postData, headers, null);
        }

        // GET, or POST when there is data; a file:// address is read from the disk at once.
        void Send(string url, byte[] postData, Dictionary<string, string> headers, string contentType)
        {
            this.url = url;
            try
            {
                if (url != null && url.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
                {
                    m_Bytes = System.IO.File.ReadAllBytes(new Uri(url).LocalPath);
                    m_Finished = true;
                    return;
                }
                HttpRequestMessage req = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, url);
                if (postData != null)
                {
                    req.Content = new ByteArrayContent(postData);
                    req.Content.Headers.TryAddWithoutValidation("Content-Type", contentType ?? "application/x-www-form-urlencoded");
                }
                if (headers != null)
                    foreach (KeyValuePair<string, string> h in headers)
                        if (!req.Headers.TryAddWithoutValidation(h.Key, h.Value) && req.Content != null)
                        {
                            req.Content.Headers.Remove(h.Key);
                            req.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
                        }
                m_Request = s_Client.SendAsync(req);
            }
            catch (Exception e)
            {
                m_Error = e.Message;
                m_Bytes = new byte[0];
                m_Finished = true;
            }
        }

        public string url { get; private set; }

        public bool isDone
        {
            get
            {
                if (!m_Finished && m_Request != null && m_Request.IsCompleted) Finish();
                return m_Finished;
            }
        }

        public float progress { get { return isDone ? 1f : 0f; } }

        // Reading the result before the request is done waits for it, as Unity blocks too.
        void Wait()
        {
            if (m_Finished) return;
            try
            {
                m_Request.Wait();
            }
            catch (Exception)
            {
            }
            Finish();
        }

        void Finish()
        {
            if (m_Finished) return;
            m_Finished = true;
            try
            {
                HttpResponseMessage resp = m_Request.Result;
                m_Bytes = resp.Content.ReadAsByteArrayAsync().Result;
                ResponseHeaders = new Dictionary<string, string>();
                foreach (KeyValuePair<string, IEnumerable<string>> h in resp.Headers)
                    ResponseHeaders[h.Key.ToUpperInvariant()] = string.Join(",", h.Value);
                if (!resp.IsSuccessStatusCode) m_Error = (int)resp.StatusCode + " " + resp.ReasonPhrase;
            }
            catch (Exception e)
            {
                Exception inner = e is AggregateException && e.InnerException != null ? e.InnerException : e;
                m_Error = inner.Message;
                m_Bytes = new byte[0];
            }
        }

        public string error
        {
            get
            {
                Wait();
                return m_Error;
            }
        }

        public byte[] bytes
        {
            get
            {
                Wait();
                return m_Bytes;
            }
        }

        public string text
        {
            get
            {
                Wait();
                return m_Bytes == null ? "" : Encoding.UTF8.GetString(m_Bytes);
            }
        }

        public Texture2D texture
        {
            get
            {
                Wait();
                if (m_Texture == null)
                {
                    m_Texture = new Texture2D(2, 2);
                    m_Texture.name = url;
                    m_Texture.LoadImage(m_Bytes);
                }
                return m_Texture;
            }
        }

        public Dictionary<string, string> ResponseHeaders { get; private set; }

        public Dictionary<string, string> responseHeaders
        {
            get
            {
                Wait();
                return ResponseHeaders ?? new Dictionary<string, string>();
            }
        }

        public static string EscapeURL(string s)
        {
            return Uri.EscapeDataString(s ?? "");
        }

        public static string UnEscapeURL(string s)
        {
            return Uri.UnescapeDataString(s ?? "");
        }

        public void Dispose()
        {
        }
    }

    public sealed class WWWForm
    {
        readonly List<KeyValuePair<string, string>> m_Fields = new List<KeyValuePair<string, string>>();

        public WWWForm()
        {
            headers = new Dictionary<string, string>();
        }

        public Dictionary<string, string> headers { get; private set; }
        internal string ContentType { get { return "application/x-www-form-urlencoded"; } }

        public void AddField(string fieldName, string value)
        {
            m_Fields.Add(new KeyValuePair<string, string>(fieldName, value ?? ""));
        }

        public void AddField(string fieldName, int i)
        {
            AddField(fieldName, i.ToString());
        }

        public byte[] data
        {
            get
            {
                StringBuilder sb = new StringBuilder();
                foreach (KeyValuePair<string, string> f in m_Fields)
                {
                    if (sb.Length > 0) sb.Append('&');
                    sb.Append(Uri.EscapeDataString(f.Key)).Append('=').Append(Uri.EscapeDataString(f.Value));
                }
                return Encoding.UTF8.GetBytes(sb.ToString());
            }
        }
    }
}
