using Microsoft.AspNetCore.Http;

namespace Rx.API.Middleware
{
    /// <summary>
    /// The current request, for code that builds absolute URLs outside a controller's context.
    /// </summary>
    public static class MyHttpContext
    {
        private static IHttpContextAccessor httpContextAccessor;

        public static void Configure(IHttpContextAccessor contextAccessor)
        {
            httpContextAccessor = contextAccessor;
        }

        public static string AppBaseUrl
        {
            get
            {
                var request = httpContextAccessor.HttpContext.Request;
                return $"{request.Scheme}://{request.Host}{request.PathBase}";
            }
        }
    }
}
