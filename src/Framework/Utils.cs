/*
 * Writes one named value into the base cookie, keeping the other values the request's cookie
 * already carried, and sends the whole cookie back in the response.
 */
using System.Web;

namespace domain.client.Helper
{
    public class Utils
    {
        public const string CookieBase = "base";

        public static void SetValueOfCookieBase(string name, string value)
        {
            HttpContext context = HttpContext.Current;
            HttpCookie cookie = context.Request.Cookies[CookieBase] ?? new HttpCookie(CookieBase);
            cookie.Values[name] = value;
            context.Response.Cookies.Set(cookie);
        }
    }
}
