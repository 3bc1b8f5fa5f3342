// Stand-in for the engine's WWW: the constructor does the GET with HttpClient, through the proxy
// that the setting http_proxy names.
using System;
using System.Net;
using System.Net.Http;
using System.Text;

namespace UnityEngine
{
	public class WWW : IDisposable
	{
		public string url { get; private set; }
		public byte[] bytes { get; private set; } = new byte[0];
		public string error { get; private set; }
		public bool isDone { get; private set; }

		/// <summary>
		/// Blocks until the download ends; Unity's WWW returns at once and sets isDone later.
		/// </summary>
		public WWW(string url)
		{
			this.url = url;
			try
			{
				string proxy = Environment.GetEnvironmentVariable("http_proxy");
				HttpClientHandler handler = new HttpClientHandler();
				if (!string.IsNullOrEmpty(proxy))
				{
					handler.Proxy = new WebProxy(proxy);
					handler.UseProxy = true;
				}
				using (HttpClient client = new HttpClient(handler) { Timeout = TimeSpan.FromSeconds(10) })
				using (HttpResponseMessage response = client.GetAsync(url).GetAwaiter().GetResult())
				{
					if (response.IsSuccessStatusCode)
						bytes = response.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
					else
						error = (int)response.StatusCode + " " + response.ReasonPhrase;
				}
			}
			catch (Exception e)
			{
				error = e.InnerException?.Message ?? e.Message;
			}
			isDone = true;
		}

		public string text { get { return Encoding.UTF8.GetString(bytes); } }

		public Texture2D texture
		{
			get
			{
				Texture2D t = new Texture2D(8, 8);
				LoadImageIntoTexture(t);
				return t;
			}
		}

		public void LoadImageIntoTexture(Texture2D texture)
		{
			texture.LoadImage(bytes);
			texture.name = url.Substring(url.LastIndexOf('/') + 1);
		}

		public void Dispose() { }
	}
}
