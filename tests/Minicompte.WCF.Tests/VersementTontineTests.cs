/*
 * Tests the tontine deposit operation end to end. For each test, the constructor opens a work day
 * for a fresh agency code and creates a user through the service. The tests then call
 * pvgVersementTontine with that agency and login. Accepted deposits must show up as movements for
 * the agency, numbered in order, with the message in the requested language. Each refusal must
 * return its own code and message and leave no movement.
 */
using Minicompte.DTO;
using Minicompte.DTO.Common;
using Xunit;
using static Minicompte.WCF.Tests.Outils;

namespace Minicompte.WCF.Tests
{
    /// <summary>
    /// Versement tontine : journée ouverte pour une agence, utilisateur créé par le service.
    /// </summary>
    public class VersementTontineTests
    {
        private readonly MinicompteServices s = Service();
        private readonly string agence = Unique(), login = Unique();

        /// <summary>
        /// xUnit runs the constructor before each test, so each test has its own agency and login.
        /// The work day is inserted directly as 13/12/2026, which is Verser's default date.
        /// </summary>
        public VersementTontineTests()
        {
            new Minicompte.WSTOOLS.clsDonnee().pvgExecuterRequete("INSERT INTO JOURNEETRAVAIL (AG_CODEAGENCE, JT_DATEJOURNEETRAVAIL) VALUES (@p0, @p1)", agence, new System.DateTime(2026, 12, 13));
            Succes(s.pvgMajCompteUtilisateur(L(new clsCompteutilisateurs { AN_CODEANTENNE = agence, AG_CODEAGENT = "G1", TU_CODETYPECOMPTEUTILISATEUR = "T1", CU_LOGIN = login, CU_PWD = "secret", CU_DATESAISIE = "13/12/2026", clsObjetEnvoi = Op("0") })).clsResultat);
        }

        /// <summary>
        /// Only the date, amount, password and language vary. epargnant fills the account code
        /// slot, and "CARTE-" plus epargnant fills the reference, seen later as CO_CODECOMPTE and
        /// MO_REFERENCEPIECE.
        /// </summary>
        private clsResultatOperation1 Verser(string epargnant, string montant, string date = "13/12/2026", string motdepasse = "secret", string langue = null)
        {
            return s.pvgVersementTontine(date, agence, "01", epargnant, "CARTE-" + epargnant, null, null, null, null, null, null,
                montant, "0700000000", "G1", login, motdepasse, null, null, null, "0", null, langue, null);
        }

        private void Reponse(string code, string resultat, string message, clsResultatOperation1 reponse)
        {
            Assert.Equal(new[] { code, resultat, message }, new[] { reponse.SL_CODEMESSAGE, reponse.SL_RESULTAT, reponse.SL_MESSAGE });
        }

        [Fact]
        public void Versements_dans_les_mouvements()
        {
            Reponse("TON0006", "TRUE", "Versement effectué !!!", Verser("E1", "5000"));
            Reponse("TON0006", "TRUE", "Deposit recorded !!!", Verser("E2", "1500", langue: "en"));
            var mouvements = s.pvgListeMouvement(Criteres(agence));
            Assert.Equal(2, mouvements.Count);
            var m = mouvements[0];
            Assert.Equal(new[] { "13/12/2026 00:00:00", "1", "E1", "G1", "13/12/2026 00:00:00", "CARTE-E1", "Versement tontine", "0", "5000" },
                new[] { m.MO_DATEPIECE, m.MO_NUMPIECE, m.CO_CODECOMPTE, m.AG_CODEAGENT, m.MO_DATESAISIE, m.MO_REFERENCEPIECE, m.MO_LIBELLE, m.MO_MONTANTDEBIT, m.MO_MONTANTCREDIT });
            // Piece numbers run 1 then 2 within the agency; the deposit goes to MO_MONTANTCREDIT,
            // and the debit stays 0.
            Assert.Equal(new[] { "2", "E2", "1500" }, new[] { mouvements[1].MO_NUMPIECE, mouvements[1].CO_CODECOMPTE, mouvements[1].MO_MONTANTCREDIT });
        }

        [Fact]
        public void Refus_sans_mouvement()
        {
            Reponse("TON0005", "FALSE", "Identifiant ou mot de passe incorrect !!!", Verser("E1", "5000", motdepasse: "faux"));
            Reponse("TON0005", "FALSE", "Wrong login or password !!!", Verser("E1", "5000", motdepasse: "faux", langue: "en"));
            // An invalid date, a day with no open work day and a missing or non-numeric amount
            // each get their own TON code. An empty date instead gets the generic GNE0001
            // missing-field refusal.
            Reponse("TON0001", "FALSE", "La date de la journée est invalide (jj/mm/aaaa) !!!", Verser("E1", "5000", date: "31/02/2026"));
            Reponse("TON0002", "FALSE", "Aucune journée de travail ouverte pour cette agence à cette date !!!", Verser("E1", "5000", date: "14/12/2026"));
            Reponse("TON0003", "FALSE", "Saisie obligatoire !!! MONTANT", Verser("E1", ""));
            Reponse("TON0004", "FALSE", "Le montant ne doit contenir que des chiffres !!!", Verser("E1", "50a0"));
            Reponse("GNE0001", "FALSE", "Saisie obligatoire !!! DATEJOURNEE", Verser("E1", "5000", date: ""));
            // None of the refused calls left a movement for the agency.
            RienTrouve(Assert.Single(s.pvgListeMouvement(Criteres(agence))).clsResultat);
        }
    }
}
