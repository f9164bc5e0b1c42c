// Stand-in for Unity's WWW (the engine is not here): a real HTTP GET, or POST with a WWWForm, through
// HttpClient, which takes its proxy from the http_proxy setting. A coroutine yielding it waits until isDone.
using System;
using System.Net.Http;

namespace UnityEngine
{
	public sealed class WWW
	{
		private static readonly HttpClient client = new HttpClient(new HttpClientHandler { UseProxy = true }) { Timeout = TimeSpan.FromSeconds(10) };

		private volatile bool done;
		private string mText = "";
		private string mError;

		public WWW(string url)
		{
			Run(url, null);
		}

		public WWW(string url, WWWForm form)
		{
			Run(url, form);
		}

		public bool isDone { get { return done; } }
		/// <summary>The body received ("" until done, or when nothing came).</summary>
		public string text { get { return done ? mText : ""; } }
		/// <summary>Null on success; the status line ("404 Not Found") on an HTTP error; the failure's message otherwise.</summary>
		public string error { get { return done ? mError : null; } }

		private async void Run(string url, WWWForm form)
		{
			System.Threading.Interlocked.Increment(ref Engine.webRequestsInFlight);
			try
			{
				using (HttpRequestMessage request = new HttpRequestMessage(form == null ? HttpMethod.Get : HttpMethod.Post, url))
				{
					if (form != null) request.Content = new FormUrlEncodedContent(form.fields);
					HttpResponseMessage response = await client.SendAsync(request);
					mText = await response.Content.ReadAsStringAsync();
					if (!response.IsSuccessStatusCode) mError = (int)response.StatusCode + " " + response.ReasonPhrase;
				}
			}
			catch (Exception e)
			{
				mText = "";
				mError = e.Message;
			}
			finally
			{
				done = true;
				System.Threading.Interlocked.Decrement(ref Engine.webRequestsInFlight);
			}
		}
	}
}
