/*
 * Binds each BOJ row type to its PostgreSQL table by giving clsTableWSBLL four things: the table
 * name, the key columns, the full column list and the combo column list. Key order drives
 * automatic numbering and the ORDER BY of the lists. Column order decides which OE_PARAM entry
 * filters which column. Columns with no matching property on the BOJ type are still selected by
 * the lists but skipped by pvgMiseajour.
 */
using Minicompte.BOJ;

namespace Minicompte.WSBLL
{
    public class clsEtablissementWSBLL : clsTableWSBLL<clsEtablissement>
    {
        public clsEtablissementWSBLL() : base("ETABLISSEMENT", new[] { "ET_CODEETABLISSEMENT" },
            new[] { "ET_CODEETABLISSEMENT", "ET_EMAILETABLISSEMENT", "ET_LIBELLEETABLISSEMENT", "ET_TELEPHONEETABLISSEMENT" },
            new[] { "ET_CODEETABLISSEMENT", "ET_LIBELLEETABLISSEMENT" }) { }
    }

    public class clsAntenneWSBLL : clsTableWSBLL<clsAntenne>
    {
        public clsAntenneWSBLL() : base("ANTENNE", new[] { "AN_CODEANTENNE" },
            new[] { "ET_CODEETABLISSEMENT", "AN_CODEANTENNE", "AN_LIBELLEANTENNE", "AN_TELEPHONEANTENNE", "AN_EMAILANTENNE" },
            new[] { "AN_CODEANTENNE", "AN_LIBELLEANTENNE" }) { }
    }

    public class clsAgentWSBLL : clsTableWSBLL<clsAgent>
    {
        /// <summary>
        /// With OE_PARAM {"", "12"}, the full list filters on AG_CODEAGENT because index 0 is
        /// AN_CODEANTENNE, while on the combo list index 0 is AG_CODEAGENT itself.
        /// </summary>
        public clsAgentWSBLL() : base("AGENT", new[] { "AG_CODEAGENT" },
            new[] { "AN_CODEANTENNE", "AG_CODEAGENT", "AG_NUMEROAGENT", "AG_NOMPRENOMSAGENT", "AG_TELEPHONEAGENT", "AG_EMAILAGENT" },
            new[] { "AG_CODEAGENT", "AG_NOMPRENOMSAGENT" }) { }
    }

    public class clsAbreviationcompteWSBLL : clsTableWSBLL<clsAbreviationcompte>
    {
        public clsAbreviationcompteWSBLL() : base("ABREVIATIONCOMPTE", new[] { "AB_CODEABREVIATIONCOMPTE" },
            new[] { "ET_CODEETABLISSEMENT", "AB_CODEABREVIATIONCOMPTE", "AB_ABREVIATIONCOMPTE", "AB_ABREVIATIONCOMPTEDESCRIPTION", "AB_ACTIF" },
            new[] { "AB_CODEABREVIATIONCOMPTE", "AB_ABREVIATIONCOMPTE" }) { }
    }

    public class clsCompteWSBLL : clsTableWSBLL<clsCompte>
    {
        /// <summary>
        /// Two keys: an empty CO_CODECOMPTE takes MAX+1 over the digit-only codes of the table,
        /// then an empty CO_NUMSEQUENCE takes MAX+1 among rows with that code, which gives "1" for
        /// a new code.
        /// </summary>
        public clsCompteWSBLL() : base("COMPTE", new[] { "CO_CODECOMPTE", "CO_NUMSEQUENCE" },
            new[] { "AN_CODEANTENNE", "AG_CODEAGENT", "AB_CODEABREVIATIONCOMPTE", "CO_CODECOMPTE", "CO_NUMSEQUENCE", "CO_INTITULECOMPTE", "CO_NUMEROCOMPTE", "CO_DATESAISIECOMPTE", "CO_DATECLOTURECOMPTE" },
            new[] { "CO_CODECOMPTE", "CO_INTITULECOMPTE", "CO_NUMEROCOMPTE" }) { }
    }

    public class clsMouvementsWSBLL : clsTableWSBLL<clsMouvements>
    {
        /// <summary>
        /// If antenna "01" already has pieces "1" to "4" on a date, an insert leaving piece and
        /// sequence empty gets piece "5", then sequence "1" because no row has that piece yet.
        /// </summary>
        public clsMouvementsWSBLL() : base("MOUVEMENTS", new[] { "AN_CODEANTENNE", "MO_DATEPIECE", "MO_NUMPIECE", "MO_NUMSEQUENCE" },
            new[] { "AN_CODEANTENNE", "MO_DATEPIECE", "MO_NUMPIECE", "MO_NUMSEQUENCE", "CO_CODECOMPTE", "AG_CODEAGENT", "MO_DATESAISIE", "MO_REFERENCEPIECE", "MO_LIBELLE", "MO_MONTANTDEBIT", "MO_MONTANTCREDIT", "MO_ANNULATION" },
            new[] { "MO_REFERENCEPIECE", "MO_LIBELLE" }) { }
    }

    public class clsTypecompteutilisateurWSBLL : clsTableWSBLL<clsTypecompteutilisateur>
    {
        /// <summary>
        /// Full and combo lists are identical, so OE_PARAM has the same meaning for both.
        /// </summary>
        public clsTypecompteutilisateurWSBLL() : base("TYPECOMPTEUTILISATEUR", new[] { "TU_CODETYPECOMPTEUTILISATEUR" },
            new[] { "TU_CODETYPECOMPTEUTILISATEUR", "TU_LIBELLETYPEUTILISATEUR" },
            new[] { "TU_CODETYPECOMPTEUTILISATEUR", "TU_LIBELLETYPEUTILISATEUR" }) { }
    }

    public class clsCompteutilisateursWSBLL : clsTableWSBLL<clsCompteutilisateurs>
    {
        public clsCompteutilisateursWSBLL() : base("COMPTEUTILISATEURS", new[] { "CU_CODECOMPTEUTILISATEUR" },
            new[] { "CU_CODECOMPTEUTILISATEUR", "AN_CODEANTENNE", "AG_CODEAGENT", "TU_CODETYPECOMPTEUTILISATEUR", "CU_LOGIN", "CU_PWD", "CU_DATESAISIE" },
            new[] { "CU_CODECOMPTEUTILISATEUR", "CU_LOGIN" }) { }
    }

    public class clsTokenWSBLL : clsTableWSBLL<clsToken>
    {
        /// <summary>
        /// TK_DUREETOKEN comes first, so OE_PARAM[0] filters the duration on the full list but the
        /// code on the combo list; both lists are ordered by TK_CODETOKEN.
        /// </summary>
        public clsTokenWSBLL() : base("TOKEN", new[] { "TK_CODETOKEN" },
            new[] { "TK_DUREETOKEN", "AN_CODEANTENNE", "AG_CODEAGENT", "TK_CODETOKEN", "TK_TOKEN", "TK_DATESAISIE", "TK_DATECLOTURE" },
            new[] { "TK_CODETOKEN", "TK_TOKEN" }) { }
    }
}
