/*
 * Exposes service operations that check their inputs, run one database transaction per call
 * through the shared clsDonnee object, and map business-layer results into result objects for the
 * caller. Each operation first copies the OE_D and OE_X app settings into clsDonnee and switches
 * the thread culture to fr-FR. It then validates input and returns a single error entry on the
 * first failure. Only after validation does it open the transaction, call the business layer and
 * close the transaction in a finally block, passing the negated success flag. The tontine deposit
 * operation works from flat string parameters. The establishment operations work on lists of DTOs,
 * and all of their results gather into one list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using System.Runtime.Serialization.Json;
using System.Threading;


using Minicompte.WSTOOLS;
using Minicompte.WSBLL;
using Minicompte.BOJ;
using Minicompte.DTO;
using Minicompte.DTO.Common;
using System.Xml.Serialization;
using WEB.WSTOOLS.clsDate;
using Minicompte.WSTOOLS.clsChaineCaractere;
using System.Web.Configuration;
using Common = Minicompte.DTO.Common;
using clsEtablissement = Minicompte.DTO.clsEtablissement;
using clsObjetEnvoi = Minicompte.BOJ.clsObjetEnvoi;

namespace Minicompte.WCF
{
    public partial class MinicompteServices : IMinicompteServices
    {        
        /// <summary>
        /// Data-access object shared by every operation here. Each call overwrites its key and user
        /// settings and opens and ends its transaction through it, so all calls on one service
        /// instance work on the same object.
        /// </summary>
        public clsDonnee clsDonnee
        {
            get { return _clsDonnee; }
            set { _clsDonnee = value; }
        }

        #region Opération de versement tontine
        /// <summary>
        /// Records a tontine deposit. It validates the language, the working date, the agency's
        /// open working day and the amount, in that order, and returns the first failure. It then
        /// checks the login inside a transaction and hands every field to
        /// clsTontinewebWSBLL.pvgVersementTontine. The result is always a single entry: an early
        /// error, the business layer's first entry, or an exception message.
        /// </summary>
        public clsResultatOperation1 pvgVersementTontine(string DATEJOURNEE,
           string AG_CODEAGENCE,
           string TE_CODESMSTYPEOPERATION,
           string EJ_CODEEPARGNANTJOURNALIER,
           string CT_CODECARTE,
           string STICKER,
           string ST_STICKERCODE1,
           string ST_STICKERCODE2,
           string MC_NOMTIERS,
           string PI_CODEPIECE,
           string MC_NUMPIECETIERS,
           string MONTANT,
           string SM_TELEPHONE,
           string OP_CODEOPERATEUR,
           string SL_LOGIN,
           string SL_MOTDEPASSE,
           string SL_CLESESSION,
           string SL_VERSIONAPK,
           string SIGNATURE,
           string TYPEOPERATION,
           string TYPEOPERATEUR,
           string LG_CODELANGUE,
           string OS_MACADRESSE)
        {
            // Sent to the business layer as an empty parameter string; nothing in this method
            // fills it.
            string OE_PARAM = ""; 
            clsObjetRetour clsObjetRetour = new clsObjetRetour();
            clsObjetEnvoi clsObjetEnvoi = new clsObjetEnvoi();
            // The key and user come from configuration on every call and are written into the
            // shared clsDonnee before any database lookup, including the error-message lookups
            // below.
            clsObjetEnvoi.OE_D = ConfigurationManager.AppSettings["OE_D"];
            clsObjetEnvoi.OE_X = ConfigurationManager.AppSettings["OE_X"];
            clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
            clsDonnee.vogUtilisateur = clsObjetEnvoi.OE_X;
            List<clsResultatOperation1> liste = new List<clsResultatOperation1>();
            List<clsMiccomptewebResultat> listeVal = new List<clsMiccomptewebResultat>();            
            // Sets the culture so that DateTime.Parse below reads DATEJOURNEE with French
            // conventions, day before month.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("fr-FR");
            // Missing optional values become defaults here, so the business layer receives empty
            // strings rather than nulls. A missing language falls back to "fr".
            if (String.IsNullOrEmpty(LG_CODELANGUE))
                LG_CODELANGUE = "fr";
            if (String.IsNullOrEmpty(MC_NOMTIERS))
                MC_NOMTIERS = "";
            if (String.IsNullOrEmpty(PI_CODEPIECE))
                PI_CODEPIECE = "";
            if (String.IsNullOrEmpty(MC_NUMPIECETIERS))
                MC_NUMPIECETIERS = "";
            if (string.IsNullOrEmpty(TYPEOPERATEUR))
                TYPEOPERATEUR = "03";


            if (String.IsNullOrEmpty(LG_CODELANGUE))
            {
                clsResultatOperation1 Obj = new clsResultatOperation1();
                Obj.SL_CODEMESSAGE = "GNE0001";
                Obj.SL_RESULTAT = "FALSE";
                Obj.SL_MESSAGE = "Saisie obligatoire !!! LG_CODELANGUE";
                liste.Add(Obj);
                return liste[0];
            }
            // The text of this error is fixed in the code. Later errors are fetched by code
            // through pvgMessageErreur in the requested language.
            if (String.IsNullOrEmpty(DATEJOURNEE))
            {
                clsResultatOperation1 Obj = new clsResultatOperation1();
                Obj.SL_CODEMESSAGE = "GNE0001";
                Obj.SL_RESULTAT = "FALSE";
                Obj.SL_MESSAGE = "Saisie obligatoire !!! DATEJOURNEE";
                liste.Add(Obj);
                return liste[0];
            }
            // A date string that ClasseDate.pvgTestSiDate1 rejects ends the call with the TON0001
            // message in LG_CODELANGUE. Only listeVal[0] is read from the lookup.
            if (!ClasseDate.pvgTestSiDate1(DATEJOURNEE))
            {
                clsResultatOperation1 Obj = new clsResultatOperation1();
                clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                listeVal = clsTontinewebWSBLL.pvgMessageErreur(clsDonnee, LG_CODELANGUE, "TON0001");
                Obj.SL_CODEMESSAGE = listeVal[0].SL_CODEMESSAGE;
                Obj.SL_RESULTAT = listeVal[0].SL_RESULTAT;
                Obj.SL_MESSAGE = listeVal[0].SL_MESSAGE;
                liste.Add(Obj);
                return liste[0];
            }

            // ################### Test traitement en cours ###################
            // Vérifie l'existence de la journée de travail de l'agence
            clsJourneetravailWSBLL clsJourneetravailWSBLL = new clsJourneetravailWSBLL();
            clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
            clsObjetEnvoi.OE_A = AG_CODEAGENCE;
            // Runs only after the date test above has passed, and parses under the fr-FR culture
            // set earlier.
            clsObjetEnvoi.OE_J = DateTime.Parse(DATEJOURNEE);
            if (clsJourneetravailWSBLL.pvgValeurScalaireRequeteCount2(clsDonnee, clsObjetEnvoi) == "0")
            {
                clsResultatOperation1 Obj = new clsResultatOperation1();
                clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                listeVal = clsTontinewebWSBLL.pvgMessageErreur(clsDonnee, LG_CODELANGUE, "TON0002");
                Obj.SL_CODEMESSAGE = listeVal[0].SL_CODEMESSAGE;
                Obj.SL_RESULTAT = listeVal[0].SL_RESULTAT;
                Obj.SL_MESSAGE = listeVal[0].SL_MESSAGE;
                liste.Add(Obj);
                return liste[0];
            }

            // An empty amount yields TON0003. A non-empty amount that
            // ClasseChaineCaractere.isDigit rejects yields TON0004 below. The amount stays a
            // string all the way to the business layer.
            if (String.IsNullOrEmpty(MONTANT))
            {
                clsResultatOperation1 Obj = new clsResultatOperation1();
                clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                listeVal = clsTontinewebWSBLL.pvgMessageErreur(clsDonnee, LG_CODELANGUE, "TON0003");
                Obj.SL_CODEMESSAGE = listeVal[0].SL_CODEMESSAGE;
                Obj.SL_RESULTAT = listeVal[0].SL_RESULTAT;
                Obj.SL_MESSAGE = listeVal[0].SL_MESSAGE;
                liste.Add(Obj);
                return liste[0];
            }

            if (!ClasseChaineCaractere.isDigit(MONTANT))
            {
                clsResultatOperation1 Obj = new clsResultatOperation1();
                clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
                clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
                listeVal = clsTontinewebWSBLL.pvgMessageErreur(clsDonnee, LG_CODELANGUE, "TON0004");
                Obj.SL_CODEMESSAGE = listeVal[0].SL_CODEMESSAGE;
                Obj.SL_RESULTAT = listeVal[0].SL_RESULTAT;
                Obj.SL_MESSAGE = listeVal[0].SL_MESSAGE;
                liste.Add(Obj);
                return liste[0];
            }

            // ################### Fin traitement en cours ###################

            
            try
            {
                // The transaction opens only here, after every validation has passed, so the early
                // returns above never start one.
                clsDonnee.pvgDemarrerTransaction();

                clsResultatOperation1 Obj = new clsResultatOperation1();
                clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
                // Credentials are checked inside the transaction. On "FALSE" the message is
                // returned as is, and the finally block still ends the transaction.
                listeVal = clsTontinewebWSBLL.pvgVerifierUtilisateur(clsDonnee, LG_CODELANGUE, SL_LOGIN, SL_MOTDEPASSE);
                if (listeVal[0].SL_RESULTAT == "FALSE")
                {
                    Obj.SL_CODEMESSAGE = listeVal[0].SL_CODEMESSAGE;
                    Obj.SL_RESULTAT = listeVal[0].SL_RESULTAT;
                    Obj.SL_MESSAGE = listeVal[0].SL_MESSAGE;
                    liste.Add(Obj);
                    return liste[0];
                }

                // The business layer's list replaces liste, and its first entry becomes the
                // method's result.
                liste = clsTontinewebWSBLL.pvgVersementTontine(clsDonnee, LG_CODELANGUE, AG_CODEAGENCE, TE_CODESMSTYPEOPERATION,
                    EJ_CODEEPARGNANTJOURNALIER, CT_CODECARTE, OE_PARAM, STICKER, ST_STICKERCODE1, ST_STICKERCODE2, MC_NOMTIERS,
                    PI_CODEPIECE, MC_NUMPIECETIERS, MONTANT, SM_TELEPHONE, DATEJOURNEE, OP_CODEOPERATEUR, SIGNATURE, TYPEOPERATION);
                // The success flag is true only when the first entry's SL_RESULTAT is exactly
                // "TRUE". The finally block reads this flag.
                clsObjetRetour.SetValue(liste[0].SL_RESULTAT == "TRUE", null, liste[0].SL_MESSAGE);

            }            
            catch (SqlException ex)
            {
                // The database error text is appended to liste. If the exception came before the
                // business call replaced liste, the list is empty here, and this entry is the one
                // returned.
                clsResultatOperation1 obj = new clsResultatOperation1();
                obj.SL_RESULTAT = "FALSE";
                obj.SL_MESSAGE = ex.Message;
                liste.Add(obj);
            }
            catch (Exception ex)
            {
                clsResultatOperation1 obj = new clsResultatOperation1();
                obj.SL_RESULTAT = "FALSE";
                obj.SL_MESSAGE = ex.Message;
                liste.Add(obj);
            }
            finally { clsDonnee.pvgTerminerTransaction(!clsObjetRetour.OR_BOOLEEN); }            
            return liste[0];
        }
        #endregion

        #region Opération sur la table Etablissement        
        /// <summary>
        /// Applies establishment changes in one transaction. Every item is validated before any
        /// database work. The rules depend on TYPEOPERATION: a code is needed for "1" and "2", and
        /// a label, email and telephone are needed for "0" and "1". Each item is then sent to
        /// pvgMiseajour. The caller receives the last entry added: the last success, or the
        /// exception entry when one occurred.
        /// </summary>
        public clsEtablissement pvgMajEtablissement(List<clsEtablissement> Objets)
        {
            clsObjetRetour clsObjetRetour = new clsObjetRetour();
            clsObjetEnvoi clsObjetEnvoi = new clsObjetEnvoi();
            clsObjetEnvoi.OE_D = ConfigurationManager.AppSettings["OE_D"];
            clsObjetEnvoi.OE_X = ConfigurationManager.AppSettings["OE_X"];
            clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
            clsDonnee.vogUtilisateur = clsObjetEnvoi.OE_X;

            List<clsEtablissement> liste = new List<clsEtablissement>();
            Thread.CurrentThread.CurrentCulture = new CultureInfo("fr-FR");

            // The first invalid item ends the whole call with one GNE0001 entry naming the missing
            // field, and no item is written.
            foreach (var item in Objets)
            {
                // This check must come first, because every later check reads
                // item.clsObjetEnvoi.TYPEOPERATION.
                if (item.clsObjetEnvoi == null)
                {
                    clsEtablissement Obj = new clsEtablissement();
                    Obj.clsResultat = new Common.clsResultat();
                    Obj.clsResultat.SL_CODEMESSAGE = "GNE0001";
                    Obj.clsResultat.SL_RESULTAT = "FALSE";
                    Obj.clsResultat.SL_MESSAGE = "Saisie obligatoire !!! clsObjetEnvoi";
                    liste.Add(Obj);
                    return liste[0];
                }

                if (String.IsNullOrEmpty(item.clsObjetEnvoi.TYPEOPERATION))
                {
                    clsEtablissement Obj = new clsEtablissement();
                    Obj.clsResultat = new Common.clsResultat();
                    Obj.clsResultat.SL_CODEMESSAGE = "GNE0001";
                    Obj.clsResultat.SL_RESULTAT = "FALSE";
                    Obj.clsResultat.SL_MESSAGE = "Saisie obligatoire !!! TYPEOPERATION";
                    liste.Add(Obj);
                    return liste[0];
                }

                // For example, TYPEOPERATION "2" with an empty code fails here, while "2" with an
                // empty label, email or telephone passes the next three checks.
                if (String.IsNullOrEmpty(item.ET_CODEETABLISSEMENT) && ((item.clsObjetEnvoi.TYPEOPERATION == "1") || (item.clsObjetEnvoi.TYPEOPERATION == "2")))
                {
                    clsEtablissement Obj = new clsEtablissement();
                    Obj.clsResultat = new Common.clsResultat();
                    Obj.clsResultat.SL_CODEMESSAGE = "GNE0001";
                    Obj.clsResultat.SL_RESULTAT = "FALSE";
                    Obj.clsResultat.SL_MESSAGE = "Saisie obligatoire !!! ET_CODEETABLISSEMENT";
                    liste.Add(Obj);
                    return liste[0];
                }

                if (String.IsNullOrEmpty(item.ET_LIBELLEETABLISSEMENT) && ((item.clsObjetEnvoi.TYPEOPERATION == "0") || (item.clsObjetEnvoi.TYPEOPERATION == "1")))
                {
                    clsEtablissement Obj = new clsEtablissement();
                    Obj.clsResultat = new Common.clsResultat();
                    Obj.clsResultat.SL_CODEMESSAGE = "GNE0001";
                    Obj.clsResultat.SL_RESULTAT = "FALSE";
                    Obj.clsResultat.SL_MESSAGE = "Saisie obligatoire !!! ET_LIBELLEETABLISSEMENT";
                    liste.Add(Obj);
                    return liste[0];
                }

                if (String.IsNullOrEmpty(item.ET_EMAILETABLISSEMENT) && ((item.clsObjetEnvoi.TYPEOPERATION == "0") || (item.clsObjetEnvoi.TYPEOPERATION == "1")))
                {
                    clsEtablissement Obj = new clsEtablissement();
                    Obj.clsResultat = new Common.clsResultat();
                    Obj.clsResultat.SL_CODEMESSAGE = "GNE0001";
                    Obj.clsResultat.SL_RESULTAT = "FALSE";
                    Obj.clsResultat.SL_MESSAGE = "Saisie obligatoire !!! ET_EMAILETABLISSEMENT";
                    liste.Add(Obj);
                    return liste[0];
                }

                if (String.IsNullOrEmpty(item.ET_TELEPHONEETABLISSEMENT) && ((item.clsObjetEnvoi.TYPEOPERATION == "0") || (item.clsObjetEnvoi.TYPEOPERATION == "1")))
                {
                    clsEtablissement Obj = new clsEtablissement();
                    Obj.clsResultat = new Common.clsResultat();
                    Obj.clsResultat.SL_CODEMESSAGE = "GNE0001";
                    Obj.clsResultat.SL_RESULTAT = "FALSE";
                    Obj.clsResultat.SL_MESSAGE = "Saisie obligatoire !!! ET_TELEPHONEETABLISSEMENT";
                    liste.Add(Obj);
                    return liste[0];
                }
            }


            // With an empty Objets list both loops are skipped, liste stays empty and
            // LastOrDefault returns null.
            try
            {
                clsDonnee.pvgDemarrerTransaction();

                foreach (var item in Objets)
                {
                    // Each item gets a fresh clsObjetEnvoi, which does not carry the OE_D and OE_X
                    // values set at the top. Those values already live in clsDonnee.
                    clsObjetEnvoi = new clsObjetEnvoi();
                    clsEtablissementWSBLL clsEtablissementWSBLL = new clsEtablissementWSBLL();
                    Minicompte.BOJ.clsEtablissement clsEtablissement = new Minicompte.BOJ.clsEtablissement();

                    clsEtablissement.ET_CODEETABLISSEMENT = item.ET_CODEETABLISSEMENT;
                    clsEtablissement.ET_EMAILETABLISSEMENT = item.ET_EMAILETABLISSEMENT;
                    clsEtablissement.ET_LIBELLEETABLISSEMENT = item.ET_LIBELLEETABLISSEMENT;
                    clsEtablissement.ET_TELEPHONEETABLISSEMENT = item.ET_TELEPHONEETABLISSEMENT;
                    clsEtablissement.TYPEOPERATION = item.clsObjetEnvoi.TYPEOPERATION;
                    // The business-object copy takes the four fields and the item's TYPEOPERATION.
                    // pvgMiseajour's return value goes into clsObjetRetour along with a true flag,
                    // and the check below reads that flag.
                    clsObjetRetour.SetValue(true, clsEtablissementWSBLL.pvgMiseajour(clsDonnee, clsEtablissement, clsObjetEnvoi), "Mise à jour effectuée !!!");
                    // One success entry is added per item. With three items, liste holds three
                    // entries, and the last one is returned.
                    if (clsObjetRetour.OR_BOOLEEN)
                    {
                        clsEtablissement Obj = new clsEtablissement();
                        Obj.clsResultat = new Common.clsResultat();
                        Obj.clsResultat.SL_CODEMESSAGE = "SUCCESS";
                        Obj.clsResultat.SL_RESULTAT = "TRUE";
                        Obj.clsResultat.SL_MESSAGE = "Mise à jour effectuée !!!";
                        liste.Add(Obj);
                    }
                }
            }            
            catch (SqlException ex)
            {                
                // The flag is cleared before the error entry is added, so the finally block gets
                // true. Because the error entry comes last, LastOrDefault returns it even after
                // earlier items succeeded. For example, if the third of three items throws, liste
                // holds two successes and then the error, and the error is returned.
                clsObjetRetour.OR_BOOLEEN = false;
                clsEtablissement obj = new clsEtablissement();
                obj.clsResultat = new Common.clsResultat();
                obj.clsResultat.SL_RESULTAT = "FALSE";
                obj.clsResultat.SL_MESSAGE = ex.Message;
                liste.Add(obj);
            }
            catch (Exception ex)
            {
                clsObjetRetour.OR_BOOLEEN = false;
                clsEtablissement obj = new clsEtablissement();
                obj.clsResultat = new Common.clsResultat();
                obj.clsResultat.SL_RESULTAT = "FALSE";
                obj.clsResultat.SL_MESSAGE = ex.Message;
                liste.Add(obj);
            }
            finally { clsDonnee.pvgTerminerTransaction(!clsObjetRetour.OR_BOOLEEN); }
            // Returns only the final entry; per-item successes before it are dropped.
            return liste.LastOrDefault();
        }

        /// <summary>
        /// Lists establishments. It checks that each request item has a clsObjetEnvoi and a
        /// TYPEOPERATION. For each item it loads a DataSet with that item's OE_PARAM, and it maps
        /// every row of the first table to a DTO with the four establishment fields. The results of
        /// all items join one list in request order. An item that finds no rows adds a single
        /// GNE0280 entry instead.
        /// </summary>
        public List<clsEtablissement> pvgListeEtablissement(List<clsObjetEnvoiListe> Objets)
        {
            clsObjetRetour clsObjetRetour = new clsObjetRetour();
            clsObjetEnvoi clsObjetEnvoi = new clsObjetEnvoi();
            clsObjetEnvoi.OE_D = ConfigurationManager.AppSettings["OE_D"];
            clsObjetEnvoi.OE_X = ConfigurationManager.AppSettings["OE_X"];
            clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
            clsDonnee.vogUtilisateur = clsObjetEnvoi.OE_X;

            List<clsEtablissement> liste = new List<clsEtablissement>();
            Thread.CurrentThread.CurrentCulture = new CultureInfo("fr-FR");

            // Validation runs over all items before the transaction. A failure returns a list
            // holding just that one error entry.
            foreach (var item in Objets)
            {
                if (item.clsObjetEnvoi == null)
                {
                    clsEtablissement Obj = new clsEtablissement();
                    Obj.clsResultat = new Common.clsResultat();
                    Obj.clsResultat.SL_CODEMESSAGE = "GNE0001";
                    Obj.clsResultat.SL_RESULTAT = "FALSE";
                    Obj.clsResultat.SL_MESSAGE = "Saisie obligatoire !!! clsObjetEnvoi";
                    liste.Add(Obj);
                    return liste;
                }

                if (String.IsNullOrEmpty(item.clsObjetEnvoi.TYPEOPERATION))
                {
                    clsEtablissement Obj = new clsEtablissement();
                    Obj.clsResultat = new Common.clsResultat();
                    Obj.clsResultat.SL_CODEMESSAGE = "GNE0001";
                    Obj.clsResultat.SL_RESULTAT = "FALSE";
                    Obj.clsResultat.SL_MESSAGE = "Saisie obligatoire !!! TYPEOPERATION";
                    liste.Add(Obj);
                    return liste;
                }
            }

            // A read-only listing still runs inside a transaction opened and ended on clsDonnee,
            // as the other operations do.
            try
            {                
                clsDonnee.pvgDemarrerTransaction();

                foreach (var item in Objets)
                {
                    // Only OE_PARAM is copied from the request item. TYPEOPERATION is checked
                    // during validation but is not passed on.
                    clsObjetEnvoi = new clsObjetEnvoi();
                    clsEtablissementWSBLL clsEtablissementWSBLL = new clsEtablissementWSBLL();

                    clsObjetEnvoi.OE_PARAM = item.OE_PARAM;
                    // The DataSet returned by pvgChargerDansDataSet is stored in clsObjetRetour
                    // and read back through OR_DATASET. Only Tables[0] is used.
                    clsObjetRetour.SetValue(true, clsEtablissementWSBLL.pvgChargerDansDataSet(clsDonnee, clsObjetEnvoi), "Mise à jour effectuée !!!");
                    if (clsObjetRetour.OR_BOOLEEN)
                    {
                        // For example, two request items where the first matches 3 rows and the
                        // second matches none give a list of 4 entries: three successes and one
                        // GNE0280.
                        if (clsObjetRetour.OR_DATASET.Tables[0].Rows.Count > 0)
                        {
                            foreach (DataRow row in clsObjetRetour.OR_DATASET.Tables[0].Rows)
                            {
                                clsEtablissement Obj = new clsEtablissement();
                                Obj.clsResultat = new Common.clsResultat();
                                // DataRow values go through ToString, so a database NULL (DBNull)
                                // becomes an empty string rather than null.
                                Obj.ET_CODEETABLISSEMENT = row["ET_CODEETABLISSEMENT"].ToString();
                                Obj.ET_EMAILETABLISSEMENT = row["ET_EMAILETABLISSEMENT"].ToString();
                                Obj.ET_LIBELLEETABLISSEMENT = row["ET_LIBELLEETABLISSEMENT"].ToString();
                                Obj.ET_TELEPHONEETABLISSEMENT = row["ET_TELEPHONEETABLISSEMENT"].ToString();

                                Obj.clsResultat.SL_CODEMESSAGE = "SUCCESS";
                                Obj.clsResultat.SL_RESULTAT = "TRUE";
                                Obj.clsResultat.SL_MESSAGE = "Mise à jour effectuée !!!";
                                liste.Add(Obj);
                            }
                        }
                        else
                        {
                            clsEtablissement Obj = new clsEtablissement();
                            Obj.clsResultat = new Common.clsResultat();
                            Obj.clsResultat.SL_CODEMESSAGE = "GNE0280";
                            Obj.clsResultat.SL_RESULTAT = "FALSE";
                            Obj.clsResultat.SL_MESSAGE = "Aucun élément trouvé !!!";
                            liste.Add(Obj);
                        }
                    }
                    else
                    {
                        // The same "nothing found" entry is added when the load is flagged
                        // unsuccessful, so the caller cannot tell that case from an empty table.
                        clsEtablissement Obj = new clsEtablissement();
                        Obj.clsResultat = new Common.clsResultat();
                        Obj.clsResultat.SL_CODEMESSAGE = "GNE0280";
                        Obj.clsResultat.SL_RESULTAT = "FALSE";
                        Obj.clsResultat.SL_MESSAGE = "Aucun élément trouvé !!!";
                        liste.Add(Obj);
                    }
                }
            }
            catch (SqlException ex)
            {
                // An exception stops processing of the remaining items. The error entry is
                // appended after any rows already mapped, and the partial list is still returned.
                clsEtablissement obj = new clsEtablissement();
                obj.clsResultat = new Common.clsResultat();
                obj.clsResultat.SL_RESULTAT = "FALSE";
                obj.clsResultat.SL_MESSAGE = ex.Message;
                liste.Add(obj);
            }
            catch (Exception ex)
            {
                clsEtablissement obj = new clsEtablissement();
                obj.clsResultat = new Common.clsResultat();
                obj.clsResultat.SL_RESULTAT = "FALSE";
                obj.clsResultat.SL_MESSAGE = ex.Message;
                liste.Add(obj);
            }
            finally { clsDonnee.pvgTerminerTransaction(!clsObjetRetour.OR_BOOLEEN); }
            // The whole list is returned, unlike pvgMajEtablissement, which returns only the last
            // entry.
            return liste;
        }

        /// <summary>
        /// Same flow as pvgListeEtablissement, but it loads through pvgChargerDansDataSetPourCombo
        /// and fills only the code and label of each establishment, the shape needed for a
        /// selection list.
        /// </summary>
        public List<clsEtablissement> pvgListeEtablissementCombo(List<clsObjetEnvoiListe> Objets)
        {
            clsObjetRetour clsObjetRetour = new clsObjetRetour();
            clsObjetEnvoi clsObjetEnvoi = new clsObjetEnvoi();
            clsObjetEnvoi.OE_D = ConfigurationManager.AppSettings["OE_D"];
            clsObjetEnvoi.OE_X = ConfigurationManager.AppSettings["OE_X"];
            clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
            clsDonnee.vogUtilisateur = clsObjetEnvoi.OE_X;

            List<clsEtablissement> liste = new List<clsEtablissement>();
            Thread.CurrentThread.CurrentCulture = new CultureInfo("fr-FR");

            foreach (var item in Objets)
            {
                if (item.clsObjetEnvoi == null)
                {
                    clsEtablissement Obj = new clsEtablissement();
                    Obj.clsResultat = new Common.clsResultat();
                    Obj.clsResultat.SL_CODEMESSAGE = "GNE0001";
                    Obj.clsResultat.SL_RESULTAT = "FALSE";
                    Obj.clsResultat.SL_MESSAGE = "Saisie obligatoire !!! clsObjetEnvoi";
                    liste.Add(Obj);
                    return liste;
                }

                if (String.IsNullOrEmpty(item.clsObjetEnvoi.TYPEOPERATION))
                {
                    clsEtablissement Obj = new clsEtablissement();
                    Obj.clsResultat = new Common.clsResultat();
                    Obj.clsResultat.SL_CODEMESSAGE = "GNE0001";
                    Obj.clsResultat.SL_RESULTAT = "FALSE";
                    Obj.clsResultat.SL_MESSAGE = "Saisie obligatoire !!! TYPEOPERATION";
                    liste.Add(Obj);
                    return liste;
                }
            }

            try
            {
                clsDonnee.pvgDemarrerTransaction();

                foreach (var item in Objets)
                {
                    clsObjetEnvoi = new clsObjetEnvoi();
                    clsEtablissementWSBLL clsEtablissementWSBLL = new clsEtablissementWSBLL();

                    clsObjetEnvoi.OE_PARAM = item.OE_PARAM;
                    // The load differs from the full listing only in this call. The same
                    // empty-table and failure handling follows.
                    clsObjetRetour.SetValue(true, clsEtablissementWSBLL.pvgChargerDansDataSetPourCombo(clsDonnee, clsObjetEnvoi), "Mise à jour effectuée !!!");
                    if (clsObjetRetour.OR_BOOLEEN)
                    {
                        if (clsObjetRetour.OR_DATASET.Tables[0].Rows.Count > 0)
                        {
                            foreach (DataRow row in clsObjetRetour.OR_DATASET.Tables[0].Rows)
                            {
                                clsEtablissement Obj = new clsEtablissement();
                                Obj.clsResultat = new Common.clsResultat();
                                // Only the two columns read here must exist in the combo result
                                // table. Email and telephone stay unset on these DTOs.
                                Obj.ET_CODEETABLISSEMENT = row["ET_CODEETABLISSEMENT"].ToString();
                                Obj.ET_LIBELLEETABLISSEMENT = row["ET_LIBELLEETABLISSEMENT"].ToString();

                                Obj.clsResultat.SL_CODEMESSAGE = "SUCCESS";
                                Obj.clsResultat.SL_RESULTAT = "TRUE";
                                Obj.clsResultat.SL_MESSAGE = "Mise à jour effectuée !!!";
                                liste.Add(Obj);
                            }
                        }
                        else
                        {
                            clsEtablissement Obj = new clsEtablissement();
                            Obj.clsResultat = new Common.clsResultat();
                            Obj.clsResultat.SL_CODEMESSAGE = "GNE0280";
                            Obj.clsResultat.SL_RESULTAT = "FALSE";
                            Obj.clsResultat.SL_MESSAGE = "Aucun élément trouvé !!!";
                            liste.Add(Obj);
                        }
                    }
                    else
                    {
                        clsEtablissement Obj = new clsEtablissement();
                        Obj.clsResultat = new Common.clsResultat();
                        Obj.clsResultat.SL_CODEMESSAGE = "GNE0280";
                        Obj.clsResultat.SL_RESULTAT = "FALSE";
                        Obj.clsResultat.SL_MESSAGE = "Aucun élément trouvé !!!";
                        liste.Add(Obj);
                    }
                }
            }
            catch (SqlException ex)
            {
                clsEtablissement obj = new clsEtablissement();
                obj.clsResultat = new Common.clsResultat();
                obj.clsResultat.SL_RESULTAT = "FALSE";
                obj.clsResultat.SL_MESSAGE = ex.Message;
                liste.Add(obj);
            }
            catch (Exception ex)
            {
                clsEtablissement obj = new clsEtablissement();
                obj.clsResultat = new Common.clsResultat();
                obj.clsResultat.SL_RESULTAT = "FALSE";
                obj.clsResultat.SL_MESSAGE = ex.Message;
                liste.Add(obj);
            }
            finally { clsDonnee.pvgTerminerTransaction(!clsObjetRetour.OR_BOOLEEN); }
            // Returns every row entry, "nothing found" entry and exception entry gathered across
            // all request items.
            return liste;
        }
        #endregion
    }
}
