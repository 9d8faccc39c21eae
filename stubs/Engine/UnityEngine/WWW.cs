// Stand-in for the Unity engine (not rebuilt): WWW and WWWForm, handing the request on to System.Net.Http.HttpClient; a coroutine yielding a WWW resumes once it is done.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public sealed class WWW
    {
        static readonly HttpClient s_Client = new HttpClient();
        Task<HttpResponseMessage> m_Request;
        byte[] m_Bytes;
        string m_Error;
        bool m_Finished;
        Texture2D m_Texture;

        public WWW(string url)
        {
            Send(url, null);
        }

        public WWW(string url, WWWForm form)
        {
            Send(url, form == null ? null : form.data);
        }

        /// <summary>
        /// The base address on this machine that the host points the https addresses outside it at
        /// (the sign-in platform's web API the channel names): their path and query go there. Null:
        /// they are unreachable, as every other host outside this machine.
        /// </summary>
        public static string OutsideHttps;

        /// <summary>Escapes a value for a URL's query, as the URI rules ask.</summary>
        public static string EscapeURL(string s)
        {
            return Uri.EscapeDataString(s);
        }

        // GET, or POST when there is data; a file:// address is read from the disk at once; other hosts than this machine are unreachable.
        void Send(string url, byte[] postData)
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
                // This headless player is offline but for this machine: no request leaves it.
                Uri target = new Uri(url);
                if (!target.IsLoopback && target.Scheme == Uri.UriSchemeHttps && OutsideHttps != null)
                    target = new Uri(OutsideHttps + target.PathAndQuery);
                if (!target.IsLoopback)
                    throw new HttpRequestException("no network outside this machine: " + target.Host);
                HttpRequestMessage req = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, target);
                if (postData != null)
                {
                    req.Content = new ByteArrayContent(postData);
                    req.Content.Headers.TryAddWithoutValidation("Content-Type", "application/x-www-form-urlencoded");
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

        public string text
        {
            get
            {
                Wait();
                return m_Bytes == null ? "" : Encoding.UTF8.GetString(m_Bytes);
            }
        }

        // A texture of the downloaded image's size (read from a PNG header; Unity's 8x8 stand-in image
        // otherwise). The pixels stay blank: nothing is drawn here.
        public Texture2D texture
        {
            get
            {
                Wait();
                if (m_Texture == null)
                {
                    byte[] b = m_Bytes ?? new byte[0];
                    bool png = b.Length >= 24 && b[0] == 137 && b[1] == 80 && b[2] == 78 && b[3] == 71;
                    int w = png ? (b[16] << 24) | (b[17] << 16) | (b[18] << 8) | b[19] : 8;
                    int h = png ? (b[20] << 24) | (b[21] << 16) | (b[22] << 8) | b[23] : 8;
                    m_Texture = new Texture2D(w, h);
                    m_Texture.name = url;
                }
                return m_Texture;
            }
        }
    }

    public sealed class WWWForm
    {
        readonly List<KeyValuePair<string, string>> m_Fields = new List<KeyValuePair<string, string>>();

        public void AddField(string fieldName, string value)
        {
            m_Fields.Add(new KeyValuePair<string, string>(fieldName, value ?? ""));
        }

        internal byte[] data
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
