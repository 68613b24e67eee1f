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
        LogController Logger = new LogController();
        public DTO.clsMouvements pvgMajMouvement(List<DTO.clsMouvements> Objets)
        {
            BOJ.clsObjetRetour clsObjetRetour = new BOJ.clsObjetRetour();
            BOJ.clsObjetEnvoi clsObjetEnvoi = new BOJ.clsObjetEnvoi();
            clsObjetEnvoi.OE_D = ConfigurationManager.AppSettings["OE_D"];
            clsObjetEnvoi.OE_X = ConfigurationManager.AppSettings["OE_X"];
            clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
            clsDonnee.vogUtilisateur = clsObjetEnvoi.OE_X;
            List<DTO.clsMouvements> _clsMouvements = new List<DTO.clsMouvements>();
            Thread.CurrentThread.CurrentCulture = new CultureInfo("fr-FR");
            foreach (var dtoTM in Objets)
            {
                if (dtoTM.clsObjetEnvoi == null)
                {
                    var _clsMouvement = new DTO.clsMouvements();
                    _clsMouvement.clsResultat = new DTO.Common.clsResultat();
                    _clsMouvement.clsResultat.SL_CODEMESSAGE = "GNE0001";
                    _clsMouvement.clsResultat.SL_RESULTAT = "FALSE";
                    _clsMouvement.clsResultat.SL_MESSAGE = "Saisie obligatoire !!! clsObjetEnvoi";
                    _clsMouvements.Add(_clsMouvement);
                    return _clsMouvements[0];
                }

                if (String.IsNullOrEmpty(dtoTM.clsObjetEnvoi.TYPEOPERATION))
                {
                    var _clsMouvement = new DTO.clsMouvements();
                    _clsMouvement.clsResultat = new DTO.Common.clsResultat();
                    _clsMouvement.clsResultat.SL_CODEMESSAGE = "GNE0001";
                    _clsMouvement.clsResultat.SL_RESULTAT = "FALSE";
                    _clsMouvement.clsResultat.SL_MESSAGE = "Saisie obligatoire !!! TYPEOPERATION";
                    _clsMouvements.Add(_clsMouvement);
                    return _clsMouvements[0];
                }

                if (String.IsNullOrEmpty(dtoTM.AN_CODEANTENNE))
                {
                    var _clsMouvement = new DTO.clsMouvements();
                    _clsMouvement.clsResultat = new DTO.Common.clsResultat();
                    _clsMouvement.clsResultat.SL_CODEMESSAGE = "GNE0001";
                    _clsMouvement.clsResultat.SL_RESULTAT = "FALSE";
                    _clsMouvement.clsResultat.SL_MESSAGE = "Saisie obligatoire !!! AN_CODEANTENNE";
                    _clsMouvements.Add(_clsMouvement);
                    return _clsMouvements[0];
                }

                if (String.IsNullOrEmpty(dtoTM.MO_DATEPIECE))
                {
                    var _clsMouvement = new DTO.clsMouvements();
                    _clsMouvement.clsResultat = new DTO.Common.clsResultat();
                    _clsMouvement.clsResultat.SL_CODEMESSAGE = "GNE0001";
                    _clsMouvement.clsResultat.SL_RESULTAT = "FALSE";
                    _clsMouvement.clsResultat.SL_MESSAGE = "Saisie obligatoire !!! MO_DATEPIECE";
                    _clsMouvements.Add(_clsMouvement);
                    return _clsMouvements[0];
                }

                if (String.IsNullOrEmpty(dtoTM.MO_NUMPIECE))
                {
                    var _clsMouvement = new DTO.clsMouvements();
                    _clsMouvement.clsResultat = new DTO.Common.clsResultat();
                    _clsMouvement.clsResultat.SL_CODEMESSAGE = "GNE0001";
                    _clsMouvement.clsResultat.SL_RESULTAT = "FALSE";
                    _clsMouvement.clsResultat.SL_MESSAGE = "Saisie obligatoire !!! MO_NUMPIECE";
                    _clsMouvements.Add(_clsMouvement);
                    return _clsMouvements[0];
                }

                if (String.IsNullOrEmpty(dtoTM.MO_NUMSEQUENCE))
                {
                    var _clsMouvement = new DTO.clsMouvements();
                    _clsMouvement.clsResultat = new DTO.Common.clsResultat();
                    _clsMouvement.clsResultat.SL_CODEMESSAGE = "GNE0001";
                    _clsMouvement.clsResultat.SL_RESULTAT = "FALSE";
                    _clsMouvement.clsResultat.SL_MESSAGE = "Saisie obligatoire !!! MO_NUMSEQUENCE";
                    _clsMouvements.Add(_clsMouvement);
                    return _clsMouvements[0];
                }

                if (String.IsNullOrEmpty(dtoTM.CO_CODECOMPTE) && (dtoTM.clsObjetEnvoi.TYPEOPERATION == "0" || dtoTM.clsObjetEnvoi.TYPEOPERATION == "1"))
                {
                    var _clsMouvement = new DTO.clsMouvements();
                    _clsMouvement.clsResultat = new DTO.Common.clsResultat();
                    _clsMouvement.clsResultat.SL_CODEMESSAGE = "GNE0001";
                    _clsMouvement.clsResultat.SL_RESULTAT = "FALSE";
                    _clsMouvement.clsResultat.SL_MESSAGE = "Saisie obligatoire !!! CO_CODECOMPTE";
                    _clsMouvements.Add(_clsMouvement);
                    return _clsMouvements[0];
                }

                if (String.IsNullOrEmpty(dtoTM.AG_CODEAGENT) && (dtoTM.clsObjetEnvoi.TYPEOPERATION == "0" || dtoTM.clsObjetEnvoi.TYPEOPERATION == "1"))
                {
                    var _clsMouvement = new DTO.clsMouvements();
                    _clsMouvement.clsResultat = new DTO.Common.clsResultat();
                    _clsMouvement.clsResultat.SL_CODEMESSAGE = "GNE0001";
                    _clsMouvement.clsResultat.SL_RESULTAT = "FALSE";
                    _clsMouvement.clsResultat.SL_MESSAGE = "Saisie obligatoire !!! AG_CODEAGENT";
                    _clsMouvements.Add(_clsMouvement);
                    return _clsMouvements[0];
                }

                if (String.IsNullOrEmpty(dtoTM.MO_DATESAISIE) && (dtoTM.clsObjetEnvoi.TYPEOPERATION == "0" || dtoTM.clsObjetEnvoi.TYPEOPERATION == "1"))
                {
                    var _clsMouvement = new DTO.clsMouvements();
                    _clsMouvement.clsResultat = new DTO.Common.clsResultat();
                    _clsMouvement.clsResultat.SL_CODEMESSAGE = "GNE0001";
                    _clsMouvement.clsResultat.SL_RESULTAT = "FALSE";
                    _clsMouvement.clsResultat.SL_MESSAGE = "Saisie obligatoire !!! MO_DATESAISIE";
                    _clsMouvements.Add(_clsMouvement);
                    return _clsMouvements[0];
                }

                if (String.IsNullOrEmpty(dtoTM.MO_REFERENCEPIECE) && (dtoTM.clsObjetEnvoi.TYPEOPERATION == "0" || dtoTM.clsObjetEnvoi.TYPEOPERATION == "1"))
                {
                    var _clsMouvement = new DTO.clsMouvements();
                    _clsMouvement.clsResultat = new DTO.Common.clsResultat();
                    _clsMouvement.clsResultat.SL_CODEMESSAGE = "GNE0001";
                    _clsMouvement.clsResultat.SL_RESULTAT = "FALSE";
                    _clsMouvement.clsResultat.SL_MESSAGE = "Saisie obligatoire !!! MO_REFERENCEPIECE";
                    _clsMouvements.Add(_clsMouvement);
                    return _clsMouvements[0];
                }

                if (String.IsNullOrEmpty(dtoTM.MO_LIBELLE) && (dtoTM.clsObjetEnvoi.TYPEOPERATION == "0" || dtoTM.clsObjetEnvoi.TYPEOPERATION == "1"))
                {
                    var _clsMouvement = new DTO.clsMouvements();
                    _clsMouvement.clsResultat = new DTO.Common.clsResultat();
                    _clsMouvement.clsResultat.SL_CODEMESSAGE = "GNE0001";
                    _clsMouvement.clsResultat.SL_RESULTAT = "FALSE";
                    _clsMouvement.clsResultat.SL_MESSAGE = "Saisie obligatoire !!! MO_LIBELLE";
                    _clsMouvements.Add(_clsMouvement);
                    return _clsMouvements[0];
                }

                if (String.IsNullOrEmpty(dtoTM.MO_MONTANTDEBIT) && (dtoTM.clsObjetEnvoi.TYPEOPERATION == "0" || dtoTM.clsObjetEnvoi.TYPEOPERATION == "1"))
                {
                    var _clsMouvement = new DTO.clsMouvements();
                    _clsMouvement.clsResultat = new DTO.Common.clsResultat();
                    _clsMouvement.clsResultat.SL_CODEMESSAGE = "GNE0001";
                    _clsMouvement.clsResultat.SL_RESULTAT = "FALSE";
                    _clsMouvement.clsResultat.SL_MESSAGE = "Saisie obligatoire !!! MO_MONTANTDEBIT";
                    _clsMouvements.Add(_clsMouvement);
                    return _clsMouvements[0];
                }

                if (String.IsNullOrEmpty(dtoTM.MO_MONTANTCREDIT) && (dtoTM.clsObjetEnvoi.TYPEOPERATION == "0" || dtoTM.clsObjetEnvoi.TYPEOPERATION == "1"))
                {
                    var _clsMouvement = new DTO.clsMouvements();
                    _clsMouvement.clsResultat = new DTO.Common.clsResultat();
                    _clsMouvement.clsResultat.SL_CODEMESSAGE = "GNE0001";
                    _clsMouvement.clsResultat.SL_RESULTAT = "FALSE";
                    _clsMouvement.clsResultat.SL_MESSAGE = "Saisie obligatoire !!! MO_MONTANTCREDIT";
                    _clsMouvements.Add(_clsMouvement);
                    return _clsMouvements[0];
                }

                if (String.IsNullOrEmpty(dtoTM.MO_ANNULATION) && (dtoTM.clsObjetEnvoi.TYPEOPERATION == "0" || dtoTM.clsObjetEnvoi.TYPEOPERATION == "1"))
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

            try
            {
                clsDonnee.pvgDemarrerTransaction();
                foreach (var dtoTM in Objets)
                {
                    clsObjetEnvoi = new BOJ.clsObjetEnvoi();
                    clsMouvementsWSBLL clsMouvementsWSBLL = new clsMouvementsWSBLL();
                    BOJ.clsMouvements BOJclsMouvements = new BOJ.clsMouvements();
                    BOJclsMouvements.AN_CODEANTENNE = dtoTM.AN_CODEANTENNE;
                    BOJclsMouvements.MO_DATEPIECE = DateTime.Parse(dtoTM.MO_DATEPIECE);
                    BOJclsMouvements.MO_NUMPIECE = dtoTM.MO_NUMPIECE;
                    BOJclsMouvements.MO_NUMSEQUENCE = dtoTM.MO_NUMSEQUENCE;
                    BOJclsMouvements.CO_CODECOMPTE = dtoTM.CO_CODECOMPTE;
                    BOJclsMouvements.AG_CODEAGENT = dtoTM.AG_CODEAGENT;
                    BOJclsMouvements.MO_DATESAISIE = String.IsNullOrEmpty(dtoTM.MO_DATESAISIE) ? DateTime.MinValue : DateTime.Parse(dtoTM.MO_DATESAISIE);
                    BOJclsMouvements.MO_REFERENCEPIECE = dtoTM.MO_REFERENCEPIECE;
                    BOJclsMouvements.MO_LIBELLE = dtoTM.MO_LIBELLE;
                    BOJclsMouvements.MO_MONTANTDEBIT = String.IsNullOrEmpty(dtoTM.MO_MONTANTDEBIT) ? 0 : double.Parse(dtoTM.MO_MONTANTDEBIT);
                    BOJclsMouvements.MO_MONTANTCREDIT = String.IsNullOrEmpty(dtoTM.MO_MONTANTCREDIT) ? 0 : double.Parse(dtoTM.MO_MONTANTCREDIT);
                    BOJclsMouvements.MO_ANNULATION = dtoTM.MO_ANNULATION;
                    BOJclsMouvements.TYPEOPERATION = dtoTM.clsObjetEnvoi.TYPEOPERATION;
                    clsObjetRetour.SetValue(true, clsMouvementsWSBLL.pvgMiseajour(clsDonnee, BOJclsMouvements, clsObjetEnvoi), "Mise à jour effectuée !!!");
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
                clsObjetRetour.OR_BOOLEEN = false;
                DTO.clsMouvements _clsMouvement = new DTO.clsMouvements();
                _clsMouvement.clsResultat = new DTO.Common.clsResultat();
                _clsMouvement.clsResultat.SL_RESULTAT = "FALSE";
                _clsMouvement.clsResultat.SL_MESSAGE = sqlEx.Message;
                _clsMouvements.Add(_clsMouvement);
            }
            catch (Exception ex)
            {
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

            return _clsMouvements.LastOrDefault();
        }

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
            foreach (var dtoTM in Objets)
            {
                if (dtoTM.clsObjetEnvoi == null)
                {
                    var _clsMouvement = new DTO.clsMouvements();
                    _clsMouvement.clsResultat = new DTO.Common.clsResultat();
                    _clsMouvement.clsResultat.SL_CODEMESSAGE = "GNE0001";
                    _clsMouvement.clsResultat.SL_RESULTAT = "FALSE";
                    _clsMouvement.clsResultat.SL_MESSAGE = "Saisie obligatoire !!! clsObjetEnvoi";
                    _clsMouvements.Add(_clsMouvement);
                    return _clsMouvements;
                }

                if (String.IsNullOrEmpty(dtoTM.clsObjetEnvoi.TYPEOPERATION))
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
                clsDonnee.pvgDemarrerTransaction();
                foreach (var dtoTM in Objets)
                {
                    clsObjetEnvoi = new BOJ.clsObjetEnvoi();
                    clsMouvementsWSBLL clsMouvementsWSBLL = new clsMouvementsWSBLL();
                    clsObjetEnvoi.OE_PARAM = dtoTM.OE_PARAM;
                    clsObjetRetour.SetValue(true, clsMouvementsWSBLL.pvgChargerDansDataSet(clsDonnee, clsObjetEnvoi), "Mise à jour effectuée !!!");
                    if (clsObjetRetour.OR_BOOLEEN)
                    {
                        if (clsObjetRetour.OR_DATASET.Tables[0].Rows.Count > 0)
                        {
                            foreach (DataRow dataRow in clsObjetRetour.OR_DATASET.Tables[0].Rows)
                            {
                                var _clsMouvement = new DTO.clsMouvements();
                                _clsMouvement.clsResultat = new DTO.Common.clsResultat();
                                _clsMouvement.AN_CODEANTENNE = dataRow["AN_CODEANTENNE"].ToString();
                                _clsMouvement.MO_DATEPIECE = dataRow["MO_DATEPIECE"].ToString();
                                _clsMouvement.MO_NUMPIECE = dataRow["MO_NUMPIECE"].ToString();
                                _clsMouvement.MO_NUMSEQUENCE = dataRow["MO_NUMSEQUENCE"].ToString();
                                _clsMouvement.CO_CODECOMPTE = dataRow["CO_CODECOMPTE"].ToString();
                                _clsMouvement.AG_CODEAGENT = dataRow["AG_CODEAGENT"].ToString();
                                _clsMouvement.MO_DATESAISIE = dataRow["MO_DATESAISIE"].ToString();
                                _clsMouvement.MO_REFERENCEPIECE = dataRow["MO_REFERENCEPIECE"].ToString();
                                _clsMouvement.MO_LIBELLE = dataRow["MO_LIBELLE"].ToString();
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

            return _clsMouvements;
        }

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
            foreach (var dtoTM in Objets)
            {
                if (dtoTM.clsObjetEnvoi == null)
                {
                    var _clsMouvement = new DTO.clsMouvements();
                    _clsMouvement.clsResultat = new DTO.Common.clsResultat();
                    _clsMouvement.clsResultat.SL_CODEMESSAGE = "GNE0001";
                    _clsMouvement.clsResultat.SL_RESULTAT = "FALSE";
                    _clsMouvement.clsResultat.SL_MESSAGE = "Saisie obligatoire !!! clsObjetEnvoi";
                    _clsMouvements.Add(_clsMouvement);
                    return _clsMouvements;
                }

                if (String.IsNullOrEmpty(dtoTM.clsObjetEnvoi.TYPEOPERATION))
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
                clsDonnee.pvgDemarrerTransaction();
                foreach (var dtoTM in Objets)
                {
                    clsObjetEnvoi = new BOJ.clsObjetEnvoi();
                    clsMouvementsWSBLL clsMouvementsWSBLL = new clsMouvementsWSBLL();
                    clsObjetEnvoi.OE_PARAM = dtoTM.OE_PARAM;
                    clsObjetRetour.SetValue(true, clsMouvementsWSBLL.pvgChargerDansDataSetPourCombo(clsDonnee, clsObjetEnvoi), "Mise à jour effectuée !!!");
                    if (clsObjetRetour.OR_BOOLEEN)
                    {
                        if (clsObjetRetour.OR_DATASET.Tables[0].Rows.Count > 0)
                        {
                            foreach (DataRow dataRow in clsObjetRetour.OR_DATASET.Tables[0].Rows)
                            {
                                var _clsMouvement = new DTO.clsMouvements();
                                _clsMouvement.clsResultat = new DTO.Common.clsResultat();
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

            return _clsMouvements;
        }
    }
}
