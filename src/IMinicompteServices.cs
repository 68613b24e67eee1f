/*
 * WCF service contract covering the tontine deposit and read and write operations for each table.
 * Each entity has a pvgMaj method that takes a list of DTO objects and returns one object, plus a
 * full list and a combo list. Both list methods take List<clsObjetEnvoiListe> as criteria. Every
 * type here comes from the DTO namespaces, so data fields cross the wire as strings.
 */
using System.Collections.Generic;
using System.ServiceModel;
using Minicompte.DTO;
using Minicompte.DTO.Common;

namespace Minicompte.WCF
{
    [ServiceContract]
    public interface IMinicompteServices
    {
        /// <summary>
        /// All twenty-three parameters are strings. The order differs from
        /// clsTontinewebWSBLL.pvgVersementTontine, where DATEJOURNEE comes near the end. That
        /// method also adds OE_PARAM and lacks the login, password, session key, APK version,
        /// operator type and MAC address, so arguments have to be matched by name, not by position.
        /// </summary>
        [OperationContract]
        clsResultatOperation1 pvgVersementTontine(string DATEJOURNEE, string AG_CODEAGENCE, string TE_CODESMSTYPEOPERATION, string EJ_CODEEPARGNANTJOURNALIER,
            string CT_CODECARTE, string STICKER, string ST_STICKERCODE1, string ST_STICKERCODE2, string MC_NOMTIERS, string PI_CODEPIECE, string MC_NUMPIECETIERS,
            string MONTANT, string SM_TELEPHONE, string OP_CODEOPERATEUR, string SL_LOGIN, string SL_MOTDEPASSE, string SL_CLESESSION, string SL_VERSIONAPK,
            string SIGNATURE, string TYPEOPERATION, string TYPEOPERATEUR, string LG_CODELANGUE, string OS_MACADRESSE);

        /// <summary>
        /// Takes a list but returns a single object, which has a clsResultat field for a report.
        /// </summary>
        [OperationContract]
        clsEtablissement pvgMajEtablissement(List<clsEtablissement> Objets);
        [OperationContract]
        List<clsEtablissement> pvgListeEtablissement(List<clsObjetEnvoiListe> Objets);
        /// <summary>
        /// In clsEtablissementWSBLL, the combo columns are only the code and the label, in that
        /// order.
        /// </summary>
        [OperationContract]
        List<clsEtablissement> pvgListeEtablissementCombo(List<clsObjetEnvoiListe> Objets);

        [OperationContract]
        clsAntenne pvgMajAntenne(List<clsAntenne> Objets);
        [OperationContract]
        List<clsAntenne> pvgListeAntenne(List<clsObjetEnvoiListe> Objets);
        [OperationContract]
        List<clsAntenne> pvgListeAntenneCombo(List<clsObjetEnvoiListe> Objets);

        /// <summary>
        /// clsAgentWSBLL keys AGENT on AG_CODEAGENT alone, so automatic numbering runs across all
        /// antennas.
        /// </summary>
        [OperationContract]
        clsAgent pvgMajAgent(List<clsAgent> Objets);
        [OperationContract]
        List<clsAgent> pvgListeAgent(List<clsObjetEnvoiListe> Objets);
        [OperationContract]
        List<clsAgent> pvgListeAgentCombo(List<clsObjetEnvoiListe> Objets);

        [OperationContract]
        clsAbreviationcompte pvgMajAbreviationcompte(List<clsAbreviationcompte> Objets);
        [OperationContract]
        List<clsAbreviationcompte> pvgListeAbreviationcompte(List<clsObjetEnvoiListe> Objets);
        [OperationContract]
        List<clsAbreviationcompte> pvgListeAbreviationcompteCombo(List<clsObjetEnvoiListe> Objets);

        /// <summary>
        /// clsCompteWSBLL keys COMPTE on code and sequence, so an update or delete needs both.
        /// </summary>
        [OperationContract]
        clsCompte pvgMajCompte(List<clsCompte> Objets);
        [OperationContract]
        List<clsCompte> pvgListeCompte(List<clsObjetEnvoiListe> Objets);
        [OperationContract]
        List<clsCompte> pvgListeCompteCombo(List<clsObjetEnvoiListe> Objets);

        /// <summary>
        /// MOUVEMENTS is keyed on four columns, so an update or delete has to carry the antenna,
        /// piece date, piece number and sequence.
        /// </summary>
        [OperationContract]
        clsMouvements pvgMajMouvement(List<clsMouvements> Objets);
        [OperationContract]
        List<clsMouvements> pvgListeMouvement(List<clsObjetEnvoiListe> Objets);
        [OperationContract]
        List<clsMouvements> pvgListeMouvementCombo(List<clsObjetEnvoiListe> Objets);

        [OperationContract]
        clsTypecompteutilisateur pvgMajTypeCompteUtilisateur(List<clsTypecompteutilisateur> Objets);
        [OperationContract]
        List<clsTypecompteutilisateur> pvgListeTypeCompteUtilisateur(List<clsObjetEnvoiListe> Objets);
        [OperationContract]
        List<clsTypecompteutilisateur> pvgListeTypeCompteUtilisateurCombo(List<clsObjetEnvoiListe> Objets);

        [OperationContract]
        clsCompteutilisateurs pvgMajCompteUtilisateur(List<clsCompteutilisateurs> Objets);
        [OperationContract]
        List<clsCompteutilisateurs> pvgListeCompteUtilisateur(List<clsObjetEnvoiListe> Objets);
        [OperationContract]
        List<clsCompteutilisateurs> pvgListeCompteUtilisateurCombo(List<clsObjetEnvoiListe> Objets);

        [OperationContract]
        clsToken pvgMajToken(List<clsToken> Objets);
        /// <summary>
        /// In the full TOKEN column list, the duration comes before the code, which changes which
        /// OE_PARAM entry filters what.
        /// </summary>
        [OperationContract]
        List<clsToken> pvgListeToken(List<clsObjetEnvoiListe> Objets);
        [OperationContract]
        List<clsToken> pvgListeTokenCombo(List<clsObjetEnvoiListe> Objets);
    }
}
