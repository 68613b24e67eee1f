/*
 * At startup, registers a single MVC route with no defaults, so a path has to name both the
 * controller and the action.
 */
using System.Web;
using System.Web.Mvc;
using System.Web.Routing;

namespace Minicompte.WCF
{
    public class Global : HttpApplication
    {
        protected void Application_Start()
        {
            RouteTable.Routes.MapRoute("Default", "{controller}/{action}");
        }
    }
}
