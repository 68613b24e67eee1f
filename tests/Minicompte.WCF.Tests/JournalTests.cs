/*
 * Checks that the log controller appends each entry as a new line at the end of the log file,
 * written as a dd/MM/yyyy HH:mm:ss timestamp, the source name and the message.
 */
using System.IO;
using System.Linq;
using Minicompte.WCF.Controllers;
using Minicompte.WSTOOLS;
using Xunit;
using static Minicompte.WCF.Tests.Outils;

namespace Minicompte.WCF.Tests
{
    public class JournalTests
    {
        [Fact]
        public void Ligne_ajoutee_au_journal()
        {
            string message = Unique();
            new LogController().EcrireDansFichierLog("Guichet", message);
            new LogController().EcrireDansFichierLog("Guichet", message + "b");
            // The file is read from its end, so lignes[0] is the last entry (the one with "b") and
            // lignes[1] the one before it; the unique message keeps other entries from matching.
            var lignes = File.ReadAllLines(clsDeclaration.PATHLOGGER).Reverse().Take(2).ToArray();
            Assert.Matches(@"^\d\d/\d\d/\d{4} \d\d:\d\d:\d\d Guichet " + message + "b$", lignes[0]);
            Assert.EndsWith(" Guichet " + message, lignes[1]);
        }
    }
}
