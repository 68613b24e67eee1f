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
        public List<DTO.clsTypecompteutilisateur> pvgListeTypeCompteUtilisateur(List<clsObjetEnvoiListe> Objets)
        {
            clsObjetRetour clsReturn = new clsObjetRetour();
            BOJ.clsObjetEnvoi clsObjetEnvoi = new BOJ.clsObjetEnvoi();           
            clsObjetEnvoi.OE_D = ConfigurationManager.AppSettings["OE_D"];
            clsObjetEnvoi.OE_X = ConfigurationManager.AppSettings["OE_X"];
            clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
            clsDonnee.vogUtilisateur = clsObjetEnvoi.OE_X;


            List<DTO.clsTypecompteutilisateur> listretour = new List<DTO.clsTypecompteutilisateur>();

            System.Threading.Thread.CurrentThread.CurrentCulture = new CultureInfo("fr-FR");
            foreach (clsObjetEnvoiListe items in Objets)
            {
                if (items.clsObjetEnvoi == null) { listretour.Add(new DTO.clsTypecompteutilisateur() { clsResultat = new DTO.Common.clsResultat() { SL_CODEMESSAGE = "GNE0001", SL_RESULTAT = "FALSE", SL_MESSAGE = "Saisie obligatoire !!! clsObjetEnvoi" } }); return listretour; }
                if (string.IsNullOrEmpty(items.clsObjetEnvoi.TYPEOPERATION)) { listretour.Add(new DTO.clsTypecompteutilisateur() { clsResultat = new DTO.Common.clsResultat() { SL_CODEMESSAGE = "GNE0001", SL_RESULTAT = "FALSE", SL_MESSAGE = "Saisie obligatoire !!! TYPEOPERATION" } }); return listretour; }
            }

            try
            {
                clsDonnee.pvgDemarrerTransaction();
                foreach (clsObjetEnvoiListe items in Objets)
                {
                    clsObjetEnvoi = new BOJ.clsObjetEnvoi();
                    clsTypecompteutilisateurWSBLL clsTypecompteutilisateurWSBLL = new clsTypecompteutilisateurWSBLL(); 
                    clsObjetEnvoi.OE_PARAM = items.OE_PARAM;
                    
                    clsReturn.SetValue(true, clsTypecompteutilisateurWSBLL.pvgChargerDansDataSet(clsDonnee, clsObjetEnvoi), "Mise à jour effectuée !!!");
                    if (clsReturn.OR_BOOLEEN)
                    {
                        if (clsReturn.OR_DATASET.Tables[0].Rows.Count > 0)
                        {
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
                            listretour.Add(new DTO.clsTypecompteutilisateur
                            {
                                clsResultat = new DTO.Common.clsResultat() { SL_CODEMESSAGE = "GNE0280", SL_RESULTAT = "FALSE", SL_MESSAGE = "Aucun élément trouvé !!!"},
                            });
                        }
                    }
                    else
                    {
                        listretour.Add(new DTO.clsTypecompteutilisateur
                        {
                            clsResultat = new DTO.Common.clsResultat() { SL_CODEMESSAGE = "GNE0280", SL_RESULTAT = "FALSE", SL_MESSAGE = "Aucun élément trouvé !!!"}

                        });
                    }
                }
            }
            catch (SqlException ex1)
            {
                listretour.Add(new DTO.clsTypecompteutilisateur
                {
                    clsResultat = new DTO.Common.clsResultat() { SL_RESULTAT = "FALSE", SL_MESSAGE = ex1.Message }

                });
            }
            catch (Exception ex2)
            {
                listretour.Add(new DTO.clsTypecompteutilisateur
                {
                    clsResultat = new DTO.Common.clsResultat() { SL_RESULTAT = "FALSE", SL_MESSAGE = ex2.Message }

                });
            }
            finally
            {
                clsDonnee.pvgTerminerTransaction(!clsReturn.OR_BOOLEEN);
            }
            return listretour;
        }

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
            foreach (clsObjetEnvoiListe items in Objets)
            {
                if (items.clsObjetEnvoi == null) { listretour.Add(new DTO.clsTypecompteutilisateur() { clsResultat = new DTO.Common.clsResultat() { SL_CODEMESSAGE = "GNE0001", SL_RESULTAT = "FALSE", SL_MESSAGE = "Saisie obligatoire !!! clsObjetEnvoi" } }); return listretour; }
                if (string.IsNullOrEmpty(items.clsObjetEnvoi.TYPEOPERATION)) { listretour.Add(new DTO.clsTypecompteutilisateur() { clsResultat = new DTO.Common.clsResultat() { SL_CODEMESSAGE = "GNE0001", SL_RESULTAT = "FALSE", SL_MESSAGE = "Saisie obligatoire !!! TYPEOPERATION" } }); return listretour; }
            }

            try
            {
                clsDonnee.pvgDemarrerTransaction();
                foreach (clsObjetEnvoiListe items in Objets)
                {
                    clsObjetEnvoi = new BOJ.clsObjetEnvoi();
                    clsTypecompteutilisateurWSBLL clsTypecompteutilisateurWSBLL = new clsTypecompteutilisateurWSBLL();
                    clsObjetEnvoi.OE_PARAM = items.OE_PARAM;

                    clsReturn.SetValue(true, clsTypecompteutilisateurWSBLL.pvgChargerDansDataSetPourCombo(clsDonnee, clsObjetEnvoi), "Mise à jour effectuée !!!");
                    if (clsReturn.OR_BOOLEEN)
                    {
                        if (clsReturn.OR_DATASET.Tables[0].Rows.Count > 0)
                        {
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
            catch (SqlException ex1)
            {
                listretour.Add(new DTO.clsTypecompteutilisateur
                {
                    clsResultat = new DTO.Common.clsResultat() { SL_RESULTAT = "FALSE", SL_MESSAGE = ex1.Message }

                });
            }
            catch (Exception ex2)
            {
                listretour.Add(new DTO.clsTypecompteutilisateur
                {
                    clsResultat = new DTO.Common.clsResultat() { SL_RESULTAT = "FALSE", SL_MESSAGE = ex2.Message }

                });
            }
            finally
            {
                clsDonnee.pvgTerminerTransaction(!clsReturn.OR_BOOLEEN);
            }
            return listretour;
        }

        public DTO.clsCompteutilisateurs pvgMajCompteUtilisateur(List<DTO.clsCompteutilisateurs> Objets)
        {
            clsObjetRetour clsReturn = new clsObjetRetour();
            BOJ.clsObjetEnvoi clsObjetEnvoi = new BOJ.clsObjetEnvoi();
            clsObjetEnvoi.OE_D = ConfigurationManager.AppSettings["OE_D"];
            clsObjetEnvoi.OE_X = ConfigurationManager.AppSettings["OE_X"];
            clsDonnee.vogCleCryptage = clsObjetEnvoi.OE_D;
            clsDonnee.vogUtilisateur = clsObjetEnvoi.OE_X;


            List<DTO.clsCompteutilisateurs> listretour = new List<DTO.clsCompteutilisateurs>();

            System.Threading.Thread.CurrentThread.CurrentCulture = new CultureInfo("fr-FR");
            foreach (DTO.clsCompteutilisateurs items in Objets)
            {
                if (items.clsObjetEnvoi == null) { listretour.Add(new DTO.clsCompteutilisateurs() { clsResultat = new DTO.Common.clsResultat() { SL_CODEMESSAGE = "GNE0001", SL_RESULTAT = "FALSE", SL_MESSAGE = "Saisie obligatoire !!! clsObjetEnvoi" } }); return listretour[0]; }
                if (string.IsNullOrEmpty(items.clsObjetEnvoi.TYPEOPERATION)) { listretour.Add(new DTO.clsCompteutilisateurs() { clsResultat = new DTO.Common.clsResultat() { SL_CODEMESSAGE = "GNE0001", SL_RESULTAT = "FALSE", SL_MESSAGE = "Saisie obligatoire !!! TYPEOPERATION" } }); return listretour[0]; }

                if (string.IsNullOrEmpty(items.CU_CODECOMPTEUTILISATEUR) && (items.clsObjetEnvoi.TYPEOPERATION == "1" || items.clsObjetEnvoi.TYPEOPERATION == "2"))
                { listretour.Add(new DTO.clsCompteutilisateurs() { clsResultat = new DTO.Common.clsResultat() { SL_CODEMESSAGE = "GNE0001", SL_RESULTAT = "FALSE", SL_MESSAGE = "Saisie obligatoire !!! CU_CODECOMPTEUTILISATEUR" } }); return listretour[0]; }

                if (string.IsNullOrEmpty(items.AN_CODEANTENNE) && (items.clsObjetEnvoi.TYPEOPERATION == "0" || items.clsObjetEnvoi.TYPEOPERATION == "1"))
                { listretour.Add(new DTO.clsCompteutilisateurs() { clsResultat = new DTO.Common.clsResultat() { SL_CODEMESSAGE = "GNE0001", SL_RESULTAT = "FALSE", SL_MESSAGE = "Saisie obligatoire !!! AN_CODEANTENNE" } }); return listretour[0]; }

                if (string.IsNullOrEmpty(items.AG_CODEAGENT) && (items.clsObjetEnvoi.TYPEOPERATION == "0" || items.clsObjetEnvoi.TYPEOPERATION == "1"))
                { listretour.Add(new DTO.clsCompteutilisateurs() { clsResultat = new DTO.Common.clsResultat() { SL_CODEMESSAGE = "GNE0001", SL_RESULTAT = "FALSE", SL_MESSAGE = "Saisie obligatoire !!! AG_CODEAGENT" } }); return listretour[0]; }

                if (string.IsNullOrEmpty(items.TU_CODETYPECOMPTEUTILISATEUR) && (items.clsObjetEnvoi.TYPEOPERATION == "0" || items.clsObjetEnvoi.TYPEOPERATION == "1"))
                { listretour.Add(new DTO.clsCompteutilisateurs() { clsResultat = new DTO.Common.clsResultat() { SL_CODEMESSAGE = "GNE0001", SL_RESULTAT = "FALSE", SL_MESSAGE = "Saisie obligatoire !!! TU_CODETYPECOMPTEUTILISATEUR" } }); return listretour[0]; }

                if (string.IsNullOrEmpty(items.CU_LOGIN) && (items.clsObjetEnvoi.TYPEOPERATION == "0" || items.clsObjetEnvoi.TYPEOPERATION == "1"))
                { listretour.Add(new DTO.clsCompteutilisateurs() { clsResultat = new DTO.Common.clsResultat() { SL_CODEMESSAGE = "GNE0001", SL_RESULTAT = "FALSE", SL_MESSAGE = "Saisie obligatoire !!! CU_LOGIN" } }); return listretour[0]; }

                if (string.IsNullOrEmpty(items.CU_PWD) && (items.clsObjetEnvoi.TYPEOPERATION == "0" || items.clsObjetEnvoi.TYPEOPERATION == "1"))
                { listretour.Add(new DTO.clsCompteutilisateurs() { clsResultat = new DTO.Common.clsResultat() { SL_CODEMESSAGE = "GNE0001", SL_RESULTAT = "FALSE", SL_MESSAGE = "Saisie obligatoire !!! CU_PWD" } }); return listretour[0]; }

                if (string.IsNullOrEmpty(items.CU_DATESAISIE) && (items.clsObjetEnvoi.TYPEOPERATION == "0" || items.clsObjetEnvoi.TYPEOPERATION == "1"))
                { listretour.Add(new DTO.clsCompteutilisateurs() { clsResultat = new DTO.Common.clsResultat() { SL_CODEMESSAGE = "GNE0001", SL_RESULTAT = "FALSE", SL_MESSAGE = "Saisie obligatoire !!! CU_DATESAISIE" } }); return listretour[0]; }

            }

            try
            {
                clsDonnee.pvgDemarrerTransaction();
                foreach (DTO.clsCompteutilisateurs items in Objets)
                {
                    clsObjetEnvoi = new BOJ.clsObjetEnvoi();
                    clsCompteutilisateursWSBLL clsCompteutilisateursWSBLL = new clsCompteutilisateursWSBLL();
                    BOJ.clsCompteutilisateurs clsCompteutilisateurs = new BOJ.clsCompteutilisateurs();
                    
                    clsCompteutilisateurs.CU_CODECOMPTEUTILISATEUR = items.CU_CODECOMPTEUTILISATEUR;
                    clsCompteutilisateurs.AN_CODEANTENNE = items.AN_CODEANTENNE;
                    clsCompteutilisateurs.AG_CODEAGENT = items.AG_CODEAGENT;
                    clsCompteutilisateurs.TU_CODETYPECOMPTEUTILISATEUR = items.TU_CODETYPECOMPTEUTILISATEUR;
                    clsCompteutilisateurs.CU_LOGIN = items.CU_LOGIN;
                    clsCompteutilisateurs.CU_PWD = items.CU_PWD;
                    clsCompteutilisateurs.CU_DATESAISIE = string.IsNullOrEmpty(items.CU_DATESAISIE) ? DateTime.MinValue : DateTime.Parse(items.CU_DATESAISIE);
                    clsCompteutilisateurs.TYPEOPERATION = items.clsObjetEnvoi.TYPEOPERATION;
                    
                    clsReturn.SetValue(true, clsCompteutilisateursWSBLL.pvgMiseajour(clsDonnee, clsCompteutilisateurs, clsObjetEnvoi), "Mise à jour effectuée !!!");
                    if (clsReturn.OR_BOOLEEN)
                    {
                        listretour.Add(new DTO.clsCompteutilisateurs()
                        {
                            clsResultat = new DTO.Common.clsResultat() { SL_CODEMESSAGE = "SUCCESS", SL_RESULTAT = "TRUE", SL_MESSAGE = "Mise à jour effectuée !!!" }
                        });
                    }
                }
            }
            catch (SqlException ex1)
            {
                clsReturn.OR_BOOLEEN = false;
                listretour.Add(new DTO.clsCompteutilisateurs
                {
                    clsResultat = new DTO.Common.clsResultat() { SL_RESULTAT = "FALSE", SL_MESSAGE = ex1.Message }

                });
            }
            catch (Exception ex2)
            {
                clsReturn.OR_BOOLEEN = false;
                listretour.Add(new DTO.clsCompteutilisateurs
                {
                    clsResultat = new DTO.Common.clsResultat() { SL_RESULTAT = "FALSE", SL_MESSAGE = ex2.Message }

                });
            }
            finally
            {
                clsDonnee.pvgTerminerTransaction(!clsReturn.OR_BOOLEEN);
            }
            return listretour.LastOrDefault();
        }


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
            foreach (clsObjetEnvoiListe items in Objets)
            {
                if (items.clsObjetEnvoi == null) { listretour.Add(new DTO.clsCompteutilisateurs() { clsResultat = new DTO.Common.clsResultat() { SL_CODEMESSAGE = "GNE0001", SL_RESULTAT = "FALSE", SL_MESSAGE = "Saisie obligatoire !!! clsObjetEnvoi" } }); return listretour; }
                if (string.IsNullOrEmpty(items.clsObjetEnvoi.TYPEOPERATION)) { listretour.Add(new DTO.clsCompteutilisateurs() { clsResultat = new DTO.Common.clsResultat() { SL_CODEMESSAGE = "GNE0001", SL_RESULTAT = "FALSE", SL_MESSAGE = "Saisie obligatoire !!! TYPEOPERATION" } }); return listretour; }
            }

            try
            {
                clsDonnee.pvgDemarrerTransaction();
                foreach (clsObjetEnvoiListe items in Objets)
                {
                    clsObjetEnvoi = new BOJ.clsObjetEnvoi();
                    clsCompteutilisateursWSBLL clsCompteutilisateursWSBLL = new clsCompteutilisateursWSBLL();
                    clsObjetEnvoi.OE_PARAM = items.OE_PARAM;
                    
                    clsReturn.SetValue(true, clsCompteutilisateursWSBLL.pvgChargerDansDataSet(clsDonnee, clsObjetEnvoi), "Mise à jour effectuée !!!");
                    if (clsReturn.OR_BOOLEEN)
                    {
                        if (clsReturn.OR_DATASET.Tables[0].Rows.Count > 0)
                        {
                            foreach (DataRow dr in clsReturn.OR_DATASET.Tables[0].Rows)
                            {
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
            catch (SqlException ex1)
            {
                listretour.Add(new DTO.clsCompteutilisateurs
                {
                    clsResultat = new DTO.Common.clsResultat() { SL_RESULTAT = "FALSE", SL_MESSAGE = ex1.Message }

                });
            }
            catch (Exception ex2)
            {
                listretour.Add(new DTO.clsCompteutilisateurs
                {
                    clsResultat = new DTO.Common.clsResultat() { SL_RESULTAT = "FALSE", SL_MESSAGE = ex2.Message }

                });
            }
            finally
            {
                clsDonnee.pvgTerminerTransaction(!clsReturn.OR_BOOLEEN);
            }
            return listretour;
        }
    }
}
