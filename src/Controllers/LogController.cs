/*
 * Writes a message and its origin to the log file at clsDeclaration.PATHLOGGER, using a new Logger
 * for each call.
 */
using Minicompte.WSTOOLS;
using System.Web.Mvc;

namespace Minicompte.WCF.Controllers
{
    public class LogController : Controller
    {
        public void EcrireDansFichierLog(string vlpOrigine, string vlpMessage)
        {
            var path = clsDeclaration.PATHLOGGER;
            Logger fileappender = new Logger();
            fileappender.Log(path, vlpOrigine, vlpMessage);
        }
    }
}
