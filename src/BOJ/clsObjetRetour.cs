using System.Data;

namespace Minicompte.BOJ
{
    /// <summary>
    /// Résultat d'un appel à la couche métier.
    /// </summary>
    public class clsObjetRetour
    {
        public bool OR_BOOLEEN { get; set; }
        public DataSet OR_DATASET { get; set; }

        public void SetValue(bool vppBooleen, object vppValeur, string vppMessage)
        {
            OR_BOOLEEN = vppBooleen;
            OR_DATASET = vppValeur as DataSet;
        }
    }
}
