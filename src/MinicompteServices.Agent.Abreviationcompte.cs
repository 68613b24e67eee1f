/*
 * Serves agent and account-abbreviation records to callers and saves abbreviation records,
 * returning every outcome as DTO entries. Each entry's clsResultat carries a code, a TRUE/FALSE
 * flag and a message, so errors do not reach the caller as exceptions. Every operation follows the
 * same order: copy the OE_D and OE_X settings onto the shared clsDonnee, force the thread culture
 * to fr-FR, validate every request element, then start one transaction on clsDonnee, call a WSBLL
 * class once per element and end the transaction in finally. Reads turn the first table of each
 * returned DataSet into one DTO per row. Validation failures return early with a single GNE0001
 * entry and never open the transaction.
 */
#region Using directives

using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Configuration;
using Minicompte.DTO;
using Minicompte.BOJ;
using System.Web;
using System.Security.Cryptography;
using System.Data.SqlClient;
using Minicompte.DTO.Common;
using Minicompte.WSTOOLS;
using Minicompte.WSBLL;
using System.Threading;
using System.Web.Configuration;
#endregion


namespace Minicompte.WCF
{
    public partial class MinicompteServices : IMinicompteServices
    {
        /// <summary>
        /// Returns the agents for every request element in one list, in request order. For example,
        /// two elements whose queries give 3 rows and 0 rows produce four entries: three SUCCESS
        /// entries, then one GNE0280. Objets must not be null, because the first foreach reads it
        /// outside any try.
        /// </summary>
        public List<Minicompte.DTO.clsAgent> pvgListeAgent(List<Minicompte.DTO.Common.clsObjetEnvoiListe> Objets)
    {
            // One clsObjetRetour is reused for every element. Its OR_BOOLEEN after the last
            // completed SetValue is the value the finally block uses to end the transaction.
            Minicompte.BOJ.clsObjetRetour clsObjetRetour = new Minicompte.BOJ.clsObjetRetour();
            Minicompte.BOJ.clsObjetEnvoi clsObjetEnvoi = new Minicompte.BOJ.clsObjetEnvoi();
            // The settings are read on each call and copied onto clsDonnee. clsDonnee is passed to
            // the transaction calls and to each BLL call below, so these values must be set before
            // pvgDemarrerTransaction.
            clsObjetEnvoi.OE_D = ConfigurationManager.AppSettings["OE_D"];
            clsObjetEnvoi.OE_X = ConfigurationManager.AppSettings["OE_X"];
            clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
            clsDonnee.vogUtilisateur = clsObjetEnvoi.OE_X;
            List<Minicompte.DTO.clsAgent> lstclsAgent = new List<Minicompte.DTO.clsAgent>();


            // Sets fr-FR on the current thread and never restores it. Culture-sensitive ToString
            // calls on the DataRow values below follow this culture, so a decimal 1.5 comes out as
            // "1,5". Later work on the same thread does too.
            Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("fr-FR");

            // First pass checks every element before any database work. One bad element anywhere
            // in the batch rejects the whole request, and no transaction is started or ended.
            foreach (Minicompte.DTO.Common.clsObjetEnvoiListe ObjetsEnvoiListe in Objets)
            {
                // Returns at the first failing element. The returned list holds only this GNE0001
                // entry, because nothing has been added to the list yet.
                if (ObjetsEnvoiListe.clsObjetEnvoi == null)
                {

                    Minicompte.DTO.clsAgent clsAgent = new Minicompte.DTO.clsAgent();
                    clsAgent.clsResultat = new Minicompte.DTO.Common.clsResultat();
                    clsAgent.clsResultat.SL_CODEMESSAGE = "GNE0001";
                    clsAgent.clsResultat.SL_RESULTAT = "FALSE";
                    clsAgent.clsResultat.SL_MESSAGE = "Saisie obligatoire !!! clsObjetEnvoi";
                    lstclsAgent.Add(clsAgent);
                    return lstclsAgent;
                }

                // IsNullOrEmpty treats null and "" alike. A TYPEOPERATION made only of spaces
                // passes this check.
                if (string.IsNullOrEmpty(ObjetsEnvoiListe.clsObjetEnvoi.TYPEOPERATION))
                {
                    Minicompte.DTO.clsAgent clsAgent = new Minicompte.DTO.clsAgent();
                    clsAgent.clsResultat = new Minicompte.DTO.Common.clsResultat();
                    clsAgent.clsResultat.SL_CODEMESSAGE = "GNE0001";
                    clsAgent.clsResultat.SL_RESULTAT = "FALSE";
                    clsAgent.clsResultat.SL_MESSAGE = "Saisie obligatoire !!! TYPEOPERATION";
                    lstclsAgent.Add(clsAgent);
                    return lstclsAgent;
                }

            }

            // Everything from the transaction start onward sits inside try. SQL errors and other
            // exceptions become result entries instead of reaching the caller, and finally always
            // ends the transaction opened here.
            try
            {

                // An empty Objets list still starts and ends a transaction and returns an empty
                // list.
                clsDonnee.pvgDemarrerTransaction();

                foreach (Minicompte.DTO.Common.clsObjetEnvoiListe ObjetsEnvoiListe in Objets)
                {
                    // Each element gets a fresh clsObjetEnvoi that carries only its own OE_PARAM
                    // into the BLL call, so one element's parameters never reach the next
                    // element's query.
                    clsObjetEnvoi = new Minicompte.BOJ.clsObjetEnvoi();

                    clsAgentWSBLL clsAgentWSBLL = new clsAgentWSBLL();


                    clsObjetEnvoi.OE_PARAM = ObjetsEnvoiListe.OE_PARAM;
                    // SetValue receives the DataSet from pvgChargerDansDataSet. The OR_BOOLEEN and
                    // OR_DATASET tested next come from this call.
                    clsObjetRetour.SetValue(true, clsAgentWSBLL.pvgChargerDansDataSet(clsDonnee, clsObjetEnvoi), "Mise à jour effectuée !!!");

                    if (clsObjetRetour.OR_BOOLEEN)
                    {
                        // Only Tables[0] is read. If the returned DataSet has no table, the
                        // indexer throws and the generic catch turns the error into an entry.
                        if (clsObjetRetour.OR_DATASET.Tables[0].Rows.Count > 0)
                        {
                            foreach (DataRow dr in clsObjetRetour.OR_DATASET.Tables[0].Rows)
                            {
                                Minicompte.DTO.clsAgent clsAgent = new Minicompte.DTO.clsAgent();
                                clsAgent.clsResultat = new Minicompte.DTO.Common.clsResultat();   
                                // ToString on a DBNull value gives an empty string, so empty
                                // database fields arrive as "" rather than null. A column name
                                // missing from the table throws, which ends the loop through the
                                // generic catch.
                                clsAgent.AN_CODEANTENNE = dr["AN_CODEANTENNE"].ToString();
                                clsAgent.AG_CODEAGENT = dr["AG_CODEAGENT"].ToString();
                                clsAgent.AG_NUMEROAGENT = dr["AG_NUMEROAGENT"].ToString();
                                clsAgent.AG_NOMPRENOMSAGENT = dr["AG_NOMPRENOMSAGENT"].ToString();
                                clsAgent.AG_TELEPHONEAGENT = dr["AG_TELEPHONEAGENT"].ToString();
                                clsAgent.AG_EMAILAGENT = dr["AG_EMAILAGENT"].ToString();
                                // Each row entry carries the same SUCCESS result, so a caller can
                                // read the status from any entry of a successful element.
                                clsAgent.clsResultat.SL_CODEMESSAGE = "SUCCESS";
                                clsAgent.clsResultat.SL_RESULTAT = "TRUE";
                                clsAgent.clsResultat.SL_MESSAGE = "Mise à jour effectuée !!!";
                                lstclsAgent.Add(clsAgent);
                            }
                        }
                        else
                        {
                            // An element whose query returns no rows adds exactly one GNE0280
                            // entry with no agent fields set, and the loop then moves on to the
                            // next element.
                            Minicompte.DTO.clsAgent clsAgent = new Minicompte.DTO.clsAgent();
                            clsAgent.clsResultat = new Minicompte.DTO.Common.clsResultat();
                            clsAgent.clsResultat.SL_CODEMESSAGE = "GNE0280";
                            clsAgent.clsResultat.SL_RESULTAT = "FALSE";
                            clsAgent.clsResultat.SL_MESSAGE = "Aucun élément trouvé !!!";
                            lstclsAgent.Add(clsAgent);
                        }
                    }
                    else
                    {
                        // When SetValue leaves OR_BOOLEEN false, the element is reported with the
                        // same code and message as an empty result. The caller cannot tell the two
                        // cases apart.
                        Minicompte.DTO.clsAgent clsAgent = new Minicompte.DTO.clsAgent();
                        clsAgent.clsResultat = new Minicompte.DTO.Common.clsResultat();
                        clsAgent.clsResultat.SL_CODEMESSAGE = "GNE0280";
                        clsAgent.clsResultat.SL_RESULTAT = "FALSE";
                        clsAgent.clsResultat.SL_MESSAGE = "Aucun élément trouvé !!!";
                        lstclsAgent.Add(clsAgent);
                    }
                }
            }
            catch (SqlException sqlex)
            {
                // Entries from elements handled before the failure stay in the list, and this
                // entry is added after them. No SL_CODEMESSAGE is set on exception entries, so it
                // stays unset for the caller.
                Minicompte.DTO.clsAgent clsAgent = new Minicompte.DTO.clsAgent();
                clsAgent.clsResultat = new Minicompte.DTO.Common.clsResultat();
                clsAgent.clsResultat.SL_RESULTAT = "FALSE";
                clsAgent.clsResultat.SL_MESSAGE = sqlex.Message;
                lstclsAgent.Add(clsAgent);
            }
            catch (Exception ex)
            {
                // Catches everything else, such as errors thrown by the BLL call, a missing table
                // or a missing column. The entry has the same shape as the SqlException entry.
                Minicompte.DTO.clsAgent clsAgent = new Minicompte.DTO.clsAgent();
                clsAgent.clsResultat = new Minicompte.DTO.Common.clsResultat();
                clsAgent.clsResultat.SL_RESULTAT = "FALSE";
                clsAgent.clsResultat.SL_MESSAGE = ex.Message;
                lstclsAgent.Add(clsAgent);
            }
            finally
            {
                // Passes the negation of OR_BOOLEEN. The catch blocks in this method leave
                // OR_BOOLEEN unchanged, so after an exception it holds whatever the last completed
                // SetValue set, or the initial value of clsObjetRetour if no SetValue finished.
                clsDonnee.pvgTerminerTransaction(!clsObjetRetour.OR_BOOLEEN);
            }

        // Always returns the list, even after an exception, because both catch blocks absorb the
        // error into an entry.
        return lstclsAgent;

    }

        /// <summary>
        /// Works like pvgListeAgent but loads through pvgChargerDansDataSetPourCombo. Each row
        /// entry carries only AG_CODEAGENT and AG_NOMPRENOMSAGENT, and the other agent fields stay
        /// unset.
        /// </summary>
        public List<Minicompte.DTO.clsAgent> pvgListeAgentCombo(List<Minicompte.DTO.Common.clsObjetEnvoiListe> Objets)
    {
            // Reused across all elements; its last OR_BOOLEEN drives the finally call, as in
            // pvgListeAgent.
            Minicompte.BOJ.clsObjetRetour clsObjetRetour = new Minicompte.BOJ.clsObjetRetour();
            Minicompte.BOJ.clsObjetEnvoi clsObjetEnvoi = new Minicompte.BOJ.clsObjetEnvoi();
            // clsDonnee gets the same key and user before any transaction or BLL call uses it.
            clsObjetEnvoi.OE_D = ConfigurationManager.AppSettings["OE_D"];
            clsObjetEnvoi.OE_X = ConfigurationManager.AppSettings["OE_X"];
            clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
            clsDonnee.vogUtilisateur = clsObjetEnvoi.OE_X;
            List<Minicompte.DTO.clsAgent> lstclsAgent = new List<Minicompte.DTO.clsAgent>();


            // The thread culture stays fr-FR after the call returns.
            Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("fr-FR");

            // Validates the whole batch first, so an early return happens before any transaction
            // exists.
            foreach (Minicompte.DTO.Common.clsObjetEnvoiListe ObjetsEnvoiListe in Objets)
            {
                if (ObjetsEnvoiListe.clsObjetEnvoi == null)
                {

                    Minicompte.DTO.clsAgent clsAgent = new Minicompte.DTO.clsAgent();
                    clsAgent.clsResultat = new Minicompte.DTO.Common.clsResultat();
                    clsAgent.clsResultat.SL_CODEMESSAGE = "GNE0001";
                    clsAgent.clsResultat.SL_RESULTAT = "FALSE";
                    clsAgent.clsResultat.SL_MESSAGE = "Saisie obligatoire !!! clsObjetEnvoi";
                    lstclsAgent.Add(clsAgent);
                    return lstclsAgent;
                }

                // Only the presence of TYPEOPERATION is checked here; its value is not tested
                // against a list.
                if (string.IsNullOrEmpty(ObjetsEnvoiListe.clsObjetEnvoi.TYPEOPERATION))
                {
                    Minicompte.DTO.clsAgent clsAgent = new Minicompte.DTO.clsAgent();
                    clsAgent.clsResultat = new Minicompte.DTO.Common.clsResultat();
                    clsAgent.clsResultat.SL_CODEMESSAGE = "GNE0001";
                    clsAgent.clsResultat.SL_RESULTAT = "FALSE";
                    clsAgent.clsResultat.SL_MESSAGE = "Saisie obligatoire !!! TYPEOPERATION";
                    lstclsAgent.Add(clsAgent);
                    return lstclsAgent;
                }

            }

            // Exceptions from here on become entries; the validation loop above is outside this
            // try.
            try
            {

                // An empty request still opens and closes a transaction and returns an empty list.
                clsDonnee.pvgDemarrerTransaction();

                foreach (Minicompte.DTO.Common.clsObjetEnvoiListe ObjetsEnvoiListe in Objets)
                {
                    // A new clsObjetEnvoi holds just this element's OE_PARAM for the combo query.
                    clsObjetEnvoi = new Minicompte.BOJ.clsObjetEnvoi();

                    clsAgentWSBLL clsAgentWSBLL = new clsAgentWSBLL();


                    clsObjetEnvoi.OE_PARAM = ObjetsEnvoiListe.OE_PARAM;
                    // The combo loader's first table must hold at least the two columns mapped
                    // below.
                    clsObjetRetour.SetValue(true, clsAgentWSBLL.pvgChargerDansDataSetPourCombo(clsDonnee, clsObjetEnvoi), "Mise à jour effectuée !!!");

                    if (clsObjetRetour.OR_BOOLEEN)
                    {
                        // Tables[0] must exist; otherwise the generic catch reports the exception.
                        if (clsObjetRetour.OR_DATASET.Tables[0].Rows.Count > 0)
                        {
                            foreach (DataRow dr in clsObjetRetour.OR_DATASET.Tables[0].Rows)
                            {
                                Minicompte.DTO.clsAgent clsAgent = new Minicompte.DTO.clsAgent();
                                clsAgent.clsResultat = new Minicompte.DTO.Common.clsResultat();
                                // Extra columns in the combo table are ignored. A table missing
                                // either of these two columns throws into the generic catch, and
                                // DBNull values become "".
                                clsAgent.AG_CODEAGENT = dr["AG_CODEAGENT"].ToString();
                                clsAgent.AG_NOMPRENOMSAGENT = dr["AG_NOMPRENOMSAGENT"].ToString();
                                clsAgent.clsResultat.SL_CODEMESSAGE = "SUCCESS";
                                clsAgent.clsResultat.SL_RESULTAT = "TRUE";
                                clsAgent.clsResultat.SL_MESSAGE = "Mise à jour effectuée !!!";
                                lstclsAgent.Add(clsAgent);
                            }
                        }
                        else
                        {
                            // One GNE0280 entry per element whose combo query returned no rows.
                            Minicompte.DTO.clsAgent clsAgent = new Minicompte.DTO.clsAgent();
                            clsAgent.clsResultat = new Minicompte.DTO.Common.clsResultat();
                            clsAgent.clsResultat.SL_CODEMESSAGE = "GNE0280";
                            clsAgent.clsResultat.SL_RESULTAT = "FALSE";
                            clsAgent.clsResultat.SL_MESSAGE = "Aucun élément trouvé !!!";
                            lstclsAgent.Add(clsAgent);
                        }
                    }
                    else
                    {
                        // A false OR_BOOLEEN is reported exactly like an empty result.
                        Minicompte.DTO.clsAgent clsAgent = new Minicompte.DTO.clsAgent();
                        clsAgent.clsResultat = new Minicompte.DTO.Common.clsResultat();
                        clsAgent.clsResultat.SL_CODEMESSAGE = "GNE0280";
                        clsAgent.clsResultat.SL_RESULTAT = "FALSE";
                        clsAgent.clsResultat.SL_MESSAGE = "Aucun élément trouvé !!!";
                        lstclsAgent.Add(clsAgent);
                    }
                }
            }
            catch (SqlException sqlex)
            {
                // Earlier entries are kept and this one is added last, without an SL_CODEMESSAGE.
                Minicompte.DTO.clsAgent clsAgent = new Minicompte.DTO.clsAgent();
                clsAgent.clsResultat = new Minicompte.DTO.Common.clsResultat();
                clsAgent.clsResultat.SL_RESULTAT = "FALSE";
                clsAgent.clsResultat.SL_MESSAGE = sqlex.Message;
                lstclsAgent.Add(clsAgent);
            }
            catch (Exception ex)
            {
                // Any other failure, including a missing column, ends up here with only its
                // message.
                Minicompte.DTO.clsAgent clsAgent = new Minicompte.DTO.clsAgent();
                clsAgent.clsResultat = new Minicompte.DTO.Common.clsResultat();
                clsAgent.clsResultat.SL_RESULTAT = "FALSE";
                clsAgent.clsResultat.SL_MESSAGE = ex.Message;
                lstclsAgent.Add(clsAgent);
            }
            finally
            {
                // Receives the negation of the last OR_BOOLEEN; the catch blocks here do not
                // change it.
                clsDonnee.pvgTerminerTransaction(!clsObjetRetour.OR_BOOLEEN);
            }

        // May mix SUCCESS, GNE0280 and exception entries from different elements.
        return lstclsAgent;

    }
        /// <summary>
        /// Validates and then saves a batch of abbreviation records in one transaction. Unlike the
        /// list methods, it returns only the last entry of lstclsAbreviationcompte. That is the
        /// success entry when every element was saved, or the error entry of the failure that rolled
        /// the batch back. An empty batch returns null.
        /// </summary>
        public Minicompte.DTO.clsAbreviationcompte pvgMajAbreviationcompte(List<Minicompte.DTO.clsAbreviationcompte> Objets)
    {
            // Shared across the whole batch. Both catch blocks force OR_BOOLEEN to false, so the
            // finally call receives true after any exception.
            Minicompte.BOJ.clsObjetRetour clsObjetRetour = new Minicompte.BOJ.clsObjetRetour();
            Minicompte.BOJ.clsObjetEnvoi clsObjetEnvoi = new Minicompte.BOJ.clsObjetEnvoi();
            // Copied onto clsDonnee before the transaction, as in the read operations.
            clsObjetEnvoi.OE_D = ConfigurationManager.AppSettings["OE_D"];
            clsObjetEnvoi.OE_X = ConfigurationManager.AppSettings["OE_X"];
            clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
            clsDonnee.vogUtilisateur = clsObjetEnvoi.OE_X;
            List<Minicompte.DTO.clsAbreviationcompte> lstclsAbreviationcompte = new List<Minicompte.DTO.clsAbreviationcompte>();


            // Sets the thread culture to fr-FR for the rest of this call and afterwards.
            Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("fr-FR");

            // Checks every record before any write. An invalid third record stops the batch even
            // when the first two are valid, and nothing is saved.
            foreach (Minicompte.DTO.clsAbreviationcompte ObjetsEnvoi in Objets)
            {
                // Each early return builds a one-entry list, so index 0 is the entry just added.
                if (ObjetsEnvoi.clsObjetEnvoi == null)
                {

                    Minicompte.DTO.clsAbreviationcompte clsAbreviationcompte = new Minicompte.DTO.clsAbreviationcompte();
                    clsAbreviationcompte.clsResultat = new Minicompte.DTO.Common.clsResultat();
                    clsAbreviationcompte.clsResultat.SL_CODEMESSAGE = "GNE0001";
                    clsAbreviationcompte.clsResultat.SL_RESULTAT = "FALSE";
                    clsAbreviationcompte.clsResultat.SL_MESSAGE = "Saisie obligatoire !!! clsObjetEnvoi";
                    lstclsAbreviationcompte.Add(clsAbreviationcompte);
                    return lstclsAbreviationcompte[0];
                }

                // An empty TYPEOPERATION is rejected before the per-operation field rules below,
                // which compare its exact string value.
                if (string.IsNullOrEmpty(ObjetsEnvoi.clsObjetEnvoi.TYPEOPERATION))
                {
                    Minicompte.DTO.clsAbreviationcompte clsAbreviationcompte = new Minicompte.DTO.clsAbreviationcompte();
                    clsAbreviationcompte.clsResultat = new Minicompte.DTO.Common.clsResultat();
                    clsAbreviationcompte.clsResultat.SL_CODEMESSAGE = "GNE0001";
                    clsAbreviationcompte.clsResultat.SL_RESULTAT = "FALSE";
                    clsAbreviationcompte.clsResultat.SL_MESSAGE = "Saisie obligatoire !!! TYPEOPERATION";
                    lstclsAbreviationcompte.Add(clsAbreviationcompte);
                    return lstclsAbreviationcompte[0];
                }

                // Required fields depend on TYPEOPERATION. "1" and "2" need
                // AB_CODEABREVIATIONCOMPTE, while "0" and "1" need ET_CODEETABLISSEMENT,
                // AB_ABREVIATIONCOMPTE, AB_ACTIF and AB_ABREVIATIONCOMPTEDESCRIPTION. So "1" needs
                // all five, "0" needs all but the code, "2" needs only the code, and any other
                // non-empty value needs none. Example: "2" with only AB_CODEABREVIATIONCOMPTE
                // filled passes.
                if (string.IsNullOrEmpty(ObjetsEnvoi.AB_CODEABREVIATIONCOMPTE) && (ObjetsEnvoi.clsObjetEnvoi.TYPEOPERATION == "1" || ObjetsEnvoi.clsObjetEnvoi.TYPEOPERATION == "2"))
                {
                    Minicompte.DTO.clsAbreviationcompte clsAbreviationcompte = new Minicompte.DTO.clsAbreviationcompte();
                    clsAbreviationcompte.clsResultat = new Minicompte.DTO.Common.clsResultat();
                    clsAbreviationcompte.clsResultat.SL_CODEMESSAGE = "GNE0001";
                    clsAbreviationcompte.clsResultat.SL_RESULTAT = "FALSE";
                    clsAbreviationcompte.clsResultat.SL_MESSAGE = "Saisie obligatoire !!! AB_CODEABREVIATIONCOMPTE";
                    lstclsAbreviationcompte.Add(clsAbreviationcompte);
                    return lstclsAbreviationcompte[0];
                }

                // The checks run in this order. A "0" record missing both ET_CODEETABLISSEMENT and
                // AB_ACTIF reports only ET_CODEETABLISSEMENT.
                if (string.IsNullOrEmpty(ObjetsEnvoi.ET_CODEETABLISSEMENT) && (ObjetsEnvoi.clsObjetEnvoi.TYPEOPERATION == "0" || ObjetsEnvoi.clsObjetEnvoi.TYPEOPERATION == "1"))
                {
                    Minicompte.DTO.clsAbreviationcompte clsAbreviationcompte = new Minicompte.DTO.clsAbreviationcompte();
                    clsAbreviationcompte.clsResultat = new Minicompte.DTO.Common.clsResultat();
                    clsAbreviationcompte.clsResultat.SL_CODEMESSAGE = "GNE0001";
                    clsAbreviationcompte.clsResultat.SL_RESULTAT = "FALSE";
                    clsAbreviationcompte.clsResultat.SL_MESSAGE = "Saisie obligatoire !!! ET_CODEETABLISSEMENT";
                    lstclsAbreviationcompte.Add(clsAbreviationcompte);
                    return lstclsAbreviationcompte[0];
                }

                // Each check names its field in SL_MESSAGE after the shared "Saisie obligatoire
                // !!!" text, so the caller sees which field stopped the batch.
                if (string.IsNullOrEmpty(ObjetsEnvoi.AB_ABREVIATIONCOMPTE) && (ObjetsEnvoi.clsObjetEnvoi.TYPEOPERATION == "0" || ObjetsEnvoi.clsObjetEnvoi.TYPEOPERATION == "1"))
                {
                    Minicompte.DTO.clsAbreviationcompte clsAbreviationcompte = new Minicompte.DTO.clsAbreviationcompte();
                    clsAbreviationcompte.clsResultat = new Minicompte.DTO.Common.clsResultat();
                    clsAbreviationcompte.clsResultat.SL_CODEMESSAGE = "GNE0001";
                    clsAbreviationcompte.clsResultat.SL_RESULTAT = "FALSE";
                    clsAbreviationcompte.clsResultat.SL_MESSAGE = "Saisie obligatoire !!! AB_ABREVIATIONCOMPTE";
                    lstclsAbreviationcompte.Add(clsAbreviationcompte);
                    return lstclsAbreviationcompte[0];
                }

                // AB_ACTIF is only tested for presence. Its value goes on to pvgMiseajour as the
                // string received.
                if (string.IsNullOrEmpty(ObjetsEnvoi.AB_ACTIF) && (ObjetsEnvoi.clsObjetEnvoi.TYPEOPERATION == "0" || ObjetsEnvoi.clsObjetEnvoi.TYPEOPERATION == "1"))
                {
                    Minicompte.DTO.clsAbreviationcompte clsAbreviationcompte = new Minicompte.DTO.clsAbreviationcompte();
                    clsAbreviationcompte.clsResultat = new Minicompte.DTO.Common.clsResultat();
                    clsAbreviationcompte.clsResultat.SL_CODEMESSAGE = "GNE0001";
                    clsAbreviationcompte.clsResultat.SL_RESULTAT = "FALSE";
                    clsAbreviationcompte.clsResultat.SL_MESSAGE = "Saisie obligatoire !!! AB_ACTIF";
                    lstclsAbreviationcompte.Add(clsAbreviationcompte);
                    return lstclsAbreviationcompte[0];
                }

                // Last field rule. A record that passes it, and every record before it, proceeds
                // to the write loop.
                if (string.IsNullOrEmpty(ObjetsEnvoi.AB_ABREVIATIONCOMPTEDESCRIPTION) && (ObjetsEnvoi.clsObjetEnvoi.TYPEOPERATION == "0" || ObjetsEnvoi.clsObjetEnvoi.TYPEOPERATION == "1"))
                {
                    Minicompte.DTO.clsAbreviationcompte clsAbreviationcompte = new Minicompte.DTO.clsAbreviationcompte();
                    clsAbreviationcompte.clsResultat = new Minicompte.DTO.Common.clsResultat();
                    clsAbreviationcompte.clsResultat.SL_CODEMESSAGE = "GNE0001";
                    clsAbreviationcompte.clsResultat.SL_RESULTAT = "FALSE";
                    clsAbreviationcompte.clsResultat.SL_MESSAGE = "Saisie obligatoire !!! AB_ABREVIATIONCOMPTEDESCRIPTION";
                    lstclsAbreviationcompte.Add(clsAbreviationcompte);
                    return lstclsAbreviationcompte[0];
                }


            }

            // The writes run inside try, so a failing record becomes the returned error entry
            // instead of an exception for the caller.
            try
            {

                // The whole batch is written inside this one transaction, which starts only after
                // every record passed validation.
                clsDonnee.pvgDemarrerTransaction();

                foreach (Minicompte.DTO.clsAbreviationcompte ObjetsEnvoi in Objets)
                {
                    // Each record gets a fresh clsObjetEnvoi passed to pvgMiseajour without
                    // OE_PARAM. The record data travels in the BOJ object built below.
                    clsObjetEnvoi = new Minicompte.BOJ.clsObjetEnvoi();

                    clsAbreviationcompteWSBLL clsAbreviationcompteWSBLL = new clsAbreviationcompteWSBLL();
                    // Copies the DTO into the BOJ record type that pvgMiseajour takes. The DTO's
                    // clsResultat is not carried over.
                    Minicompte.BOJ.clsAbreviationcompte clsAbreviationcompte = new Minicompte.BOJ.clsAbreviationcompte();



                    clsAbreviationcompte.ET_CODEETABLISSEMENT = ObjetsEnvoi.ET_CODEETABLISSEMENT;
                    clsAbreviationcompte.AB_CODEABREVIATIONCOMPTE = ObjetsEnvoi.AB_CODEABREVIATIONCOMPTE;
                    clsAbreviationcompte.AB_ABREVIATIONCOMPTE = ObjetsEnvoi.AB_ABREVIATIONCOMPTE;
                    clsAbreviationcompte.AB_ABREVIATIONCOMPTEDESCRIPTION = ObjetsEnvoi.AB_ABREVIATIONCOMPTEDESCRIPTION;
                    clsAbreviationcompte.AB_ACTIF = ObjetsEnvoi.AB_ACTIF;



                    // TYPEOPERATION moves from the request's clsObjetEnvoi onto the record itself,
                    // so pvgMiseajour receives the operation kind together with the data.
                    clsAbreviationcompte.TYPEOPERATION = ObjetsEnvoi.clsObjetEnvoi.TYPEOPERATION;
                    // SetValue receives whatever pvgMiseajour returns. Its effect on OR_BOOLEEN
                    // decides whether a success entry is added and what finally receives.
                    clsObjetRetour.SetValue(true, clsAbreviationcompteWSBLL.pvgMiseajour(clsDonnee, clsAbreviationcompte, clsObjetEnvoi), "Mise à jour effectuée !!!");

                    // When OR_BOOLEEN is false, no entry is added and the loop continues. For
                    // example, with three records where only the second is not flagged, the list
                    // holds two SUCCESS entries and the caller gets the third record's entry.
                    if (clsObjetRetour.OR_BOOLEEN)
                    {
                        Minicompte.DTO.clsAbreviationcompte clsAbreviationcompte1 = new Minicompte.DTO.clsAbreviationcompte();
                        clsAbreviationcompte1.clsResultat = new Minicompte.DTO.Common.clsResultat();
                        clsAbreviationcompte1.clsResultat.SL_CODEMESSAGE = "SUCCESS";
                        clsAbreviationcompte1.clsResultat.SL_RESULTAT = "TRUE";
                        clsAbreviationcompte1.clsResultat.SL_MESSAGE = "Mise à jour effectuée !!!";
                        lstclsAbreviationcompte.Add(clsAbreviationcompte1);
                    }
                }
            }
            catch (SqlException sqlex)
            {
                // Clearing OR_BOOLEEN makes finally pass true. This entry is the last one in the
                // list, so it is what the method returns.
                clsObjetRetour.OR_BOOLEEN = false;
                Minicompte.DTO.clsAbreviationcompte clsAbreviationcompte = new Minicompte.DTO.clsAbreviationcompte();
                clsAbreviationcompte.clsResultat = new Minicompte.DTO.Common.clsResultat();
                clsAbreviationcompte.clsResultat.SL_RESULTAT = "FALSE";
                clsAbreviationcompte.clsResultat.SL_MESSAGE = sqlex.Message;
                lstclsAbreviationcompte.Add(clsAbreviationcompte);
            }
            catch (Exception ex)
            {
                // Same handling for any non-SQL exception. Success entries already added for
                // earlier records stay in the list, but the caller never sees them because this
                // entry comes last.
                clsObjetRetour.OR_BOOLEEN = false;
                Minicompte.DTO.clsAbreviationcompte clsAbreviationcompte = new Minicompte.DTO.clsAbreviationcompte();
                clsAbreviationcompte.clsResultat = new Minicompte.DTO.Common.clsResultat();
                clsAbreviationcompte.clsResultat.SL_RESULTAT = "FALSE";
                clsAbreviationcompte.clsResultat.SL_MESSAGE = ex.Message;
                lstclsAbreviationcompte.Add(clsAbreviationcompte);
            }
            finally
            {
                // After a caught exception this receives true. Otherwise it receives the negation
                // of the OR_BOOLEEN left by the last record's SetValue.
                clsDonnee.pvgTerminerTransaction(!clsObjetRetour.OR_BOOLEEN);
            }

        return lstclsAbreviationcompte.LastOrDefault();

    }

        /// <summary>
        /// Returns abbreviation records through clsAbreviationcompteWSBLL.pvgChargerDansDataSet, in
        /// the same shape as pvgListeAgent. Rows from all elements share one list. Each element
        /// without rows adds one GNE0280 entry, bad input returns a single GNE0001 entry, and an
        /// exception adds a message-only entry.
        /// </summary>
        public List<Minicompte.DTO.clsAbreviationcompte> pvgListeAbreviationcompte(List<Minicompte.DTO.Common.clsObjetEnvoiListe> Objets)
    {
            // Reused across elements; its last OR_BOOLEEN decides the argument to
            // pvgTerminerTransaction.
            Minicompte.BOJ.clsObjetRetour clsObjetRetour = new Minicompte.BOJ.clsObjetRetour();
            Minicompte.BOJ.clsObjetEnvoi clsObjetEnvoi = new Minicompte.BOJ.clsObjetEnvoi();
            // clsDonnee must hold the key and user before the transaction starts below.
            clsObjetEnvoi.OE_D = ConfigurationManager.AppSettings["OE_D"];
            clsObjetEnvoi.OE_X = ConfigurationManager.AppSettings["OE_X"];
            clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
            clsDonnee.vogUtilisateur = clsObjetEnvoi.OE_X;
            List<Minicompte.DTO.clsAbreviationcompte> lstclsAbreviationcompte = new List<Minicompte.DTO.clsAbreviationcompte>();


            // fr-FR also governs how the DataRow values below are turned into strings.
            Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("fr-FR");

            // Whole-batch validation before the transaction, as in the agent reads.
            foreach (Minicompte.DTO.Common.clsObjetEnvoiListe ObjetsEnvoiListe in Objets)
            {
                if (ObjetsEnvoiListe.clsObjetEnvoi == null)
                {

                    Minicompte.DTO.clsAbreviationcompte clsAbreviationcompte = new Minicompte.DTO.clsAbreviationcompte();
                    clsAbreviationcompte.clsResultat = new Minicompte.DTO.Common.clsResultat();
                    clsAbreviationcompte.clsResultat.SL_CODEMESSAGE = "GNE0001";
                    clsAbreviationcompte.clsResultat.SL_RESULTAT = "FALSE";
                    clsAbreviationcompte.clsResultat.SL_MESSAGE = "Saisie obligatoire !!! clsObjetEnvoi";
                    lstclsAbreviationcompte.Add(clsAbreviationcompte);
                    return lstclsAbreviationcompte;
                }

                // Only presence is required; any non-empty TYPEOPERATION lets the element through.
                if (string.IsNullOrEmpty(ObjetsEnvoiListe.clsObjetEnvoi.TYPEOPERATION))
                {
                    Minicompte.DTO.clsAbreviationcompte clsAbreviationcompte = new Minicompte.DTO.clsAbreviationcompte();
                    clsAbreviationcompte.clsResultat = new Minicompte.DTO.Common.clsResultat();
                    clsAbreviationcompte.clsResultat.SL_CODEMESSAGE = "GNE0001";
                    clsAbreviationcompte.clsResultat.SL_RESULTAT = "FALSE";
                    clsAbreviationcompte.clsResultat.SL_MESSAGE = "Saisie obligatoire !!! TYPEOPERATION";
                    lstclsAbreviationcompte.Add(clsAbreviationcompte);
                    return lstclsAbreviationcompte;
                }

            }

            // Exceptions after this point become entries; the finally block always ends the
            // transaction.
            try
            {

                // Opened only after validation passed; an empty request opens it and returns an
                // empty list.
                clsDonnee.pvgDemarrerTransaction();

                foreach (Minicompte.DTO.Common.clsObjetEnvoiListe ObjetsEnvoiListe in Objets)
                {
                    // Each element's query sees only its own OE_PARAM.
                    clsObjetEnvoi = new Minicompte.BOJ.clsObjetEnvoi();

                    clsAbreviationcompteWSBLL clsAbreviationcompteWSBLL = new clsAbreviationcompteWSBLL();


                    clsObjetEnvoi.OE_PARAM = ObjetsEnvoiListe.OE_PARAM;
                    // Loads through pvgChargerDansDataSet; SetValue exposes the result as
                    // OR_DATASET and OR_BOOLEEN.
                    clsObjetRetour.SetValue(true, clsAbreviationcompteWSBLL.pvgChargerDansDataSet(clsDonnee, clsObjetEnvoi), "Mise à jour effectuée !!!");

                    if (clsObjetRetour.OR_BOOLEEN)
                    {
                        // Only the first table counts; a missing table ends up in the generic
                        // catch.
                        if (clsObjetRetour.OR_DATASET.Tables[0].Rows.Count > 0)
                        {
                            foreach (DataRow dr in clsObjetRetour.OR_DATASET.Tables[0].Rows)
                            {
                                Minicompte.DTO.clsAbreviationcompte clsAbreviationcompte = new Minicompte.DTO.clsAbreviationcompte();
                                clsAbreviationcompte.clsResultat = new Minicompte.DTO.Common.clsResultat();
                                // All five record columns are mapped, and DBNull becomes "". A
                                // missing column name throws, and the generic catch turns it into
                                // an entry.
                                clsAbreviationcompte.ET_CODEETABLISSEMENT = dr["ET_CODEETABLISSEMENT"].ToString();
                                clsAbreviationcompte.AB_CODEABREVIATIONCOMPTE = dr["AB_CODEABREVIATIONCOMPTE"].ToString();
                                clsAbreviationcompte.AB_ABREVIATIONCOMPTE = dr["AB_ABREVIATIONCOMPTE"].ToString();
                                clsAbreviationcompte.AB_ABREVIATIONCOMPTEDESCRIPTION = dr["AB_ABREVIATIONCOMPTEDESCRIPTION"].ToString();
                                clsAbreviationcompte.AB_ACTIF = dr["AB_ACTIF"].ToString();
                                clsAbreviationcompte.clsResultat.SL_CODEMESSAGE = "SUCCESS";
                                clsAbreviationcompte.clsResultat.SL_RESULTAT = "TRUE";
                                clsAbreviationcompte.clsResultat.SL_MESSAGE = "Mise à jour effectuée !!!";
                                lstclsAbreviationcompte.Add(clsAbreviationcompte);
                            }
                        }
                        else
                        {
                            // Exactly one GNE0280 entry per element with no rows, with no record
                            // fields set.
                            Minicompte.DTO.clsAbreviationcompte clsAbreviationcompte = new Minicompte.DTO.clsAbreviationcompte();
                            clsAbreviationcompte.clsResultat = new Minicompte.DTO.Common.clsResultat();
                            clsAbreviationcompte.clsResultat.SL_CODEMESSAGE = "GNE0280";
                            clsAbreviationcompte.clsResultat.SL_RESULTAT = "FALSE";
                            clsAbreviationcompte.clsResultat.SL_MESSAGE = "Aucun élément trouvé !!!";
                            lstclsAbreviationcompte.Add(clsAbreviationcompte);
                        }
                    }
                    else
                    {
                        // Same entry as an empty result when OR_BOOLEEN is false.
                        Minicompte.DTO.clsAbreviationcompte clsAbreviationcompte = new Minicompte.DTO.clsAbreviationcompte();
                        clsAbreviationcompte.clsResultat = new Minicompte.DTO.Common.clsResultat();
                        clsAbreviationcompte.clsResultat.SL_CODEMESSAGE = "GNE0280";
                        clsAbreviationcompte.clsResultat.SL_RESULTAT = "FALSE";
                        clsAbreviationcompte.clsResultat.SL_MESSAGE = "Aucun élément trouvé !!!";
                        lstclsAbreviationcompte.Add(clsAbreviationcompte);
                    }
                }
            }
            catch (SqlException sqlex)
            {
                // Appended after any entries already produced; SL_CODEMESSAGE stays unset.
                Minicompte.DTO.clsAbreviationcompte clsAbreviationcompte = new Minicompte.DTO.clsAbreviationcompte();
                clsAbreviationcompte.clsResultat = new Minicompte.DTO.Common.clsResultat();
                clsAbreviationcompte.clsResultat.SL_RESULTAT = "FALSE";
                clsAbreviationcompte.clsResultat.SL_MESSAGE = sqlex.Message;
                lstclsAbreviationcompte.Add(clsAbreviationcompte);
            }
            catch (Exception ex)
            {
                // Covers BLL errors, a missing table or a missing column, reported by message
                // only.
                Minicompte.DTO.clsAbreviationcompte clsAbreviationcompte = new Minicompte.DTO.clsAbreviationcompte();
                clsAbreviationcompte.clsResultat = new Minicompte.DTO.Common.clsResultat();
                clsAbreviationcompte.clsResultat.SL_RESULTAT = "FALSE";
                clsAbreviationcompte.clsResultat.SL_MESSAGE = ex.Message;
                lstclsAbreviationcompte.Add(clsAbreviationcompte);
            }
            finally
            {
                // The catch blocks leave OR_BOOLEEN as the last SetValue set it, and finally
                // passes its negation.
                clsDonnee.pvgTerminerTransaction(!clsObjetRetour.OR_BOOLEEN);
            }

        // Returned in every case, since the catch blocks absorb exceptions.
        return lstclsAbreviationcompte;

    }

        /// <summary>
        /// Combo variant. Each row entry carries only AB_CODEABREVIATIONCOMPTE and
        /// AB_ABREVIATIONCOMPTE, while ET_CODEETABLISSEMENT, the description and AB_ACTIF stay
        /// unset.
        /// </summary>
        public List<Minicompte.DTO.clsAbreviationcompte> pvgListeAbreviationcompteCombo(List<Minicompte.DTO.Common.clsObjetEnvoiListe> Objets)
    {
            // Reused across elements, as in the other read operations.
            Minicompte.BOJ.clsObjetRetour clsObjetRetour = new Minicompte.BOJ.clsObjetRetour();
            Minicompte.BOJ.clsObjetEnvoi clsObjetEnvoi = new Minicompte.BOJ.clsObjetEnvoi();
            // Must be copied onto clsDonnee before pvgDemarrerTransaction uses it.
            clsObjetEnvoi.OE_D = ConfigurationManager.AppSettings["OE_D"];
            clsObjetEnvoi.OE_X = ConfigurationManager.AppSettings["OE_X"];
            clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
            clsDonnee.vogUtilisateur = clsObjetEnvoi.OE_X;
            List<Minicompte.DTO.clsAbreviationcompte> lstclsAbreviationcompte = new List<Minicompte.DTO.clsAbreviationcompte>();


            // The culture change outlives this call on the current thread.
            Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("fr-FR");

            // One invalid element rejects the batch before any query runs.
            foreach (Minicompte.DTO.Common.clsObjetEnvoiListe ObjetsEnvoiListe in Objets)
            {
                if (ObjetsEnvoiListe.clsObjetEnvoi == null)
                {

                    Minicompte.DTO.clsAbreviationcompte clsAbreviationcompte = new Minicompte.DTO.clsAbreviationcompte();
                    clsAbreviationcompte.clsResultat = new Minicompte.DTO.Common.clsResultat();
                    clsAbreviationcompte.clsResultat.SL_CODEMESSAGE = "GNE0001";
                    clsAbreviationcompte.clsResultat.SL_RESULTAT = "FALSE";
                    clsAbreviationcompte.clsResultat.SL_MESSAGE = "Saisie obligatoire !!! clsObjetEnvoi";
                    lstclsAbreviationcompte.Add(clsAbreviationcompte);
                    return lstclsAbreviationcompte;
                }

                if (string.IsNullOrEmpty(ObjetsEnvoiListe.clsObjetEnvoi.TYPEOPERATION))
                {
                    Minicompte.DTO.clsAbreviationcompte clsAbreviationcompte = new Minicompte.DTO.clsAbreviationcompte();
                    clsAbreviationcompte.clsResultat = new Minicompte.DTO.Common.clsResultat();
                    clsAbreviationcompte.clsResultat.SL_CODEMESSAGE = "GNE0001";
                    clsAbreviationcompte.clsResultat.SL_RESULTAT = "FALSE";
                    clsAbreviationcompte.clsResultat.SL_MESSAGE = "Saisie obligatoire !!! TYPEOPERATION";
                    lstclsAbreviationcompte.Add(clsAbreviationcompte);
                    return lstclsAbreviationcompte;
                }

            }

            // The try starts here, so a null Objets list fails earlier in the validation loop and
            // reaches the caller as an exception.
            try
            {

                // A single transaction covers the queries for all elements.
                clsDonnee.pvgDemarrerTransaction();

                foreach (Minicompte.DTO.Common.clsObjetEnvoiListe ObjetsEnvoiListe in Objets)
                {
                    // The new clsObjetEnvoi carries just this element's OE_PARAM.
                    clsObjetEnvoi = new Minicompte.BOJ.clsObjetEnvoi();

                    clsAbreviationcompteWSBLL clsAbreviationcompteWSBLL = new clsAbreviationcompteWSBLL();


                    clsObjetEnvoi.OE_PARAM = ObjetsEnvoiListe.OE_PARAM;
                    // The combo loader's first table must contain the two columns read below.
                    clsObjetRetour.SetValue(true, clsAbreviationcompteWSBLL.pvgChargerDansDataSetPourCombo(clsDonnee, clsObjetEnvoi), "Mise à jour effectuée !!!");

                    if (clsObjetRetour.OR_BOOLEEN)
                    {
                        if (clsObjetRetour.OR_DATASET.Tables[0].Rows.Count > 0)
                        {
                            foreach (DataRow dr in clsObjetRetour.OR_DATASET.Tables[0].Rows)
                            {
                                Minicompte.DTO.clsAbreviationcompte clsAbreviationcompte = new Minicompte.DTO.clsAbreviationcompte();
                                clsAbreviationcompte.clsResultat = new Minicompte.DTO.Common.clsResultat();
                                // Two columns are read. Extra columns are ignored, a missing one
                                // throws into the generic catch, and DBNull becomes "".
                                clsAbreviationcompte.AB_CODEABREVIATIONCOMPTE = dr["AB_CODEABREVIATIONCOMPTE"].ToString();
                                clsAbreviationcompte.AB_ABREVIATIONCOMPTE = dr["AB_ABREVIATIONCOMPTE"].ToString();
                                clsAbreviationcompte.clsResultat.SL_CODEMESSAGE = "SUCCESS";
                                clsAbreviationcompte.clsResultat.SL_RESULTAT = "TRUE";
                                clsAbreviationcompte.clsResultat.SL_MESSAGE = "Mise à jour effectuée !!!";
                                lstclsAbreviationcompte.Add(clsAbreviationcompte);
                            }
                        }
                        else
                        {
                            // Elements with no rows add one GNE0280 entry each, so the list can
                            // mix SUCCESS and GNE0280 entries.
                            Minicompte.DTO.clsAbreviationcompte clsAbreviationcompte = new Minicompte.DTO.clsAbreviationcompte();
                            clsAbreviationcompte.clsResultat = new Minicompte.DTO.Common.clsResultat();
                            clsAbreviationcompte.clsResultat.SL_CODEMESSAGE = "GNE0280";
                            clsAbreviationcompte.clsResultat.SL_RESULTAT = "FALSE";
                            clsAbreviationcompte.clsResultat.SL_MESSAGE = "Aucun élément trouvé !!!";
                            lstclsAbreviationcompte.Add(clsAbreviationcompte);
                        }
                    }
                    else
                    {
                        // A false OR_BOOLEEN cannot be told apart from an empty result.
                        Minicompte.DTO.clsAbreviationcompte clsAbreviationcompte = new Minicompte.DTO.clsAbreviationcompte();
                        clsAbreviationcompte.clsResultat = new Minicompte.DTO.Common.clsResultat();
                        clsAbreviationcompte.clsResultat.SL_CODEMESSAGE = "GNE0280";
                        clsAbreviationcompte.clsResultat.SL_RESULTAT = "FALSE";
                        clsAbreviationcompte.clsResultat.SL_MESSAGE = "Aucun élément trouvé !!!";
                        lstclsAbreviationcompte.Add(clsAbreviationcompte);
                    }
                }
            }
            catch (SqlException sqlex)
            {
                // Earlier entries remain, and this message-only entry is appended last.
                Minicompte.DTO.clsAbreviationcompte clsAbreviationcompte = new Minicompte.DTO.clsAbreviationcompte();
                clsAbreviationcompte.clsResultat = new Minicompte.DTO.Common.clsResultat();
                clsAbreviationcompte.clsResultat.SL_RESULTAT = "FALSE";
                clsAbreviationcompte.clsResultat.SL_MESSAGE = sqlex.Message;
                lstclsAbreviationcompte.Add(clsAbreviationcompte);
            }
            catch (Exception ex)
            {
                // Any non-SQL failure is reported with the same shape.
                Minicompte.DTO.clsAbreviationcompte clsAbreviationcompte = new Minicompte.DTO.clsAbreviationcompte();
                clsAbreviationcompte.clsResultat = new Minicompte.DTO.Common.clsResultat();
                clsAbreviationcompte.clsResultat.SL_RESULTAT = "FALSE";
                clsAbreviationcompte.clsResultat.SL_MESSAGE = ex.Message;
                lstclsAbreviationcompte.Add(clsAbreviationcompte);
            }
            finally
            {
                // Receives the negation of the last OR_BOOLEEN, unchanged by the catch blocks.
                clsDonnee.pvgTerminerTransaction(!clsObjetRetour.OR_BOOLEEN);
            }

        // Returns every entry gathered, including any partial results from before an exception.
        return lstclsAbreviationcompte;

    }
    }
}
