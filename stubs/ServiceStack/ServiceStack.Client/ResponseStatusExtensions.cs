// Stand-in for ServiceStack.Client: GetResponseStatus(), the ResponseStatus of any response DTO (its property
// named ResponseStatus), null when it has none.
using System.Reflection;

namespace ServiceStack
{
    public static class ResponseStatusExtensions
    {
        public static ResponseStatus GetResponseStatus(this object response)
        {
            if (response == null)
                return null;
            var prop = response.GetType().GetProperty("ResponseStatus", BindingFlags.Public | BindingFlags.Instance);
            return prop != null && typeof(ResponseStatus).IsAssignableFrom(prop.PropertyType)
                ? (ResponseStatus)prop.GetValue(response, null)
                : null;
        }
    }
}
