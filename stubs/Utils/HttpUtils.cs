// Stand-in for the maker's utility library (Daldevel.Utils): creates the HTTP clients the hub code uses.
namespace Daldevel.Utils;

public static class HttpUtils
{
    public static HttpClient CreateHttpClient()
    {
        return new HttpClient();
    }

    public static HttpClient CreateHttpClient(HttpMessageHandler handler)
    {
        return new HttpClient(handler);
    }
}
