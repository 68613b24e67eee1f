using System;

namespace Minicompte.BOJ
{
    /// <summary>
    /// Paramètres d'un appel : clé et utilisateur lus des réglages, agence et journée,
    /// critères de recherche (OE_PARAM) et type d'opération ("0" ajout, "1" modification,
    /// "2" suppression).
    /// </summary>
    public class clsObjetEnvoi
    {
        public string OE_D { get; set; }
        public string OE_X { get; set; }
        public string OE_A { get; set; }
        public DateTime OE_J { get; set; }
        public string[] OE_PARAM { get; set; }
        public string TYPEOPERATION { get; set; }
    }
}
