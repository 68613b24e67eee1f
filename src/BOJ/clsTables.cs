/*
 * Typed row objects, one per table, whose property names are the column names that clsTableWSBLL
 * reads and writes by reflection. Each type carries TYPEOPERATION, which pvgMiseajour reads to
 * choose insert ("0"), update ("1") or delete ("2"); any other value writes nothing and returns 0.
 * Dates, amounts and the token duration keep their typed form here, so they reach Npgsql as
 * DateTime, double and int values.
 */
using System;

namespace Minicompte.BOJ
{
    public class clsEtablissement
    {
        public string ET_CODEETABLISSEMENT { get; set; }
        public string ET_LIBELLEETABLISSEMENT { get; set; }
        public string ET_EMAILETABLISSEMENT { get; set; }
        public string ET_TELEPHONEETABLISSEMENT { get; set; }
        /// <summary>
        /// Read only by name through reflection, so renaming it makes pvgMiseajour fail; its value
        /// is cast to string and compared with "0", "1" and "2".
        /// </summary>
        public string TYPEOPERATION { get; set; }
    }

    public class clsAntenne
    {
        public string ET_CODEETABLISSEMENT { get; set; }
        public string AN_CODEANTENNE { get; set; }
        public string AN_LIBELLEANTENNE { get; set; }
        public string AN_TELEPHONEANTENNE { get; set; }
        public string AN_EMAILANTENNE { get; set; }
        public string TYPEOPERATION { get; set; }
    }

    /// <summary>
    /// Has no AG_NUMEROAGENT property although the AGENT column list names it: pvgMiseajour drops
    /// columns that have no matching property, so inserts and updates do not write that column,
    /// while list queries still select it.
    /// </summary>
    public class clsAgent
    {
        public string AN_CODEANTENNE { get; set; }
        public string AG_CODEAGENT { get; set; }
        public string AG_NOMPRENOMSAGENT { get; set; }
        public string AG_TELEPHONEAGENT { get; set; }
        public string AG_EMAILAGENT { get; set; }
        public string TYPEOPERATION { get; set; }
    }

    public class clsAbreviationcompte
    {
        public string ET_CODEETABLISSEMENT { get; set; }
        public string AB_CODEABREVIATIONCOMPTE { get; set; }
        public string AB_ABREVIATIONCOMPTE { get; set; }
        public string AB_ABREVIATIONCOMPTEDESCRIPTION { get; set; }
        public string AB_ACTIF { get; set; }
        public string TYPEOPERATION { get; set; }
    }

    /// <summary>
    /// On insert, an empty CO_CODECOMPTE gets the next numeric code in the whole table, then an
    /// empty CO_NUMSEQUENCE gets the next number under that code; with codes up to "41", the result
    /// is code "42" and sequence "1". CO_NUMEROCOMPTE is listed but has no property here.
    /// </summary>
    public class clsCompte
    {
        public string AN_CODEANTENNE { get; set; }
        public string AG_CODEAGENT { get; set; }
        public string AB_CODEABREVIATIONCOMPTE { get; set; }
        public string CO_CODECOMPTE { get; set; }
        public string CO_NUMSEQUENCE { get; set; }
        public string CO_INTITULECOMPTE { get; set; }
        /// <summary>
        /// DateTime is never null, so both dates are always sent; an unset one goes out as
        /// DateTime.MinValue.
        /// </summary>
        public DateTime CO_DATESAISIECOMPTE { get; set; }
        public DateTime CO_DATECLOTURECOMPTE { get; set; }
        public string TYPEOPERATION { get; set; }
    }

    /// <summary>
    /// Keyed on antenna, piece date, piece number and sequence, in that order. An empty MO_NUMPIECE
    /// is numbered within the antenna and date, then an empty MO_NUMSEQUENCE within that piece.
    /// </summary>
    public class clsMouvements
    {
        public string AN_CODEANTENNE { get; set; }
        public DateTime MO_DATEPIECE { get; set; }
        public string MO_NUMPIECE { get; set; }
        public string MO_NUMSEQUENCE { get; set; }
        public string CO_CODECOMPTE { get; set; }
        public string AG_CODEAGENT { get; set; }
        public DateTime MO_DATESAISIE { get; set; }
        public string MO_REFERENCEPIECE { get; set; }
        public string MO_LIBELLE { get; set; }
        /// <summary>
        /// pvgVersementTontine sets the debit to 0 and puts the parsed amount in the credit.
        /// </summary>
        public double MO_MONTANTDEBIT { get; set; }
        public double MO_MONTANTCREDIT { get; set; }
        public string MO_ANNULATION { get; set; }
        public string TYPEOPERATION { get; set; }
    }

    public class clsTypecompteutilisateur
    {
        public string TU_CODETYPECOMPTEUTILISATEUR { get; set; }
        public string TU_LIBELLETYPEUTILISATEUR { get; set; }
        public string TYPEOPERATION { get; set; }
    }

    public class clsCompteutilisateurs
    {
        public string CU_CODECOMPTEUTILISATEUR { get; set; }
        public string AN_CODEANTENNE { get; set; }
        public string AG_CODEAGENT { get; set; }
        public string TU_CODETYPECOMPTEUTILISATEUR { get; set; }
        public string CU_LOGIN { get; set; }
        public string CU_PWD { get; set; }
        public DateTime CU_DATESAISIE { get; set; }
        public string TYPEOPERATION { get; set; }
    }

    public class clsToken
    {
        public string TK_CODETOKEN { get; set; }
        /// <summary>
        /// Nullable, so a missing duration is sent as SQL NULL; clsDonnee turns null into
        /// DBNull.Value.
        /// </summary>
        public int? TK_DUREETOKEN { get; set; }
        public string AN_CODEANTENNE { get; set; }
        public string AG_CODEAGENT { get; set; }
        public string TK_TOKEN { get; set; }
        public DateTime TK_DATESAISIE { get; set; }
        public DateTime TK_DATECLOTURE { get; set; }
        public string TYPEOPERATION { get; set; }
    }
}
