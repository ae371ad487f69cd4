// Stand-in for UnityEngine.WWW (Unity 4): a real HTTP request (GET, or POST of form bytes) through one shared HttpClient, which honours the http_proxy setting; done when the reply is in.
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading.Tasks;

namespace UnityEngine
{
	public sealed class WWW : IYieldWait
	{
		static readonly HttpClient client = new HttpClient();
		readonly Task reply;
		byte[] body = new byte[0];
		string failure;

		public WWW(string url) { reply = Fetch(new HttpRequestMessage(HttpMethod.Get, url)); }

		// POSTs postData as application/x-www-form-urlencoded, as Unity does.
		public WWW(string url, byte[] postData)
		{
			HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Post, url) { Content = new ByteArrayContent(postData) };
			request.Content.Headers.ContentType = new MediaTypeHeaderValue("application/x-www-form-urlencoded");
			reply = Fetch(request);
		}

		public bool isDone => reply.IsCompleted;
		bool IYieldWait.IsDone => isDone;

		// Empty, and error null, until done.
		public byte[] bytes => isDone ? body : new byte[0];
		public string text => System.Text.Encoding.UTF8.GetString(bytes);
		public string error => isDone ? failure : null;

		async Task Fetch(HttpRequestMessage request)
		{
			try
			{
				using (HttpResponseMessage response = await client.SendAsync(request))
				{
					body = await response.Content.ReadAsByteArrayAsync();
					if (!response.IsSuccessStatusCode)
						failure = (int)response.StatusCode + " " + response.ReasonPhrase;
				}
			}
			catch (System.Exception e)
			{
				failure = e.Message;
			}
		}
	}
}
