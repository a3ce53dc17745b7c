/*
 * Exposes one HttpClient, created once at type initialization and shared by all callers.
 */
using System.Net.Http;

namespace Alterex
{
	public class HttpClientSingleton
	{
		private HttpClientSingleton() {}

		public static HttpClient GetInstance { get; } = new HttpClient();
	}
}
