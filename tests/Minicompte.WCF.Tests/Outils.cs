/*
 * Shared helpers for the service tests. They build the service, request envelopes and criteria
 * lists, and make short unique strings that keep each test's rows apart in the shared database.
 * They also run scalar queries directly and assert the service's standard result codes. Test
 * parallelization is turned off for the whole assembly, so tests run one at a time against that
 * database.
 */
using System;
using System.Collections.Generic;
using Minicompte.DTO.Common;
using Minicompte.WSTOOLS;
using Xunit;
using clsObjetEnvoi = Minicompte.BOJ.clsObjetEnvoi;

// Les codes libres se calculent dans la base partagée : un test à la fois.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Minicompte.WCF.Tests
{
    static class Outils
    {
        public static MinicompteServices Service()
        {
            return new MinicompteServices();
        }

        public static clsObjetEnvoi Op(string TYPEOPERATION)
        {
            return new clsObjetEnvoi { TYPEOPERATION = TYPEOPERATION };
        }

        public static List<T> L<T>(params T[] Objets)
        {
            return new List<T>(Objets);
        }

        /// <summary>
        /// Wraps one criteria set in a single-element list with operation type "0"; the tests rely
        /// on each OE_PARAM value filtering the column at its position.
        /// </summary>
        public static List<clsObjetEnvoiListe> Criteres(params string[] OE_PARAM)
        {
            return L(new clsObjetEnvoiListe { clsObjetEnvoi = Op("0"), OE_PARAM = OE_PARAM });
        }

        /// <summary>
        /// Takes the first 12 of the 32 hex digits of a new GUID in "N" format, which has no
        /// hyphens.
        /// </summary>
        public static string Unique()
        {
            return Guid.NewGuid().ToString("N").Substring(0, 12);
        }

        /// <summary>
        /// Runs on a new clsDonnee, and the transaction test relies on this instance not seeing
        /// rows written inside another instance's open transaction.
        /// </summary>
        public static string Compter(string vppRequete, params object[] vppValeurs)
        {
            return new clsDonnee().pvgValeurScalaire(vppRequete, vppValeurs).ToString();
        }

        public static void Succes(clsResultat vppResultat)
        {
            Assert.Equal(new[] { "SUCCESS", "TRUE" }, new[] { vppResultat.SL_CODEMESSAGE, vppResultat.SL_RESULTAT });
        }

        /// <summary>
        /// Expects the missing-field refusal: GNE0001, FALSE and the field name appended to the
        /// fixed text, e.g. "Saisie obligatoire !!! TYPEOPERATION".
        /// </summary>
        public static void Refus(clsResultat vppResultat, string vppChamp)
        {
            Assert.Equal(new[] { "GNE0001", "FALSE", "Saisie obligatoire !!! " + vppChamp },
                new[] { vppResultat.SL_CODEMESSAGE, vppResultat.SL_RESULTAT, vppResultat.SL_MESSAGE });
        }

        public static void Echec(clsResultat vppResultat)
        {
            Assert.Equal("FALSE", vppResultat.SL_RESULTAT);
        }

        public static void RienTrouve(clsResultat vppResultat)
        {
            Assert.Equal(new[] { "GNE0280", "FALSE", "Aucun élément trouvé !!!" },
                new[] { vppResultat.SL_CODEMESSAGE, vppResultat.SL_RESULTAT, vppResultat.SL_MESSAGE });
        }
    }
}
