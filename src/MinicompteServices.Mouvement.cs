/*
 * Exposes three service operations on movement records. One validates incoming movements and
 * writes each through clsMouvementsWSBLL.pvgMiseajour; the other two run one query per request and
 * turn the rows of the first returned table into DTOs. Every operation follows the same order:
 * copy the OE_D and OE_X settings onto clsDonnee, switch the thread culture to fr-FR, check every
 * input item, then start a transaction, call the business layer per item and end the transaction
 * in a finally block. Validation failures return before the transaction starts. Results and caught
 * exceptions are both reported through clsResultat (SL_CODEMESSAGE, SL_RESULTAT as the text TRUE
 * or FALSE, and SL_MESSAGE).
 */
using Minicompte.WCF.Controllers;
using Minicompte.WSBLL;
using Minicompte.WSTOOLS;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using System.ServiceModel;
using System.Threading;

namespace Minicompte.WCF
{
    public partial class MinicompteServices : IMinicompteServices
    {
        clsDonnee _clsDonnee = new clsDonnee();
        clsTontinewebWSBLL clsTontinewebWSBLL = new clsTontinewebWSBLL();
        /// <summary>
        /// Wraps the file logger; its EcrireDansFichierLog writes an origin and a message to the
        /// path in clsDeclaration.PATHLOGGER.
        /// </summary>
        LogController Logger = new LogController();
        /// <summary>
        /// Validates every movement in Objets, then sends each one to pvgMiseajour inside one
        /// transaction. It returns a single DTO: the first validation error, the last success
        /// entry, or the entry built from a caught exception. With an empty list, pvgMiseajour is
        /// never called and LastOrDefault yields null.
        /// </summary>
        public DTO.clsMouvements pvgMajMouvement(List<DTO.clsMouvements> Objets)
        {
            BOJ.clsObjetRetour clsObjetRetour = new BOJ.clsObjetRetour();
            BOJ.clsObjetEnvoi clsObjetEnvoi = new BOJ.clsObjetEnvoi();
            // Both settings are read on every call and copied onto clsDonnee as vogCleCryptage and
            // vogUtilisateur before the transaction opens, because the business calls below
            // receive clsDonnee rather than this clsObjetEnvoi.
            clsObjetEnvoi.OE_D = ConfigurationManager.AppSettings["OE_D"];
            clsObjetEnvoi.OE_X = ConfigurationManager.AppSettings["OE_X"];
            clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
            clsDonnee.vogUtilisateur = clsObjetEnvoi.OE_X;
            List<DTO.clsMouvements> _clsMouvements = new List<DTO.clsMouvements>();
            // Set before any parsing, because DateTime.Parse and double.Parse below follow the
            // thread culture. Under fr-FR the day comes before the month, and a comma is the
            // decimal separator, so "1500,75" becomes 1500.75. The culture stays on the thread
            // after the method returns.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("fr-FR");
            // The whole list is checked before any item is written, so one invalid item anywhere
            // rejects the entire batch, including valid items ahead of it.
            foreach (var item in Objets)
            {
                // Must come first, because the TYPEOPERATION check and the conditional checks
                // below read item.clsObjetEnvoi and would throw on null.
                if (item.clsObjetEnvoi == null)
                {
                    var _clsMouvement = new DTO.clsMouvements();
                    _clsMouvement.clsResultat = new DTO.Common.clsResultat();
                    _clsMouvement.clsResultat.SL_CODEMESSAGE = "GNE0001";
                    _clsMouvement.clsResultat.SL_RESULTAT = "FALSE";
                    _clsMouvement.clsResultat.SL_MESSAGE = "Saisie obligatoire !!! clsObjetEnvoi";
                    _clsMouvements.Add(_clsMouvement);
                    // The list is still empty when a check fails, so index 0 is this error.
                    // Returning here means only the first missing field of the first bad item is
                    // reported.
                    return _clsMouvements[0];
                }

                // TYPEOPERATION decides which of the later checks apply, and it is copied onto the
                // business object in the write loop.
                if (String.IsNullOrEmpty(item.clsObjetEnvoi.TYPEOPERATION))
                {
                    var _clsMouvement = new DTO.clsMouvements();
                    _clsMouvement.clsResultat = new DTO.Common.clsResultat();
                    _clsMouvement.clsResultat.SL_CODEMESSAGE = "GNE0001";
                    _clsMouvement.clsResultat.SL_RESULTAT = "FALSE";
                    _clsMouvement.clsResultat.SL_MESSAGE = "Saisie obligatoire !!! TYPEOPERATION";
                    _clsMouvements.Add(_clsMouvement);
                    return _clsMouvements[0];
                }

                // The four checks from here through MO_NUMSEQUENCE apply to every TYPEOPERATION
                // value; MO_DATEPIECE must also parse as a date later.
                if (String.IsNullOrEmpty(item.AN_CODEANTENNE))
                {
                    var _clsMouvement = new DTO.clsMouvements();
                    _clsMouvement.clsResultat = new DTO.Common.clsResultat();
                    _clsMouvement.clsResultat.SL_CODEMESSAGE = "GNE0001";
                    _clsMouvement.clsResultat.SL_RESULTAT = "FALSE";
                    _clsMouvement.clsResultat.SL_MESSAGE = "Saisie obligatoire !!! AN_CODEANTENNE";
                    _clsMouvements.Add(_clsMouvement);
                    return _clsMouvements[0];
                }

                if (String.IsNullOrEmpty(item.MO_DATEPIECE))
                {
                    var _clsMouvement = new DTO.clsMouvements();
                    _clsMouvement.clsResultat = new DTO.Common.clsResultat();
                    _clsMouvement.clsResultat.SL_CODEMESSAGE = "GNE0001";
                    _clsMouvement.clsResultat.SL_RESULTAT = "FALSE";
                    _clsMouvement.clsResultat.SL_MESSAGE = "Saisie obligatoire !!! MO_DATEPIECE";
                    _clsMouvements.Add(_clsMouvement);
                    return _clsMouvements[0];
                }

                if (String.IsNullOrEmpty(item.MO_NUMPIECE))
                {
                    var _clsMouvement = new DTO.clsMouvements();
                    _clsMouvement.clsResultat = new DTO.Common.clsResultat();
                    _clsMouvement.clsResultat.SL_CODEMESSAGE = "GNE0001";
                    _clsMouvement.clsResultat.SL_RESULTAT = "FALSE";
                    _clsMouvement.clsResultat.SL_MESSAGE = "Saisie obligatoire !!! MO_NUMPIECE";
                    _clsMouvements.Add(_clsMouvement);
                    return _clsMouvements[0];
                }

                if (String.IsNullOrEmpty(item.MO_NUMSEQUENCE))
                {
                    var _clsMouvement = new DTO.clsMouvements();
                    _clsMouvement.clsResultat = new DTO.Common.clsResultat();
                    _clsMouvement.clsResultat.SL_CODEMESSAGE = "GNE0001";
                    _clsMouvement.clsResultat.SL_RESULTAT = "FALSE";
                    _clsMouvement.clsResultat.SL_MESSAGE = "Saisie obligatoire !!! MO_NUMSEQUENCE";
                    _clsMouvements.Add(_clsMouvement);
                    return _clsMouvements[0];
                }

                // From here on, each field is required only when TYPEOPERATION is "0" or "1". For
                // any other value, such as "2", an empty CO_CODECOMPTE or amount passes and is
                // mapped with the defaults in the write loop.
                if (String.IsNullOrEmpty(item.CO_CODECOMPTE) && (item.clsObjetEnvoi.TYPEOPERATION == "0" || item.clsObjetEnvoi.TYPEOPERATION == "1"))
                {
                    var _clsMouvement = new DTO.clsMouvements();
                    _clsMouvement.clsResultat = new DTO.Common.clsResultat();
                    _clsMouvement.clsResultat.SL_CODEMESSAGE = "GNE0001";
                    _clsMouvement.clsResultat.SL_RESULTAT = "FALSE";
                    _clsMouvement.clsResultat.SL_MESSAGE = "Saisie obligatoire !!! CO_CODECOMPTE";
                    _clsMouvements.Add(_clsMouvement);
                    return _clsMouvements[0];
                }

                if (String.IsNullOrEmpty(item.AG_CODEAGENT) && (item.clsObjetEnvoi.TYPEOPERATION == "0" || item.clsObjetEnvoi.TYPEOPERATION == "1"))
                {
                    var _clsMouvement = new DTO.clsMouvements();
                    _clsMouvement.clsResultat = new DTO.Common.clsResultat();
                    _clsMouvement.clsResultat.SL_CODEMESSAGE = "GNE0001";
                    _clsMouvement.clsResultat.SL_RESULTAT = "FALSE";
                    _clsMouvement.clsResultat.SL_MESSAGE = "Saisie obligatoire !!! AG_CODEAGENT";
                    _clsMouvements.Add(_clsMouvement);
                    return _clsMouvements[0];
                }

                if (String.IsNullOrEmpty(item.MO_DATESAISIE) && (item.clsObjetEnvoi.TYPEOPERATION == "0" || item.clsObjetEnvoi.TYPEOPERATION == "1"))
                {
                    var _clsMouvement = new DTO.clsMouvements();
                    _clsMouvement.clsResultat = new DTO.Common.clsResultat();
                    _clsMouvement.clsResultat.SL_CODEMESSAGE = "GNE0001";
                    _clsMouvement.clsResultat.SL_RESULTAT = "FALSE";
                    _clsMouvement.clsResultat.SL_MESSAGE = "Saisie obligatoire !!! MO_DATESAISIE";
                    _clsMouvements.Add(_clsMouvement);
                    return _clsMouvements[0];
                }

                if (String.IsNullOrEmpty(item.MO_REFERENCEPIECE) && (item.clsObjetEnvoi.TYPEOPERATION == "0" || item.clsObjetEnvoi.TYPEOPERATION == "1"))
                {
                    var _clsMouvement = new DTO.clsMouvements();
                    _clsMouvement.clsResultat = new DTO.Common.clsResultat();
                    _clsMouvement.clsResultat.SL_CODEMESSAGE = "GNE0001";
                    _clsMouvement.clsResultat.SL_RESULTAT = "FALSE";
                    _clsMouvement.clsResultat.SL_MESSAGE = "Saisie obligatoire !!! MO_REFERENCEPIECE";
                    _clsMouvements.Add(_clsMouvement);
                    return _clsMouvements[0];
                }

                if (String.IsNullOrEmpty(item.MO_LIBELLE) && (item.clsObjetEnvoi.TYPEOPERATION == "0" || item.clsObjetEnvoi.TYPEOPERATION == "1"))
                {
                    var _clsMouvement = new DTO.clsMouvements();
                    _clsMouvement.clsResultat = new DTO.Common.clsResultat();
                    _clsMouvement.clsResultat.SL_CODEMESSAGE = "GNE0001";
                    _clsMouvement.clsResultat.SL_RESULTAT = "FALSE";
                    _clsMouvement.clsResultat.SL_MESSAGE = "Saisie obligatoire !!! MO_LIBELLE";
                    _clsMouvements.Add(_clsMouvement);
                    return _clsMouvements[0];
                }

                // Only presence is checked, not format, and text made of spaces counts as present.
                // Text that double.Parse rejects under fr-FR fails later, inside the transaction,
                // and lands in the general catch.
                if (String.IsNullOrEmpty(item.MO_MONTANTDEBIT) && (item.clsObjetEnvoi.TYPEOPERATION == "0" || item.clsObjetEnvoi.TYPEOPERATION == "1"))
                {
                    var _clsMouvement = new DTO.clsMouvements();
                    _clsMouvement.clsResultat = new DTO.Common.clsResultat();
                    _clsMouvement.clsResultat.SL_CODEMESSAGE = "GNE0001";
                    _clsMouvement.clsResultat.SL_RESULTAT = "FALSE";
                    _clsMouvement.clsResultat.SL_MESSAGE = "Saisie obligatoire !!! MO_MONTANTDEBIT";
                    _clsMouvements.Add(_clsMouvement);
                    return _clsMouvements[0];
                }

                if (String.IsNullOrEmpty(item.MO_MONTANTCREDIT) && (item.clsObjetEnvoi.TYPEOPERATION == "0" || item.clsObjetEnvoi.TYPEOPERATION == "1"))
                {
                    var _clsMouvement = new DTO.clsMouvements();
                    _clsMouvement.clsResultat = new DTO.Common.clsResultat();
                    _clsMouvement.clsResultat.SL_CODEMESSAGE = "GNE0001";
                    _clsMouvement.clsResultat.SL_RESULTAT = "FALSE";
                    _clsMouvement.clsResultat.SL_MESSAGE = "Saisie obligatoire !!! MO_MONTANTCREDIT";
                    _clsMouvements.Add(_clsMouvement);
                    return _clsMouvements[0];
                }

                // MO_ANNULATION is copied as text without any parsing.
                if (String.IsNullOrEmpty(item.MO_ANNULATION) && (item.clsObjetEnvoi.TYPEOPERATION == "0" || item.clsObjetEnvoi.TYPEOPERATION == "1"))
                {
                    var _clsMouvement = new DTO.clsMouvements();
                    _clsMouvement.clsResultat = new DTO.Common.clsResultat();
                    _clsMouvement.clsResultat.SL_CODEMESSAGE = "GNE0001";
                    _clsMouvement.clsResultat.SL_RESULTAT = "FALSE";
                    _clsMouvement.clsResultat.SL_MESSAGE = "Saisie obligatoire !!! MO_ANNULATION";
                    _clsMouvements.Add(_clsMouvement);
                    return _clsMouvements[0];
                }
            }

            // Everything from starting the transaction to the last write sits inside this try, so
            // the finally block ends the transaction whatever fails.
            try
            {
                // Started only after validation has passed, so the early validation returns never
                // leave a transaction open.
                clsDonnee.pvgDemarrerTransaction();
                foreach (var item in Objets)
                {
                    // The fresh clsObjetEnvoi for each item carries no OE_D or OE_X; the values
                    // read at entry were already copied onto clsDonnee, which is passed alongside
                    // it.
                    clsObjetEnvoi = new BOJ.clsObjetEnvoi();
                    clsMouvementsWSBLL clsMouvementsWSBLL = new clsMouvementsWSBLL();
                    BOJ.clsMouvements BOJclsMouvements = new BOJ.clsMouvements();
                    BOJclsMouvements.AN_CODEANTENNE = item.AN_CODEANTENNE;
                    // Parsed without a fallback because validation already required it. Text that
                    // is not a date under fr-FR throws FormatException, which the general catch
                    // turns into a FALSE entry.
                    BOJclsMouvements.MO_DATEPIECE = DateTime.Parse(item.MO_DATEPIECE);
                    BOJclsMouvements.MO_NUMPIECE = item.MO_NUMPIECE;
                    BOJclsMouvements.MO_NUMSEQUENCE = item.MO_NUMSEQUENCE;
                    BOJclsMouvements.CO_CODECOMPTE = item.CO_CODECOMPTE;
                    BOJclsMouvements.AG_CODEAGENT = item.AG_CODEAGENT;
                    // The MinValue fallback can only be taken when TYPEOPERATION is neither "0"
                    // nor "1", because validation rejects an empty MO_DATESAISIE for those two.
                    BOJclsMouvements.MO_DATESAISIE = String.IsNullOrEmpty(item.MO_DATESAISIE) ? DateTime.MinValue : DateTime.Parse(item.MO_DATESAISIE);
                    BOJclsMouvements.MO_REFERENCEPIECE = item.MO_REFERENCEPIECE;
                    BOJclsMouvements.MO_LIBELLE = item.MO_LIBELLE;
                    // Both amounts follow the same rule: empty text becomes 0 only for other
                    // operation types, while "250,5" becomes 250.5 under fr-FR.
                    BOJclsMouvements.MO_MONTANTDEBIT = String.IsNullOrEmpty(item.MO_MONTANTDEBIT) ? 0 : double.Parse(item.MO_MONTANTDEBIT);
                    BOJclsMouvements.MO_MONTANTCREDIT = String.IsNullOrEmpty(item.MO_MONTANTCREDIT) ? 0 : double.Parse(item.MO_MONTANTCREDIT);
                    BOJclsMouvements.MO_ANNULATION = item.MO_ANNULATION;
                    // TYPEOPERATION travels on the business object, not on the clsObjetEnvoi
                    // passed with it.
                    BOJclsMouvements.TYPEOPERATION = item.clsObjetEnvoi.TYPEOPERATION;
                    // The value returned by pvgMiseajour goes to SetValue with true and a fixed
                    // message. OR_BOOLEEN is read right after to decide whether this item gets a
                    // success entry.
                    clsObjetRetour.SetValue(true, clsMouvementsWSBLL.pvgMiseajour(clsDonnee, BOJclsMouvements, clsObjetEnvoi), "Mise à jour effectuée !!!");
                    // When OR_BOOLEEN is false, no entry is added and the loop moves on, so the
                    // returned DTO may come from an earlier item. The flag passed to
                    // pvgTerminerTransaction reflects only the last item processed.
                    if (clsObjetRetour.OR_BOOLEEN)
                    {
                        var _clsMouvement = new DTO.clsMouvements();
                        _clsMouvement.clsResultat = new DTO.Common.clsResultat();
                        _clsMouvement.clsResultat.SL_CODEMESSAGE = "SUCCESS";
                        _clsMouvement.clsResultat.SL_RESULTAT = "TRUE";
                        _clsMouvement.clsResultat.SL_MESSAGE = "Mise à jour effectuée !!!";
                        _clsMouvements.Add(_clsMouvement);
                    }
                }
            }
            catch (SqlException sqlEx)
            {
                // Set to false so the finally block passes true to pvgTerminerTransaction. Success
                // entries for earlier items stay in the list but are not returned, since
                // LastOrDefault picks this one. Unlike validation errors, this entry has no
                // SL_CODEMESSAGE.
                clsObjetRetour.OR_BOOLEEN = false;
                DTO.clsMouvements _clsMouvement = new DTO.clsMouvements();
                _clsMouvement.clsResultat = new DTO.Common.clsResultat();
                _clsMouvement.clsResultat.SL_RESULTAT = "FALSE";
                _clsMouvement.clsResultat.SL_MESSAGE = sqlEx.Message;
                _clsMouvements.Add(_clsMouvement);
            }
            catch (Exception ex)
            {
                // Catches parse failures from DateTime.Parse and double.Parse and any other
                // exception, with the same effect on the flag and the returned entry.
                clsObjetRetour.OR_BOOLEEN = false;
                var _clsMouvement = new DTO.clsMouvements();
                _clsMouvement.clsResultat = new DTO.Common.clsResultat();
                _clsMouvement.clsResultat.SL_RESULTAT = "FALSE";
                _clsMouvement.clsResultat.SL_MESSAGE = ex.Message;
                _clsMouvements.Add(_clsMouvement);
            }
            finally
            {
                // Dans tout les cas
                clsDonnee.pvgTerminerTransaction(!clsObjetRetour.OR_BOOLEEN);
            }

            // After full success this is the entry of the last item that succeeded; after a caught
            // exception it is the error entry; with empty input or no success entries it is null.
            return _clsMouvements.LastOrDefault();
        }

        /// <summary>
        /// Runs one query per request in Objets by passing its OE_PARAM to pvgChargerDansDataSet.
        /// The rows of every request are concatenated into one list, each row mapped field by field
        /// to text. A request that finds nothing adds a GNE0280 entry instead of rows, so a caller
        /// may receive row entries and not-found entries together.
        /// </summary>
        public List<DTO.clsMouvements> pvgListeMouvement(List<DTO.Common.clsObjetEnvoiListe> Objets)
        {
            BOJ.clsObjetRetour clsObjetRetour = new BOJ.clsObjetRetour();
            BOJ.clsObjetEnvoi clsObjetEnvoi = new BOJ.clsObjetEnvoi();
            clsObjetEnvoi.OE_D = ConfigurationManager.AppSettings["OE_D"];
            clsObjetEnvoi.OE_X = ConfigurationManager.AppSettings["OE_X"];
            clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
            clsDonnee.vogUtilisateur = clsObjetEnvoi.OE_X;
            List<DTO.clsMouvements> _clsMouvements = new List<DTO.clsMouvements>();
            Thread.CurrentThread.CurrentCulture = new CultureInfo("fr-FR");
            // Only clsObjetEnvoi and its TYPEOPERATION are checked; OE_PARAM is passed on
            // unchecked.
            foreach (var item in Objets)
            {
                if (item.clsObjetEnvoi == null)
                {
                    var _clsMouvement = new DTO.clsMouvements();
                    _clsMouvement.clsResultat = new DTO.Common.clsResultat();
                    _clsMouvement.clsResultat.SL_CODEMESSAGE = "GNE0001";
                    _clsMouvement.clsResultat.SL_RESULTAT = "FALSE";
                    _clsMouvement.clsResultat.SL_MESSAGE = "Saisie obligatoire !!! clsObjetEnvoi";
                    _clsMouvements.Add(_clsMouvement);
                    // Unlike the update method, this returns the whole list, holding just this one
                    // error entry; later requests are not checked.
                    return _clsMouvements;
                }

                if (String.IsNullOrEmpty(item.clsObjetEnvoi.TYPEOPERATION))
                {
                    var _clsMouvement = new DTO.clsMouvements();
                    _clsMouvement.clsResultat = new DTO.Common.clsResultat();
                    _clsMouvement.clsResultat.SL_CODEMESSAGE = "GNE0001";
                    _clsMouvement.clsResultat.SL_RESULTAT = "FALSE";
                    _clsMouvement.clsResultat.SL_MESSAGE = "Saisie obligatoire !!! TYPEOPERATION";
                    _clsMouvements.Add(_clsMouvement);
                    return _clsMouvements;
                }
            }

            try
            {
                // A transaction is opened for the read as well. The finally block ends it with the
                // negated OR_BOOLEEN, which the catch blocks here do not change.
                clsDonnee.pvgDemarrerTransaction();
                foreach (var item in Objets)
                {
                    // Each request gets a new clsObjetEnvoi carrying only its OE_PARAM, which
                    // pvgChargerDansDataSet receives along with clsDonnee.
                    clsObjetEnvoi = new BOJ.clsObjetEnvoi();
                    clsMouvementsWSBLL clsMouvementsWSBLL = new clsMouvementsWSBLL();
                    clsObjetEnvoi.OE_PARAM = item.OE_PARAM;
                    // The query result goes through SetValue; the branches below read OR_BOOLEEN
                    // and the first table of OR_DATASET from clsObjetRetour.
                    clsObjetRetour.SetValue(true, clsMouvementsWSBLL.pvgChargerDansDataSet(clsDonnee, clsObjetEnvoi), "Mise à jour effectuée !!!");
                    if (clsObjetRetour.OR_BOOLEEN)
                    {
                        // Only the first table is read. If the dataset held no table, indexing it
                        // would throw and the general catch would add a FALSE entry.
                        if (clsObjetRetour.OR_DATASET.Tables[0].Rows.Count > 0)
                        {
                            foreach (DataRow dataRow in clsObjetRetour.OR_DATASET.Tables[0].Rows)
                            {
                                var _clsMouvement = new DTO.clsMouvements();
                                _clsMouvement.clsResultat = new DTO.Common.clsResultat();
                                // Each column is read by name and converted with ToString, so a
                                // DBNull value becomes an empty string, and a missing column name
                                // throws into the general catch.
                                _clsMouvement.AN_CODEANTENNE = dataRow["AN_CODEANTENNE"].ToString();
                                _clsMouvement.MO_DATEPIECE = dataRow["MO_DATEPIECE"].ToString();
                                _clsMouvement.MO_NUMPIECE = dataRow["MO_NUMPIECE"].ToString();
                                _clsMouvement.MO_NUMSEQUENCE = dataRow["MO_NUMSEQUENCE"].ToString();
                                _clsMouvement.CO_CODECOMPTE = dataRow["CO_CODECOMPTE"].ToString();
                                _clsMouvement.AG_CODEAGENT = dataRow["AG_CODEAGENT"].ToString();
                                // If this column holds a DateTime, ToString formats it with the
                                // fr-FR culture set above, giving day-first text that includes the
                                // time.
                                _clsMouvement.MO_DATESAISIE = dataRow["MO_DATESAISIE"].ToString();
                                _clsMouvement.MO_REFERENCEPIECE = dataRow["MO_REFERENCEPIECE"].ToString();
                                _clsMouvement.MO_LIBELLE = dataRow["MO_LIBELLE"].ToString();
                                // If the amount column holds a double, it is also formatted under
                                // fr-FR: 250.5 becomes "250,5", the same form pvgMajMouvement
                                // parses back.
                                _clsMouvement.MO_MONTANTDEBIT = dataRow["MO_MONTANTDEBIT"].ToString();
                                _clsMouvement.MO_MONTANTCREDIT = dataRow["MO_MONTANTCREDIT"].ToString();
                                _clsMouvement.MO_ANNULATION = dataRow["MO_ANNULATION"].ToString();
                                _clsMouvement.clsResultat.SL_CODEMESSAGE = "SUCCESS";
                                _clsMouvement.clsResultat.SL_RESULTAT = "TRUE";
                                _clsMouvement.clsResultat.SL_MESSAGE = "Mise à jour effectuée !!!";
                                _clsMouvements.Add(_clsMouvement);
                            }
                        }
                        else
                        {
                            // One GNE0280 entry stands for an empty result from this request, and
                            // processing continues with the next request.
                            var _clsMouvement = new DTO.clsMouvements();
                            _clsMouvement.clsResultat = new DTO.Common.clsResultat();
                            _clsMouvement.clsResultat.SL_CODEMESSAGE = "GNE0280";
                            _clsMouvement.clsResultat.SL_RESULTAT = "FALSE";
                            _clsMouvement.clsResultat.SL_MESSAGE = "Aucun élément trouvé !!!";
                            _clsMouvements.Add(_clsMouvement);
                        }
                    }
                    else
                    {
                        // The same not-found entry is used when OR_BOOLEEN is false, so the entry
                        // alone does not tell an empty result from a false flag.
                        var _clsMouvement = new DTO.clsMouvements();
                        _clsMouvement.clsResultat = new DTO.Common.clsResultat();
                        _clsMouvement.clsResultat.SL_CODEMESSAGE = "GNE0280";
                        _clsMouvement.clsResultat.SL_RESULTAT = "FALSE";
                        _clsMouvement.clsResultat.SL_MESSAGE = "Aucun élément trouvé !!!";
                        _clsMouvements.Add(_clsMouvement);
                    }
                }
            }
            catch (SqlException sqlEx)
            {
                // The error entry is appended after any rows already collected, so the returned
                // list may mix earlier rows with this error.
                DTO.clsMouvements _clsMouvement = new DTO.clsMouvements();
                _clsMouvement.clsResultat = new DTO.Common.clsResultat();
                _clsMouvement.clsResultat.SL_RESULTAT = "FALSE";
                _clsMouvement.clsResultat.SL_MESSAGE = sqlEx.Message;
                _clsMouvements.Add(_clsMouvement);
            }
            catch (Exception ex)
            {
                var _clsMouvement = new DTO.clsMouvements();
                _clsMouvement.clsResultat = new DTO.Common.clsResultat();
                _clsMouvement.clsResultat.SL_RESULTAT = "FALSE";
                _clsMouvement.clsResultat.SL_MESSAGE = ex.Message;
                _clsMouvements.Add(_clsMouvement);
            }
            finally
            {
                // Dans tout les cas
                clsDonnee.pvgTerminerTransaction(!clsObjetRetour.OR_BOOLEEN);
            }

            // Never null: the list holds rows, not-found entries or an error entry, or is empty
            // when Objets is empty.
            return _clsMouvements;
        }

        /// <summary>
        /// Same flow as pvgListeMouvement, except that each request goes to
        /// pvgChargerDansDataSetPourCombo and only MO_REFERENCEPIECE and MO_LIBELLE are copied from
        /// each row.
        /// </summary>
        public List<DTO.clsMouvements> pvgListeMouvementCombo(List<DTO.Common.clsObjetEnvoiListe> Objets)
        {
            BOJ.clsObjetRetour clsObjetRetour = new BOJ.clsObjetRetour();
            BOJ.clsObjetEnvoi clsObjetEnvoi = new BOJ.clsObjetEnvoi();
            clsObjetEnvoi.OE_D = ConfigurationManager.AppSettings["OE_D"];
            clsObjetEnvoi.OE_X = ConfigurationManager.AppSettings["OE_X"];
            clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
            clsDonnee.vogUtilisateur = clsObjetEnvoi.OE_X;
            List<DTO.clsMouvements> _clsMouvements = new List<DTO.clsMouvements>();
            Thread.CurrentThread.CurrentCulture = new CultureInfo("fr-FR");
            // The checks match pvgListeMouvement: clsObjetEnvoi must be present and TYPEOPERATION
            // non-empty, and the first failure returns a one-entry list.
            foreach (var item in Objets)
            {
                if (item.clsObjetEnvoi == null)
                {
                    var _clsMouvement = new DTO.clsMouvements();
                    _clsMouvement.clsResultat = new DTO.Common.clsResultat();
                    _clsMouvement.clsResultat.SL_CODEMESSAGE = "GNE0001";
                    _clsMouvement.clsResultat.SL_RESULTAT = "FALSE";
                    _clsMouvement.clsResultat.SL_MESSAGE = "Saisie obligatoire !!! clsObjetEnvoi";
                    _clsMouvements.Add(_clsMouvement);
                    return _clsMouvements;
                }

                if (String.IsNullOrEmpty(item.clsObjetEnvoi.TYPEOPERATION))
                {
                    var _clsMouvement = new DTO.clsMouvements();
                    _clsMouvement.clsResultat = new DTO.Common.clsResultat();
                    _clsMouvement.clsResultat.SL_CODEMESSAGE = "GNE0001";
                    _clsMouvement.clsResultat.SL_RESULTAT = "FALSE";
                    _clsMouvement.clsResultat.SL_MESSAGE = "Saisie obligatoire !!! TYPEOPERATION";
                    _clsMouvements.Add(_clsMouvement);
                    return _clsMouvements;
                }
            }

            try
            {
                // Opened only after every request has passed validation. The finally block ends it
                // with the negated OR_BOOLEEN, which the catch blocks here leave unchanged.
                clsDonnee.pvgDemarrerTransaction();
                foreach (var item in Objets)
                {
                    clsObjetEnvoi = new BOJ.clsObjetEnvoi();
                    clsMouvementsWSBLL clsMouvementsWSBLL = new clsMouvementsWSBLL();
                    clsObjetEnvoi.OE_PARAM = item.OE_PARAM;
                    // The result flows through SetValue as in the list method, and the rows are
                    // then read from the first table of OR_DATASET.
                    clsObjetRetour.SetValue(true, clsMouvementsWSBLL.pvgChargerDansDataSetPourCombo(clsDonnee, clsObjetEnvoi), "Mise à jour effectuée !!!");
                    if (clsObjetRetour.OR_BOOLEEN)
                    {
                        if (clsObjetRetour.OR_DATASET.Tables[0].Rows.Count > 0)
                        {
                            foreach (DataRow dataRow in clsObjetRetour.OR_DATASET.Tables[0].Rows)
                            {
                                var _clsMouvement = new DTO.clsMouvements();
                                _clsMouvement.clsResultat = new DTO.Common.clsResultat();
                                // All other DTO fields are left at their defaults on these
                                // entries.
                                _clsMouvement.MO_REFERENCEPIECE = dataRow["MO_REFERENCEPIECE"].ToString();
                                _clsMouvement.MO_LIBELLE = dataRow["MO_LIBELLE"].ToString();
                                _clsMouvement.clsResultat.SL_CODEMESSAGE = "SUCCESS";
                                _clsMouvement.clsResultat.SL_RESULTAT = "TRUE";
                                _clsMouvement.clsResultat.SL_MESSAGE = "Mise à jour effectuée !!!";
                                _clsMouvements.Add(_clsMouvement);
                            }
                        }
                        else
                        {
                            // An empty first table yields a single GNE0280 entry for this request,
                            // and the loop continues.
                            var _clsMouvement = new DTO.clsMouvements();
                            _clsMouvement.clsResultat = new DTO.Common.clsResultat();
                            _clsMouvement.clsResultat.SL_CODEMESSAGE = "GNE0280";
                            _clsMouvement.clsResultat.SL_RESULTAT = "FALSE";
                            _clsMouvement.clsResultat.SL_MESSAGE = "Aucun élément trouvé !!!";
                            _clsMouvements.Add(_clsMouvement);
                        }
                    }
                    else
                    {
                        var _clsMouvement = new DTO.clsMouvements();
                        _clsMouvement.clsResultat = new DTO.Common.clsResultat();
                        _clsMouvement.clsResultat.SL_CODEMESSAGE = "GNE0280";
                        _clsMouvement.clsResultat.SL_RESULTAT = "FALSE";
                        _clsMouvement.clsResultat.SL_MESSAGE = "Aucun élément trouvé !!!";
                        _clsMouvements.Add(_clsMouvement);
                    }
                }
            }
            catch (SqlException sqlEx)
            {
                // Appended after any entries already built, without touching OR_BOOLEEN, so rows
                // and this error can come back together.
                DTO.clsMouvements _clsMouvement = new DTO.clsMouvements();
                _clsMouvement.clsResultat = new DTO.Common.clsResultat();
                _clsMouvement.clsResultat.SL_RESULTAT = "FALSE";
                _clsMouvement.clsResultat.SL_MESSAGE = sqlEx.Message;
                _clsMouvements.Add(_clsMouvement);
            }
            catch (Exception ex)
            {
                var _clsMouvement = new DTO.clsMouvements();
                _clsMouvement.clsResultat = new DTO.Common.clsResultat();
                _clsMouvement.clsResultat.SL_RESULTAT = "FALSE";
                _clsMouvement.clsResultat.SL_MESSAGE = ex.Message;
                _clsMouvements.Add(_clsMouvement);
            }
            finally
            {
                // Dans tout les cas
                clsDonnee.pvgTerminerTransaction(!clsObjetRetour.OR_BOOLEEN);
            }

            // Returns the accumulated list, which is empty when Objets is empty.
            return _clsMouvements;
        }
    }
}
