/*
 * Exercises the rules shared by the service operations against the live database. It covers how
 * blank codes are filled on insert, how OE_PARAM criteria filter list results, which missing field
 * each write reports, how clsDonnee transactions commit or roll back, and that a failing batch
 * keeps nothing. Each test tags its rows with a fresh Unique() value so other rows do not disturb
 * its results. Results are read back through the list operations or by direct COUNT queries
 * through Compter.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Minicompte.DTO;
using Minicompte.DTO.Common;
using Minicompte.WSTOOLS;
using Xunit;
using static Minicompte.WCF.Tests.Outils;

namespace Minicompte.WCF.Tests
{
    /// <summary>
    /// Règles sur lesquelles reposent les opérations : codes libres, critères OE_PARAM,
    /// contrôles de saisie, validation et annulation des transactions.
    /// </summary>
    public class ReglesTests
    {
        /// <summary>
        /// xUnit creates a new class instance for each test method, so each test gets its own
        /// service object.
        /// </summary>
        private readonly MinicompteServices s = Service();

        /// <summary>
        /// Inserts one user account type with operation "0" and returns only SL_RESULTAT, "TRUE" or
        /// "FALSE", so callers can either check it or ignore it.
        /// </summary>
        private string AjouterType(string code, string libelle)
        {
            return s.pvgMajTypeCompteUtilisateur(L(new clsTypecompteutilisateur { TU_CODETYPECOMPTEUTILISATEUR = code, TU_LIBELLETYPEUTILISATEUR = libelle, clsObjetEnvoi = Op("0") })).clsResultat.SL_RESULTAT;
        }

        [Fact]
        public void Codes_libres_a_l_ajout()
        {
            string libelle = Unique(), code = "X" + Unique();
            // Un code laissé vide prend le premier numéro libre, un code saisi est gardé.
            AjouterType("", libelle);
            // A null code is treated like an empty one, so this insert also gets a generated code.
            AjouterType(null, libelle);
            AjouterType(code, libelle);
            var codes = new List<string>();
            // The first criterion is blank, so the code is not filtered; the unique label is
            // matched in second position, so all three inserts come back.
            foreach (var lu in s.pvgListeTypeCompteUtilisateur(Criteres("", libelle)))
                codes.Add(lu.TU_CODETYPECOMPTEUTILISATEUR);
            Assert.Contains(code, codes);
            // The given code is removed before sorting because long.Parse would throw on its "X"
            // prefix; the two codes left must be numeric.
            codes.Remove(code);
            // Sorting numerically then checks that the two generated codes are consecutive, e.g.
            // 41 then 42, so the second blank insert took the next free number after the first.
            codes.Sort((a, b) => long.Parse(a).CompareTo(long.Parse(b)));
            Assert.Equal(long.Parse(codes[0]) + 1, long.Parse(codes[1]));
            // Seconde clé : la séquence suit le code de compte donné.
            for (int i = 0; i < 2; i++)
                Succes(s.pvgMajCompte(L(new clsCompte { AN_CODEANTENNE = "A1", AG_CODEAGENT = "G1", AB_CODEABREVIATIONCOMPTE = "B1", CO_CODECOMPTE = code, CO_INTITULECOMPTE = "Tontine", CO_DATESAISIECOMPTE = "13/12/2026", CO_DATECLOTURECOMPTE = "13/12/2027", clsObjetEnvoi = Op("0") })).clsResultat);
            // Both accounts reuse the type code as CO_CODECOMPTE and leave CO_NUMSEQUENCE blank,
            // so the sequence is numbered 1 then 2 within that code. The list filters on the
            // account code in fourth position and is expected in insertion order.
            var comptes = s.pvgListeCompte(Criteres("", "", "", code));
            Assert.Equal(new[] { "1", "2" }, new[] { comptes[0].CO_NUMSEQUENCE, comptes[1].CO_NUMSEQUENCE });
        }

        [Fact]
        public void Criteres_OE_PARAM()
        {
            // Only the presence of these two labels is checked, since unfiltered lists also return
            // every other row in the table.
            string libelle = Unique();
            AjouterType("", libelle);
            AjouterType("", libelle + "b");
            // Sans critère, toutes les lignes ; une valeur vide ne filtre pas.
            foreach (var criteres in new[] { null, new string[0], new[] { "" } })
            {
                // Each criteres value is already a string[], so it is passed as the params array
                // itself: null, an empty array, then one blank value. All three must return both
                // rows.
                var codes = new List<string>();
                foreach (var lu in s.pvgListeTypeCompteUtilisateur(Criteres(criteres)))
                    codes.Add(lu.TU_LIBELLETYPEUTILISATEUR);
                Assert.Contains(libelle, codes);
                Assert.Contains(libelle + "b", codes);
            }
            // Chaque valeur filtre la colonne de son rang, et toutes doivent convenir.
            string code = Assert.Single(s.pvgListeTypeCompteUtilisateur(Criteres("", libelle))).TU_CODETYPECOMPTEUTILISATEUR;
            // The row's own code plus its label still finds exactly that row. Pairing that code
            // with the other row's label finds nothing, so every given value must match.
            Assert.Equal(libelle, Assert.Single(s.pvgListeTypeCompteUtilisateur(Criteres(code, libelle))).TU_LIBELLETYPEUTILISATEUR);
            // An empty result is still a one-element list whose only content is a clsResultat
            // carrying GNE0280.
            RienTrouve(Assert.Single(s.pvgListeTypeCompteUtilisateur(Criteres(code, libelle + "b"))).clsResultat);
            // Plusieurs demandes dans un appel : leurs lignes se suivent.
            var deux = s.pvgListeTypeCompteUtilisateurCombo(L(Criteres("", libelle)[0], Criteres("", libelle + "b")[0]));
            // Two criteria sets sent in one Combo call return the rows of the first set before
            // those of the second.
            Assert.Equal(new[] { libelle, libelle + "b" }, new[] { deux[0].TU_LIBELLETYPEUTILISATEUR, deux[1].TU_LIBELLETYPEUTILISATEUR });
        }

        [Fact]
        public void Controles_de_saisie()
        {
            // Each call leaves out one required field and expects that field's name in the
            // refusal. A missing clsObjetEnvoi is reported before anything else, then a blank
            // TYPEOPERATION, then the fields that depend on the operation.
            Refus(s.pvgMajEtablissement(L(new clsEtablissement())).clsResultat, "clsObjetEnvoi");
            Refus(s.pvgMajEtablissement(L(new clsEtablissement { clsObjetEnvoi = Op("") })).clsResultat, "TYPEOPERATION");
            // A delete ("2") asks only for the key, so with an empty object the key field is the
            // one reported.
            Refus(s.pvgMajEtablissement(L(new clsEtablissement { clsObjetEnvoi = Op("2") })).clsResultat, "ET_CODEETABLISSEMENT");
            // On insert ("0") the code may stay blank, so with the label and email filled the
            // telephone is the first missing field.
            Refus(s.pvgMajEtablissement(L(new clsEtablissement { ET_LIBELLEETABLISSEMENT = "x", ET_EMAILETABLISSEMENT = "x", clsObjetEnvoi = Op("0") })).clsResultat, "ET_TELEPHONEETABLISSEMENT");
            Refus(s.pvgMajAntenne(L(new clsAntenne())).clsResultat, "clsObjetEnvoi");
            Refus(s.pvgMajAntenne(L(new clsAntenne { clsObjetEnvoi = Op("2") })).clsResultat, "AN_CODEANTENNE");
            Refus(s.pvgMajAntenne(L(new clsAntenne { AN_CODEANTENNE = "1", ET_CODEETABLISSEMENT = "1", AN_LIBELLEANTENNE = "x", clsObjetEnvoi = Op("1") })).clsResultat, "AN_EMAILANTENNE");
            Refus(s.pvgMajAgent(L(new clsAgent { clsObjetEnvoi = Op("") })).clsResultat, "TYPEOPERATION");
            Refus(s.pvgMajAgent(L(new clsAgent { clsObjetEnvoi = Op("2") })).clsResultat, "AG_CODEAGENT");
            Refus(s.pvgMajAgent(L(new clsAgent { AN_CODEANTENNE = "1", clsObjetEnvoi = Op("0") })).clsResultat, "AG_NOMPRENOMSAGENT");
            Refus(s.pvgMajAbreviationcompte(L(new clsAbreviationcompte())).clsResultat, "clsObjetEnvoi");
            Refus(s.pvgMajAbreviationcompte(L(new clsAbreviationcompte { clsObjetEnvoi = Op("2") })).clsResultat, "AB_CODEABREVIATIONCOMPTE");
            Refus(s.pvgMajAbreviationcompte(L(new clsAbreviationcompte { ET_CODEETABLISSEMENT = "1", AB_ABREVIATIONCOMPTE = "x", clsObjetEnvoi = Op("0") })).clsResultat, "AB_ACTIF");
            Refus(s.pvgMajCompte(L(new clsCompte { clsObjetEnvoi = Op("") })).clsResultat, "TYPEOPERATION");
            // An account is deleted by the pair CO_CODECOMPTE and CO_NUMSEQUENCE; with the code
            // given, the sequence is the part reported.
            Refus(s.pvgMajCompte(L(new clsCompte { CO_CODECOMPTE = "1", clsObjetEnvoi = Op("2") })).clsResultat, "CO_NUMSEQUENCE");
            Refus(s.pvgMajCompte(L(new clsCompte { AN_CODEANTENNE = "1", AG_CODEAGENT = "1", clsObjetEnvoi = Op("0") })).clsResultat, "AB_CODEABREVIATIONCOMPTE");
            Refus(s.pvgMajMouvement(L(new clsMouvements())).clsResultat, "clsObjetEnvoi");
            Refus(s.pvgMajMouvement(L(new clsMouvements { AN_CODEANTENNE = "1", MO_DATEPIECE = "13/12/2026", clsObjetEnvoi = Op("2") })).clsResultat, "MO_NUMPIECE");
            // A movement is keyed by antenna, date, piece number and sequence; on insert
            // MO_DATESAISIE is required as well.
            Refus(s.pvgMajMouvement(L(new clsMouvements { AN_CODEANTENNE = "1", MO_DATEPIECE = "13/12/2026", MO_NUMPIECE = "1", MO_NUMSEQUENCE = "1", CO_CODECOMPTE = "1", AG_CODEAGENT = "1", clsObjetEnvoi = Op("0") })).clsResultat, "MO_DATESAISIE");
            Refus(s.pvgMajTypeCompteUtilisateur(L(new clsTypecompteutilisateur { clsObjetEnvoi = Op("") })).clsResultat, "TYPEOPERATION");
            // Updating a type needs its code, while an insert allows a blank code and reports the
            // missing label instead.
            Refus(s.pvgMajTypeCompteUtilisateur(L(new clsTypecompteutilisateur { clsObjetEnvoi = Op("1") })).clsResultat, "TU_CODETYPECOMPTEUTILISATEUR");
            Refus(s.pvgMajTypeCompteUtilisateur(L(new clsTypecompteutilisateur { clsObjetEnvoi = Op("0") })).clsResultat, "TU_LIBELLETYPEUTILISATEUR");
            Refus(s.pvgMajCompteUtilisateur(L(new clsCompteutilisateurs())).clsResultat, "clsObjetEnvoi");
            Refus(s.pvgMajCompteUtilisateur(L(new clsCompteutilisateurs { clsObjetEnvoi = Op("2") })).clsResultat, "CU_CODECOMPTEUTILISATEUR");
            Refus(s.pvgMajCompteUtilisateur(L(new clsCompteutilisateurs { AN_CODEANTENNE = "1", AG_CODEAGENT = "1", TU_CODETYPECOMPTEUTILISATEUR = "1", CU_LOGIN = "x", clsObjetEnvoi = Op("0") })).clsResultat, "CU_PWD");
            Refus(s.pvgMajToken(L(new clsToken { clsObjetEnvoi = Op("") })).clsResultat, "TYPEOPERATION");
            // A token delete also requires TK_DUREETOKEN, while an insert does not ask for it and
            // reports TK_TOKEN first.
            Refus(s.pvgMajToken(L(new clsToken { clsObjetEnvoi = Op("2") })).clsResultat, "TK_DUREETOKEN");
            Refus(s.pvgMajToken(L(new clsToken { AN_CODEANTENNE = "1", AG_CODEAGENT = "1", clsObjetEnvoi = Op("0") })).clsResultat, "TK_TOKEN");

            // Un élément refusé arrête tout le lot : rien n'est écrit.
            string libelle = Unique();
            // The first type is valid and the second lacks its label. The whole batch is refused
            // with the second element's field, and the first label must then not be found, so
            // nothing from the batch is kept.
            Refus(s.pvgMajTypeCompteUtilisateur(L(new clsTypecompteutilisateur { TU_LIBELLETYPEUTILISATEUR = libelle, clsObjetEnvoi = Op("0") }, new clsTypecompteutilisateur { clsObjetEnvoi = Op("0") })).clsResultat, "TU_LIBELLETYPEUTILISATEUR");
            RienTrouve(Assert.Single(s.pvgListeTypeCompteUtilisateur(Criteres("", libelle))).clsResultat);

            // Each list operation is converted from a method group to one delegate type returning
            // IList, so all eighteen get the same two envelope checks.
            foreach (Func<List<clsObjetEnvoiListe>, IList> liste in new Func<List<clsObjetEnvoiListe>, IList>[] {
                s.pvgListeEtablissement, s.pvgListeEtablissementCombo, s.pvgListeAntenne, s.pvgListeAntenneCombo, s.pvgListeAgent, s.pvgListeAgentCombo,
                s.pvgListeAbreviationcompte, s.pvgListeAbreviationcompteCombo, s.pvgListeCompte, s.pvgListeCompteCombo, s.pvgListeMouvement, s.pvgListeMouvementCombo,
                s.pvgListeTypeCompteUtilisateur, s.pvgListeTypeCompteUtilisateurCombo, s.pvgListeCompteUtilisateur, s.pvgListeCompteUtilisateurCombo, s.pvgListeToken, s.pvgListeTokenCombo })
            {
                // dynamic reads clsResultat from whichever row type the list returns. A missing
                // envelope or a blank TYPEOPERATION gives back exactly one row that holds the
                // refusal.
                Refus(((dynamic)Assert.Single(liste(L(new clsObjetEnvoiListe())))).clsResultat, "clsObjetEnvoi");
                Refus(((dynamic)Assert.Single(liste(L(new clsObjetEnvoiListe { clsObjetEnvoi = Op("") })))).clsResultat, "TYPEOPERATION");
            }
        }

        [Fact]
        public void Transactions_de_clsDonnee()
        {
            // The same insert runs twice with one code. The first pass is rolled back, which
            // leaves the code free for the second pass, which is committed.
            string code = Unique();
            var donnee = new clsDonnee();
            foreach (bool annuler in new[] { true, false })
            {
                donnee.pvgDemarrerTransaction();
                // The query names its values @p0 and @p1, in the same order as the arguments after
                // it.
                donnee.pvgExecuterRequete("INSERT INTO TYPECOMPTEUTILISATEUR (TU_CODETYPECOMPTEUTILISATEUR, TU_LIBELLETYPEUTILISATEUR) VALUES (@p0, @p1)", code, "essai");
                // Dans la transaction la ligne se voit ; hors transaction, pas encore.
                Assert.Equal("1", donnee.pvgValeurScalaire("SELECT COUNT(*) FROM TYPECOMPTEUTILISATEUR WHERE TU_CODETYPECOMPTEUTILISATEUR = @p0", code).ToString());
                // Compter uses a separate clsDonnee, which must not see the uncommitted row yet.
                Assert.Equal("0", Compter("SELECT COUNT(*) FROM TYPECOMPTEUTILISATEUR WHERE TU_CODETYPECOMPTEUTILISATEUR = @p0", code));
                // true rolls back and false commits, so the count after it is expected to be 0 or
                // 1.
                donnee.pvgTerminerTransaction(annuler);
                Assert.Equal(annuler ? "0" : "1", Compter("SELECT COUNT(*) FROM TYPECOMPTEUTILISATEUR WHERE TU_CODETYPECOMPTEUTILISATEUR = @p0", code));
            }
            // Sans transaction ouverte, la fin ne fait rien.
            donnee.pvgTerminerTransaction(false);
        }

        [Fact]
        public void Echec_d_ecriture_annule_le_lot()
        {
            string code = Unique();
            // The code is fixed so that the next insert collides with it.
            Assert.Equal("TRUE", AjouterType(code, "premier"));
            // Code déjà pris : le service répond FALSE avec le message de la base.
            var echec = s.pvgMajTypeCompteUtilisateur(L(new clsTypecompteutilisateur { TU_CODETYPECOMPTEUTILISATEUR = code, TU_LIBELLETYPEUTILISATEUR = "double", clsObjetEnvoi = Op("0") })).clsResultat;
            // A key clash is not a missing-field refusal: the result is FALSE, and SL_MESSAGE
            // carries the database's duplicate-key text instead of a GNE message.
            Assert.Equal("FALSE", echec.SL_RESULTAT);
            Assert.Contains("duplicate key", echec.SL_MESSAGE);
            // Un lot qui échoue répond par son erreur, et son premier élément n'est pas gardé.
            string autre = Unique();
            // The first element is new and valid, and the second reuses the taken code. The batch
            // fails on the second element, and a count of 0 for the first code shows its insert
            // was undone.
            Echec(s.pvgMajTypeCompteUtilisateur(L(new clsTypecompteutilisateur { TU_CODETYPECOMPTEUTILISATEUR = autre, TU_LIBELLETYPEUTILISATEUR = "x", clsObjetEnvoi = Op("0") },
                new clsTypecompteutilisateur { TU_CODETYPECOMPTEUTILISATEUR = code, TU_LIBELLETYPEUTILISATEUR = "double", clsObjetEnvoi = Op("0") })).clsResultat);
            Assert.Equal("0", Compter("SELECT COUNT(*) FROM TYPECOMPTEUTILISATEUR WHERE TU_CODETYPECOMPTEUTILISATEUR = @p0", autre));
            // The existing row keeps its original label; Criteres(code) filters on the code in
            // first position.
            Assert.Equal("premier", Assert.Single(s.pvgListeTypeCompteUtilisateur(Criteres(code))).TU_LIBELLETYPEUTILISATEUR);
        }
    }
}
