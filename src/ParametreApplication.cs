using System;
using System.Collections.Generic;

public class ParametreApplication
{
    public struct activiteLicence
    {
        public int nbLicence;
        public int nbLicenceUtilise;
        public bool autorise;
    }

    public delegate void InfoLicenceMajHandler(activiteLicence actlic);
    public event InfoLicenceMajHandler InfoLicenceMajEvent;
    public delegate void ChangementScenarioProchainDemarrageHandler();
    public event ChangementScenarioProchainDemarrageHandler ChangementScenarioProchainDemarrageHooked;

    public string titreDemarrerCaptureFlux = "Démarrer l'enregistrement";
    public string titreArreterCaptureFlux = "Arrêter l'enregistrement";
    public string titreJouerScenario = "Jouer le scénario";
    public string titreStopperScenario = "Stopper le scénario";

    public string repertoireSvg;
    public string scenarioProchaineDemarrage;
    public bool bDemarrerAutoScenario;
    public bool bProposerAssistantDemarrage;
    public bool bFermerAvecFenetrePrincipale;
    public bool bDemarrerAuto;
    public string CompteNom;
    public bool bSouvenirIdentifiant;
    public bool bSeSouvenirMotDePasse;
    public bool bResterConnecter;

    public static ParametreApplication charger() { throw new NotImplementedException(); }
    public void save() { throw new NotImplementedException(); }
    public void initDirectory() { throw new NotImplementedException(); }
    public void paramétrerScenarioProchainDemarrage() { throw new NotImplementedException(); }

    public List<string> donneListeTypeAction() { throw new NotImplementedException(); }
    public void setClés(string typeAction, List<CodeClavier> listeClé) { throw new NotImplementedException(); }
    public List<CodeClavier> donneListeCléSelectionnée(string typeAction) { throw new NotImplementedException(); }
    public string donneTexteSequence(string typeAction) { throw new NotImplementedException(); }
    public List<CodeClavier> donnelistDemarrerCaptureFlux() { throw new NotImplementedException(); }
    public List<CodeClavier> donnelistArreterCaptureFlux() { throw new NotImplementedException(); }
    public List<CodeClavier> donnelistJouerScenario() { throw new NotImplementedException(); }
    public List<CodeClavier> donnelistStopperScenario() { throw new NotImplementedException(); }

    public bool testConnection() { throw new NotImplementedException(); }
    public bool setMotDePasse(string identifiant, string motDePasse) { throw new NotImplementedException(); }
    public void CompteVerificationImmediate() { throw new NotImplementedException(); }
    public void CompteResetVerification() { throw new NotImplementedException(); }
}
