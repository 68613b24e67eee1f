using Minicompte.BOJ;
using Minicompte.WSTOOLS;

namespace Minicompte.WSBLL
{
    public class clsJourneetravailWSBLL
    {
        /// <summary>
        /// Nombre de journées de travail ouvertes pour l'agence OE_A à la date OE_J.
        /// </summary>
        public string pvgValeurScalaireRequeteCount2(clsDonnee clsDonnee, clsObjetEnvoi clsObjetEnvoi)
        {
            return clsDonnee.pvgValeurScalaire("SELECT COUNT(*) FROM JOURNEETRAVAIL WHERE AG_CODEAGENCE = @p0 AND JT_DATEJOURNEETRAVAIL = @p1",
                clsObjetEnvoi.OE_A, clsObjetEnvoi.OE_J).ToString();
        }
    }
}
