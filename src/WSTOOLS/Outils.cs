using System;
using System.Globalization;
using System.Linq;

namespace Minicompte.WSTOOLS.clsChaineCaractere
{
    public static class ClasseChaineCaractere
    {
        /// <summary>
        /// Vrai pour une chaîne non vide faite uniquement de chiffres.
        /// </summary>
        public static bool isDigit(string vppChaine)
        {
            return !string.IsNullOrEmpty(vppChaine) && vppChaine.All(c => c >= '0' && c <= '9');
        }
    }
}

namespace WEB.WSTOOLS.clsDate
{
    public static class ClasseDate
    {
        /// <summary>
        /// Vrai pour une date réelle écrite à la française (jj/mm/aaaa).
        /// </summary>
        public static bool pvgTestSiDate1(string vppDate)
        {
            DateTime vlpDate;
            return DateTime.TryParseExact(vppDate, "dd/MM/yyyy", new CultureInfo("fr-FR"), DateTimeStyles.None, out vlpDate);
        }
    }
}
