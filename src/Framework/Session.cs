/*
 * Guards MVC actions with a session check. When the server session has no SESSION_ID, the three
 * session values are copied from the base cookie, which Utils.SetValueOfCookieBase also writes. If
 * SESSION_ID is still missing, the request is answered with 401.
 */
using System.Web;
using System.Web.Mvc;
using domain.client.Helper;

namespace global.helper
{
    public class Session
    {
        // The login, another application, leaves the user in the base cookie.
        public class SessionCheck : ActionFilterAttribute
        {
            public override void OnActionExecuting(ActionExecutingContext filterContext)
            {
                HttpSessionStateBase session = filterContext.HttpContext.Session;
                HttpCookie cookie = filterContext.HttpContext.Request.Cookies[Utils.CookieBase];
                // The copy happens only while the session lacks SESSION_ID, so later changes to
                // the cookie are not re-read into an existing session.
                if (session["SESSION_ID"] == null && cookie != null)
                {
                    foreach (string name in new string[] { "SESSION_ID", "SESSION_TIPO", "SESSION_EMPRESA" })
                        session[name] = cookie.Values[name];
                }
                if (session["SESSION_ID"] == null)
                    filterContext.Result = new HttpUnauthorizedResult();
            }
        }
    }
}
