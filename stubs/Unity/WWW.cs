// Stand-in for UnityEngine.WWW and WWWForm (Unity engine): real requests, none leaving this
// machine. file: addresses are read (GET) and written (POST); http://127.0.0.1 and localhost go
// through HttpClient; other addresses are rewritten by stubs/hosts.txt (`prefix = replacement`,
// `{root}` = the repo root) or answer an error.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    /// <summary>
    /// Starts each request when a WWW is built and keeps it as one task, which isDone, keepWaiting,
    /// error and bytes only read; HostMap reads hosts.txt once, on the first request, and the first
    /// matching prefix wins.
    /// </summary>
    public class WWWForm
    {
        internal readonly List<(string field, byte[] data, string fileName, string mimeType)> parts = new List<(string, byte[], string, string)>();

        public void AddField(string fieldName, string value) { parts.Add((fieldName, Encoding.UTF8.GetBytes(value), null, null)); }

        public void AddBinaryData(string fieldName, byte[] contents, string fileName, string mimeType)
        {
            parts.Add((fieldName, contents, fileName, mimeType));
        }
    }

    /// <summary>A request that a coroutine can wait for.</summary>
    public class WWW : CustomYieldInstruction, IDisposable
    {
        static readonly HttpClient client = new HttpClient();
        readonly Task<byte[]> task;

        public WWW(string url) : this(url, null) { }

        public WWW(string url, WWWForm form)
        {
            this.url = url;
            task = Request(HostMap.Apply(url), form);
        }

        public string url { get; }
        public bool isDone { get { return task.IsCompleted; } }
        public override bool keepWaiting { get { return !task.IsCompleted; } }

        public string error
        {
            get { return task.IsFaulted ? (task.Exception.InnerException ?? task.Exception).Message : null; }
        }

        public byte[] bytes { get { return task.IsCompletedSuccessfully ? task.Result : new byte[0]; } }
        public string text { get { return Encoding.UTF8.GetString(bytes); } }
        /// <summary>
        /// Dispose does nothing in this stub, unlike Unity, where it stops the request and frees
        /// it.
        /// </summary>
        public void Dispose() { }

        static Task<byte[]> Request(string address, WWWForm form)
        {
            try
            {
                if (address.StartsWith("file:", StringComparison.OrdinalIgnoreCase))
                {
                    var path = Uri.UnescapeDataString(address.Substring(5));
                    if (path.StartsWith("//")) path = path.Substring(2);
                    if (form == null) return Task.FromResult(File.ReadAllBytes(path));
                    Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
                    var file = form.parts.FirstOrDefault(p => p.fileName != null);
                    File.WriteAllBytes(path, file.data ?? Encoding.UTF8.GetBytes(string.Join("&", form.parts.Select(p =>
                        Uri.EscapeDataString(p.field) + "=" + Uri.EscapeDataString(Encoding.UTF8.GetString(p.data))))));
                    return Task.FromResult(new byte[0]);
                }
                var uri = new Uri(address);
                if ((uri.Scheme == "http" || uri.Scheme == "https") && (uri.IsLoopback || uri.Host == "localhost"))
                {
                    if (form == null) return client.GetByteArrayAsync(uri);
                    var content = new MultipartFormDataContent();
                    foreach (var p in form.parts)
                    {
                        var part = new ByteArrayContent(p.data);
                        if (p.mimeType != null) part.Headers.ContentType = new System.Net.Http.Headers.MediaTypeHeaderValue(p.mimeType);
                        if (p.fileName != null) content.Add(part, p.field, p.fileName); else content.Add(part, p.field);
                    }
                    return Post(uri, content);
                }
                // Unity would send this request over the network; here any host that is not
                // loopback fails at once with this error.
                return Task.FromException<byte[]>(new IOException("Cannot resolve destination host"));
            }
            catch (Exception ex)
            {
                return Task.FromException<byte[]>(ex);
            }
        }

        static async Task<byte[]> Post(Uri uri, HttpContent content)
        {
            var response = await client.PostAsync(uri, content);
            response.EnsureSuccessStatusCode();
            return await response.Content.ReadAsByteArrayAsync();
        }
    }

    /// <summary>The address rewrites of stubs/hosts.txt.</summary>
    static class HostMap
    {
        static List<(string prefix, string replacement)> map;

        /// <summary>The repo root: STANDIN_ROOT, or the first folder holding stubs/hosts.txt above the working folder, the program or this source file.</summary>
        internal static string Root
        {
            get
            {
                var env = Environment.GetEnvironmentVariable("STANDIN_ROOT");
                if (!string.IsNullOrEmpty(env)) return env;
                foreach (var start in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory, SourceFolder() })
                    for (var d = new DirectoryInfo(start); d != null; d = d.Parent)
                        if (File.Exists(Path.Combine(d.FullName, "stubs", "hosts.txt"))) return d.FullName;
                return null;
            }
        }

        /// <summary>Where this file was compiled from (stubs/Unity), the last way to find the repo.</summary>
        static string SourceFolder([System.Runtime.CompilerServices.CallerFilePath] string path = "") { return Path.GetDirectoryName(path); }

        internal static string Apply(string url)
        {
            if (map == null)
            {
                map = new List<(string, string)>();
                var root = Root;
                if (root != null)
                    foreach (var line in File.ReadAllLines(Path.Combine(root, "stubs", "hosts.txt")))
                    {
                        int eq = line.IndexOf(" = ", StringComparison.Ordinal);
                        if (line.TrimStart().StartsWith("#") || eq < 0) continue;
                        map.Add((line.Substring(0, eq).Trim(), line.Substring(eq + 3).Trim().Replace("{root}", root)));
                    }
            }
            foreach (var (prefix, replacement) in map)
                if (url.StartsWith(prefix, StringComparison.Ordinal)) return replacement + url.Substring(prefix.Length);
            return url;
        }
    }
}
