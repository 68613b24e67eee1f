/*
 * Exposes service operations for user-account types and user accounts. Three read operations turn
 * each request item's OE_PARAM into a DataSet through a business-layer class and map the rows of
 * its first table to DTOs; one write operation maps DTOs to business objects and saves them. Each
 * operation first copies the OE_D and OE_X application settings into the shared clsDonnee object
 * and sets the thread culture to fr-FR. All request items are validated before
 * clsDonnee.pvgDemarrerTransaction is called, and the finally block pairs that call with
 * pvgTerminerTransaction. Outcomes go back to the caller in clsResultat, with SL_RESULTAT "TRUE"
 * or "FALSE", rather than as thrown exceptions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.SqlClient;
using System.Configuration;
using System.Web.Configuration;
using Minicompte.WSTOOLS;
using Minicompte.WSBLL;
using Minicompte.BOJ;
using Minicompte.DTO;
using Minicompte.DTO.Common;
using System.Globalization;
namespace Minicompte.WCF
{
    public partial class MinicompteServices : IMinicompteServices
    {
        /// <summary>
        /// Returns user-account types for every request item, one DTO per row of the first table,
        /// all gathered into one list. When the request list is empty, no item is loaded and the
        /// result is an empty list.
        /// </summary>
        public List<DTO.clsTypecompteutilisateur> pvgListeTypeCompteUtilisateur(List<clsObjetEnvoiListe> Objets)
        {
            // Shared outcome holder: each SetValue overwrites it, so after the loop it holds only
            // the last item's result, and that result decides the flag passed in the finally
            // block.
            clsObjetRetour clsReturn = new clsObjetRetour();
            // This first instance is used only to carry the two configuration values; the loop
            // replaces it with a fresh instance per item.
            BOJ.clsObjetEnvoi clsObjetEnvoi = new BOJ.clsObjetEnvoi();           
            clsObjetEnvoi.OE_D = ConfigurationManager.AppSettings["OE_D"];
            clsObjetEnvoi.OE_X = ConfigurationManager.AppSettings["OE_X"];
            // clsDonnee is a member shared by the whole partial class, so these assignments set it
            // for this call and any later use of the same instance.
            clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
            clsDonnee.vogUtilisateur = clsObjetEnvoi.OE_X;


            // Collects success rows and error entries alike; the caller reads clsResultat on each
            // entry to tell them apart.
            List<DTO.clsTypecompteutilisateur> listretour = new List<DTO.clsTypecompteutilisateur>();

            // Sets the culture on the current thread, where it stays after the call returns; it
            // affects any culture-dependent parsing and formatting that follows on this thread.
            System.Threading.Thread.CurrentThread.CurrentCulture = new CultureInfo("fr-FR");
            // Validation pass over all items before any transaction starts: the first item without
            // clsObjetEnvoi or TYPEOPERATION ends the call with a single GNE0001 entry, and later
            // items are not checked.
            foreach (clsObjetEnvoiListe item in Objets)
            {
                // The early return leaves the try block unreached, so neither
                // pvgDemarrerTransaction nor pvgTerminerTransaction runs for an invalid request.
                if (item.clsObjetEnvoi == null) { listretour.Add(new DTO.clsTypecompteutilisateur() { clsResultat = new DTO.Common.clsResultat() { SL_CODEMESSAGE = "GNE0001", SL_RESULTAT = "FALSE", SL_MESSAGE = "Saisie obligatoire !!! clsObjetEnvoi" } }); return listretour; }
                if (string.IsNullOrEmpty(item.clsObjetEnvoi.TYPEOPERATION)) { listretour.Add(new DTO.clsTypecompteutilisateur() { clsResultat = new DTO.Common.clsResultat() { SL_CODEMESSAGE = "GNE0001", SL_RESULTAT = "FALSE", SL_MESSAGE = "Saisie obligatoire !!! TYPEOPERATION" } }); return listretour; }
            }

            try
            {
                // Started once for the whole batch, so all items are loaded under the same
                // transaction that the finally block ends.
                clsDonnee.pvgDemarrerTransaction();
                foreach (clsObjetEnvoiListe item in Objets)
                {
                    // A fresh send object per item ensures that OE_PARAM from one item is not
                    // carried over to the next.
                    clsObjetEnvoi = new BOJ.clsObjetEnvoi();
                    clsTypecompteutilisateurWSBLL clsTypecompteutilisateurWSBLL = new clsTypecompteutilisateurWSBLL(); 
                    clsObjetEnvoi.OE_PARAM = item.OE_PARAM;
                    
                    // The DataSet from the business layer is stored in clsReturn together with a
                    // true flag; the message text passed here is not copied into the DTOs built
                    // below.
                    clsReturn.SetValue(true, clsTypecompteutilisateurWSBLL.pvgChargerDansDataSet(clsDonnee, clsObjetEnvoi), "Mise à jour effectuée !!!");
                    if (clsReturn.OR_BOOLEEN)
                    {
                        // Only Tables[0] is read; any other tables in the DataSet are ignored.
                        if (clsReturn.OR_DATASET.Tables[0].Rows.Count > 0)
                        {
                            // Each row becomes one DTO marked SUCCESS, so an item that matches
                            // three rows adds three entries to the result.
                            foreach (DataRow dr in clsReturn.OR_DATASET.Tables[0].Rows)
                            {
                                listretour.Add(new DTO.clsTypecompteutilisateur()
                                {
                                    clsResultat = new DTO.Common.clsResultat() { SL_CODEMESSAGE = "SUCCESS", SL_RESULTAT = "TRUE", SL_MESSAGE = "Mise à jour effectuée !!!" },
                                    TU_CODETYPECOMPTEUTILISATEUR = dr["TU_CODETYPECOMPTEUTILISATEUR"].ToString(),
                                    TU_LIBELLETYPEUTILISATEUR = dr["TU_LIBELLETYPEUTILISATEUR"].ToString(),
                                });
                            }
                        }
                        else
                        {
                            // An item with no rows still adds one GNE0280 entry, so every item
                            // leaves at least one entry in the list.
                            listretour.Add(new DTO.clsTypecompteutilisateur
                            {
                                clsResultat = new DTO.Common.clsResultat() { SL_CODEMESSAGE = "GNE0280", SL_RESULTAT = "FALSE", SL_MESSAGE = "Aucun élément trouvé !!!"},
                            });
                        }
                    }
                    else
                    {
                        // This GNE0280 entry is added when OR_BOOLEEN is false after SetValue, and
                        // it uses the same code and message as the empty-table case.
                        listretour.Add(new DTO.clsTypecompteutilisateur
                        {
                            clsResultat = new DTO.Common.clsResultat() { SL_CODEMESSAGE = "GNE0280", SL_RESULTAT = "FALSE", SL_MESSAGE = "Aucun élément trouvé !!!"}

                        });
                    }
                }
            }
            catch (SqlException sqlex)
            {
                // A database error stops the loop; entries already built for earlier items stay in
                // the list and this error entry is appended after them, without a message code.
                listretour.Add(new DTO.clsTypecompteutilisateur
                {
                    clsResultat = new DTO.Common.clsResultat() { SL_RESULTAT = "FALSE", SL_MESSAGE = sqlex.Message }

                });
            }
            catch (Exception ex)
            {
                // Any other exception is reported the same way, with only its message text and
                // SL_RESULTAT "FALSE".
                listretour.Add(new DTO.clsTypecompteutilisateur
                {
                    clsResultat = new DTO.Common.clsResultat() { SL_RESULTAT = "FALSE", SL_MESSAGE = ex.Message }

                });
            }
            finally
            {
                // Receives the negation of the last value of OR_BOOLEEN; these catch blocks do not
                // change that flag.
                clsDonnee.pvgTerminerTransaction(!clsReturn.OR_BOOLEEN);
            }
            // Returned in processing order: entries for the first item, then entries for the next,
            // and so on.
            return listretour;
        }

        /// <summary>
        /// Works the same way as pvgListeTypeCompteUtilisateur, but loads its rows through
        /// pvgChargerDansDataSetPourCombo, and it maps the same two columns into each DTO.
        /// </summary>
        public List<DTO.clsTypecompteutilisateur> pvgListeTypeCompteUtilisateurCombo(List<clsObjetEnvoiListe> Objets)
        {
            clsObjetRetour clsReturn = new clsObjetRetour();
            BOJ.clsObjetEnvoi clsObjetEnvoi = new BOJ.clsObjetEnvoi();
            clsObjetEnvoi.OE_D = ConfigurationManager.AppSettings["OE_D"];
            clsObjetEnvoi.OE_X = ConfigurationManager.AppSettings["OE_X"];
            clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
            clsDonnee.vogUtilisateur = clsObjetEnvoi.OE_X;


            List<DTO.clsTypecompteutilisateur> listretour = new List<DTO.clsTypecompteutilisateur>();

            System.Threading.Thread.CurrentThread.CurrentCulture = new CultureInfo("fr-FR");
            // Same fail-fast validation pass: one GNE0001 entry is returned for the first bad item
            // and nothing is loaded.
            foreach (clsObjetEnvoiListe item in Objets)
            {
                if (item.clsObjetEnvoi == null) { listretour.Add(new DTO.clsTypecompteutilisateur() { clsResultat = new DTO.Common.clsResultat() { SL_CODEMESSAGE = "GNE0001", SL_RESULTAT = "FALSE", SL_MESSAGE = "Saisie obligatoire !!! clsObjetEnvoi" } }); return listretour; }
                if (string.IsNullOrEmpty(item.clsObjetEnvoi.TYPEOPERATION)) { listretour.Add(new DTO.clsTypecompteutilisateur() { clsResultat = new DTO.Common.clsResultat() { SL_CODEMESSAGE = "GNE0001", SL_RESULTAT = "FALSE", SL_MESSAGE = "Saisie obligatoire !!! TYPEOPERATION" } }); return listretour; }
            }

            try
            {
                // One transaction covers every item in the batch.
                clsDonnee.pvgDemarrerTransaction();
                foreach (clsObjetEnvoiListe item in Objets)
                {
                    clsObjetEnvoi = new BOJ.clsObjetEnvoi();
                    clsTypecompteutilisateurWSBLL clsTypecompteutilisateurWSBLL = new clsTypecompteutilisateurWSBLL();
                    clsObjetEnvoi.OE_PARAM = item.OE_PARAM;

                    // Only the loading call differs from the plain listing; the checks on the
                    // result and the mapping below are the same.
                    clsReturn.SetValue(true, clsTypecompteutilisateurWSBLL.pvgChargerDansDataSetPourCombo(clsDonnee, clsObjetEnvoi), "Mise à jour effectuée !!!");
                    if (clsReturn.OR_BOOLEEN)
                    {
                        if (clsReturn.OR_DATASET.Tables[0].Rows.Count > 0)
                        {
                            foreach (DataRow dr in clsReturn.OR_DATASET.Tables[0].Rows)
                            {
                                // Each row yields one SUCCESS DTO holding the type code and label.
                                listretour.Add(new DTO.clsTypecompteutilisateur()
                                {
                                    clsResultat = new DTO.Common.clsResultat() { SL_CODEMESSAGE = "SUCCESS", SL_RESULTAT = "TRUE", SL_MESSAGE = "Mise à jour effectuée !!!" },
                                    TU_CODETYPECOMPTEUTILISATEUR = dr["TU_CODETYPECOMPTEUTILISATEUR"].ToString(),
                                    TU_LIBELLETYPEUTILISATEUR = dr["TU_LIBELLETYPEUTILISATEUR"].ToString(),
                                });
                            }
                        }
                        else
                        {
                            // A request item that matches no rows adds one GNE0280 entry instead.
                            listretour.Add(new DTO.clsTypecompteutilisateur
                            {
                                clsResultat = new DTO.Common.clsResultat() { SL_CODEMESSAGE = "GNE0280", SL_RESULTAT = "FALSE", SL_MESSAGE = "Aucun élément trouvé !!!" },
                            });
                        }
                    }
                    else
                    {
                        listretour.Add(new DTO.clsTypecompteutilisateur
                        {
                            clsResultat = new DTO.Common.clsResultat() { SL_CODEMESSAGE = "GNE0280", SL_RESULTAT = "FALSE", SL_MESSAGE = "Aucun élément trouvé !!!" }

                        });
                    }
                }
            }
            catch (SqlException sqlex)
            {
                // On any exception the loop stops and one error entry is appended after the
                // entries already built.
                listretour.Add(new DTO.clsTypecompteutilisateur
                {
                    clsResultat = new DTO.Common.clsResultat() { SL_RESULTAT = "FALSE", SL_MESSAGE = sqlex.Message }

                });
            }
            catch (Exception ex)
            {
                listretour.Add(new DTO.clsTypecompteutilisateur
                {
                    clsResultat = new DTO.Common.clsResultat() { SL_RESULTAT = "FALSE", SL_MESSAGE = ex.Message }

                });
            }
            finally
            {
                // The flag comes from the last SetValue, because these catch blocks leave
                // OR_BOOLEEN unchanged.
                clsDonnee.pvgTerminerTransaction(!clsReturn.OR_BOOLEEN);
            }
            return listretour;
        }

        /// <summary>
        /// Validates and saves a batch of user accounts, then returns a single DTO: the last entry
        /// added, or null when nothing was added. With an empty batch, the transaction is started
        /// and ended and null is returned.
        /// </summary>
        public DTO.clsCompteutilisateurs pvgMajCompteUtilisateur(List<DTO.clsCompteutilisateurs> Objets)
        {
            clsObjetRetour clsReturn = new clsObjetRetour();
            BOJ.clsObjetEnvoi clsObjetEnvoi = new BOJ.clsObjetEnvoi();
            clsObjetEnvoi.OE_D = ConfigurationManager.AppSettings["OE_D"];
            clsObjetEnvoi.OE_X = ConfigurationManager.AppSettings["OE_X"];
            clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
            clsDonnee.vogUtilisateur = clsObjetEnvoi.OE_X;


            // Built up as a list even though only one element is returned, either the first error
            // at validation or the last entry after the loop.
            List<DTO.clsCompteutilisateurs> listretour = new List<DTO.clsCompteutilisateurs>();

            System.Threading.Thread.CurrentThread.CurrentCulture = new CultureInfo("fr-FR");
            // The rules depend on TYPEOPERATION: "1" and "2" need CU_CODECOMPTEUTILISATEUR, "0"
            // and "1" need every other field. For example, an item with TYPEOPERATION "0" and an
            // empty account code passes. Any other value, such as "3", skips the field checks.
            foreach (DTO.clsCompteutilisateurs item in Objets)
            {
                if (item.clsObjetEnvoi == null) { listretour.Add(new DTO.clsCompteutilisateurs() { clsResultat = new DTO.Common.clsResultat() { SL_CODEMESSAGE = "GNE0001", SL_RESULTAT = "FALSE", SL_MESSAGE = "Saisie obligatoire !!! clsObjetEnvoi" } }); return listretour[0]; }
                if (string.IsNullOrEmpty(item.clsObjetEnvoi.TYPEOPERATION)) { listretour.Add(new DTO.clsCompteutilisateurs() { clsResultat = new DTO.Common.clsResultat() { SL_CODEMESSAGE = "GNE0001", SL_RESULTAT = "FALSE", SL_MESSAGE = "Saisie obligatoire !!! TYPEOPERATION" } }); return listretour[0]; }

                // Checked before the other fields, so an item of type "1" that is missing both the
                // code and the login reports only the code.
                if (string.IsNullOrEmpty(item.CU_CODECOMPTEUTILISATEUR) && (item.clsObjetEnvoi.TYPEOPERATION == "1" || item.clsObjetEnvoi.TYPEOPERATION == "2"))
                { listretour.Add(new DTO.clsCompteutilisateurs() { clsResultat = new DTO.Common.clsResultat() { SL_CODEMESSAGE = "GNE0001", SL_RESULTAT = "FALSE", SL_MESSAGE = "Saisie obligatoire !!! CU_CODECOMPTEUTILISATEUR" } }); return listretour[0]; }

                if (string.IsNullOrEmpty(item.AN_CODEANTENNE) && (item.clsObjetEnvoi.TYPEOPERATION == "0" || item.clsObjetEnvoi.TYPEOPERATION == "1"))
                { listretour.Add(new DTO.clsCompteutilisateurs() { clsResultat = new DTO.Common.clsResultat() { SL_CODEMESSAGE = "GNE0001", SL_RESULTAT = "FALSE", SL_MESSAGE = "Saisie obligatoire !!! AN_CODEANTENNE" } }); return listretour[0]; }

                if (string.IsNullOrEmpty(item.AG_CODEAGENT) && (item.clsObjetEnvoi.TYPEOPERATION == "0" || item.clsObjetEnvoi.TYPEOPERATION == "1"))
                { listretour.Add(new DTO.clsCompteutilisateurs() { clsResultat = new DTO.Common.clsResultat() { SL_CODEMESSAGE = "GNE0001", SL_RESULTAT = "FALSE", SL_MESSAGE = "Saisie obligatoire !!! AG_CODEAGENT" } }); return listretour[0]; }

                if (string.IsNullOrEmpty(item.TU_CODETYPECOMPTEUTILISATEUR) && (item.clsObjetEnvoi.TYPEOPERATION == "0" || item.clsObjetEnvoi.TYPEOPERATION == "1"))
                { listretour.Add(new DTO.clsCompteutilisateurs() { clsResultat = new DTO.Common.clsResultat() { SL_CODEMESSAGE = "GNE0001", SL_RESULTAT = "FALSE", SL_MESSAGE = "Saisie obligatoire !!! TU_CODETYPECOMPTEUTILISATEUR" } }); return listretour[0]; }

                if (string.IsNullOrEmpty(item.CU_LOGIN) && (item.clsObjetEnvoi.TYPEOPERATION == "0" || item.clsObjetEnvoi.TYPEOPERATION == "1"))
                { listretour.Add(new DTO.clsCompteutilisateurs() { clsResultat = new DTO.Common.clsResultat() { SL_CODEMESSAGE = "GNE0001", SL_RESULTAT = "FALSE", SL_MESSAGE = "Saisie obligatoire !!! CU_LOGIN" } }); return listretour[0]; }

                if (string.IsNullOrEmpty(item.CU_PWD) && (item.clsObjetEnvoi.TYPEOPERATION == "0" || item.clsObjetEnvoi.TYPEOPERATION == "1"))
                { listretour.Add(new DTO.clsCompteutilisateurs() { clsResultat = new DTO.Common.clsResultat() { SL_CODEMESSAGE = "GNE0001", SL_RESULTAT = "FALSE", SL_MESSAGE = "Saisie obligatoire !!! CU_PWD" } }); return listretour[0]; }

                // The date is required as text here and parsed later; an unparseable string passes
                // this check and fails only inside the try block.
                if (string.IsNullOrEmpty(item.CU_DATESAISIE) && (item.clsObjetEnvoi.TYPEOPERATION == "0" || item.clsObjetEnvoi.TYPEOPERATION == "1"))
                { listretour.Add(new DTO.clsCompteutilisateurs() { clsResultat = new DTO.Common.clsResultat() { SL_CODEMESSAGE = "GNE0001", SL_RESULTAT = "FALSE", SL_MESSAGE = "Saisie obligatoire !!! CU_DATESAISIE" } }); return listretour[0]; }

            }

            // Each item is saved inside one shared transaction; an exception for any item stops
            // the loop.
            try
            {
                clsDonnee.pvgDemarrerTransaction();
                foreach (DTO.clsCompteutilisateurs item in Objets)
                {
                    // Only the business object below carries the item's data; this send object
                    // stays empty apart from its construction.
                    clsObjetEnvoi = new BOJ.clsObjetEnvoi();
                    clsCompteutilisateursWSBLL clsCompteutilisateursWSBLL = new clsCompteutilisateursWSBLL();
                    // DTO fields are copied into the business object one by one, so a field added
                    // to the DTO is not saved unless it is also copied here.
                    BOJ.clsCompteutilisateurs clsCompteutilisateurs = new BOJ.clsCompteutilisateurs();
                    
                    clsCompteutilisateurs.CU_CODECOMPTEUTILISATEUR = item.CU_CODECOMPTEUTILISATEUR;
                    clsCompteutilisateurs.AN_CODEANTENNE = item.AN_CODEANTENNE;
                    clsCompteutilisateurs.AG_CODEAGENT = item.AG_CODEAGENT;
                    clsCompteutilisateurs.TU_CODETYPECOMPTEUTILISATEUR = item.TU_CODETYPECOMPTEUTILISATEUR;
                    clsCompteutilisateurs.CU_LOGIN = item.CU_LOGIN;
                    clsCompteutilisateurs.CU_PWD = item.CU_PWD;
                    // DateTime.Parse uses the fr-FR culture set above, so a date given as 05/03 is
                    // read as day 5 of month 3. An empty value, which passes validation for type
                    // "2", becomes DateTime.MinValue.
                    clsCompteutilisateurs.CU_DATESAISIE = string.IsNullOrEmpty(item.CU_DATESAISIE) ? DateTime.MinValue : DateTime.Parse(item.CU_DATESAISIE);
                    // The operation type travels on the business object, and pvgMiseajour receives
                    // it from there.
                    clsCompteutilisateurs.TYPEOPERATION = item.clsObjetEnvoi.TYPEOPERATION;
                    
                    clsReturn.SetValue(true, clsCompteutilisateursWSBLL.pvgMiseajour(clsDonnee, clsCompteutilisateurs, clsObjetEnvoi), "Mise à jour effectuée !!!");
                    // Only successful saves add an entry; an item whose save leaves OR_BOOLEEN
                    // false adds nothing, so the returned DTO can describe an earlier item or be
                    // null.
                    if (clsReturn.OR_BOOLEEN)
                    {
                        listretour.Add(new DTO.clsCompteutilisateurs()
                        {
                            clsResultat = new DTO.Common.clsResultat() { SL_CODEMESSAGE = "SUCCESS", SL_RESULTAT = "TRUE", SL_MESSAGE = "Mise à jour effectuée !!!" }
                        });
                    }
                }
            }
            catch (SqlException sqlex)
            {
                // Clearing the flag means the finally block passes true, whatever the earlier
                // items returned.
                clsReturn.OR_BOOLEEN = false;
                listretour.Add(new DTO.clsCompteutilisateurs
                {
                    clsResultat = new DTO.Common.clsResultat() { SL_RESULTAT = "FALSE", SL_MESSAGE = sqlex.Message }

                });
            }
            catch (Exception ex)
            {
                // Same as the SQL case: the flag is cleared, so the transaction is ended with
                // true.
                clsReturn.OR_BOOLEEN = false;
                listretour.Add(new DTO.clsCompteutilisateurs
                {
                    clsResultat = new DTO.Common.clsResultat() { SL_RESULTAT = "FALSE", SL_MESSAGE = ex.Message }

                });
            }
            finally
            {
                // With no exception, the value passed is the negation of the last item's
                // OR_BOOLEEN.
                clsDonnee.pvgTerminerTransaction(!clsReturn.OR_BOOLEEN);
            }
            // With three successful items, the caller receives the third SUCCESS entry; after an
            // exception it receives the error entry appended in the catch block.
            return listretour.LastOrDefault();
        }


        /// <summary>
        /// Lists user accounts for each request item, following the same flow as the type listing
        /// but with the account business class and more columns.
        /// </summary>
        public List<DTO.clsCompteutilisateurs> pvgListeCompteUtilisateur(List<clsObjetEnvoiListe> Objets)
        {
            clsObjetRetour clsReturn = new clsObjetRetour();
            BOJ.clsObjetEnvoi clsObjetEnvoi = new BOJ.clsObjetEnvoi();
            clsObjetEnvoi.OE_D = ConfigurationManager.AppSettings["OE_D"];
            clsObjetEnvoi.OE_X = ConfigurationManager.AppSettings["OE_X"];
            clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
            clsDonnee.vogUtilisateur = clsObjetEnvoi.OE_X;


            List<DTO.clsCompteutilisateurs> listretour = new List<DTO.clsCompteutilisateurs>();

            System.Threading.Thread.CurrentThread.CurrentCulture = new CultureInfo("fr-FR");
            // All items are checked before the transaction opens; the first one lacking
            // clsObjetEnvoi or TYPEOPERATION returns a single GNE0001 entry.
            foreach (clsObjetEnvoiListe item in Objets)
            {
                if (item.clsObjetEnvoi == null) { listretour.Add(new DTO.clsCompteutilisateurs() { clsResultat = new DTO.Common.clsResultat() { SL_CODEMESSAGE = "GNE0001", SL_RESULTAT = "FALSE", SL_MESSAGE = "Saisie obligatoire !!! clsObjetEnvoi" } }); return listretour; }
                if (string.IsNullOrEmpty(item.clsObjetEnvoi.TYPEOPERATION)) { listretour.Add(new DTO.clsCompteutilisateurs() { clsResultat = new DTO.Common.clsResultat() { SL_CODEMESSAGE = "GNE0001", SL_RESULTAT = "FALSE", SL_MESSAGE = "Saisie obligatoire !!! TYPEOPERATION" } }); return listretour; }
            }

            try
            {
                // One transaction covers loading the accounts for every item.
                clsDonnee.pvgDemarrerTransaction();
                foreach (clsObjetEnvoiListe item in Objets)
                {
                    clsObjetEnvoi = new BOJ.clsObjetEnvoi();
                    clsCompteutilisateursWSBLL clsCompteutilisateursWSBLL = new clsCompteutilisateursWSBLL();
                    clsObjetEnvoi.OE_PARAM = item.OE_PARAM;
                    
                    // The rows returned are whatever the business layer selects for this item's
                    // OE_PARAM.
                    clsReturn.SetValue(true, clsCompteutilisateursWSBLL.pvgChargerDansDataSet(clsDonnee, clsObjetEnvoi), "Mise à jour effectuée !!!");
                    if (clsReturn.OR_BOOLEEN)
                    {
                        if (clsReturn.OR_DATASET.Tables[0].Rows.Count > 0)
                        {
                            foreach (DataRow dr in clsReturn.OR_DATASET.Tables[0].Rows)
                            {
                                // CU_PWD is set to an empty string here and is not read from the
                                // row. If CU_DATESAISIE holds a DateTime, ToString writes it in
                                // the fr-FR format set above.
                                listretour.Add(new DTO.clsCompteutilisateurs()
                                {
                                    clsResultat = new DTO.Common.clsResultat() { SL_CODEMESSAGE = "SUCCESS", SL_RESULTAT = "TRUE", SL_MESSAGE = "Mise à jour effectuée !!!" },
                                    CU_CODECOMPTEUTILISATEUR = dr["CU_CODECOMPTEUTILISATEUR"].ToString(),
                                    AN_CODEANTENNE = dr["AN_CODEANTENNE"].ToString(),
                                    AG_CODEAGENT = dr["AG_CODEAGENT"].ToString(),
                                    TU_CODETYPECOMPTEUTILISATEUR = dr["TU_CODETYPECOMPTEUTILISATEUR"].ToString(),
                                    CU_LOGIN = dr["CU_LOGIN"].ToString(),
                                    CU_PWD = string.Empty,
                                    CU_DATESAISIE = dr["CU_DATESAISIE"].ToString()
                                });
                            }
                        }
                        else
                        {
                            // An item that matches no rows still leaves one GNE0280 entry in the
                            // list.
                            listretour.Add(new DTO.clsCompteutilisateurs
                            {
                                clsResultat = new DTO.Common.clsResultat() { SL_CODEMESSAGE = "GNE0280", SL_RESULTAT = "FALSE", SL_MESSAGE = "Aucun élément trouvé !!!"},
                            });
                        }
                    }
                    else
                    {
                        listretour.Add(new DTO.clsCompteutilisateurs
                        {
                            clsResultat = new DTO.Common.clsResultat() { SL_CODEMESSAGE = "GNE0280", SL_RESULTAT = "FALSE", SL_MESSAGE = "Aucun élément trouvé !!!"}

                        });
                    }
                }
            }
            catch (SqlException sqlex)
            {
                // The loop stops at the first exception; the entries already built stay in the
                // list, followed by this one.
                listretour.Add(new DTO.clsCompteutilisateurs
                {
                    clsResultat = new DTO.Common.clsResultat() { SL_RESULTAT = "FALSE", SL_MESSAGE = sqlex.Message }

                });
            }
            catch (Exception ex)
            {
                listretour.Add(new DTO.clsCompteutilisateurs
                {
                    clsResultat = new DTO.Common.clsResultat() { SL_RESULTAT = "FALSE", SL_MESSAGE = ex.Message }

                });
            }
            finally
            {
                // These catch blocks leave OR_BOOLEEN unchanged, so the flag passed here comes
                // from the last SetValue.
                clsDonnee.pvgTerminerTransaction(!clsReturn.OR_BOOLEEN);
            }
            // Entries appear in request order, so the caller can match row groups to items only
            // through the GNE0280 markers and the data in each row.
            return listretour;
        }
    }
}
