/*
 * Saves accounts, lists accounts in full or in a short form, and saves user account types, all as
 * service operations on the shared clsDonnee. Each operation first copies two configuration
 * settings into clsDonnee and switches the thread culture to fr-FR. It then checks every request
 * item before any database work and stops at the first problem with a single GNE0001 entry. Only
 * after that does it open one transaction through clsDonnee and hand each item to a WSBLL class. A
 * save sends a BOJ object built from the DTO fields, and a read sends only the item's OE_PARAM.
 * Results, including caught exceptions, come back as DTO objects carrying a clsResultat, and once
 * started the transaction is closed in a finally block with the negated OR_BOOLEEN.
 */
using Minicompte.BOJ;
using Minicompte.DTO;
using Minicompte.WSBLL;
using Minicompte.WSTOOLS;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Configuration;
using System.Data.SqlClient;
using System.Data;
using System.Globalization;
using System.Threading;
using clsCompte = Minicompte.DTO.clsCompte;
using clsTypecompteutilisateur = Minicompte.DTO.clsTypecompteutilisateur;

namespace Minicompte.WCF
{
    public partial class MinicompteServices : IMinicompteServices
    {
        /// <summary>
        /// Every item is checked before any write, so one invalid item rejects the whole batch and
        /// nothing reaches the WSBLL layer. The checks stop at the first missing field of the first
        /// failing item and return a single GNE0001 entry naming that field.
        /// </summary>
        public clsCompte pvgMajCompte(List<clsCompte> Objets)
        {
            // objRetour is shared by all items of the batch. Each SetValue overwrites it, and the
            // OR_BOOLEEN it holds at the end is what the finally block reads.
            clsObjetRetour objRetour = new clsObjetRetour();
            clsObjetEnvoi vObjetEnvoi = new clsObjetEnvoi();
            // The two configuration values are copied into clsDonnee before any database call, so
            // every later WSBLL call sees them through clsDonnee.
            vObjetEnvoi.OE_D = ConfigurationManager.AppSettings["OE_D"];
            vObjetEnvoi.OE_X = ConfigurationManager.AppSettings["OE_X"];
            clsDonnee.vogCleCryptage = vObjetEnvoi.OE_D;
            clsDonnee.vogUtilisateur = vObjetEnvoi.OE_X;

            // Collects result entries. Validation puts in one entry and returns it at once, while
            // the save loop appends one entry per successful item or one error entry.
            List<clsCompte> vClsCompte = new List<clsCompte>();

            //Set current ThreadCulture 
            // The thread culture is set to fr-FR before any parsing. DateTime.Parse below then
            // reads dates as day/month/year, so "03/04/2020" becomes 3 April. The setting stays on
            // this thread for the rest of the request.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("fr-FR");

            // A null Objets list makes this loop throw before the try block, so that exception is
            // not turned into a result entry.
            foreach (var item in Objets)
            {
                // Checked first because every later test reads item.clsObjetEnvoi.TYPEOPERATION
                // and would throw on a null clsObjetEnvoi.
                if (item.clsObjetEnvoi == null)
                {
                    var vClsCompte_GNE0001 = new clsCompte();
                    vClsCompte_GNE0001.clsResultat = new DTO.Common.clsResultat()
                    {
                        SL_CODEMESSAGE = "GNE0001",
                        SL_RESULTAT = "FALSE",
                        SL_MESSAGE = "Saisie obligatoire !!! clsObjetEnvoi"
                    };
                    vClsCompte.Add(vClsCompte_GNE0001);
                    // At this point the list holds only this entry, so index 0 is the rejection
                    // just built.
                    return vClsCompte[0];
                }
                // A null or empty TYPEOPERATION is rejected for any item, before the field checks
                // that depend on its value.
                if (string.IsNullOrEmpty(item.clsObjetEnvoi.TYPEOPERATION))
                {
                    var vClsCompte_GNE0001 = new clsCompte();
                    vClsCompte_GNE0001.clsResultat = new DTO.Common.clsResultat()
                    {
                        SL_CODEMESSAGE = "GNE0001",
                        SL_RESULTAT = "FALSE",
                        SL_MESSAGE = "Saisie obligatoire !!! TYPEOPERATION"
                    };
                    vClsCompte.Add(vClsCompte_GNE0001);
                    return vClsCompte[0];
                }

                // TYPEOPERATION 0 and 1 require the antenna, agent, abbreviation, title and both
                // dates, while 1 and 2 require CO_CODECOMPTE and CO_NUMSEQUENCE. So type 1 needs
                // all eight fields, type 2 passes with only CO_CODECOMPTE and CO_NUMSEQUENCE, and
                // any other non-empty value such as 3 passes every field check.
                if (string.IsNullOrEmpty(item.AN_CODEANTENNE) && (item.clsObjetEnvoi.TYPEOPERATION == "0" || item.clsObjetEnvoi.TYPEOPERATION == "1"))
                {
                    var vClsCompte_GNE0001 = new clsCompte();
                    vClsCompte_GNE0001.clsResultat = new DTO.Common.clsResultat()
                    {
                        SL_CODEMESSAGE = "GNE0001",
                        SL_RESULTAT = "FALSE",
                        SL_MESSAGE = "Saisie obligatoire !!! AN_CODEANTENNE"
                    };
                    vClsCompte.Add(vClsCompte_GNE0001);
                    return vClsCompte[0];
                }

                if (string.IsNullOrEmpty(item.AG_CODEAGENT) && (item.clsObjetEnvoi.TYPEOPERATION == "0" || item.clsObjetEnvoi.TYPEOPERATION == "1"))
                {
                    var vClsCompte_GNE0001 = new clsCompte();
                    vClsCompte_GNE0001.clsResultat = new DTO.Common.clsResultat()
                    {
                        SL_CODEMESSAGE = "GNE0001",
                        SL_RESULTAT = "FALSE",
                        SL_MESSAGE = "Saisie obligatoire !!! AG_CODEAGENT"
                    };
                    vClsCompte.Add(vClsCompte_GNE0001);
                    return vClsCompte[0];
                }

                if (string.IsNullOrEmpty(item.AB_CODEABREVIATIONCOMPTE) && (item.clsObjetEnvoi.TYPEOPERATION == "0" || item.clsObjetEnvoi.TYPEOPERATION == "1"))
                {
                    var vClsCompte_GNE0001 = new clsCompte();
                    vClsCompte_GNE0001.clsResultat = new DTO.Common.clsResultat()
                    {
                        SL_CODEMESSAGE = "GNE0001",
                        SL_RESULTAT = "FALSE",
                        SL_MESSAGE = "Saisie obligatoire !!! AB_CODEABREVIATIONCOMPTE"
                    };
                    vClsCompte.Add(vClsCompte_GNE0001);
                    return vClsCompte[0];
                }

                // Unlike the checks above, this one and the next skip TYPEOPERATION 0, so an item
                // of type 0 may leave CO_CODECOMPTE and CO_NUMSEQUENCE empty.
                if (string.IsNullOrEmpty(item.CO_CODECOMPTE) && (item.clsObjetEnvoi.TYPEOPERATION == "1" || item.clsObjetEnvoi.TYPEOPERATION == "2"))
                {
                    var vClsCompte_GNE0001 = new clsCompte();
                    vClsCompte_GNE0001.clsResultat = new DTO.Common.clsResultat()
                    {
                        SL_CODEMESSAGE = "GNE0001",
                        SL_RESULTAT = "FALSE",
                        SL_MESSAGE = "Saisie obligatoire !!! CO_CODECOMPTE"
                    };
                    vClsCompte.Add(vClsCompte_GNE0001);
                    return vClsCompte[0];
                }

                if (string.IsNullOrEmpty(item.CO_NUMSEQUENCE) && (item.clsObjetEnvoi.TYPEOPERATION == "1" || item.clsObjetEnvoi.TYPEOPERATION == "2"))
                {
                    var vClsCompte_GNE0001 = new clsCompte();
                    vClsCompte_GNE0001.clsResultat = new DTO.Common.clsResultat()
                    {
                        SL_CODEMESSAGE = "GNE0001",
                        SL_RESULTAT = "FALSE",
                        SL_MESSAGE = "Saisie obligatoire !!! CO_NUMSEQUENCE"
                    };
                    vClsCompte.Add(vClsCompte_GNE0001);
                    return vClsCompte[0];
                }

                if (string.IsNullOrEmpty(item.CO_INTITULECOMPTE) && (item.clsObjetEnvoi.TYPEOPERATION == "0" || item.clsObjetEnvoi.TYPEOPERATION == "1"))
                {
                    var vClsCompte_GNE0001 = new clsCompte();
                    vClsCompte_GNE0001.clsResultat = new DTO.Common.clsResultat()
                    {
                        SL_CODEMESSAGE = "GNE0001",
                        SL_RESULTAT = "FALSE",
                        SL_MESSAGE = "Saisie obligatoire !!! CO_INTITULECOMPTE"
                    };
                    vClsCompte.Add(vClsCompte_GNE0001);
                    return vClsCompte[0];
                }

                // Only presence is checked for the two dates. Their format is first tested by
                // DateTime.Parse inside the transaction, where a bad value becomes an error entry
                // rather than a GNE0001.
                if (string.IsNullOrEmpty(item.CO_DATESAISIECOMPTE) && (item.clsObjetEnvoi.TYPEOPERATION == "0" || item.clsObjetEnvoi.TYPEOPERATION == "1"))
                {
                    var vClsCompte_GNE0001 = new clsCompte();
                    vClsCompte_GNE0001.clsResultat = new DTO.Common.clsResultat()
                    {
                        SL_CODEMESSAGE = "GNE0001",
                        SL_RESULTAT = "FALSE",
                        SL_MESSAGE = "Saisie obligatoire !!! CO_DATESAISIECOMPTE"
                    };
                    vClsCompte.Add(vClsCompte_GNE0001);
                    return vClsCompte[0];
                }

                if (string.IsNullOrEmpty(item.CO_DATECLOTURECOMPTE) && (item.clsObjetEnvoi.TYPEOPERATION == "0" || item.clsObjetEnvoi.TYPEOPERATION == "1"))
                {
                    var vClsCompte_GNE0001 = new clsCompte();
                    vClsCompte_GNE0001.clsResultat = new DTO.Common.clsResultat()
                    {
                        SL_CODEMESSAGE = "GNE0001",
                        SL_RESULTAT = "FALSE",
                        SL_MESSAGE = "Saisie obligatoire !!! CO_DATECLOTURECOMPTE"
                    };
                    vClsCompte.Add(vClsCompte_GNE0001);
                    return vClsCompte[0];
                }
            }

            try
            {
                // The transaction starts only after all items passed validation, so a rejected
                // batch never opens one.
                clsDonnee.pvgDemarrerTransaction();

                foreach (var item in Objets)
                {
                    // A fresh clsObjetEnvoi is made per item, so the two configuration values set
                    // at the top reach the WSBLL call only through clsDonnee, not through this
                    // object.
                    vObjetEnvoi = new clsObjetEnvoi();
                    clsCompteWSBLL vClsCompteW = new clsCompteWSBLL();
                    // Maps the DTO, whose dates are strings, to the BOJ object with DateTime
                    // fields. An empty date becomes DateTime.MinValue, which can only happen for
                    // types other than 0 and 1, since those demand both dates. Under fr-FR,
                    // "15/06/2021" parses as 15 June, while an unreadable string throws
                    // FormatException and is caught below.
                    BOJ.clsCompte vObjet = new BOJ.clsCompte()
                    {
                        AN_CODEANTENNE = item.AN_CODEANTENNE,
                        AG_CODEAGENT = item.AG_CODEAGENT,
                        AB_CODEABREVIATIONCOMPTE = item.AB_CODEABREVIATIONCOMPTE,
                        CO_CODECOMPTE = item.CO_CODECOMPTE,
                        CO_NUMSEQUENCE = item.CO_NUMSEQUENCE,
                        CO_INTITULECOMPTE = item.CO_INTITULECOMPTE,
                        CO_DATESAISIECOMPTE = string.IsNullOrEmpty(item.CO_DATESAISIECOMPTE) ? DateTime.MinValue : DateTime.Parse(item.CO_DATESAISIECOMPTE),
                        CO_DATECLOTURECOMPTE = string.IsNullOrEmpty(item.CO_DATECLOTURECOMPTE) ? DateTime.MinValue : DateTime.Parse(item.CO_DATECLOTURECOMPTE),
                        TYPEOPERATION = item.clsObjetEnvoi.TYPEOPERATION
                    };

                    // SetValue receives true and the return value of pvgMiseajour. OR_BOOLEEN is
                    // read straight after to decide whether this item adds a SUCCESS entry.
                    objRetour.SetValue(true, vClsCompteW.pvgMiseajour(clsDonnee, vObjet, vObjetEnvoi), "Mise à jour effectuée !!!");

                    // A SUCCESS entry is added for each item that comes back with OR_BOOLEEN set.
                    // With several items, only the last entry in the list reaches the caller.
                    if (objRetour.OR_BOOLEEN)
                    {
                        var vClsCompte_SUCCESS = new clsCompte();
                        vClsCompte_SUCCESS.clsResultat = new DTO.Common.clsResultat()
                        {
                            SL_CODEMESSAGE = "SUCCESS",
                            SL_RESULTAT = "TRUE",
                            SL_MESSAGE = "Mise à jour effectuée !!!"
                        };
                        vClsCompte.Add(vClsCompte_SUCCESS);
                    }
                }
            }

            catch (SqlException vErreur)
            {
                // Clearing OR_BOOLEEN makes the finally block pass true to pvgTerminerTransaction,
                // so an exception on any item leads to the same closing call as one on the first
                // item.
                objRetour.OR_BOOLEEN = false;
                // The error entry has no SL_CODEMESSAGE, unlike the GNE0001 and SUCCESS entries.
                // Callers can tell it apart only by SL_RESULTAT being FALSE and the exception text
                // in SL_MESSAGE.
                var vClsCompte_Erreur = new clsCompte();
                vClsCompte_Erreur.clsResultat = new DTO.Common.clsResultat()
                {
                    SL_RESULTAT = "FALSE",
                    SL_MESSAGE = vErreur.Message
                };
                vClsCompte.Add(vClsCompte_Erreur);
            }
            catch (System.Exception vErreur)
            {
                // Catches every other exception, such as a FormatException from DateTime.Parse,
                // with the same handling as the SqlException branch.
                objRetour.OR_BOOLEEN = false;
                var vClsCompte_Erreur = new clsCompte();
                vClsCompte_Erreur.clsResultat = new DTO.Common.clsResultat()
                {
                    SL_RESULTAT = "FALSE",
                    SL_MESSAGE = vErreur.Message
                };
                vClsCompte.Add(vClsCompte_Erreur);
            }
            finally
            {
                // The negation of OR_BOOLEEN is passed when the transaction is closed. The state
                // left by the last SetValue, or cleared by a catch block, therefore decides how the
                // whole batch ends, not each item separately.
                clsDonnee.pvgTerminerTransaction(!objRetour.OR_BOOLEEN);
            }

            // Only the last entry is returned: a SUCCESS entry when every item was saved, or the
            // error entry when an item raised an exception. An empty batch returns null.
            return vClsCompte.LastOrDefault();
        }


        /// <summary>
        /// Runs one read per request item inside a single transaction and returns every row found
        /// as a flat list of account DTOs. Unlike the save method, it returns the whole list, so
        /// per-item results and any error entry all reach the caller.
        /// </summary>
        public List<clsCompte> pvgListeCompte(List<DTO.Common.clsObjetEnvoiListe> Objets)
        {
            // Shared across items as in the save method. Each SetValue replaces what it holds, so
            // rows are copied out of its dataset before the next item is read.
            clsObjetRetour objRetour = new clsObjetRetour();
            clsObjetEnvoi vObjetEnvoi = new clsObjetEnvoi();
            vObjetEnvoi.OE_D = ConfigurationManager.AppSettings["OE_D"];
            vObjetEnvoi.OE_X = ConfigurationManager.AppSettings["OE_X"];
            clsDonnee.vogCleCryptage = vObjetEnvoi.OE_D;
            clsDonnee.vogUtilisateur = vObjetEnvoi.OE_X;

            List<clsCompte> vClsCompte = new List<clsCompte>();

            //Set current ThreadCulture 
            Thread.CurrentThread.CurrentCulture = new CultureInfo("fr-FR");

            // Only clsObjetEnvoi and TYPEOPERATION are required here, and TYPEOPERATION is not
            // passed on to the read below; only OE_PARAM is.
            foreach (var item in Objets)
            {
                if (item.clsObjetEnvoi == null)
                {
                    var vClsCompte_GNE0001 = new clsCompte();
                    vClsCompte_GNE0001.clsResultat = new DTO.Common.clsResultat()
                    {
                        SL_CODEMESSAGE = "GNE0001",
                        SL_RESULTAT = "FALSE",
                        SL_MESSAGE = "Saisie obligatoire !!! clsObjetEnvoi"
                    };
                    vClsCompte.Add(vClsCompte_GNE0001);
                    // The returned list holds just this one GNE0001 entry, and no transaction is
                    // started.
                    return vClsCompte;
                }
                if (string.IsNullOrEmpty(item.clsObjetEnvoi.TYPEOPERATION))
                {
                    var vClsCompte_GNE0001 = new clsCompte();
                    vClsCompte_GNE0001.clsResultat = new DTO.Common.clsResultat()
                    {
                        SL_CODEMESSAGE = "GNE0001",
                        SL_RESULTAT = "FALSE",
                        SL_MESSAGE = "Saisie obligatoire !!! TYPEOPERATION"
                    };
                    vClsCompte.Add(vClsCompte_GNE0001);
                    return vClsCompte;
                }
            }

            try
            {
                clsDonnee.pvgDemarrerTransaction();

                foreach (var item in Objets)
                {
                    vObjetEnvoi = new clsObjetEnvoi();
                    clsCompteWSBLL vClsCompteW = new clsCompteWSBLL();
                    // OE_PARAM is copied from the request item unchanged and is the only request
                    // data the read receives.
                    vObjetEnvoi.OE_PARAM = item.OE_PARAM;

                    // The dataset returned by pvgChargerDansDataSet is read back through
                    // objRetour.OR_DATASET, and only its first table is used.
                    objRetour.SetValue(true, vClsCompteW.pvgChargerDansDataSet(clsDonnee, vObjetEnvoi), "Mise à jour effectuée !!!");

                    if (objRetour.OR_BOOLEEN)
                    {
                        // Each item adds either one entry per row or one GNE0280 entry. For
                        // example, two items where the first finds 2 rows and the second none give
                        // three entries: two SUCCESS rows, then GNE0280.
                        if (objRetour.OR_DATASET.Tables[0].Rows.Count > 0)
                        {
                            foreach (DataRow rows in objRetour.OR_DATASET.Tables[0].Rows)
                            {
                                var vClsCompte_SUCCESS = new clsCompte();
                                vClsCompte_SUCCESS.clsResultat = new DTO.Common.clsResultat();
                                // Each column is converted with ToString, so a DBNull value
                                // becomes an empty string and a DateTime value is formatted with
                                // the fr-FR culture set above. A column name missing from the
                                // table throws ArgumentException, which the general catch turns
                                // into an error entry.
                                vClsCompte_SUCCESS.AN_CODEANTENNE = rows["AN_CODEANTENNE"].ToString();
                                vClsCompte_SUCCESS.AG_CODEAGENT = rows["AG_CODEAGENT"].ToString();
                                vClsCompte_SUCCESS.AB_CODEABREVIATIONCOMPTE = rows["AB_CODEABREVIATIONCOMPTE"].ToString();
                                vClsCompte_SUCCESS.CO_CODECOMPTE = rows["CO_CODECOMPTE"].ToString();
                                vClsCompte_SUCCESS.CO_NUMSEQUENCE = rows["CO_NUMSEQUENCE"].ToString();
                                vClsCompte_SUCCESS.CO_INTITULECOMPTE = rows["CO_INTITULECOMPTE"].ToString();
                                vClsCompte_SUCCESS.CO_NUMEROCOMPTE = rows["CO_NUMEROCOMPTE"].ToString();
                                vClsCompte_SUCCESS.CO_DATESAISIECOMPTE = rows["CO_DATESAISIECOMPTE"].ToString();
                                vClsCompte_SUCCESS.CO_DATECLOTURECOMPTE = rows["CO_DATECLOTURECOMPTE"].ToString();
                                // Each row entry carries its own SUCCESS result, so results are
                                // read per entry rather than once for the list.
                                vClsCompte_SUCCESS.clsResultat.SL_CODEMESSAGE = "SUCCESS";
                                vClsCompte_SUCCESS.clsResultat.SL_RESULTAT = "TRUE";
                                vClsCompte_SUCCESS.clsResultat.SL_MESSAGE = "Mise à jour effectuée !!!";
                                vClsCompte.Add(vClsCompte_SUCCESS);
                            }
                        }
                        else
                        {
                            var vClsCompte_GNE0280 = new clsCompte();
                            vClsCompte_GNE0280.clsResultat = new DTO.Common.clsResultat()
                            {
                                SL_CODEMESSAGE = "GNE0280",
                                SL_RESULTAT = "FALSE",
                                SL_MESSAGE = "Aucun élément trouvé !!!"
                            };
                            vClsCompte.Add(vClsCompte_GNE0280);
                        }
                    }
                    else
                    {
                        // A false OR_BOOLEEN yields the same GNE0280 entry as an empty table, so
                        // the two cases look identical to the caller.
                        var vClsCompte_GNE0280 = new clsCompte();
                        vClsCompte_GNE0280.clsResultat = new DTO.Common.clsResultat()
                        {
                            SL_CODEMESSAGE = "GNE0280",
                            SL_RESULTAT = "FALSE",
                            SL_MESSAGE = "Aucun élément trouvé !!!"
                        };
                        vClsCompte.Add(vClsCompte_GNE0280);
                    }
                }
            }

            catch (SqlException vErreur)
            {
                // These catch blocks leave OR_BOOLEEN as it stood. The finally block therefore
                // passes the negation of whatever the last SetValue left, or of objRetour's
                // initial value if the exception came before any SetValue. Entries already added
                // for earlier items stay in the list ahead of this error entry.
                var vClsCompte_Erreur = new clsCompte();
                vClsCompte_Erreur.clsResultat = new DTO.Common.clsResultat()
                {
                    SL_RESULTAT = "FALSE",
                    SL_MESSAGE = vErreur.Message
                };
                vClsCompte.Add(vClsCompte_Erreur);
            }
            catch (System.Exception vErreur)
            {
                var vClsCompte_Erreur = new clsCompte();
                vClsCompte_Erreur.clsResultat = new DTO.Common.clsResultat()
                {
                    SL_RESULTAT = "FALSE",
                    SL_MESSAGE = vErreur.Message
                };
                vClsCompte.Add(vClsCompte_Erreur);
            }
            finally
            {
                clsDonnee.pvgTerminerTransaction(!objRetour.OR_BOOLEEN);
            }

            // An empty Objets list passes validation, opens and closes a transaction with no
            // reads, and returns an empty list.
            return vClsCompte;
        }




        /// <summary>
        /// Follows the same flow as pvgListeCompte but calls pvgChargerDansDataSetPourCombo and
        /// fills only the code, title and number of each account, leaving the other DTO fields
        /// unset.
        /// </summary>
        public List<clsCompte> pvgListeCompteCombo(List<DTO.Common.clsObjetEnvoiListe> Objets)
        {
            clsObjetRetour objRetour = new clsObjetRetour();
            clsObjetEnvoi vObjetEnvoi = new clsObjetEnvoi();
            vObjetEnvoi.OE_D = ConfigurationManager.AppSettings["OE_D"];
            vObjetEnvoi.OE_X = ConfigurationManager.AppSettings["OE_X"];
            clsDonnee.vogCleCryptage = vObjetEnvoi.OE_D;
            clsDonnee.vogUtilisateur = vObjetEnvoi.OE_X;

            List<clsCompte> vClsCompte = new List<clsCompte>();

            //Set current ThreadCulture 
            Thread.CurrentThread.CurrentCulture = new CultureInfo("fr-FR");

            // The same two checks as the listing method: the first failing item ends the call with
            // a list holding one GNE0001 entry.
            foreach (var item in Objets)
            {
                if (item.clsObjetEnvoi == null)
                {
                    var vClsCompte_GNE0001 = new clsCompte();
                    vClsCompte_GNE0001.clsResultat = new DTO.Common.clsResultat()
                    {
                        SL_CODEMESSAGE = "GNE0001",
                        SL_RESULTAT = "FALSE",
                        SL_MESSAGE = "Saisie obligatoire !!! clsObjetEnvoi"
                    };
                    vClsCompte.Add(vClsCompte_GNE0001);
                    return vClsCompte;
                }
                if (string.IsNullOrEmpty(item.clsObjetEnvoi.TYPEOPERATION))
                {
                    var vClsCompte_GNE0001 = new clsCompte();
                    vClsCompte_GNE0001.clsResultat = new DTO.Common.clsResultat()
                    {
                        SL_CODEMESSAGE = "GNE0001",
                        SL_RESULTAT = "FALSE",
                        SL_MESSAGE = "Saisie obligatoire !!! TYPEOPERATION"
                    };
                    vClsCompte.Add(vClsCompte_GNE0001);
                    return vClsCompte;
                }
            }

            try
            {
                clsDonnee.pvgDemarrerTransaction();

                foreach (var item in Objets)
                {
                    vObjetEnvoi = new clsObjetEnvoi();
                    clsCompteWSBLL vClsCompteW = new clsCompteWSBLL();
                    vObjetEnvoi.OE_PARAM = item.OE_PARAM;

                    // The first table of the returned dataset must hold CO_CODECOMPTE,
                    // CO_INTITULECOMPTE and CO_NUMEROCOMPTE; other columns are ignored.
                    objRetour.SetValue(true, vClsCompteW.pvgChargerDansDataSetPourCombo(clsDonnee, vObjetEnvoi), "Mise à jour effectuée !!!");

                    if (objRetour.OR_BOOLEEN)
                    {
                        if (objRetour.OR_DATASET.Tables[0].Rows.Count > 0)
                        {
                            foreach (DataRow rows in objRetour.OR_DATASET.Tables[0].Rows)
                            {
                                var vClsCompte_SUCCESS = new clsCompte();
                                vClsCompte_SUCCESS.clsResultat = new DTO.Common.clsResultat();
                                vClsCompte_SUCCESS.CO_CODECOMPTE = rows["CO_CODECOMPTE"].ToString();
                                vClsCompte_SUCCESS.CO_INTITULECOMPTE = rows["CO_INTITULECOMPTE"].ToString();
                                vClsCompte_SUCCESS.CO_NUMEROCOMPTE = rows["CO_NUMEROCOMPTE"].ToString();
                                vClsCompte_SUCCESS.clsResultat.SL_CODEMESSAGE = "SUCCESS";
                                vClsCompte_SUCCESS.clsResultat.SL_RESULTAT = "TRUE";
                                vClsCompte_SUCCESS.clsResultat.SL_MESSAGE = "Mise à jour effectuée !!!";
                                vClsCompte.Add(vClsCompte_SUCCESS);
                            }
                        }
                        else
                        {
                            // An empty table gives one GNE0280 entry for this item, and later
                            // items are still read.
                            var vClsCompte_GNE0280 = new clsCompte();
                            vClsCompte_GNE0280.clsResultat = new DTO.Common.clsResultat()
                            {
                                SL_CODEMESSAGE = "GNE0280",
                                SL_RESULTAT = "FALSE",
                                SL_MESSAGE = "Aucun élément trouvé !!!"
                            };
                            vClsCompte.Add(vClsCompte_GNE0280);
                        }
                    }
                    else
                    {
                        var vClsCompte_GNE0280 = new clsCompte();
                        vClsCompte_GNE0280.clsResultat = new DTO.Common.clsResultat()
                        {
                            SL_CODEMESSAGE = "GNE0280",
                            SL_RESULTAT = "FALSE",
                            SL_MESSAGE = "Aucun élément trouvé !!!"
                        };
                        vClsCompte.Add(vClsCompte_GNE0280);
                    }
                }
            }

            catch (SqlException vErreur)
            {
                // An exception on any item stops the loop. The list keeps the entries from earlier
                // items, followed by this error entry, which has no SL_CODEMESSAGE.
                var vClsCompte_Erreur = new clsCompte();
                vClsCompte_Erreur.clsResultat = new DTO.Common.clsResultat()
                {
                    SL_RESULTAT = "FALSE",
                    SL_MESSAGE = vErreur.Message
                };
                vClsCompte.Add(vClsCompte_Erreur);
            }
            catch (System.Exception vErreur)
            {
                var vClsCompte_Erreur = new clsCompte();
                vClsCompte_Erreur.clsResultat = new DTO.Common.clsResultat()
                {
                    SL_RESULTAT = "FALSE",
                    SL_MESSAGE = vErreur.Message
                };
                vClsCompte.Add(vClsCompte_Erreur);
            }
            finally
            {
                // Closed with the negated flag as in pvgListeCompte, and the catch blocks above do
                // not change that flag.
                clsDonnee.pvgTerminerTransaction(!objRetour.OR_BOOLEEN);
            }

            return vClsCompte;
        }




        /// <summary>
        /// Saves a batch of user account types. It follows the same pattern as pvgMajCompte: every
        /// item is validated first, all writes happen in one transaction, and the caller receives
        /// only the last result entry.
        /// </summary>
        public clsTypecompteutilisateur pvgMajTypeCompteUtilisateur(List<clsTypecompteutilisateur> Objets)
        {
            // Holds the outcome of the latest pvgMiseajour call, and its final OR_BOOLEEN decides
            // the argument passed when the transaction is closed.
            clsObjetRetour objRetour = new clsObjetRetour();
            clsObjetEnvoi vObjetEnvoi = new clsObjetEnvoi();
            vObjetEnvoi.OE_D = ConfigurationManager.AppSettings["OE_D"];
            vObjetEnvoi.OE_X = ConfigurationManager.AppSettings["OE_X"];
            clsDonnee.vogCleCryptage = vObjetEnvoi.OE_D;
            clsDonnee.vogUtilisateur = vObjetEnvoi.OE_X;

            List<clsTypecompteutilisateur> vClsTypecompteutilisateur = new List<clsTypecompteutilisateur>();

            //Set current ThreadCulture 
            Thread.CurrentThread.CurrentCulture = new CultureInfo("fr-FR");

            // A null list throws here, outside the try block, and is not turned into a result
            // entry.
            foreach (var item in Objets)
            {
                if (item.clsObjetEnvoi == null)
                {
                    var vClsTypecompteutilisateur_GNE0001 = new clsTypecompteutilisateur();
                    vClsTypecompteutilisateur_GNE0001.clsResultat = new DTO.Common.clsResultat()
                    {
                        SL_CODEMESSAGE = "GNE0001",
                        SL_RESULTAT = "FALSE",
                        SL_MESSAGE = "Saisie obligatoire !!! clsObjetEnvoi"
                    };
                    vClsTypecompteutilisateur.Add(vClsTypecompteutilisateur_GNE0001);
                    return vClsTypecompteutilisateur[0];
                }
                if (string.IsNullOrEmpty(item.clsObjetEnvoi.TYPEOPERATION))
                {
                    var vClsTypecompteutilisateur_GNE0001 = new clsTypecompteutilisateur();
                    vClsTypecompteutilisateur_GNE0001.clsResultat = new DTO.Common.clsResultat()
                    {
                        SL_CODEMESSAGE = "GNE0001",
                        SL_RESULTAT = "FALSE",
                        SL_MESSAGE = "Saisie obligatoire !!! TYPEOPERATION"
                    };
                    vClsTypecompteutilisateur.Add(vClsTypecompteutilisateur_GNE0001);
                    return vClsTypecompteutilisateur[0];
                }

                // Types 1 and 2 require TU_CODETYPECOMPTEUTILISATEUR, and types 0 and 1 require
                // TU_LIBELLETYPEUTILISATEUR. So type 0 needs only the label, type 2 only the code,
                // and type 1 both.
                if (string.IsNullOrEmpty(item.TU_CODETYPECOMPTEUTILISATEUR) && (item.clsObjetEnvoi.TYPEOPERATION == "1" || item.clsObjetEnvoi.TYPEOPERATION == "2"))
                {
                    var vClsTypecompteutilisateur_GNE0001 = new clsTypecompteutilisateur();
                    vClsTypecompteutilisateur_GNE0001.clsResultat = new DTO.Common.clsResultat()
                    {
                        SL_CODEMESSAGE = "GNE0001",
                        SL_RESULTAT = "FALSE",
                        SL_MESSAGE = "Saisie obligatoire !!! TU_CODETYPECOMPTEUTILISATEUR"
                    };
                    vClsTypecompteutilisateur.Add(vClsTypecompteutilisateur_GNE0001);
                    return vClsTypecompteutilisateur[0];
                }

                if (string.IsNullOrEmpty(item.TU_LIBELLETYPEUTILISATEUR) && (item.clsObjetEnvoi.TYPEOPERATION == "0" || item.clsObjetEnvoi.TYPEOPERATION == "1"))
                {
                    var vClsTypecompteutilisateur_GNE0001 = new clsTypecompteutilisateur();
                    vClsTypecompteutilisateur_GNE0001.clsResultat = new DTO.Common.clsResultat()
                    {
                        SL_CODEMESSAGE = "GNE0001",
                        SL_RESULTAT = "FALSE",
                        SL_MESSAGE = "Saisie obligatoire !!! TU_LIBELLETYPEUTILISATEUR"
                    };
                    vClsTypecompteutilisateur.Add(vClsTypecompteutilisateur_GNE0001);
                    return vClsTypecompteutilisateur[0];
                }
            }

            try
            {
                // Reached only when every item passed the checks above, so no transaction is
                // opened for a rejected batch.
                clsDonnee.pvgDemarrerTransaction();

                foreach (var item in Objets)
                {
                    // A new WSBLL object and a new clsObjetEnvoi are made per item, so the
                    // configuration values reach the save only through clsDonnee.
                    vObjetEnvoi = new clsObjetEnvoi();
                    clsTypecompteutilisateurWSBLL vClstypecompteutilisateurW = new clsTypecompteutilisateurWSBLL();
                    // Only the code, label and TYPEOPERATION are copied, with no parsing.
                    // Exceptions inside the transaction can therefore come only from the WSBLL
                    // call or below it.
                    BOJ.clsTypecompteutilisateur vObjet = new BOJ.clsTypecompteutilisateur()
                    {
                        TU_CODETYPECOMPTEUTILISATEUR = item.TU_CODETYPECOMPTEUTILISATEUR,
                        TU_LIBELLETYPEUTILISATEUR = item.TU_LIBELLETYPEUTILISATEUR,
                        TYPEOPERATION = item.clsObjetEnvoi.TYPEOPERATION
                    };

                    objRetour.SetValue(true, vClstypecompteutilisateurW.pvgMiseajour(clsDonnee, vObjet, vObjetEnvoi), "Mise à jour effectuée !!!");

                    // One SUCCESS entry is added per saved item. With three items the list holds
                    // three SUCCESS entries, yet only the last is returned.
                    if (objRetour.OR_BOOLEEN)
                    {
                        var vClsTypecompteutilisateur_SUCCESS = new clsTypecompteutilisateur();
                        vClsTypecompteutilisateur_SUCCESS.clsResultat = new DTO.Common.clsResultat()
                        {
                            SL_CODEMESSAGE = "SUCCESS",
                            SL_RESULTAT = "TRUE",
                            SL_MESSAGE = "Mise à jour effectuée !!!"
                        };
                        vClsTypecompteutilisateur.Add(vClsTypecompteutilisateur_SUCCESS);
                    }
                }
            }

            catch (SqlException vErreur)
            {
                // Setting OR_BOOLEEN to false makes the finally block pass true, whatever the
                // earlier items returned.
                objRetour.OR_BOOLEEN = false;
                var vClsTypecompteutilisateur_Erreur = new clsTypecompteutilisateur();
                vClsTypecompteutilisateur_Erreur.clsResultat = new DTO.Common.clsResultat()
                {
                    SL_RESULTAT = "FALSE",
                    SL_MESSAGE = vErreur.Message
                };
                vClsTypecompteutilisateur.Add(vClsTypecompteutilisateur_Erreur);
            }
            catch (System.Exception vErreur)
            {
                objRetour.OR_BOOLEEN = false;
                var vClsTypecompteutilisateur_Erreur = new clsTypecompteutilisateur();
                vClsTypecompteutilisateur_Erreur.clsResultat = new DTO.Common.clsResultat()
                {
                    SL_RESULTAT = "FALSE",
                    SL_MESSAGE = vErreur.Message
                };
                vClsTypecompteutilisateur.Add(vClsTypecompteutilisateur_Erreur);
            }
            finally
            {
                // As in pvgMajCompte, this single flag decides how the transaction ends for the
                // whole batch.
                clsDonnee.pvgTerminerTransaction(!objRetour.OR_BOOLEEN);
            }

            // With a success followed by an exception, the caller sees the error entry added last.
            return vClsTypecompteutilisateur.LastOrDefault();
        }
    }
}
