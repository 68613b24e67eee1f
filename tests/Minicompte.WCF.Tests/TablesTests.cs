/*
 * Runs the same life cycle on each table through the service. Each test inserts a row, mostly with
 * a blank code so the service generates one, and reads it back through the full list and the Combo
 * list. It then updates the row, sends a two-element batch that must fail and keep nothing,
 * deletes the row and confirms it is gone. Rows are found by a Unique() label, name, login or
 * token in that column's criterion position. The generated code read back drives the later steps.
 * Dates are sent as dd/MM/yyyy and come back with a 00:00:00 time part. TypeCompteUtilisateur
 * skips the failing batch.
 */
using Minicompte.DTO;
using Xunit;
using static Minicompte.WCF.Tests.Outils;

namespace Minicompte.WCF.Tests
{
    /// <summary>
    /// Pour chaque table : ajout ("0", code libre), listes, modification ("1"), lot en échec, suppression ("2").
    /// </summary>
    public class TablesTests
    {
        private readonly MinicompteServices s = Service();

        [Fact]
        public void Etablissement()
        {
            string libelle = Unique();
            var nouveau = new clsEtablissement { ET_LIBELLEETABLISSEMENT = libelle, ET_EMAILETABLISSEMENT = "siege@exemple.org", ET_TELEPHONEETABLISSEMENT = "0102", clsObjetEnvoi = Op("0") };
            Succes(s.pvgMajEtablissement(L(nouveau)).clsResultat);
            // The label is the third criterion; the two blank criteria before it do not filter.
            var lu = Assert.Single(s.pvgListeEtablissement(Criteres("", "", libelle)));
            // The read row carries the generated ET_CODEETABLISSEMENT that the later steps use.
            Assert.Equal(new[] { "siege@exemple.org", libelle, "0102" }, new[] { lu.ET_EMAILETABLISSEMENT, lu.ET_LIBELLEETABLISSEMENT, lu.ET_TELEPHONEETABLISSEMENT });
            // The Combo list returns only the code and label and is filtered here on the code in
            // first position.
            var combo = Assert.Single(s.pvgListeEtablissementCombo(Criteres(lu.ET_CODEETABLISSEMENT)));
            Assert.Equal(new[] { lu.ET_CODEETABLISSEMENT, libelle }, new[] { combo.ET_CODEETABLISSEMENT, combo.ET_LIBELLEETABLISSEMENT });
            // The read row is sent back for the update, so the generated code and the other fields
            // stay as read; only the label and the envelope change.
            lu.ET_LIBELLEETABLISSEMENT = "Siège";
            lu.clsObjetEnvoi = Op("1");
            Succes(s.pvgMajEtablissement(L(lu)).clsResultat);
            Assert.Equal("Siège", Assert.Single(s.pvgListeEtablissement(Criteres(lu.ET_CODEETABLISSEMENT))).ET_LIBELLEETABLISSEMENT);
            // Un lot dont le second élément échoue (même code) répond FALSE et n'écrit rien.
            nouveau.ET_CODEETABLISSEMENT = Unique();
            // The same object twice with one new code: the second insert clashes with the first.
            // The lookup on that code must then find nothing, so the first insert was undone.
            Echec(s.pvgMajEtablissement(L(nouveau, nouveau)).clsResultat);
            RienTrouve(Assert.Single(s.pvgListeEtablissement(Criteres(nouveau.ET_CODEETABLISSEMENT))).clsResultat);
            // Deleting needs only the code; the lookup after it must return the not-found result.
            Succes(s.pvgMajEtablissement(L(new clsEtablissement { ET_CODEETABLISSEMENT = lu.ET_CODEETABLISSEMENT, clsObjetEnvoi = Op("2") })).clsResultat);
            RienTrouve(Assert.Single(s.pvgListeEtablissement(Criteres(lu.ET_CODEETABLISSEMENT))).clsResultat);
        }

        [Fact]
        public void Antenne()
        {
            string libelle = Unique();
            var nouveau = new clsAntenne { ET_CODEETABLISSEMENT = "E1", AN_LIBELLEANTENNE = libelle, AN_EMAILANTENNE = "an@exemple.org", AN_TELEPHONEANTENNE = "0203", clsObjetEnvoi = Op("0") };
            Succes(s.pvgMajAntenne(L(nouveau)).clsResultat);
            // For antennas the label is also the third criterion, but lookups by code use the
            // second position.
            var lu = Assert.Single(s.pvgListeAntenne(Criteres("", "", libelle)));
            Assert.Equal(new[] { "E1", libelle, "0203", "an@exemple.org" }, new[] { lu.ET_CODEETABLISSEMENT, lu.AN_LIBELLEANTENNE, lu.AN_TELEPHONEANTENNE, lu.AN_EMAILANTENNE });
            var combo = Assert.Single(s.pvgListeAntenneCombo(Criteres(lu.AN_CODEANTENNE)));
            Assert.Equal(new[] { lu.AN_CODEANTENNE, libelle }, new[] { combo.AN_CODEANTENNE, combo.AN_LIBELLEANTENNE });
            lu.AN_TELEPHONEANTENNE = "0999";
            lu.clsObjetEnvoi = Op("1");
            Succes(s.pvgMajAntenne(L(lu)).clsResultat);
            // The whole read row was sent with operation "1", so only the telephone changed.
            Assert.Equal("0999", Assert.Single(s.pvgListeAntenne(Criteres("", lu.AN_CODEANTENNE))).AN_TELEPHONEANTENNE);
            nouveau.AN_CODEANTENNE = Unique();
            Echec(s.pvgMajAntenne(L(nouveau, nouveau)).clsResultat);
            RienTrouve(Assert.Single(s.pvgListeAntenne(Criteres("", nouveau.AN_CODEANTENNE))).clsResultat);
            Succes(s.pvgMajAntenne(L(new clsAntenne { AN_CODEANTENNE = lu.AN_CODEANTENNE, clsObjetEnvoi = Op("2") })).clsResultat);
            RienTrouve(Assert.Single(s.pvgListeAntenne(Criteres("", lu.AN_CODEANTENNE))).clsResultat);
        }

        [Fact]
        public void Agent()
        {
            string nom = Unique();
            var nouveau = new clsAgent { AN_CODEANTENNE = "A1", AG_NOMPRENOMSAGENT = nom, AG_EMAILAGENT = "ag@exemple.org", AG_TELEPHONEAGENT = "0304", clsObjetEnvoi = Op("0") };
            Succes(s.pvgMajAgent(L(nouveau)).clsResultat);
            // The agent's name is the fourth criterion.
            var lu = Assert.Single(s.pvgListeAgent(Criteres("", "", "", nom)));
            // AG_NUMEROAGENT joins the antenna code and the generated agent code with a hyphen,
            // e.g. "A1-17" for code 17.
            Assert.Equal(new[] { "A1", "A1-" + lu.AG_CODEAGENT, nom, "0304", "ag@exemple.org" }, new[] { lu.AN_CODEANTENNE, lu.AG_NUMEROAGENT, lu.AG_NOMPRENOMSAGENT, lu.AG_TELEPHONEAGENT, lu.AG_EMAILAGENT });
            // The Combo list takes the agent code in first position, while the full list takes it
            // in second.
            var combo = Assert.Single(s.pvgListeAgentCombo(Criteres(lu.AG_CODEAGENT)));
            Assert.Equal(new[] { lu.AG_CODEAGENT, nom }, new[] { combo.AG_CODEAGENT, combo.AG_NOMPRENOMSAGENT });
            lu.AG_EMAILAGENT = "autre@exemple.org";
            lu.clsObjetEnvoi = Op("1");
            Succes(s.pvgMajAgent(L(lu)).clsResultat);
            Assert.Equal("autre@exemple.org", Assert.Single(s.pvgListeAgent(Criteres("", lu.AG_CODEAGENT))).AG_EMAILAGENT);
            nouveau.AG_CODEAGENT = Unique();
            Echec(s.pvgMajAgent(L(nouveau, nouveau)).clsResultat);
            RienTrouve(Assert.Single(s.pvgListeAgent(Criteres("", nouveau.AG_CODEAGENT))).clsResultat);
            Succes(s.pvgMajAgent(L(new clsAgent { AG_CODEAGENT = lu.AG_CODEAGENT, clsObjetEnvoi = Op("2") })).clsResultat);
            RienTrouve(Assert.Single(s.pvgListeAgent(Criteres("", lu.AG_CODEAGENT))).clsResultat);
        }

        [Fact]
        public void Abreviationcompte()
        {
            string description = Unique();
            var nouveau = new clsAbreviationcompte { ET_CODEETABLISSEMENT = "E1", AB_ABREVIATIONCOMPTE = "CE", AB_ABREVIATIONCOMPTEDESCRIPTION = description, AB_ACTIF = "O", clsObjetEnvoi = Op("0") };
            Succes(s.pvgMajAbreviationcompte(L(nouveau)).clsResultat);
            // The description is the fourth criterion; the abbreviation "CE" itself is not unique,
            // so it is not used to find the row.
            var lu = Assert.Single(s.pvgListeAbreviationcompte(Criteres("", "", "", description)));
            Assert.Equal(new[] { "E1", "CE", description, "O" }, new[] { lu.ET_CODEETABLISSEMENT, lu.AB_ABREVIATIONCOMPTE, lu.AB_ABREVIATIONCOMPTEDESCRIPTION, lu.AB_ACTIF });
            var combo = Assert.Single(s.pvgListeAbreviationcompteCombo(Criteres(lu.AB_CODEABREVIATIONCOMPTE)));
            Assert.Equal(new[] { lu.AB_CODEABREVIATIONCOMPTE, "CE" }, new[] { combo.AB_CODEABREVIATIONCOMPTE, combo.AB_ABREVIATIONCOMPTE });
            // AB_ACTIF is stored as sent, "O" on insert and "N" after this update.
            lu.AB_ACTIF = "N";
            lu.clsObjetEnvoi = Op("1");
            Succes(s.pvgMajAbreviationcompte(L(lu)).clsResultat);
            Assert.Equal("N", Assert.Single(s.pvgListeAbreviationcompte(Criteres("", lu.AB_CODEABREVIATIONCOMPTE))).AB_ACTIF);
            nouveau.AB_CODEABREVIATIONCOMPTE = Unique();
            Echec(s.pvgMajAbreviationcompte(L(nouveau, nouveau)).clsResultat);
            RienTrouve(Assert.Single(s.pvgListeAbreviationcompte(Criteres("", nouveau.AB_CODEABREVIATIONCOMPTE))).clsResultat);
            Succes(s.pvgMajAbreviationcompte(L(new clsAbreviationcompte { AB_CODEABREVIATIONCOMPTE = lu.AB_CODEABREVIATIONCOMPTE, clsObjetEnvoi = Op("2") })).clsResultat);
            RienTrouve(Assert.Single(s.pvgListeAbreviationcompte(Criteres("", lu.AB_CODEABREVIATIONCOMPTE))).clsResultat);
        }

        [Fact]
        public void Compte()
        {
            string intitule = Unique();
            var nouveau = new clsCompte { AN_CODEANTENNE = "A1", AG_CODEAGENT = "G1", AB_CODEABREVIATIONCOMPTE = "B1", CO_INTITULECOMPTE = intitule, CO_DATESAISIECOMPTE = "13/12/2026", CO_DATECLOTURECOMPTE = "31/12/2027", clsObjetEnvoi = Op("0") };
            Succes(s.pvgMajCompte(L(nouveau)).clsResultat);
            // The account title is the sixth criterion.
            var lu = Assert.Single(s.pvgListeCompte(Criteres("", "", "", "", "", intitule)));
            // A new account starts at sequence 1. CO_NUMEROCOMPTE joins antenna, abbreviation
            // code, account code and sequence with hyphens, e.g. "A1-B1-25-1" for code 25.
            Assert.Equal(new[] { "A1", "G1", "B1", "1", "A1-B1-" + lu.CO_CODECOMPTE + "-1", "13/12/2026 00:00:00", "31/12/2027 00:00:00" },
                new[] { lu.AN_CODEANTENNE, lu.AG_CODEAGENT, lu.AB_CODEABREVIATIONCOMPTE, lu.CO_NUMSEQUENCE, lu.CO_NUMEROCOMPTE, lu.CO_DATESAISIECOMPTE, lu.CO_DATECLOTURECOMPTE });
            var combo = Assert.Single(s.pvgListeCompteCombo(Criteres(lu.CO_CODECOMPTE)));
            Assert.Equal(new[] { lu.CO_CODECOMPTE, intitule, lu.CO_NUMEROCOMPTE }, new[] { combo.CO_CODECOMPTE, combo.CO_INTITULECOMPTE, combo.CO_NUMEROCOMPTE });
            lu.CO_INTITULECOMPTE = "Compte épargne";
            lu.clsObjetEnvoi = Op("1");
            Succes(s.pvgMajCompte(L(lu)).clsResultat);
            // Lookup by account code uses the fourth criterion.
            Assert.Equal("Compte épargne", Assert.Single(s.pvgListeCompte(Criteres("", "", "", lu.CO_CODECOMPTE))).CO_INTITULECOMPTE);
            // Le second élément a une date mal saisie : le lot répond FALSE et le premier n'est pas gardé.
            lu.CO_DATECLOTURECOMPTE = "31/02/2028";
            // The batch inserts nouveau again, then updates lu with 31 February, which is not a
            // valid date. Since lu now carries the title "Compte épargne", finding nothing under
            // the original title shows the repeated insert was undone.
            Echec(s.pvgMajCompte(L(nouveau, lu)).clsResultat);
            RienTrouve(Assert.Single(s.pvgListeCompte(Criteres("", "", "", "", "", intitule))).clsResultat);
            // La suppression ne demande que la clé.
            Succes(s.pvgMajCompte(L(new clsCompte { CO_CODECOMPTE = lu.CO_CODECOMPTE, CO_NUMSEQUENCE = lu.CO_NUMSEQUENCE, clsObjetEnvoi = Op("2") })).clsResultat);
            // The deleted pair no longer matches any account.
            RienTrouve(Assert.Single(s.pvgListeCompte(Criteres("", "", "", lu.CO_CODECOMPTE))).clsResultat);
        }

        [Fact]
        public void Mouvement()
        {
            // The antenna code is unique here, so Criteres(antenne), filtering on the first
            // column, returns only this test's movements.
            string antenne = Unique();
            var nouveau = new clsMouvements { AN_CODEANTENNE = antenne, MO_DATEPIECE = "13/12/2026", MO_NUMPIECE = "7", MO_NUMSEQUENCE = "1", CO_CODECOMPTE = "C1", AG_CODEAGENT = "G1", MO_DATESAISIE = "14/12/2026", MO_REFERENCEPIECE = antenne, MO_LIBELLE = "Retrait", MO_MONTANTDEBIT = "2500", MO_MONTANTCREDIT = "0", MO_ANNULATION = "N", clsObjetEnvoi = Op("0") };
            Succes(s.pvgMajMouvement(L(nouveau)).clsResultat);
            var lu = Assert.Single(s.pvgListeMouvement(Criteres(antenne)));
            // Amounts come back as entered, without decimals, and both dates come back with a
            // midnight time.
            Assert.Equal(new[] { "13/12/2026 00:00:00", "7", "1", "C1", "G1", "14/12/2026 00:00:00", "Retrait", "2500", "0", "N" },
                new[] { lu.MO_DATEPIECE, lu.MO_NUMPIECE, lu.MO_NUMSEQUENCE, lu.CO_CODECOMPTE, lu.AG_CODEAGENT, lu.MO_DATESAISIE, lu.MO_LIBELLE, lu.MO_MONTANTDEBIT, lu.MO_MONTANTCREDIT, lu.MO_ANNULATION });
            Assert.Equal("Retrait", Assert.Single(s.pvgListeMouvementCombo(Criteres(antenne))).MO_LIBELLE);
            lu.MO_ANNULATION = "O";
            lu.clsObjetEnvoi = Op("1");
            Succes(s.pvgMajMouvement(L(lu)).clsResultat);
            Assert.Equal("O", Assert.Single(s.pvgListeMouvement(Criteres(antenne))).MO_ANNULATION);
            // Piece 8 keeps the repeated insert from clashing. The debit of lu then holds letters
            // O instead of zeros, which makes the second element fail.
            nouveau.MO_NUMPIECE = "8";
            lu.MO_MONTANTDEBIT = "25OO";
            Echec(s.pvgMajMouvement(L(nouveau, lu)).clsResultat);
            // Still exactly one movement, so piece 8 was not kept.
            Assert.Single(s.pvgListeMouvement(Criteres(antenne)));
            // The delete sends the four key fields, with the date as it was read back.
            Succes(s.pvgMajMouvement(L(new clsMouvements { AN_CODEANTENNE = antenne, MO_DATEPIECE = lu.MO_DATEPIECE, MO_NUMPIECE = "7", MO_NUMSEQUENCE = "1", clsObjetEnvoi = Op("2") })).clsResultat);
            RienTrouve(Assert.Single(s.pvgListeMouvement(Criteres(antenne))).clsResultat);
        }

        [Fact]
        public void TypeCompteUtilisateur()
        {
            string libelle = Unique();
            Succes(s.pvgMajTypeCompteUtilisateur(L(new clsTypecompteutilisateur { TU_LIBELLETYPEUTILISATEUR = libelle, clsObjetEnvoi = Op("0") })).clsResultat);
            // The label is the second criterion.
            var lu = Assert.Single(s.pvgListeTypeCompteUtilisateur(Criteres("", libelle)));
            var combo = Assert.Single(s.pvgListeTypeCompteUtilisateurCombo(Criteres(lu.TU_CODETYPECOMPTEUTILISATEUR)));
            Assert.Equal(new[] { lu.TU_CODETYPECOMPTEUTILISATEUR, libelle }, new[] { combo.TU_CODETYPECOMPTEUTILISATEUR, combo.TU_LIBELLETYPEUTILISATEUR });
            lu.TU_LIBELLETYPEUTILISATEUR = "Caissier";
            lu.clsObjetEnvoi = Op("1");
            Succes(s.pvgMajTypeCompteUtilisateur(L(lu)).clsResultat);
            Assert.Equal("Caissier", Assert.Single(s.pvgListeTypeCompteUtilisateur(Criteres(lu.TU_CODETYPECOMPTEUTILISATEUR))).TU_LIBELLETYPEUTILISATEUR);
            Succes(s.pvgMajTypeCompteUtilisateur(L(new clsTypecompteutilisateur { TU_CODETYPECOMPTEUTILISATEUR = lu.TU_CODETYPECOMPTEUTILISATEUR, clsObjetEnvoi = Op("2") })).clsResultat);
            // This time absence is confirmed through the Combo list.
            RienTrouve(Assert.Single(s.pvgListeTypeCompteUtilisateurCombo(Criteres(lu.TU_CODETYPECOMPTEUTILISATEUR))).clsResultat);
        }

        [Fact]
        public void CompteUtilisateur()
        {
            string login = Unique();
            var nouveau = new clsCompteutilisateurs { AN_CODEANTENNE = "A1", AG_CODEAGENT = "G1", TU_CODETYPECOMPTEUTILISATEUR = "T1", CU_LOGIN = login, CU_PWD = "secret", CU_DATESAISIE = "13/12/2026", clsObjetEnvoi = Op("0") };
            Succes(s.pvgMajCompteUtilisateur(L(nouveau)).clsResultat);
            // La liste ne rend pas le mot de passe enregistré.
            var lu = Assert.Single(s.pvgListeCompteUtilisateur(Criteres("", "", "", "", login)));
            // Because CU_PWD reads back empty, the password change below is checked with a direct
            // query on the table.
            Assert.Equal(new[] { "A1", "G1", "T1", "", "13/12/2026 00:00:00" }, new[] { lu.AN_CODEANTENNE, lu.AG_CODEAGENT, lu.TU_CODETYPECOMPTEUTILISATEUR, lu.CU_PWD, lu.CU_DATESAISIE });
            var combo = Assert.Single(s.pvgListeCompteUtilisateurCombo(Criteres(lu.CU_CODECOMPTEUTILISATEUR)));
            Assert.Equal(new[] { lu.CU_CODECOMPTEUTILISATEUR, login }, new[] { combo.CU_CODECOMPTEUTILISATEUR, combo.CU_LOGIN });
            lu.CU_PWD = "autre";
            lu.clsObjetEnvoi = Op("1");
            Succes(s.pvgMajCompteUtilisateur(L(lu)).clsResultat);
            Assert.Equal("1", Compter("SELECT COUNT(*) FROM COMPTEUTILISATEURS WHERE CU_LOGIN = @p0 AND CU_PWD = @p1", login, "autre"));
            // 31 February makes the update fail. nouveau, inserted first in the batch with a blank
            // code, must not be kept, so the login still finds a single row.
            lu.CU_DATESAISIE = "31/02/2026";
            Echec(s.pvgMajCompteUtilisateur(L(nouveau, lu)).clsResultat);
            Assert.Single(s.pvgListeCompteUtilisateur(Criteres("", "", "", "", login)));
            Succes(s.pvgMajCompteUtilisateur(L(new clsCompteutilisateurs { CU_CODECOMPTEUTILISATEUR = lu.CU_CODECOMPTEUTILISATEUR, clsObjetEnvoi = Op("2") })).clsResultat);
            // Criteres with the code alone filters the first column here.
            RienTrouve(Assert.Single(s.pvgListeCompteUtilisateur(Criteres(lu.CU_CODECOMPTEUTILISATEUR))).clsResultat);
        }

        [Fact]
        public void Token()
        {
            string jeton = Unique();
            // La durée n'est demandée qu'en modification et suppression.
            var nouveau = new clsToken { AN_CODEANTENNE = "A1", AG_CODEAGENT = "G1", TK_TOKEN = jeton, TK_DATESAISIE = "13/12/2026", TK_DATECLOTURE = "12/01/2027", clsObjetEnvoi = Op("0") };
            Succes(s.pvgMajToken(L(nouveau)).clsResultat);
            // The token is the fifth criterion.
            var lu = Assert.Single(s.pvgListeToken(Criteres("", "", "", "", jeton)));
            // TK_DUREETOKEN reads back empty, since none was given on insert.
            Assert.Equal(new[] { "", "A1", "G1", "13/12/2026 00:00:00", "12/01/2027 00:00:00" }, new[] { lu.TK_DUREETOKEN, lu.AN_CODEANTENNE, lu.AG_CODEAGENT, lu.TK_DATESAISIE, lu.TK_DATECLOTURE });
            var combo = Assert.Single(s.pvgListeTokenCombo(Criteres(lu.TK_CODETOKEN)));
            Assert.Equal(new[] { lu.TK_CODETOKEN, jeton }, new[] { combo.TK_CODETOKEN, combo.TK_TOKEN });
            lu.TK_DUREETOKEN = "60";
            lu.clsObjetEnvoi = Op("1");
            Succes(s.pvgMajToken(L(lu)).clsResultat);
            // Lookup by token code uses the fourth criterion.
            Assert.Equal("60", Assert.Single(s.pvgListeToken(Criteres("", "", "", lu.TK_CODETOKEN))).TK_DUREETOKEN);
            // A non-numeric duration makes the update, the second element of the batch, fail.
            lu.TK_DUREETOKEN = "soixante";
            Echec(s.pvgMajToken(L(nouveau, lu)).clsResultat);
            Assert.Single(s.pvgListeToken(Criteres("", "", "", "", jeton)));
            // The duration is sent with the key because a delete refuses a missing TK_DUREETOKEN.
            Succes(s.pvgMajToken(L(new clsToken { TK_CODETOKEN = lu.TK_CODETOKEN, TK_DUREETOKEN = "60", clsObjetEnvoi = Op("2") })).clsResultat);
            RienTrouve(Assert.Single(s.pvgListeToken(Criteres("", "", "", lu.TK_CODETOKEN))).clsResultat);
        }
    }
}
