/*
 * Exposes four service operations on this partial class: two list user accounts or tokens for
 * selection lists, one loads full token rows, and one writes tokens through pvgMiseajour. Each
 * call follows the same path. It copies the OE_D and OE_X app settings onto clsDonnee and forces
 * the thread culture to fr-FR. It then checks every request item and returns a single GNE0001
 * entry at the first failure. After that it opens a transaction on clsDonnee, calls a WSBLL class
 * once per item, and maps the results into DTO objects that each carry a clsResultat. Exceptions
 * become FALSE entries holding the exception message, and the finally block always closes the
 * transaction with the negation of the last OR_BOOLEEN.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using System.Threading;
using Minicompte.BOJ;
using Minicompte.DTO;
using Minicompte.DTO.Common;
using Minicompte.WSBLL;
using Minicompte.WSTOOLS;
using System.Configuration;
using clsToken = Minicompte.DTO.clsToken;
using clsCompteutilisateurs = Minicompte.DTO.clsCompteutilisateurs;
namespace Minicompte.WCF
{
    /// <summary>
    /// WCF à utiliser pour les appeles clients
    /// </summary>
    public partial class MinicompteServices : IMinicompteServices
    {
        /// <summary>
        /// Returns user account codes and logins for all request items, flattened into one list. A
        /// validation failure returns a one-element error list. A database or other failure appends
        /// an error entry after any entries already built. An empty request list starts and ends a
        /// transaction and returns an empty list.
        /// </summary>
        public List<clsCompteutilisateurs> pvgListeCompteUtilisateurCombo(List<clsObjetEnvoiListe> Objets)
        {
            clsObjetRetour clsRetour = new clsObjetRetour();
            clsObjetEnvoi clsenvoi = new clsObjetEnvoi();
            // The OE_D and OE_X settings are copied onto clsDonnee before validation, so the data
            // layer takes its key and user values from configuration, not from the caller's
            // request.
            clsenvoi.OE_D = ConfigurationManager.AppSettings["OE_D"];
            clsenvoi.OE_X = ConfigurationManager.AppSettings["OE_X"];
            clsDonnee.vogCleCryptage = clsenvoi.OE_D;
            clsDonnee.vogUtilisateur = clsenvoi.OE_X;
            List<clsCompteutilisateurs> clsCompteutilisateurs = new List<clsCompteutilisateurs>();
            // The fr-FR culture governs how row values are turned into text by ToString below, for
            // example decimal commas and day-first dates.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("fr-FR");
            // Every item is checked before any transaction opens, and the first item lacking
            // clsObjetEnvoi or TYPEOPERATION stops the call. With item A valid and item B missing
            // TYPEOPERATION, the result is one GNE0001 entry and nothing is read for A.
            foreach (var combo in Objets)
            {
                if (combo.clsObjetEnvoi == null)
                {
                    var clsCompteutilisateur = new clsCompteutilisateurs();
                    clsCompteutilisateur.clsResultat = new clsResultat();
                    clsCompteutilisateur.clsResultat.SL_CODEMESSAGE = "GNE0001";
                    clsCompteutilisateur.clsResultat.SL_RESULTAT = "FALSE";
                    clsCompteutilisateur.clsResultat.SL_MESSAGE = "Saisie obligatoire !!! clsObjetEnvoi";
                    clsCompteutilisateurs.Add(clsCompteutilisateur);
                    return clsCompteutilisateurs;
                }
                if (string.IsNullOrEmpty(combo.clsObjetEnvoi.TYPEOPERATION))
                {
                    var clsCompteutilisateur = new clsCompteutilisateurs();
                    clsCompteutilisateur.clsResultat = new clsResultat();
                    clsCompteutilisateur.clsResultat.SL_CODEMESSAGE = "GNE0001";
                    clsCompteutilisateur.clsResultat.SL_RESULTAT = "FALSE";
                    clsCompteutilisateur.clsResultat.SL_MESSAGE = "Saisie obligatoire !!! TYPEOPERATION";
                    clsCompteutilisateurs.Add(clsCompteutilisateur);
                    return clsCompteutilisateurs;
                }
            }
            try
            {
                
                // From here on the finally block closes the transaction, whatever happens in the
                // loop.
                clsDonnee.pvgDemarrerTransaction();
                foreach (var combo in Objets)
                {
                    // A fresh clsObjetEnvoi per item carries only that item's OE_PARAM. The OE_D
                    // and OE_X values set above stay on clsDonnee, not on this object.
                    clsenvoi = new clsObjetEnvoi();
                    var clsBLL = new clsCompteutilisateursWSBLL();
                    clsenvoi.OE_PARAM = combo.OE_PARAM;
                    // The BLL result goes into clsRetour, and the branch below reads OR_BOOLEEN
                    // afterwards. A false flag therefore produces the same GNE0280 entry as an
                    // empty table.
                    clsRetour.SetValue(true, clsBLL.pvgChargerDansDataSetPourCombo(clsDonnee, clsenvoi), "Mise à jour effectuée !!!");
                    if (clsRetour.OR_BOOLEEN)
                    {
                        // Only the first table is read, and a missing dataset or table throws into
                        // the general catch. Each item adds its rows in order, so two items
                        // returning 2 and 0 rows give three entries: two SUCCESS, then one
                        // GNE0280.
                        if (clsRetour.OR_DATASET.Tables[0].Rows.Count > 0)
                        {
                            foreach (DataRow dataRow in clsRetour.OR_DATASET.Tables[0].Rows)
                            {
                                var clsCompteutilisateur = new clsCompteutilisateurs();
                                clsCompteutilisateur.clsResultat = new clsResultat();
                                // ToString on a DBNull column value gives an empty string, so null
                                // codes or logins arrive as "" rather than null.
                                clsCompteutilisateur.CU_CODECOMPTEUTILISATEUR = dataRow["CU_CODECOMPTEUTILISATEUR"].ToString();
                                clsCompteutilisateur.CU_LOGIN = dataRow["CU_LOGIN"].ToString();
                                clsCompteutilisateur.clsResultat.SL_CODEMESSAGE = "SUCCESS";
                                clsCompteutilisateur.clsResultat.SL_RESULTAT = "TRUE";
                                clsCompteutilisateur.clsResultat.SL_MESSAGE = "Mise à jour effectuée !!!";
                                clsCompteutilisateurs.Add(clsCompteutilisateur);
                            }
                        }
                        else
                        {
                            var clsCompteutilisateur = new clsCompteutilisateurs();
                            clsCompteutilisateur.clsResultat = new clsResultat();
                            clsCompteutilisateur.clsResultat.SL_CODEMESSAGE = "GNE0280";
                            clsCompteutilisateur.clsResultat.SL_RESULTAT = "FALSE";
                            clsCompteutilisateur.clsResultat.SL_MESSAGE = "Aucun élément trouvé !!!";
                            clsCompteutilisateurs.Add(clsCompteutilisateur);
                        }
                    }
                    else
                    {
                        var clsCompteutilisateur = new clsCompteutilisateurs();
                        clsCompteutilisateur.clsResultat = new clsResultat();
                        clsCompteutilisateur.clsResultat.SL_CODEMESSAGE = "GNE0280";
                        clsCompteutilisateur.clsResultat.SL_RESULTAT = "FALSE";
                        clsCompteutilisateur.clsResultat.SL_MESSAGE = "Aucun élément trouvé !!!";
                        clsCompteutilisateurs.Add(clsCompteutilisateur);
                    }


                }


            }
            catch (SqlException Ex)
            {
                // This error entry leaves SL_CODEMESSAGE unset and follows any entries built for
                // earlier items. Callers must therefore check SL_RESULTAT on each entry, not only
                // the first.
                var clsCompteutilisateur = new clsCompteutilisateurs();
                clsCompteutilisateur.clsResultat = new clsResultat();
                clsCompteutilisateur.clsResultat.SL_RESULTAT = "FALSE";
                clsCompteutilisateur.clsResultat.SL_MESSAGE = Ex.Message;

                clsCompteutilisateurs.Add(clsCompteutilisateur);
            }
            catch (Exception Ex)
            {
                var clsCompteutilisateur = new clsCompteutilisateurs();
                clsCompteutilisateur.clsResultat = new clsResultat();
                clsCompteutilisateur.clsResultat.SL_RESULTAT = "FALSE";
                clsCompteutilisateur.clsResultat.SL_MESSAGE = Ex.Message;

                clsCompteutilisateurs.Add(clsCompteutilisateur);

            }
            finally
            {
                // The argument is the negation of OR_BOOLEEN as last set in the loop. The catch
                // blocks in this method do not change that flag.
                clsDonnee.pvgTerminerTransaction(!clsRetour.OR_BOOLEEN);
            }


            return clsCompteutilisateurs;
        }

      /// <summary>
      /// Checks every token item against its TYPEOPERATION. It then converts each item to the BOJ
      /// token type and passes it to clsTokenWSBLL.pvgMiseajour inside one transaction. It returns
      /// a single status object rather than a list.
      /// </summary>
      public clsToken  pvgMajToken(List<clsToken> Objets)
        {
            clsObjetRetour clsRetour = new clsObjetRetour();
            var clsenvoi = new clsObjetEnvoi();
            clsenvoi.OE_D = ConfigurationManager.AppSettings["OE_D"];
            clsenvoi.OE_X = ConfigurationManager.AppSettings["OE_X"];
            clsDonnee.vogCleCryptage = clsenvoi.OE_D;
            clsDonnee.vogUtilisateur = clsenvoi.OE_X;
            List<clsToken> clsTokens = new List<clsToken>();
            // The culture matters here because DateTime.Parse and int.Parse below use it; a
            // TK_DATESAISIE written as dd/MM/yyyy is read day first.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("fr-FR");
            // Required fields depend on TYPEOPERATION. Type "0" needs AN_CODEANTENNE,
            // AG_CODEAGENT, TK_TOKEN, TK_DATESAISIE and TK_DATECLOTURE, type "2" needs only
            // TK_DUREETOKEN and TK_CODETOKEN, and type "1" needs all seven. Any other non-empty
            // value passes with just the two base checks. Checks run in the order written, so a
            // type "1" item missing both TK_DUREETOKEN and AG_CODEAGENT reports TK_DUREETOKEN.
            foreach (var obj in Objets)
            {
                if (obj.clsObjetEnvoi == null)
                {
                    var clstoken = new clsToken();
                    clstoken.clsResultat = new clsResultat();
                    clstoken.clsResultat.SL_CODEMESSAGE = "GNE0001";
                    clstoken.clsResultat.SL_RESULTAT = "FALSE";
                    clstoken.clsResultat.SL_MESSAGE = "Saisie obligatoire !!! clsObjetEnvoi";
                    clsTokens.Add(clstoken);
                    // Returning the first element of a list holding only this entry keeps the
                    // single-object return shape. No transaction has started at this point.
                    return clsTokens[0];

                }
                if (string.IsNullOrEmpty(obj.clsObjetEnvoi.TYPEOPERATION))
                {
                    var clstoken = new clsToken();
                    clstoken.clsResultat = new clsResultat();
                    clstoken.clsResultat.SL_CODEMESSAGE = "GNE0001";
                    clstoken.clsResultat.SL_RESULTAT = "FALSE";
                    clstoken.clsResultat.SL_MESSAGE = "Saisie obligatoire !!! TYPEOPERATION";
                    clsTokens.Add(clstoken);
                    return clsTokens[0];

                }
                if (string.IsNullOrEmpty(obj.TK_DUREETOKEN) && (obj.clsObjetEnvoi.TYPEOPERATION == "1"|| obj.clsObjetEnvoi.TYPEOPERATION == "2"))
                {
                    var clstoken = new clsToken();
                    clstoken.clsResultat = new clsResultat();
                    clstoken.clsResultat.SL_CODEMESSAGE = "GNE0001";
                    clstoken.clsResultat.SL_RESULTAT = "FALSE";
                    clstoken.clsResultat.SL_MESSAGE = "Saisie obligatoire !!! TK_DUREETOKEN";
                    clsTokens.Add(clstoken);
                    return clsTokens[0];

                }
                if (string.IsNullOrEmpty(obj.AN_CODEANTENNE) && (obj.clsObjetEnvoi.TYPEOPERATION == "0" || obj.clsObjetEnvoi.TYPEOPERATION == "1"))
                {
                    var clstoken = new clsToken();
                    clstoken.clsResultat = new clsResultat();
                    clstoken.clsResultat.SL_CODEMESSAGE = "GNE0001";
                    clstoken.clsResultat.SL_RESULTAT = "FALSE";
                    clstoken.clsResultat.SL_MESSAGE = "Saisie obligatoire !!! AN_CODEANTENNE";
                    clsTokens.Add(clstoken);
                    return clsTokens[0];

                }
                if (string.IsNullOrEmpty(obj.TK_CODETOKEN) && (obj.clsObjetEnvoi.TYPEOPERATION == "1"|| obj.clsObjetEnvoi.TYPEOPERATION == "2"))
                {
                    var clstoken = new clsToken();
                    clstoken.clsResultat = new clsResultat();
                    clstoken.clsResultat.SL_CODEMESSAGE = "GNE0001";
                    clstoken.clsResultat.SL_RESULTAT = "FALSE";
                    clstoken.clsResultat.SL_MESSAGE = "Saisie obligatoire !!! TK_CODETOKEN";
                    clsTokens.Add(clstoken);
                    return clsTokens[0];

                }
                if (string.IsNullOrEmpty(obj.AG_CODEAGENT) && (obj.clsObjetEnvoi.TYPEOPERATION == "0" || obj.clsObjetEnvoi.TYPEOPERATION == "1"))
                {
                    var clstoken = new clsToken();
                    clstoken.clsResultat = new clsResultat();
                    clstoken.clsResultat.SL_CODEMESSAGE = "GNE0001";
                    clstoken.clsResultat.SL_RESULTAT = "FALSE";
                    clstoken.clsResultat.SL_MESSAGE = "Saisie obligatoire !!! AG_CODEAGENT";
                    clsTokens.Add(clstoken);
                    return clsTokens[0];

                }
                if (string.IsNullOrEmpty(obj.TK_TOKEN) && (obj.clsObjetEnvoi.TYPEOPERATION == "0" || obj.clsObjetEnvoi.TYPEOPERATION == "1"))
                {
                    var clstoken = new clsToken();
                    clstoken.clsResultat = new clsResultat();
                    clstoken.clsResultat.SL_CODEMESSAGE = "GNE0001";
                    clstoken.clsResultat.SL_RESULTAT = "FALSE";
                    clstoken.clsResultat.SL_MESSAGE = "Saisie obligatoire !!! TK_TOKEN";
                    clsTokens.Add(clstoken);
                    return clsTokens[0];

                }
                if (string.IsNullOrEmpty(obj.TK_DATESAISIE) && (obj.clsObjetEnvoi.TYPEOPERATION == "0" || obj.clsObjetEnvoi.TYPEOPERATION == "1"))
                {
                    var clstoken = new clsToken();
                    clstoken.clsResultat = new clsResultat();
                    clstoken.clsResultat.SL_CODEMESSAGE = "GNE0001";
                    clstoken.clsResultat.SL_RESULTAT = "FALSE";
                    clstoken.clsResultat.SL_MESSAGE = "Saisie obligatoire !!! TK_DATESAISIE";
                    clsTokens.Add(clstoken);
                    return clsTokens[0];

                }
                if (string.IsNullOrEmpty(obj.TK_DATECLOTURE) && (obj.clsObjetEnvoi.TYPEOPERATION == "0" || obj.clsObjetEnvoi.TYPEOPERATION == "1"))
                {
                    var clstoken = new clsToken();
                    clstoken.clsResultat = new clsResultat();
                    clstoken.clsResultat.SL_CODEMESSAGE = "GNE0001";
                    clstoken.clsResultat.SL_RESULTAT = "FALSE";
                    clstoken.clsResultat.SL_MESSAGE = "Saisie obligatoire !!! TK_DATECLOTURE";
                    clsTokens.Add(clstoken);
                    return clsTokens[0];

                }

            }
            
            try
            {
             
                // One transaction covers all items, and they are written one after another on the
                // same clsDonnee. An exception on the second item stops the loop and leaves the
                // first item's success entry in the list, but only the error entry is returned.
                clsDonnee.pvgDemarrerTransaction();
                foreach (var obj in Objets)
                {
                    // clsenvoi is recreated empty for each item and passed to pvgMiseajour with no
                    // OE_PARAM or other values set.
                    clsenvoi = new clsObjetEnvoi();
                    var clsBLL = new clsTokenWSBLL();
                    // This local named clsToken hides the alias for the DTO type inside the loop.
                    // That is why the success object below names Minicompte.DTO.clsToken in full,
                    // while the catch blocks can still use the short alias.
                    var clsToken = new Minicompte.BOJ.clsToken();
            
                    // An empty duration becomes null and "30" becomes 30. Text that is not an
                    // integer makes int.Parse throw, which the general catch turns into a FALSE
                    // result.
                    clsToken.TK_DUREETOKEN = string.IsNullOrEmpty(obj.TK_DUREETOKEN) ? (int?)null : int.Parse(obj.TK_DUREETOKEN);
                    clsToken.AN_CODEANTENNE = obj.AN_CODEANTENNE;
                    clsToken.AG_CODEAGENT = obj.AG_CODEAGENT;
                    clsToken.TK_CODETOKEN = obj.TK_CODETOKEN;
                    clsToken.TK_TOKEN = obj.TK_TOKEN;
                    // Empty date strings become DateTime.MinValue rather than null. Type "2"
                    // items, which need no dates, therefore send MinValue for both dates.
                    clsToken.TK_DATESAISIE = string.IsNullOrEmpty(obj.TK_DATESAISIE) ? DateTime.MinValue : DateTime.Parse(obj.TK_DATESAISIE);
                    clsToken.TK_DATECLOTURE = string.IsNullOrEmpty(obj.TK_DATECLOTURE) ? DateTime.MinValue : DateTime.Parse(obj.TK_DATECLOTURE);
                    clsToken.TYPEOPERATION = obj.clsObjetEnvoi.TYPEOPERATION;

                    // SetValue stores the result of pvgMiseajour, and OR_BOOLEEN is read next to
                    // decide whether a success entry is added. When the flag is false, nothing is
                    // appended for this item.
                    clsRetour.SetValue(true,clsBLL.pvgMiseajour(clsDonnee, clsToken, clsenvoi), "Mise à jour effectuée !!!");
                    if (clsRetour.OR_BOOLEEN)
                    {

                        var clstoken = new Minicompte.DTO.clsToken();
                        clstoken.clsResultat = new clsResultat();
              
                        clstoken.clsResultat.SL_CODEMESSAGE = "SUCCESS";
                        clstoken.clsResultat.SL_RESULTAT = "TRUE";
                        clstoken.clsResultat.SL_MESSAGE = "Mise à jour effectuée !!!";
                        clsTokens.Add(clstoken);
                    }
                }


            }
            catch (SqlException sqlEx)
            {
                // Setting the flag to false makes the finally call receive true. The three listing
                // methods differ here, since their catch blocks leave the flag as it was.
                clsRetour.OR_BOOLEEN = false;
                var clstoken = new clsToken();
                clstoken.clsResultat = new clsResultat();
                clstoken.clsResultat.SL_RESULTAT = "FALSE";
                clstoken.clsResultat.SL_MESSAGE = sqlEx.Message;
                clsTokens.Add(clstoken);
            }
            catch (Exception ex)
            {
                clsRetour.OR_BOOLEEN = false;
                var clstoken = new clsToken();
                clstoken.clsResultat = new clsResultat();
                clstoken.clsResultat.SL_RESULTAT = "FALSE";
                clstoken.clsResultat.SL_MESSAGE = ex.Message;
                clsTokens.Add(clstoken);
            }
            finally
            {
                // After any exception the value passed is true; otherwise it reflects OR_BOOLEEN
                // from the last item's call.
                clsDonnee.pvgTerminerTransaction(!clsRetour.OR_BOOLEEN);
            }

            // LastOrDefault picks the most recent entry. After three successful items it returns
            // the third SUCCESS object, and after an exception it returns the error entry. With an
            // empty request list, or when no item produced an entry, it returns null.
            return clsTokens.LastOrDefault();
        }
        /// <summary>
        /// Loads full token rows for each request item through clsTokenWSBLL.pvgChargerDansDataSet
        /// and maps every column into string fields of the DTO. It follows the same validate,
        /// transact, map and report path as the account combo method.
        /// </summary>
        public List<clsToken> pvgListeToken(List<clsObjetEnvoiListe> Objets)
        {
            clsObjetRetour clsRetour = new clsObjetRetour();
            clsObjetEnvoi clsenvoi = new clsObjetEnvoi();
            clsenvoi.OE_D = ConfigurationManager.AppSettings["OE_D"];
            clsenvoi.OE_X = ConfigurationManager.AppSettings["OE_X"];
            clsDonnee.vogCleCryptage = clsenvoi.OE_D;
            clsDonnee.vogUtilisateur = clsenvoi.OE_X;
            List<clsToken> clsTokens = new List<clsToken>();
            Thread.CurrentThread.CurrentCulture = new CultureInfo("fr-FR");
            // As in the other listing methods, validation checks only clsObjetEnvoi and
            // TYPEOPERATION. TYPEOPERATION is not read again after this loop.
            foreach (var tokenlist in Objets)
            {
                if (tokenlist.clsObjetEnvoi == null)
                {
                    var clstoken = new clsToken();
                    clstoken.clsResultat = new clsResultat();
                    clstoken.clsResultat.SL_CODEMESSAGE = "GNE0001";
                    clstoken.clsResultat.SL_RESULTAT = "FALSE";
                    clstoken.clsResultat.SL_MESSAGE = "Saisie obligatoire !!! clsObjetEnvoi";
                    clsTokens.Add(clstoken);
                    return clsTokens;

                }
                if (string.IsNullOrEmpty(tokenlist.clsObjetEnvoi.TYPEOPERATION))
                {
                    var clstoken = new clsToken();
                    clstoken.clsResultat = new clsResultat();
                    clstoken.clsResultat.SL_CODEMESSAGE = "GNE0001";
                    clstoken.clsResultat.SL_RESULTAT = "FALSE";
                    clstoken.clsResultat.SL_MESSAGE = "Saisie obligatoire !!! TYPEOPERATION";
                    clsTokens.Add(clstoken);
                    return clsTokens;

                }
            }
            try
            {

                clsDonnee.pvgDemarrerTransaction();
                foreach (var tokenlist in Objets)
                {
                    clsenvoi = new clsObjetEnvoi();
                    var clsBLL = new clsTokenWSBLL();
                    clsenvoi.OE_PARAM = tokenlist.OE_PARAM;
                    // Each row is read for seven named columns, so the dataset must contain all of
                    // them. Otherwise the DataRow indexer throws and the general catch reports the
                    // message.
                    clsRetour.SetValue(true, clsBLL.pvgChargerDansDataSet(clsDonnee, clsenvoi), "Mise à jour effectuée !!!");
                    if (clsRetour.OR_BOOLEEN)
                    {
                        if (clsRetour.OR_DATASET.Tables[0].Rows.Count > 0)
                        {
                            foreach (DataRow dataRow in clsRetour.OR_DATASET.Tables[0].Rows)
                            {
                                var clstoken = new clsToken();
                                clstoken.clsResultat = new clsResultat();
                                // Numbers and dates are turned into text with ToString under
                                // fr-FR, so TK_DUREETOKEN comes back as digits and the dates in
                                // day-first form with a time part. DBNull values become empty
                                // strings.
                                clstoken.TK_DUREETOKEN = dataRow["TK_DUREETOKEN"].ToString();
                                clstoken.AN_CODEANTENNE = dataRow["AN_CODEANTENNE"].ToString();
                                clstoken.AG_CODEAGENT = dataRow["AG_CODEAGENT"].ToString();
                                clstoken.TK_CODETOKEN = dataRow["TK_CODETOKEN"].ToString();
                                clstoken.TK_TOKEN = dataRow["TK_TOKEN"].ToString();
                                clstoken.TK_DATESAISIE = dataRow["TK_DATESAISIE"].ToString();
                                clstoken.TK_DATECLOTURE = dataRow["TK_DATECLOTURE"].ToString();
                                clstoken.clsResultat.SL_CODEMESSAGE = "SUCCESS";
                                clstoken.clsResultat.SL_RESULTAT = "TRUE";
                                clstoken.clsResultat.SL_MESSAGE = "Mise à jour effectuée !!!";
                                clsTokens.Add(clstoken);
                            }
                        }
                        else
                        {
                            var clstoken = new clsToken();
                            clstoken.clsResultat = new clsResultat();
                            clstoken.clsResultat.SL_CODEMESSAGE = "GNE0280";
                            clstoken.clsResultat.SL_RESULTAT = "FALSE";
                            clstoken.clsResultat.SL_MESSAGE = "Aucun élément trouvé !!!";
                            clsTokens.Add(clstoken);
                        }
                    }
                    else
                    {
                        var clstoken = new clsToken();
                        clstoken.clsResultat = new clsResultat();
                        clstoken.clsResultat.SL_CODEMESSAGE = "GNE0280";
                        clstoken.clsResultat.SL_RESULTAT = "FALSE";
                        clstoken.clsResultat.SL_MESSAGE = "Aucun élément trouvé !!!";
                        clsTokens.Add(clstoken);
                    }


                }


            }
            catch (SqlException Ex)
            {
                // As in the other lists, this error entry has no message code and follows any
                // entries already added for earlier items.
                var clstoken = new clsToken();
                clstoken.clsResultat = new clsResultat();
                clstoken.clsResultat.SL_RESULTAT = "FALSE";
                clstoken.clsResultat.SL_MESSAGE = Ex.Message;
                clsTokens.Add(clstoken);
            }
            catch (Exception Ex)
            {
                var clstoken = new clsToken();
                clstoken.clsResultat = new clsResultat();
                clstoken.clsResultat.SL_RESULTAT = "FALSE";
                clstoken.clsResultat.SL_MESSAGE = Ex.Message;
                clsTokens.Add(clstoken);
            }
            finally
            {
                clsDonnee.pvgTerminerTransaction(!clsRetour.OR_BOOLEEN);
            }


            return clsTokens;
        }

        /// <summary>
        /// Lists only the code and token text of tokens through pvgChargerDansDataSetPourCombo, for
        /// filling selection lists. Validation, transaction handling and error entries match
        /// pvgListeToken.
        /// </summary>
        public  List<clsToken> pvgListeTokenCombo(List<clsObjetEnvoiListe> Objets)
        {
            clsObjetRetour clsRetour = new clsObjetRetour();
            clsObjetEnvoi clsenvoi = new clsObjetEnvoi();
            clsenvoi.OE_D = ConfigurationManager.AppSettings["OE_D"];
            clsenvoi.OE_X = ConfigurationManager.AppSettings["OE_X"];
            clsDonnee.vogCleCryptage = clsenvoi.OE_D;
            clsDonnee.vogUtilisateur = clsenvoi.OE_X;
            List<clsToken> clsTokens = new List<clsToken>();
            Thread.CurrentThread.CurrentCulture = new CultureInfo("fr-FR");
            foreach (var combo in Objets)
            {
                if (combo.clsObjetEnvoi == null)
                {
                    var clstoken = new clsToken();
                    clstoken.clsResultat = new clsResultat();
                    clstoken.clsResultat.SL_CODEMESSAGE = "GNE0001";
                    clstoken.clsResultat.SL_RESULTAT = "FALSE";
                    clstoken.clsResultat.SL_MESSAGE = "Saisie obligatoire !!! clsObjetEnvoi";
                    clsTokens.Add(clstoken);
                    return clsTokens;

                }
                if (string.IsNullOrEmpty(combo.clsObjetEnvoi.TYPEOPERATION))
                {
                    var clstoken = new clsToken();
                    clstoken.clsResultat = new clsResultat();
                    clstoken.clsResultat.SL_CODEMESSAGE = "GNE0001";
                    clstoken.clsResultat.SL_RESULTAT = "FALSE";
                    clstoken.clsResultat.SL_MESSAGE = "Saisie obligatoire !!! TYPEOPERATION";
                    clsTokens.Add(clstoken);
                    return clsTokens;

                }
            }
            try
            {

                clsDonnee.pvgDemarrerTransaction();
                foreach (var combo in Objets)
                {
                    clsenvoi = new clsObjetEnvoi();
                    var clsBLL = new clsTokenWSBLL();
                    clsenvoi.OE_PARAM = combo.OE_PARAM;
                    // Runs one query per request item and appends all results to one list in
                    // request order. A GNE0280 entry stands in for any item that returned no row
                    // or a false flag.
                    clsRetour.SetValue(true, clsBLL.pvgChargerDansDataSetPourCombo(clsDonnee, clsenvoi), "Mise à jour effectuée !!!");
                    if (clsRetour.OR_BOOLEEN)
                    {
                        if (clsRetour.OR_DATASET.Tables[0].Rows.Count > 0)
                        {
                            foreach (DataRow dataRow in clsRetour.OR_DATASET.Tables[0].Rows)
                            {
                                var clstoken = new clsToken();
                                clstoken.clsResultat = new clsResultat();
                                // Only these two columns are read, so the combo dataset needs just
                                // TK_CODETOKEN and TK_TOKEN.
                                clstoken.TK_CODETOKEN = dataRow["TK_CODETOKEN"].ToString();
                                clstoken.TK_TOKEN = dataRow["TK_TOKEN"].ToString();
                                clstoken.clsResultat.SL_CODEMESSAGE = "SUCCESS";
                                clstoken.clsResultat.SL_RESULTAT = "TRUE";
                                clstoken.clsResultat.SL_MESSAGE = "Mise à jour effectuée !!!";
                                clsTokens.Add(clstoken);
                            }
                        }
                        else
                        {
                            var clstoken = new clsToken();
                            clstoken.clsResultat = new clsResultat();
                            clstoken.clsResultat.SL_CODEMESSAGE = "GNE0280";
                            clstoken.clsResultat.SL_RESULTAT = "FALSE";
                            clstoken.clsResultat.SL_MESSAGE = "Aucun élément trouvé !!!";
                            clsTokens.Add(clstoken);
                        }
                    }
                    else
                    {
                        var clstoken = new clsToken();
                        clstoken.clsResultat = new clsResultat();
                        clstoken.clsResultat.SL_CODEMESSAGE = "GNE0280";
                        clstoken.clsResultat.SL_RESULTAT = "FALSE";
                        clstoken.clsResultat.SL_MESSAGE = "Aucun élément trouvé !!!";
                        clsTokens.Add(clstoken);
                    }


                }


            }
            catch (SqlException Ex)
            {
                var clstoken = new clsToken();
                clstoken.clsResultat = new clsResultat();
                clstoken.clsResultat.SL_RESULTAT = "FALSE";
                clstoken.clsResultat.SL_MESSAGE = Ex.Message;
                clsTokens.Add(clstoken);
            }
            catch (Exception Ex)
            {
                var clstoken = new clsToken();
                clstoken.clsResultat = new clsResultat();
                clstoken.clsResultat.SL_RESULTAT = "FALSE";
                clstoken.clsResultat.SL_MESSAGE = Ex.Message;
                clsTokens.Add(clstoken);
            }
            finally
            {
                // Closes the transaction begun above using the negated flag from the last item
                // processed. With an empty request list no item runs, and the flag keeps the value
                // clsObjetRetour was created with.
                clsDonnee.pvgTerminerTransaction(!clsRetour.OR_BOOLEEN);
            }


            return clsTokens;
        }
    }
}
