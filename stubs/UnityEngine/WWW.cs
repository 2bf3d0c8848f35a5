// Stand-in for the Unity engine's WWW and WWWForm (UnityEngine assembly): real HTTP through HttpClient on a
// background task. isDone turns true when the reply has arrived; a coroutine that yields the WWW resumes then.
// Asset bundles are never downloaded: LoadFromCacheOrDownload finds every bundle in the cache at once.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public sealed class WWW : IDisposable
	{
		static readonly HttpClient client = new HttpClient();
		static readonly List<Task> pending = new List<Task>();
		readonly Task task;
		byte[] result = new byte[0];
		string errorText;
		Texture2D textureValue;
		AssetBundle bundle;

		public WWW(string url) : this(url, null, null) { }
		public WWW(string url, WWWForm form) : this(url, form.data, form.headers) { }

		public WWW(string url, byte[] postData, Dictionary<string, string> headers)
		{
			this.url = url;
			task = Task.Run(async () =>
			{
				try
				{
					HttpRequestMessage request = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, url);
					// Each request on a connection of its own: a pooled one that the server has since closed fails with a broken pipe.
					request.Headers.ConnectionClose = true;
					if (postData != null) request.Content = new ByteArrayContent(postData);
					if (headers != null)
						foreach (KeyValuePair<string, string> h in headers)
							if (!request.Headers.TryAddWithoutValidation(h.Key, h.Value) && request.Content != null)
							{
								request.Content.Headers.Remove(h.Key);
								request.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
							}
					if (postData != null && request.Content.Headers.ContentType == null)
						request.Content.Headers.TryAddWithoutValidation("Content-Type", "application/x-www-form-urlencoded");
					using (HttpResponseMessage response = await client.SendAsync(request))
					{
						result = await response.Content.ReadAsByteArrayAsync();
						Dictionary<string, string> h = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
						foreach (var pair in response.Headers) h[pair.Key.ToUpperInvariant()] = string.Join(", ", pair.Value);
						foreach (var pair in response.Content.Headers) h[pair.Key.ToUpperInvariant()] = string.Join(", ", pair.Value);
						responseHeaders = h;
						if (!response.IsSuccessStatusCode) errorText = (int)response.StatusCode + " " + response.ReasonPhrase;
					}
				}
				catch (Exception e) { errorText = e.InnerException != null ? e.InnerException.Message : e.Message; }
			});
			lock (pending) pending.Add(task);
		}

		WWW(string url, AssetBundle bundle)
		{
			this.url = url;
			this.bundle = bundle;
			task = Task.CompletedTask;
		}

		/// <summary>The bundle at <paramref name="url"/>, of blank placeholders (AssetBundle.cs), done at once.</summary>
		public static WWW LoadFromCacheOrDownload(string url, int version) { return new WWW(url, new AssetBundle { name = url }); }

		public AssetBundle assetBundle { get { return bundle; } }

		public string url { get; private set; }
		public bool isDone { get { return task.IsCompleted; } }
		public string error { get { return isDone ? errorText : null; } }
		public byte[] bytes { get { return isDone ? result : new byte[0]; } }
		public Dictionary<string, string> responseHeaders { get; private set; } = new Dictionary<string, string>();

		/// <summary>A blank texture: images are not decoded.</summary>
		public Texture2D texture { get { return textureValue ?? (textureValue = new Texture2D(2, 2)); } }

		public void Dispose() { }

		/// <summary>Waits up to <paramref name="seconds"/> for requests in flight (used by Player.RunFor).</summary>
		internal static void WaitForPending(float seconds)
		{
			Task[] tasks;
			lock (pending) { pending.RemoveAll(t => t.IsCompleted); tasks = pending.ToArray(); }
			if (tasks.Length > 0) Task.WaitAll(tasks, TimeSpan.FromSeconds(seconds));
		}
	}

	public sealed class WWWForm
	{
		readonly StringBuilder body = new StringBuilder();

		public void AddField(string fieldName, string value)
		{
			if (body.Length > 0) body.Append('&');
			body.Append(Uri.EscapeDataString(fieldName)).Append('=').Append(Uri.EscapeDataString(value ?? ""));
		}

		public byte[] data { get { return Encoding.UTF8.GetBytes(body.ToString()); } }

		public Dictionary<string, string> headers
		{
			get { return new Dictionary<string, string> { { "Content-Type", "application/x-www-form-urlencoded" } }; }
		}
	}
}
