/*
 * Validates and writes batches of antenna and agent records, and reads antenna records back as
 * lists for clients. Every operation follows the same path. It copies two application settings
 * onto the clsDonnee object that all four operations use, and switches the current thread to the
 * fr-FR culture. It then checks each incoming item for required fields, and only then opens a
 * transaction on clsDonnee. Inside the transaction each item is passed to a clsAntenneWSBLL or
 * clsAgentWSBLL call, and the outcome becomes result entries carrying SL_CODEMESSAGE, SL_RESULTAT
 * and SL_MESSAGE. A finally block ends the transaction, and exceptions raised inside it are
 * returned as entries rather than thrown to the caller.
 */
using Minicompte.BOJ;
using System;
using System.Collections.Generic;
using System.Linq;
using System.ServiceModel;
using System.Configuration;
using System.Data;

using Minicompte.WSTOOLS;
using Minicompte.WSBLL;
using Minicompte.DTO;
using Minicompte.DTO.Common;
using System.Globalization;
using System.Threading;
using clsAntenne = Minicompte.DTO.clsAntenne;
using clsAgent = Minicompte.DTO.clsAgent;
using clsObjetEnvoi = Minicompte.BOJ.clsObjetEnvoi;

namespace Minicompte.WCF
{
    public partial class MinicompteServices : IMinicompteServices
    {
        #region Antenne

        /// <summary>
        /// Méthode qui va permettre de faire la mise à jour des antennes
        /// </summary>
        /// <param name="Objets">List(Antenne)</param>
        /// <returns>clsAntenne</returns>
        public clsAntenne pvgMajAntenne(List<clsAntenne> Objets)
        {
            // Builds one clsAntenne result for a whole batch. The batch is validated in full
            // first, then written item by item inside one transaction, and the settings read below
            // are placed on clsDonnee before the transaction opens and before any BLL call
            // receives it.
            clsObjetRetour lclsObjetRetour = new clsObjetRetour();
            clsObjetEnvoi lclsObjetEnvoi = new clsObjetEnvoi();
            // ConfigurationManager.AppSettings returns null for a missing key, so a missing OE_D
            // or OE_X entry is passed on to clsDonnee as null without any error here.
            lclsObjetEnvoi.OE_D = ConfigurationManager.AppSettings["OE_D"];
            lclsObjetEnvoi.OE_X = ConfigurationManager.AppSettings["OE_X"];
            clsDonnee.vogCleCryptage = lclsObjetEnvoi.OE_D;
            clsDonnee.vogUtilisateur = lclsObjetEnvoi.OE_X;
            List<clsAntenne> lclsListAntenne = new List<clsAntenne>();
            // The culture is set on the current thread and nothing restores the previous value, so
            // it stays in effect for any later code running on this thread.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("fr-FR");
            //On fait les vérifications des saisies obligatoires
            foreach (clsAntenne lclsAntenne in Objets)
            {
                // This check has to come first because every later check reads
                // lclsAntenne.clsObjetEnvoi.TYPEOPERATION. The first failing item ends the method,
                // and since the list is still empty its error is the entry at index 0. A null
                // Objets throws in the foreach above, outside the try, so no transaction is
                // opened.
                if (lclsAntenne.clsObjetEnvoi == null)
                {
                    clsAntenne lclsErreurClient = new clsAntenne();
                    lclsErreurClient.clsResultat = new clsResultat();
                    lclsErreurClient.clsResultat.SL_CODEMESSAGE = "GNE0001";
                    lclsErreurClient.clsResultat.SL_RESULTAT = "FALSE";
                    lclsErreurClient.clsResultat.SL_MESSAGE = "Saisie obligatoire !!! " + "clsObjetEnvoi";
                    lclsListAntenne.Add(lclsErreurClient);
                    return lclsListAntenne[0];
                }
                else
                {
                    // A null or empty TYPEOPERATION is rejected for every item. Values other than
                    // "0", "1" and "2" pass this check and all the field checks below, because
                    // each of those applies only to some of these three values.
                    if (string.IsNullOrEmpty(lclsAntenne.clsObjetEnvoi.TYPEOPERATION))
                    {
                        clsAntenne lclsErreur = new clsAntenne();
                        lclsErreur.clsResultat = new clsResultat();
                        lclsErreur.clsResultat.SL_CODEMESSAGE = "GNE0001";
                        lclsErreur.clsResultat.SL_RESULTAT = "FALSE";
                        lclsErreur.clsResultat.SL_MESSAGE = "Saisie obligatoire !!! " + "TYPEOPERATION";
                        lclsListAntenne.Add(lclsErreur);
                        return lclsListAntenne[0];
                    }
                    // AN_CODEANTENNE is required only when TYPEOPERATION is "1" or "2", while the
                    // four checks below apply only to "0" or "1". Worked example: an item with
                    // TYPEOPERATION "2" and only AN_CODEANTENNE filled passes, an item with "0"
                    // passes without AN_CODEANTENNE, and an item with "1" needs all five fields.
                    if (string.IsNullOrEmpty(lclsAntenne.AN_CODEANTENNE) && (lclsAntenne.clsObjetEnvoi.TYPEOPERATION == "1" || lclsAntenne.clsObjetEnvoi.TYPEOPERATION == "2"))
                    {
                        clsAntenne lclsErreur = new clsAntenne();
                        lclsErreur.clsResultat = new clsResultat();
                        lclsErreur.clsResultat.SL_CODEMESSAGE = "GNE0001";
                        lclsErreur.clsResultat.SL_RESULTAT = "FALSE";
                        lclsErreur.clsResultat.SL_MESSAGE = "Saisie obligatoire !!! " + "AN_CODEANTENNE";
                        lclsListAntenne.Add(lclsErreur);
                        return lclsListAntenne[0];
                    }
                    // Only the first missing field in this order is reported: establishment code,
                    // label, email, then telephone. An item lacking both label and email therefore
                    // gets only the AN_LIBELLEANTENNE message.
                    if (string.IsNullOrEmpty(lclsAntenne.ET_CODEETABLISSEMENT) && (lclsAntenne.clsObjetEnvoi.TYPEOPERATION == "0" || lclsAntenne.clsObjetEnvoi.TYPEOPERATION == "1"))
                    {
                        clsAntenne lclsErreur = new clsAntenne();
                        lclsErreur.clsResultat = new clsResultat();
                        lclsErreur.clsResultat.SL_CODEMESSAGE = "GNE0001";
                        lclsErreur.clsResultat.SL_RESULTAT = "FALSE";
                        lclsErreur.clsResultat.SL_MESSAGE = "Saisie obligatoire !!! " + "ET_CODEETABLISSEMENT";
                        lclsListAntenne.Add(lclsErreur);
                        return lclsListAntenne[0];
                    }
                    if (string.IsNullOrEmpty(lclsAntenne.AN_LIBELLEANTENNE) && (lclsAntenne.clsObjetEnvoi.TYPEOPERATION == "0" || lclsAntenne.clsObjetEnvoi.TYPEOPERATION == "1"))
                    {
                        clsAntenne lclsErreur = new clsAntenne();
                        lclsErreur.clsResultat = new clsResultat();
                        lclsErreur.clsResultat.SL_CODEMESSAGE = "GNE0001";
                        lclsErreur.clsResultat.SL_RESULTAT = "FALSE";
                        lclsErreur.clsResultat.SL_MESSAGE = "Saisie obligatoire !!! " + "AN_LIBELLEANTENNE";
                        lclsListAntenne.Add(lclsErreur);
                        return lclsListAntenne[0];
                    }
                    if (string.IsNullOrEmpty(lclsAntenne.AN_EMAILANTENNE) && (lclsAntenne.clsObjetEnvoi.TYPEOPERATION == "0" || lclsAntenne.clsObjetEnvoi.TYPEOPERATION == "1"))
                    {
                        clsAntenne lclsErreur = new clsAntenne();
                        lclsErreur.clsResultat = new clsResultat();
                        lclsErreur.clsResultat.SL_CODEMESSAGE = "GNE0001";
                        lclsErreur.clsResultat.SL_RESULTAT = "FALSE";
                        lclsErreur.clsResultat.SL_MESSAGE = "Saisie obligatoire !!! " + "AN_EMAILANTENNE";
                        lclsListAntenne.Add(lclsErreur);
                        return lclsListAntenne[0];
                    }
                    if (string.IsNullOrEmpty(lclsAntenne.AN_TELEPHONEANTENNE) && (lclsAntenne.clsObjetEnvoi.TYPEOPERATION == "0" || lclsAntenne.clsObjetEnvoi.TYPEOPERATION == "1"))
                    {
                        clsAntenne lclsErreur = new clsAntenne();
                        lclsErreur.clsResultat = new clsResultat();
                        lclsErreur.clsResultat.SL_CODEMESSAGE = "GNE0001";
                        lclsErreur.clsResultat.SL_RESULTAT = "FALSE";
                        lclsErreur.clsResultat.SL_MESSAGE = "Saisie obligatoire !!! " + "AN_TELEPHONEANTENNE";
                        lclsListAntenne.Add(lclsErreur);
                        return lclsListAntenne[0];
                    }
                }
            }

            // Validation has already run over every item, so a single bad item anywhere in the
            // batch means that none of the items reach the database.
            try
            {
                // The transaction is opened inside the try so that the finally block still ends it
                // when the opening call or any BLL call throws.
                clsDonnee.pvgDemarrerTransaction();
                foreach (clsAntenne lclsAntenne in Objets)
                {
                    // This fresh clsObjetEnvoi gets no OE_D or OE_X assignment. The configuration
                    // values reach the BLL only through clsDonnee, which is passed alongside it.
                    lclsObjetEnvoi = new clsObjetEnvoi();
                    clsAntenneWSBLL lclsAntenneWSBLL = new clsAntenneWSBLL();
                    // The DTO fields are copied one to one into the BOJ type that clsAntenneWSBLL
                    // takes. TYPEOPERATION is lifted from the nested clsObjetEnvoi onto the BOJ
                    // itself.
                    Minicompte.BOJ.clsAntenne lclsAntenneBOJ = new Minicompte.BOJ.clsAntenne();
                    lclsAntenneBOJ.ET_CODEETABLISSEMENT = lclsAntenne.ET_CODEETABLISSEMENT;
                    lclsAntenneBOJ.AN_CODEANTENNE = lclsAntenne.AN_CODEANTENNE;
                    lclsAntenneBOJ.AN_LIBELLEANTENNE = lclsAntenne.AN_LIBELLEANTENNE;
                    lclsAntenneBOJ.AN_TELEPHONEANTENNE = lclsAntenne.AN_TELEPHONEANTENNE;
                    lclsAntenneBOJ.AN_EMAILANTENNE = lclsAntenne.AN_EMAILANTENNE;
                    lclsAntenneBOJ.TYPEOPERATION = lclsAntenne.clsObjetEnvoi.TYPEOPERATION;
                    // OR_BOOLEEN is read right after this SetValue call. When it is false no entry
                    // is added for the item and the loop goes on. Each iteration overwrites the
                    // flag, so the finally block sees the value from the last item.
                    lclsObjetRetour.SetValue(true, lclsAntenneWSBLL.pvgMiseajour(clsDonnee, lclsAntenneBOJ, lclsObjetEnvoi), "Mise à jour effectuée !!!");
                    if (lclsObjetRetour.OR_BOOLEEN)
                    {
                        clsAntenne lclsSucces = new clsAntenne();
                        lclsSucces.clsResultat = new clsResultat();
                        lclsSucces.clsResultat.SL_CODEMESSAGE = "SUCCESS";
                        lclsSucces.clsResultat.SL_RESULTAT = "TRUE";
                        lclsSucces.clsResultat.SL_MESSAGE = "Mise à jour effectuée !!!";
                        lclsListAntenne.Add(lclsSucces);
                    }
                }


            }
            catch (System.Data.SqlClient.SqlException l_sqlEx)
            {
                // The exception is turned into a result entry instead of being rethrown, so the
                // caller gets a normal reply whose SL_MESSAGE is the exception text.
                // SL_CODEMESSAGE is left unset, unlike the validation errors, which carry GNE0001.
                lclsObjetRetour.OR_BOOLEEN = false;
                clsAntenne lclsErreurClient = new clsAntenne();
                lclsErreurClient.clsResultat = new clsResultat();
                lclsErreurClient.clsResultat.SL_RESULTAT = "FALSE";
                lclsErreurClient.clsResultat.SL_MESSAGE = l_sqlEx.Message;
                lclsListAntenne.Add(lclsErreurClient);
            }
            catch (Exception l_Ex)
            {
                // This general handler must follow the SqlException handler, because C# rejects a
                // more specific catch placed after a general one. Both handlers build the same
                // kind of entry.
                lclsObjetRetour.OR_BOOLEEN = false;
                clsAntenne lclsErreurClient = new clsAntenne();
                lclsErreurClient.clsResultat = new clsResultat();
                lclsErreurClient.clsResultat.SL_RESULTAT = "FALSE";
                lclsErreurClient.clsResultat.SL_MESSAGE = l_Ex.Message;
                lclsListAntenne.Add(lclsErreurClient);
            }
            finally
            {
                // The argument is the negation of the last result flag, so when the flag is false
                // (the initial value, or a failed call) the transaction is ended with true, and
                // when it is true the transaction is ended with false. Both catch blocks clear the
                // flag, so an exception rolls back the whole batch.
                clsDonnee.pvgTerminerTransaction(!lclsObjetRetour.OR_BOOLEEN);
            }
            // Only the last entry of the list is returned. If the batch succeeded partway and then
            // threw, that is the error entry. With an empty input list nothing is added and null
            // is returned.
            return lclsListAntenne.LastOrDefault();
        }

        /// <summary>
        /// Methode pour récuperer les antennes pour en faire une liste
        /// </summary>
        /// <param name="Objets">List(clsObjetEnvoiListe)</param>
        /// <returns>List(clsAntenne)</returns>
        public List<clsAntenne> pvgListeAntenne(List<clsObjetEnvoiListe> Objets)
        {
            // Returns every matching antenna row for a batch of query objects as one flat list.
            // Each query object carries its filter in OE_PARAM. A validation failure returns a
            // one-entry list, and an empty input list returns an empty list after a transaction
            // that loads nothing.
            clsObjetRetour lclsObjetRetour = new clsObjetRetour();
            clsObjetEnvoi lclsObjetEnvoi = new clsObjetEnvoi();
            lclsObjetEnvoi.OE_D = ConfigurationManager.AppSettings["OE_D"];
            lclsObjetEnvoi.OE_X = ConfigurationManager.AppSettings["OE_X"];
            // As in pvgMajAntenne, the settings are reassigned on clsDonnee on every call, because
            // all operations in this class work through that same object.
            clsDonnee.vogCleCryptage = lclsObjetEnvoi.OE_D;
            clsDonnee.vogUtilisateur = lclsObjetEnvoi.OE_X;
            List<clsAntenne> lclsListAntenne = new List<clsAntenne>();
            Thread.CurrentThread.CurrentCulture = new CultureInfo("fr-FR");
            //On fait les vérifications des saisies obligatoires
            foreach (clsObjetEnvoiListe lclsObjetEnvoiListe in Objets)
            {
                // Only a present clsObjetEnvoi and a non-empty TYPEOPERATION are required here.
                // TYPEOPERATION is checked but is not passed to the load call below.
                if (lclsObjetEnvoiListe.clsObjetEnvoi == null)
                {
                    clsAntenne lclsErreurClient = new clsAntenne();
                    lclsErreurClient.clsResultat = new clsResultat();
                    lclsErreurClient.clsResultat.SL_CODEMESSAGE = "GNE0001";
                    lclsErreurClient.clsResultat.SL_RESULTAT = "FALSE";
                    lclsErreurClient.clsResultat.SL_MESSAGE = "Saisie obligatoire !!! " + "clsObjetEnvoi";
                    lclsListAntenne.Add(lclsErreurClient);
                    // The whole list is returned, and it holds only this error, because validation
                    // runs before any row is added.
                    return lclsListAntenne;
                }
                else
                {
                    if (string.IsNullOrEmpty(lclsObjetEnvoiListe.clsObjetEnvoi.TYPEOPERATION))
                    {
                        clsAntenne lclsErreur = new clsAntenne();
                        lclsErreur.clsResultat = new clsResultat();
                        lclsErreur.clsResultat.SL_CODEMESSAGE = "GNE0001";
                        lclsErreur.clsResultat.SL_RESULTAT = "FALSE";
                        lclsErreur.clsResultat.SL_MESSAGE = "Saisie obligatoire !!! " + "TYPEOPERATION";
                        lclsListAntenne.Add(lclsErreur);
                        return lclsListAntenne;
                    }
                }
            }

            try
            {
                clsDonnee.pvgDemarrerTransaction();
                foreach (clsObjetEnvoiListe lclsObjetEnvoiListe in Objets)
                {
                    // Only OE_PARAM is copied into the clsObjetEnvoi sent to
                    // pvgChargerDansDataSet. A new one is created for each query object, so no
                    // filter carries over from one to the next.
                    lclsObjetEnvoi = new clsObjetEnvoi();
                    clsAntenneWSBLL lclsAntenneWSBLL = new clsAntenneWSBLL();
                    lclsObjetEnvoi.OE_PARAM = lclsObjetEnvoiListe.OE_PARAM;
                    // The loaded data is read back through lclsObjetRetour.OR_DATASET after
                    // SetValue, and only the first table of that data set is used.
                    lclsObjetRetour.SetValue(true, lclsAntenneWSBLL.pvgChargerDansDataSet(clsDonnee, lclsObjetEnvoi), "Mise à jour effectuée !!!");
                    if (lclsObjetRetour.OR_BOOLEEN)
                    {
                        // Rows from all query objects go into the same list, and an empty result
                        // adds a GNE0280 entry between them. Worked example: with two query
                        // objects, the first matching 3 rows and the second none, the result has 4
                        // entries, 3 SUCCESS entries followed by one GNE0280.
                        if (lclsObjetRetour.OR_DATASET.Tables[0].Rows.Count > 0)
                        {

                            foreach (DataRow lDrDataRow in lclsObjetRetour.OR_DATASET.Tables[0].Rows)
                            {
                                clsAntenne lclsSucces = new clsAntenne();
                                lclsSucces.clsResultat = new clsResultat();
                                // The DataRow indexer yields DBNull.Value for a database NULL,
                                // whose ToString is empty, so null columns arrive as "". Any
                                // non-string column is formatted with the fr-FR culture set above,
                                // so a decimal 12.5 would become "12,5".
                                lclsSucces.ET_CODEETABLISSEMENT = lDrDataRow["ET_CODEETABLISSEMENT"].ToString();
                                lclsSucces.AN_CODEANTENNE = lDrDataRow["AN_CODEANTENNE"].ToString();
                                lclsSucces.AN_LIBELLEANTENNE = lDrDataRow["AN_LIBELLEANTENNE"].ToString();
                                lclsSucces.AN_TELEPHONEANTENNE = lDrDataRow["AN_TELEPHONEANTENNE"].ToString();
                                lclsSucces.AN_EMAILANTENNE = lDrDataRow["AN_EMAILANTENNE"].ToString();
                                lclsSucces.clsResultat.SL_CODEMESSAGE = "SUCCESS";
                                lclsSucces.clsResultat.SL_RESULTAT = "TRUE";
                                lclsSucces.clsResultat.SL_MESSAGE = "Mise à jour effectuée !!!";
                                lclsListAntenne.Add(lclsSucces);
                            }
                        }
                        else
                        {
                            clsAntenne lclsErreurClient = new clsAntenne();
                            lclsErreurClient.clsResultat = new clsResultat();
                            lclsErreurClient.clsResultat.SL_CODEMESSAGE = "GNE0280";
                            lclsErreurClient.clsResultat.SL_RESULTAT = "FALSE";
                            lclsErreurClient.clsResultat.SL_MESSAGE = "Aucun élément trouvé !!!";
                            lclsListAntenne.Add(lclsErreurClient);
                        }
                    }
                    else
                    {
                        // When the flag is false the reply is the same GNE0280 entry as for an
                        // empty table. A caller therefore cannot tell the two cases apart from the
                        // result.
                        clsAntenne lclsErreurClient = new clsAntenne();
                        lclsErreurClient.clsResultat = new clsResultat();
                        lclsErreurClient.clsResultat.SL_CODEMESSAGE = "GNE0280";
                        lclsErreurClient.clsResultat.SL_RESULTAT = "FALSE";
                        lclsErreurClient.clsResultat.SL_MESSAGE = "Aucun élément trouvé !!!";
                        lclsListAntenne.Add(lclsErreurClient);
                    }

                }

            }
            catch (System.Data.SqlClient.SqlException l_sqlEx)
            {
                // Unlike the handlers in pvgMajAntenne, these leave OR_BOOLEEN untouched. The
                // finally block therefore negates the flag from the last SetValue that ran before
                // the exception, or the value a new clsObjetRetour starts with if none ran.
                clsAntenne lclsErreurClient = new clsAntenne();
                lclsErreurClient.clsResultat = new clsResultat();
                lclsErreurClient.clsResultat.SL_RESULTAT = "FALSE";
                lclsErreurClient.clsResultat.SL_MESSAGE = l_sqlEx.Message;
                lclsListAntenne.Add(lclsErreurClient);
            }
            catch (Exception l_Ex)
            {
                clsAntenne lclsErreurClient = new clsAntenne();
                lclsErreurClient.clsResultat = new clsResultat();
                lclsErreurClient.clsResultat.SL_RESULTAT = "FALSE";
                lclsErreurClient.clsResultat.SL_MESSAGE = l_Ex.Message;
                lclsListAntenne.Add(lclsErreurClient);
            }
            finally
            {
                // Follows the same negation rule as pvgMajAntenne. After a run in which every load
                // reported success, the argument is false.
                clsDonnee.pvgTerminerTransaction(!lclsObjetRetour.OR_BOOLEEN);
            }
            // Entries gathered before an exception stay in the list, with the error entry appended
            // after them. A caller should check every entry's SL_RESULTAT rather than only the
            // first.
            return lclsListAntenne;
        }

        /// <summary>
        /// Methode pour récuperer les antennes pour en faire une liste
        /// </summary>
        /// <param name="Objets">List(clsObjetEnvoiListe)</param>
        /// <returns>List(clsAntenne)</returns>
        public List<clsAntenne> pvgListeAntenneCombo(List<clsObjetEnvoiListe> Objets)
        {
            // Same flow as pvgListeAntenne, but it calls pvgChargerDansDataSetPourCombo and fills
            // only the code and label of each antenna. The other fields of each returned entry
            // keep whatever a new clsAntenne holds.
            clsObjetRetour lclsObjetRetour = new clsObjetRetour();
            clsObjetEnvoi lclsObjetEnvoi = new clsObjetEnvoi();
            lclsObjetEnvoi.OE_D = ConfigurationManager.AppSettings["OE_D"];
            lclsObjetEnvoi.OE_X = ConfigurationManager.AppSettings["OE_X"];
            clsDonnee.vogCleCryptage = lclsObjetEnvoi.OE_D;
            clsDonnee.vogUtilisateur = lclsObjetEnvoi.OE_X;
            List<clsAntenne> lclsListAntenne = new List<clsAntenne>();
            Thread.CurrentThread.CurrentCulture = new CultureInfo("fr-FR");
            //On fait les vérifications des saisies obligatoires
            foreach (clsObjetEnvoiListe lclsObjetEnvoiListe in Objets)
            {
                // Same validation as pvgListeAntenne: the first query object without clsObjetEnvoi
                // or TYPEOPERATION ends the method with a one-entry list, before any transaction
                // is opened.
                if (lclsObjetEnvoiListe.clsObjetEnvoi == null)
                {
                    clsAntenne lclsErreurClient = new clsAntenne();
                    lclsErreurClient.clsResultat = new clsResultat();
                    lclsErreurClient.clsResultat.SL_CODEMESSAGE = "GNE0001";
                    lclsErreurClient.clsResultat.SL_RESULTAT = "FALSE";
                    lclsErreurClient.clsResultat.SL_MESSAGE = "Saisie obligatoire !!! " + "clsObjetEnvoi";
                    lclsListAntenne.Add(lclsErreurClient);
                    return lclsListAntenne;
                }
                else
                {
                    if (string.IsNullOrEmpty(lclsObjetEnvoiListe.clsObjetEnvoi.TYPEOPERATION))
                    {
                        clsAntenne lclsErreur = new clsAntenne();
                        lclsErreur.clsResultat = new clsResultat();
                        lclsErreur.clsResultat.SL_CODEMESSAGE = "GNE0001";
                        lclsErreur.clsResultat.SL_RESULTAT = "FALSE";
                        lclsErreur.clsResultat.SL_MESSAGE = "Saisie obligatoire !!! " + "TYPEOPERATION";
                        lclsListAntenne.Add(lclsErreur);
                        return lclsListAntenne;
                    }
                }
            }

            try
            {
                clsDonnee.pvgDemarrerTransaction();
                // Each query object is loaded separately, and all their rows are appended to one
                // list, with a GNE0280 entry wherever a load yields no rows.
                foreach (clsObjetEnvoiListe lclsObjetEnvoiListe in Objets)
                {
                    lclsObjetEnvoi = new clsObjetEnvoi();
                    clsAntenneWSBLL lclsAntenneWSBLL = new clsAntenneWSBLL();
                    lclsObjetEnvoi.OE_PARAM = lclsObjetEnvoiListe.OE_PARAM;
                    lclsObjetRetour.SetValue(true, lclsAntenneWSBLL.pvgChargerDansDataSetPourCombo(clsDonnee, lclsObjetEnvoi), "Mise à jour effectuée !!!");
                    if (lclsObjetRetour.OR_BOOLEEN)
                    {
                        if (lclsObjetRetour.OR_DATASET.Tables[0].Rows.Count > 0)
                        {
                            foreach (DataRow lDrDataRow in lclsObjetRetour.OR_DATASET.Tables[0].Rows)
                            {
                                clsAntenne lclsSucces = new clsAntenne();
                                lclsSucces.clsResultat = new clsResultat();
                                // Only these two columns are read, so the combo result set needs
                                // to contain just AN_CODEANTENNE and AN_LIBELLEANTENNE. A DataRow
                                // throws for a column name the table does not have.
                                lclsSucces.AN_CODEANTENNE = lDrDataRow["AN_CODEANTENNE"].ToString();
                                lclsSucces.AN_LIBELLEANTENNE = lDrDataRow["AN_LIBELLEANTENNE"].ToString();
                                lclsSucces.clsResultat.SL_CODEMESSAGE = "SUCCESS";
                                lclsSucces.clsResultat.SL_RESULTAT = "TRUE";
                                lclsSucces.clsResultat.SL_MESSAGE = "Mise à jour effectuée !!!";
                                lclsListAntenne.Add(lclsSucces);
                            }
                        }
                        else
                        {
                            clsAntenne lclsErreurClient = new clsAntenne();
                            lclsErreurClient.clsResultat = new clsResultat();
                            lclsErreurClient.clsResultat.SL_CODEMESSAGE = "GNE0280";
                            lclsErreurClient.clsResultat.SL_RESULTAT = "FALSE";
                            lclsErreurClient.clsResultat.SL_MESSAGE = "Aucun élément trouvé !!!";
                            lclsListAntenne.Add(lclsErreurClient);
                        }
                    }
                    else
                    {
                        clsAntenne lclsErreurClient = new clsAntenne();
                        lclsErreurClient.clsResultat = new clsResultat();
                        lclsErreurClient.clsResultat.SL_CODEMESSAGE = "GNE0280";
                        lclsErreurClient.clsResultat.SL_RESULTAT = "FALSE";
                        lclsErreurClient.clsResultat.SL_MESSAGE = "Aucun élément trouvé !!!";
                        lclsListAntenne.Add(lclsErreurClient);
                    }

                }

            }
            catch (System.Data.SqlClient.SqlException l_sqlEx)
            {
                // As in pvgListeAntenne, the flag is left as it was, and the caller receives the
                // rows gathered so far followed by this error entry.
                clsAntenne lclsErreurClient = new clsAntenne();
                lclsErreurClient.clsResultat = new clsResultat();
                lclsErreurClient.clsResultat.SL_RESULTAT = "FALSE";
                lclsErreurClient.clsResultat.SL_MESSAGE = l_sqlEx.Message;
                lclsListAntenne.Add(lclsErreurClient);
            }
            catch (Exception l_Ex)
            {
                clsAntenne lclsErreurClient = new clsAntenne();
                lclsErreurClient.clsResultat = new clsResultat();
                lclsErreurClient.clsResultat.SL_RESULTAT = "FALSE";
                lclsErreurClient.clsResultat.SL_MESSAGE = l_Ex.Message;
                lclsListAntenne.Add(lclsErreurClient);
            }
            finally
            {
                clsDonnee.pvgTerminerTransaction(!lclsObjetRetour.OR_BOOLEEN);
            }
            return lclsListAntenne;
        }
        #endregion


        #region"Agent"

        /// <summary>
        /// Méthode qui va permettre de faire la mise à jour des agents
        /// AN_CODEANTENNE
        ///AG_CODEAGENT
        ///AG_NOMPRENOMSAGENT
        ///AG_TELEPHONEAGENT
        ///AG_EMAILAGENT
        /// </summary>
        /// <param name="Objets">List(clsAgent)</param>
        /// <returns>clsAgent</returns>
        public clsAgent pvgMajAgent(List<clsAgent> Objets)
        {
            // Validates and writes a batch of agents in one transaction, with the same structure
            // as pvgMajAntenne, and returns a single clsAgent result entry.
            clsObjetRetour lclsObjetRetour = new clsObjetRetour();
            clsObjetEnvoi lclsObjetEnvoi = new clsObjetEnvoi();
            lclsObjetEnvoi.OE_D = ConfigurationManager.AppSettings["OE_D"];
            lclsObjetEnvoi.OE_X = ConfigurationManager.AppSettings["OE_X"];
            clsDonnee.vogCleCryptage = lclsObjetEnvoi.OE_D;
            clsDonnee.vogUtilisateur = lclsObjetEnvoi.OE_X;
            List<clsAgent> lclsListAgent = new List<clsAgent>();
            Thread.CurrentThread.CurrentCulture = new CultureInfo("fr-FR");
            //On fait les vérifications des saisies obligatoires
            foreach (clsAgent lclsAgent in Objets)
            {
                // Must be checked before TYPEOPERATION is read below. The first invalid item ends
                // the method with only its error, before any transaction is opened, so no agent in
                // the batch is written.
                if (lclsAgent.clsObjetEnvoi == null)
                {
                    clsAgent lclsErreurClient = new clsAgent();
                    lclsErreurClient.clsResultat = new clsResultat();
                    lclsErreurClient.clsResultat.SL_CODEMESSAGE = "GNE0001";
                    lclsErreurClient.clsResultat.SL_RESULTAT = "FALSE";
                    lclsErreurClient.clsResultat.SL_MESSAGE = "Saisie obligatoire !!! " + "clsObjetEnvoi";
                    lclsListAgent.Add(lclsErreurClient);
                    return lclsListAgent[0];
                }
                else
                {
                    if (string.IsNullOrEmpty(lclsAgent.clsObjetEnvoi.TYPEOPERATION))
                    {
                        clsAgent lclsErreur = new clsAgent();
                        lclsErreur.clsResultat = new clsResultat();
                        lclsErreur.clsResultat.SL_CODEMESSAGE = "GNE0001";
                        lclsErreur.clsResultat.SL_RESULTAT = "FALSE";
                        lclsErreur.clsResultat.SL_MESSAGE = "Saisie obligatoire !!! " + "TYPEOPERATION";
                        lclsListAgent.Add(lclsErreur);
                        return lclsListAgent[0];
                    }
                    // AG_CODEAGENT is required only for TYPEOPERATION "1" or "2". The antenna
                    // code, name, email and telephone are required only for "0" or "1", and are
                    // checked and reported in that order. Worked example: an item with "1" needs
                    // all five, one with "0" needs all but AG_CODEAGENT, and one with "2" needs
                    // only AG_CODEAGENT.
                    if (string.IsNullOrEmpty(lclsAgent.AG_CODEAGENT) && (lclsAgent.clsObjetEnvoi.TYPEOPERATION == "1" || lclsAgent.clsObjetEnvoi.TYPEOPERATION == "2"))
                    {
                        clsAgent lclsErreur = new clsAgent();
                        lclsErreur.clsResultat = new clsResultat();
                        lclsErreur.clsResultat.SL_CODEMESSAGE = "GNE0001";
                        lclsErreur.clsResultat.SL_RESULTAT = "FALSE";
                        lclsErreur.clsResultat.SL_MESSAGE = "Saisie obligatoire !!! " + "AG_CODEAGENT";
                        lclsListAgent.Add(lclsErreur);
                        return lclsListAgent[0];
                    }
                    if (string.IsNullOrEmpty(lclsAgent.AN_CODEANTENNE) && (lclsAgent.clsObjetEnvoi.TYPEOPERATION == "0" || lclsAgent.clsObjetEnvoi.TYPEOPERATION == "1"))
                    {
                        clsAgent lclsErreur = new clsAgent();
                        lclsErreur.clsResultat = new clsResultat();
                        lclsErreur.clsResultat.SL_CODEMESSAGE = "GNE0001";
                        lclsErreur.clsResultat.SL_RESULTAT = "FALSE";
                        lclsErreur.clsResultat.SL_MESSAGE = "Saisie obligatoire !!! " + "AN_CODEANTENNE";
                        lclsListAgent.Add(lclsErreur);
                        return lclsListAgent[0];
                    }
                    if (string.IsNullOrEmpty(lclsAgent.AG_NOMPRENOMSAGENT) && (lclsAgent.clsObjetEnvoi.TYPEOPERATION == "0" || lclsAgent.clsObjetEnvoi.TYPEOPERATION == "1"))
                    {
                        clsAgent lclsErreur = new clsAgent();
                        lclsErreur.clsResultat = new clsResultat();
                        lclsErreur.clsResultat.SL_CODEMESSAGE = "GNE0001";
                        lclsErreur.clsResultat.SL_RESULTAT = "FALSE";
                        lclsErreur.clsResultat.SL_MESSAGE = "Saisie obligatoire !!! " + "AG_NOMPRENOMSAGENT";
                        lclsListAgent.Add(lclsErreur);
                        return lclsListAgent[0];
                    }
                    if (string.IsNullOrEmpty(lclsAgent.AG_EMAILAGENT) && (lclsAgent.clsObjetEnvoi.TYPEOPERATION == "0" || lclsAgent.clsObjetEnvoi.TYPEOPERATION == "1"))
                    {
                        clsAgent lclsErreur = new clsAgent();
                        lclsErreur.clsResultat = new clsResultat();
                        lclsErreur.clsResultat.SL_CODEMESSAGE = "GNE0001";
                        lclsErreur.clsResultat.SL_RESULTAT = "FALSE";
                        lclsErreur.clsResultat.SL_MESSAGE = "Saisie obligatoire !!! " + "AG_EMAILAGENT";
                        lclsListAgent.Add(lclsErreur);
                        return lclsListAgent[0];
                    }
                    if (string.IsNullOrEmpty(lclsAgent.AG_TELEPHONEAGENT) && (lclsAgent.clsObjetEnvoi.TYPEOPERATION == "0" || lclsAgent.clsObjetEnvoi.TYPEOPERATION == "1"))
                    {
                        clsAgent lclsErreur = new clsAgent();
                        lclsErreur.clsResultat = new clsResultat();
                        lclsErreur.clsResultat.SL_CODEMESSAGE = "GNE0001";
                        lclsErreur.clsResultat.SL_RESULTAT = "FALSE";
                        lclsErreur.clsResultat.SL_MESSAGE = "Saisie obligatoire !!! " + "AG_TELEPHONEAGENT";
                        lclsListAgent.Add(lclsErreur);
                        return lclsListAgent[0];
                    }
                }
            }

            try
            {
                // The writes for all agents share this one transaction, which is opened only after
                // the whole batch has passed validation.
                clsDonnee.pvgDemarrerTransaction();
                foreach (clsAgent lclsAgent in Objets)
                {
                    // As in pvgMajAntenne, each agent gets a new clsObjetEnvoi without the
                    // configuration values. The DTO is copied field by field into the BOJ type,
                    // with TYPEOPERATION taken from the nested object.
                    lclsObjetEnvoi = new clsObjetEnvoi();
                    clsAgentWSBLL lclsAgentWSBLL = new clsAgentWSBLL();
                    Minicompte.BOJ.clsAgent lclsAgentBOJ = new Minicompte.BOJ.clsAgent();
                    lclsAgentBOJ.AN_CODEANTENNE = lclsAgent.AN_CODEANTENNE;
                    lclsAgentBOJ.AG_CODEAGENT = lclsAgent.AG_CODEAGENT;
                    lclsAgentBOJ.AG_NOMPRENOMSAGENT = lclsAgent.AG_NOMPRENOMSAGENT;
                    lclsAgentBOJ.AG_TELEPHONEAGENT = lclsAgent.AG_TELEPHONEAGENT;
                    lclsAgentBOJ.AG_EMAILAGENT = lclsAgent.AG_EMAILAGENT;
                    lclsAgentBOJ.TYPEOPERATION = lclsAgent.clsObjetEnvoi.TYPEOPERATION;
                    // Each iteration overwrites OR_BOOLEEN, and a false result adds no entry for
                    // that agent. Worked example: for three agents that all succeed, the list
                    // holds three SUCCESS entries, and the last one is returned.
                    lclsObjetRetour.SetValue(true, lclsAgentWSBLL.pvgMiseajour(clsDonnee, lclsAgentBOJ, lclsObjetEnvoi), "Mise à jour effectuée !!!");
                    if (lclsObjetRetour.OR_BOOLEEN)
                    {
                        clsAgent lclsSucces = new clsAgent();
                        lclsSucces.clsResultat = new clsResultat();
                        lclsSucces.clsResultat.SL_CODEMESSAGE = "SUCCESS";
                        lclsSucces.clsResultat.SL_RESULTAT = "TRUE";
                        lclsSucces.clsResultat.SL_MESSAGE = "Mise à jour effectuée !!!";
                        lclsListAgent.Add(lclsSucces);
                    }
                }


            }
            catch (System.Data.SqlClient.SqlException l_sqlEx)
            {
                // Same handling as for antennas: the flag is cleared before the finally block
                // reads it, and the exception text becomes the returned entry rather than a fault
                // sent to the caller.
                lclsObjetRetour.OR_BOOLEEN = false;
                clsAgent lclsErreurClient = new clsAgent();
                lclsErreurClient.clsResultat = new clsResultat();
                lclsErreurClient.clsResultat.SL_RESULTAT = "FALSE";
                lclsErreurClient.clsResultat.SL_MESSAGE = l_sqlEx.Message;
                lclsListAgent.Add(lclsErreurClient);
            }
            catch (Exception l_Ex)
            {
                lclsObjetRetour.OR_BOOLEEN = false;
                clsAgent lclsErreurClient = new clsAgent();
                lclsErreurClient.clsResultat = new clsResultat();
                lclsErreurClient.clsResultat.SL_RESULTAT = "FALSE";
                lclsErreurClient.clsResultat.SL_MESSAGE = l_Ex.Message;
                lclsListAgent.Add(lclsErreurClient);
            }
            finally
            {
                clsDonnee.pvgTerminerTransaction(!lclsObjetRetour.OR_BOOLEEN);
            }
            // Only the last result is returned, so for several agents the caller sees the error
            // if one was raised, and an empty input list returns null.
            return lclsListAgent.LastOrDefault();
        }
        #endregion
    }
}
