namespace Minicompte.DTO.Common
{
    /// <summary>
    /// Compte rendu renvoyé avec chaque élément : code du message, "TRUE"/"FALSE" et texte.
    /// </summary>
    public class clsResultat
    {
        public string SL_CODEMESSAGE { get; set; }
        public string SL_RESULTAT { get; set; }
        public string SL_MESSAGE { get; set; }
    }

    /// <summary>
    /// Demande de liste : type d'opération et critères de recherche.
    /// </summary>
    public class clsObjetEnvoiListe
    {
        public Minicompte.BOJ.clsObjetEnvoi clsObjetEnvoi { get; set; }
        public string[] OE_PARAM { get; set; }
    }

    /// <summary>
    /// Compte rendu d'un versement tontine.
    /// </summary>
    public class clsResultatOperation1 : clsResultat
    {
    }

    /// <summary>
    /// Compte rendu d'un contrôle préalable au versement tontine.
    /// </summary>
    public class clsMiccomptewebResultat : clsResultat
    {
    }
}
