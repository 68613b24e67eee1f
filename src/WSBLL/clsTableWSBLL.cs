using System.Collections.Generic;
using System.Data;
using System.Linq;
using Minicompte.BOJ;
using Minicompte.WSTOOLS;

namespace Minicompte.WSBLL
{
    /// <summary>
    /// Mise à jour et listes d'une table dont les colonnes portent les noms des propriétés de T.
    /// </summary>
    public abstract class clsTableWSBLL<T>
    {
        private readonly string vapTable;
        private readonly string[] vapCles;
        private readonly string[] vapColonnes;
        private readonly string[] vapColonnesCombo;

        /// <param name="vppColonnes">Colonnes de la liste, dans l'ordre des critères OE_PARAM.</param>
        /// <param name="vppColonnesCombo">Colonnes de la liste pour combo, dans le même but.</param>
        protected clsTableWSBLL(string vppTable, string[] vppCles, string[] vppColonnes, string[] vppColonnesCombo)
        {
            vapTable = vppTable;
            vapCles = vppCles;
            vapColonnes = vppColonnes;
            vapColonnesCombo = vppColonnesCombo;
        }

        private static object pvpValeur(T vppObjet, string vppPropriete)
        {
            return typeof(T).GetProperty(vppPropriete).GetValue(vppObjet);
        }

        private static string pvpEgalites(IEnumerable<string> vppColonnes, int vppPremier, string vppSeparateur)
        {
            return string.Join(vppSeparateur, vppColonnes.Select((c, i) => c + " = @p" + (vppPremier + i)));
        }

        /// <summary>
        /// Premier numéro libre de la clé de rang vppRang parmi les lignes qui ont les mêmes clés précédentes.
        /// </summary>
        private string pvpCodeSuivant(clsDonnee clsDonnee, T clsObjet, int vppRang)
        {
            string vlpCle = vapCles[vppRang];
            return clsDonnee.pvgValeurScalaire("SELECT COALESCE(MAX(CAST(" + vlpCle + " AS bigint)), 0) + 1 FROM " + vapTable
                + " WHERE " + vlpCle + " ~ '^[0-9]+$'" + string.Concat(vapCles.Take(vppRang).Select((c, j) => " AND " + c + " = @p" + j)),
                vapCles.Take(vppRang).Select(c => pvpValeur(clsObjet, c)).ToArray()).ToString();
        }

        /// <summary>
        /// TYPEOPERATION "0" ajoute la ligne, "1" la modifie, "2" la supprime. À l'ajout, chaque
        /// clé laissée vide prend le premier numéro libre après les clés qui la précèdent.
        /// </summary>
        public int pvgMiseajour(clsDonnee clsDonnee, T clsObjet, clsObjetEnvoi clsObjetEnvoi)
        {
            string[] vlpColonnes = vapColonnes.Where(c => typeof(T).GetProperty(c) != null).ToArray();
            string[] vlpAutres = vlpColonnes.Except(vapCles).ToArray();
            switch ((string)pvpValeur(clsObjet, "TYPEOPERATION"))
            {
                case "0":
                    for (int i = 0; i < vapCles.Length; i++)
                    {
                        object vlpCle = pvpValeur(clsObjet, vapCles[i]);
                        if (vlpCle == null || string.Empty.Equals(vlpCle))
                            typeof(T).GetProperty(vapCles[i]).SetValue(clsObjet, pvpCodeSuivant(clsDonnee, clsObjet, i));
                    }
                    return clsDonnee.pvgExecuterRequete("INSERT INTO " + vapTable + " (" + string.Join(", ", vlpColonnes) + ") VALUES ("
                        + string.Join(", ", vlpColonnes.Select((c, i) => "@p" + i)) + ")",
                        vlpColonnes.Select(c => pvpValeur(clsObjet, c)).ToArray());
                case "1":
                    return clsDonnee.pvgExecuterRequete("UPDATE " + vapTable + " SET " + pvpEgalites(vlpAutres, 0, ", ")
                        + " WHERE " + pvpEgalites(vapCles, vlpAutres.Length, " AND "),
                        vlpAutres.Concat(vapCles).Select(c => pvpValeur(clsObjet, c)).ToArray());
                case "2":
                    return clsDonnee.pvgExecuterRequete("DELETE FROM " + vapTable + " WHERE " + pvpEgalites(vapCles, 0, " AND "),
                        vapCles.Select(c => pvpValeur(clsObjet, c)).ToArray());
            }
            return 0;
        }

        public DataSet pvgChargerDansDataSet(clsDonnee clsDonnee, clsObjetEnvoi clsObjetEnvoi)
        {
            return pvpCharger(clsDonnee, clsObjetEnvoi, vapColonnes);
        }

        public DataSet pvgChargerDansDataSetPourCombo(clsDonnee clsDonnee, clsObjetEnvoi clsObjetEnvoi)
        {
            return pvpCharger(clsDonnee, clsObjetEnvoi, vapColonnesCombo);
        }

        /// <summary>
        /// Chaque valeur non vide de OE_PARAM filtre la colonne de même rang ; sans valeur,
        /// toutes les lignes sont lues.
        /// </summary>
        private DataSet pvpCharger(clsDonnee clsDonnee, clsObjetEnvoi clsObjetEnvoi, string[] vppColonnes)
        {
            List<string> vlpConditions = new List<string>();
            List<object> vlpValeurs = new List<object>();
            string[] vlpParametres = clsObjetEnvoi.OE_PARAM ?? new string[0];
            for (int i = 0; i < vlpParametres.Length && i < vppColonnes.Length; i++)
                if (!string.IsNullOrEmpty(vlpParametres[i]))
                {
                    vlpConditions.Add("CAST(" + vppColonnes[i] + " AS text) = @p" + vlpValeurs.Count);
                    vlpValeurs.Add(vlpParametres[i]);
                }
            return clsDonnee.pvgChargerDansDataSet("SELECT " + string.Join(", ", vppColonnes.Select(c => c + " AS \"" + c + "\"")) + " FROM " + vapTable
                + (vlpConditions.Count > 0 ? " WHERE " + string.Join(" AND ", vlpConditions) : "")
                + " ORDER BY " + string.Join(", ", vapCles), vlpValeurs.ToArray());
        }
    }
}
