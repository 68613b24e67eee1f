using System;
using System.Configuration;
using System.IO;

namespace Minicompte.WSTOOLS
{
    public static class clsDeclaration
    {
        /// <summary>
        /// Fichier journal (réglage PATHLOGGER), relatif au dossier de l'application.
        /// </summary>
        public static string PATHLOGGER
        {
            get { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, ConfigurationManager.AppSettings["PATHLOGGER"]); }
        }
    }

    public class Logger
    {
        private static readonly object vapVerrou = new object();

        /// <summary>
        /// Ajoute au fichier une ligne : date et heure, origine, message.
        /// </summary>
        public void Log(string vppChemin, string vppOrigine, string vppMessage)
        {
            lock (vapVerrou)
            {
                Directory.CreateDirectory(Path.GetDirectoryName(vppChemin));
                File.AppendAllText(vppChemin, DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss") + " " + vppOrigine + " " + vppMessage + Environment.NewLine);
            }
        }
    }
}
