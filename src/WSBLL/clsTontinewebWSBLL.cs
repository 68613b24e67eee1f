/*
 * Business steps behind the tontine service: message lookup by code and language, a login check,
 * and recording of a deposit. Every reply is a one-element list. Refusals take their text from the
 * MESSAGE table through pvpLibelleMessage. The deposit builds a BOJ clsMouvements and hands it to
 * clsMouvementsWSBLL.pvgMiseajour, which numbers the piece and inserts the row.
 */
using System;
using System.Collections.Generic;
using Minicompte.BOJ;
using Minicompte.DTO.Common;
using Minicompte.WSTOOLS;

namespace Minicompte.WSBLL
{
    public class clsTontinewebWSBLL
    {
        /// <summary>
        /// Texte du message dans la langue demandée (table MESSAGE).
        /// </summary>
        private static string pvpLibelleMessage(clsDonnee clsDonnee, string LG_CODELANGUE, string MS_CODEMESSAGE)
        {
            // When no MESSAGE row matches, ExecuteScalar gives null and Convert.ToString turns it
            // into an empty string, so the caller gets an empty SL_MESSAGE rather than an
            // exception.
            return Convert.ToString(clsDonnee.pvgValeurScalaire("SELECT MS_LIBELLEMESSAGE FROM MESSAGE WHERE MS_CODEMESSAGE = @p0 AND LG_CODELANGUE = @p1",
                MS_CODEMESSAGE, LG_CODELANGUE));
        }

        /// <summary>
        /// Refus portant le message MS_CODEMESSAGE.
        /// </summary>
        public List<clsMiccomptewebResultat> pvgMessageErreur(clsDonnee clsDonnee, string LG_CODELANGUE, string MS_CODEMESSAGE)
        {
            // SL_RESULTAT is the text "FALSE"; the message code is kept so the client can act on
            // it without reading the text.
            return new List<clsMiccomptewebResultat>
            {
                new clsMiccomptewebResultat { SL_RESULTAT = "FALSE", SL_CODEMESSAGE = MS_CODEMESSAGE, SL_MESSAGE = pvpLibelleMessage(clsDonnee, LG_CODELANGUE, MS_CODEMESSAGE) }
            };
        }

        /// <summary>
        /// TRUE quand l'identifiant et le mot de passe sont ceux d'un compte utilisateur.
        /// </summary>
        public List<clsMiccomptewebResultat> pvgVerifierUtilisateur(clsDonnee clsDonnee, string LG_CODELANGUE, string SL_LOGIN, string SL_MOTDEPASSE)
        {
            // COUNT(*) comes back as a PostgreSQL bigint whose text "0" means no matching pair and
            // leads to TON0005; one or more matches count as success.
            if (clsDonnee.pvgValeurScalaire("SELECT COUNT(*) FROM COMPTEUTILISATEURS WHERE CU_LOGIN = @p0 AND CU_PWD = @p1", SL_LOGIN, SL_MOTDEPASSE).ToString() == "0")
                return pvgMessageErreur(clsDonnee, LG_CODELANGUE, "TON0005");
            // Success carries no message code or text.
            return new List<clsMiccomptewebResultat> { new clsMiccomptewebResultat { SL_RESULTAT = "TRUE" } };
        }

        /// <summary>
        /// Enregistre le versement comme mouvement crédit du compte de l'épargnant, sous le
        /// premier numéro de pièce libre de l'antenne pour la journée.
        /// </summary>
        public List<clsResultatOperation1> pvgVersementTontine(clsDonnee clsDonnee, string LG_CODELANGUE, string AG_CODEAGENCE, string TE_CODESMSTYPEOPERATION,
            string EJ_CODEEPARGNANTJOURNALIER, string CT_CODECARTE, string OE_PARAM, string STICKER, string ST_STICKERCODE1, string ST_STICKERCODE2, string MC_NOMTIERS,
            string PI_CODEPIECE, string MC_NUMPIECETIERS, string MONTANT, string SM_TELEPHONE, string DATEJOURNEE, string OP_CODEOPERATEUR, string SIGNATURE, string TYPEOPERATION)
        {
            // DateTime.Parse follows the server's current culture, so the day and month order
            // depends on it; unreadable text throws before anything is written, as does an
            // unreadable MONTANT.
            DateTime vlpJournee = DateTime.Parse(DATEJOURNEE);
            // MO_NUMPIECE and MO_NUMSEQUENCE are left null, so pvgMiseajour gives the next free
            // piece number for this antenna and date, then sequence "1" under it; both dates take
            // the working day.
            clsMouvements clsMouvements = new clsMouvements
            {
                AN_CODEANTENNE = AG_CODEAGENCE,
                MO_DATEPIECE = vlpJournee,
                CO_CODECOMPTE = EJ_CODEEPARGNANTJOURNALIER,
                AG_CODEAGENT = OP_CODEOPERATEUR,
                MO_DATESAISIE = vlpJournee,
                MO_REFERENCEPIECE = CT_CODECARTE,
                MO_LIBELLE = "Versement tontine",
                MO_MONTANTDEBIT = 0,
                MO_MONTANTCREDIT = double.Parse(MONTANT),
                MO_ANNULATION = "N",
                TYPEOPERATION = "0"
            };
            // Runs outside any transaction, so each numbering query and the insert use a
            // connection of their own; the reply below is TRUE whenever this call does not throw.
            new clsMouvementsWSBLL().pvgMiseajour(clsDonnee, clsMouvements, new clsObjetEnvoi());
            // TON0006 is the success message, read in the caller's language.
            return new List<clsResultatOperation1>
            {
                new clsResultatOperation1 { SL_RESULTAT = "TRUE", SL_CODEMESSAGE = "TON0006", SL_MESSAGE = pvpLibelleMessage(clsDonnee, LG_CODELANGUE, "TON0006") }
            };
        }
    }
}
