using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;

/// <summary>
/// Paramètres de l'application (raccourcis, répertoire, démarrage, compte) enregistrés dans un fichier
/// texte (nom=valeur) du dossier de données de l'utilisateur, et client du serveur de licence.
/// </summary>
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
    public string scenarioProchaineDemarrage = "";
    public bool bDemarrerAutoScenario = false;
    public bool bProposerAssistantDemarrage = true;
    public bool bFermerAvecFenetrePrincipale = true;
    public string CompteNom = "";
    public bool bSouvenirIdentifiant = false;
    public bool bSeSouvenirMotDePasse = false;
    public bool bResterConnecter = false;
    /// <summary> Adresse (hôte[:port]) du serveur de licence. </summary>
    public string adresseServeurLicence = Static.addressServeur;

    private string motDePasse = "";
    private Dictionary<string, List<CodeClavier>> dicoRaccourcis = new Dictionary<string, List<CodeClavier>>();

    private const string cleDemarrage = @"Software\Microsoft\Windows\CurrentVersion\Run";

    private object verrou = new object();
    private activiteLicence derniereActivite;
    private DateTime debutUsage;
    private bool surveillanceArmee = false;
    private bool jeuVu = false;
    private Thread threadSurveillance;
    // le thread graphique qui a lancé le scénario : le message d'arrêt s'y affiche (Mono ne sert pas deux threads graphiques à la fois)
    private SynchronizationContext contexteJeu;

    public ParametreApplication()
    {
        repertoireSvg = donneRepertoireParDefaut();
        string[] fonctions = { "F9", "F10", "F11", "F12" };
        List<string> titres = donneListeTypeAction();
        for (int i = 0; i < titres.Count; i++)
        {
            dicoRaccourcis[titres[i]] = new List<CodeClavier> { Static.dicoCodeToucheInversePaire["Ctrl Gauche"], Static.dicoCodeToucheInversePaire[fonctions[i]] };
        }
        derniereActivite.nbLicence = -1;
        derniereActivite.nbLicenceUtilise = -1;
        derniereActivite.autorise = false;
    }

    #region Fichier

    private static string donneNomFichier()
    {
        return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "SimulMe", "parametres.txt");
    }

    private static string donneRepertoireParDefaut()
    {
        return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), "SimulMe");
    }

    /// <summary>
    /// Lit les paramètres enregistrés par save() ; les valeurs par défaut pour ce qui manque.
    /// </summary>
    public static ParametreApplication charger()
    {
        ParametreApplication param = new ParametreApplication();
        if (!File.Exists(donneNomFichier()))
            return param;
        foreach (string ligne in File.ReadAllLines(donneNomFichier()))
        {
            int i = ligne.IndexOf('=');
            if (i <= 0)
                continue;
            string nom = ligne.Substring(0, i);
            string valeur = ligne.Substring(i + 1);
            switch (nom)
            {
                case "repertoireSvg": param.repertoireSvg = valeur; break;
                case "scenarioProchaineDemarrage": param.scenarioProchaineDemarrage = valeur; break;
                case "bDemarrerAutoScenario": param.bDemarrerAutoScenario = bool.Parse(valeur); break;
                case "bProposerAssistantDemarrage": param.bProposerAssistantDemarrage = bool.Parse(valeur); break;
                case "bFermerAvecFenetrePrincipale": param.bFermerAvecFenetrePrincipale = bool.Parse(valeur); break;
                case "CompteNom": param.CompteNom = valeur; break;
                case "motDePasse": param.motDePasse = valeur; break;
                case "motDePasseChiffre":
                    // illisible pour un autre utilisateur : le mot de passe est à ressaisir
                    try { param.motDePasse = Encoding.UTF8.GetString(ProtectedData.Unprotect(Convert.FromBase64String(valeur), null, DataProtectionScope.CurrentUser)); }
                    catch (CryptographicException) { }
                    break;
                case "bSouvenirIdentifiant": param.bSouvenirIdentifiant = bool.Parse(valeur); break;
                case "bSeSouvenirMotDePasse": param.bSeSouvenirMotDePasse = bool.Parse(valeur); break;
                case "bResterConnecter": param.bResterConnecter = bool.Parse(valeur); break;
                case "adresseServeurLicence": param.adresseServeurLicence = valeur; break;
                default:
                    if (param.dicoRaccourcis.ContainsKey(nom))
                    {
                        List<CodeClavier> liste = new List<CodeClavier>();
                        foreach (string code in valeur.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
                        {
                            string[] tab = code.Split(',');
                            CodeClavier cc;
                            cc.scanCodes = int.Parse(tab[0]);
                            cc.flag = int.Parse(tab[1]);
                            liste.Add(cc);
                        }
                        param.dicoRaccourcis[nom] = liste;
                    }
                    break;
            }
        }
        return param;
    }

    public void save()
    {
        List<string> lignes = new List<string>();
        lignes.Add("repertoireSvg=" + repertoireSvg);
        lignes.Add("scenarioProchaineDemarrage=" + scenarioProchaineDemarrage);
        lignes.Add("bDemarrerAutoScenario=" + bDemarrerAutoScenario);
        lignes.Add("bProposerAssistantDemarrage=" + bProposerAssistantDemarrage);
        lignes.Add("bFermerAvecFenetrePrincipale=" + bFermerAvecFenetrePrincipale);
        lignes.Add("bSouvenirIdentifiant=" + bSouvenirIdentifiant);
        lignes.Add("bSeSouvenirMotDePasse=" + bSeSouvenirMotDePasse);
        lignes.Add("bResterConnecter=" + bResterConnecter);
        if (bSouvenirIdentifiant)
            lignes.Add("CompteNom=" + CompteNom);
        if (bSeSouvenirMotDePasse)
            lignes.Add("motDePasseChiffre=" + Convert.ToBase64String(ProtectedData.Protect(Encoding.UTF8.GetBytes(motDePasse), null, DataProtectionScope.CurrentUser)));
        lignes.Add("adresseServeurLicence=" + adresseServeurLicence);
        foreach (KeyValuePair<string, List<CodeClavier>> kv in dicoRaccourcis)
        {
            lignes.Add(kv.Key + "=" + string.Join(";", kv.Value.Select(cc => cc.scanCodes + "," + cc.flag)));
        }
        Directory.CreateDirectory(Path.GetDirectoryName(donneNomFichier()));
        File.WriteAllLines(donneNomFichier(), lignes);
    }

    #endregion

    #region Démarrage

    /// <summary>
    /// Répertoire par défaut des scénarios (dans Mes documents), créé s'il manque.
    /// </summary>
    public void initDirectory()
    {
        repertoireSvg = donneRepertoireParDefaut();
        Directory.CreateDirectory(repertoireSvg);
    }

    public void paramétrerScenarioProchainDemarrage()
    {
        OpenFileDialog fd = new OpenFileDialog();
        fd.Filter = "Scénario (*.scn)|*.scn";
        fd.InitialDirectory = repertoireSvg;
        if (fd.ShowDialog() == DialogResult.OK)
        {
            scenarioProchaineDemarrage = fd.FileName;
            if (ChangementScenarioProchainDemarrageHooked != null)
                ChangementScenarioProchainDemarrageHooked();
        }
    }

    /// <summary>
    /// Le programme démarre avec l'ordinateur : sa valeur dans la clé Run de l'utilisateur.
    /// </summary>
    public bool bDemarrerAuto
    {
        get
        {
            using (RegistryKey cle = Registry.CurrentUser.OpenSubKey(cleDemarrage))
            {
                return cle != null && cle.GetValue(Static.nomLogiciel) != null;
            }
        }
        set
        {
            using (RegistryKey cle = Registry.CurrentUser.CreateSubKey(cleDemarrage))
            {
                if (value)
                    cle.SetValue(Static.nomLogiciel, "\"" + Application.ExecutablePath + "\"");
                else
                    cle.DeleteValue(Static.nomLogiciel, false);
            }
        }
    }

    #endregion

    #region Raccourcis

    public List<string> donneListeTypeAction()
    {
        return new List<string> { titreDemarrerCaptureFlux, titreArreterCaptureFlux, titreJouerScenario, titreStopperScenario };
    }

    public void setClés(string typeAction, List<CodeClavier> listeClé)
    {
        dicoRaccourcis[typeAction] = listeClé;
    }

    public List<CodeClavier> donneListeCléSelectionnée(string typeAction)
    {
        return new List<CodeClavier>(dicoRaccourcis[typeAction]);
    }

    /// <summary>
    /// Les noms des touches du raccourci, ex. "Ctrl Gauche + F11".
    /// </summary>
    public string donneTexteSequence(string typeAction)
    {
        return string.Join(" + ", dicoRaccourcis[typeAction].Select(cc => Static.dicoCodeTouche[cc]));
    }

    public List<CodeClavier> donnelistDemarrerCaptureFlux() { return donneListeCléSelectionnée(titreDemarrerCaptureFlux); }
    public List<CodeClavier> donnelistArreterCaptureFlux() { return donneListeCléSelectionnée(titreArreterCaptureFlux); }
    public List<CodeClavier> donnelistJouerScenario() { return donneListeCléSelectionnée(titreJouerScenario); }
    public List<CodeClavier> donnelistStopperScenario() { return donneListeCléSelectionnée(titreStopperScenario); }

    #endregion

    #region Compte et licence

    /// <summary>
    /// Interroge le serveur de licence (GET http://adresse/licence?...) : lignes nom=valeur.
    /// Lève une exception si le serveur ne répond pas.
    /// </summary>
    private Dictionary<string, string> interrogerServeur()
    {
        string url = "http://" + adresseServeurLicence + "/licence?nom=" + Uri.EscapeDataString(CompteNom)
            + "&mdp=" + Uri.EscapeDataString(motDePasse)
            + "&mac=" + Uri.EscapeDataString(ClasseMac.DonneInfoMac())
            + "&type=" + Uri.EscapeDataString(Static.typelicence)
            + "&version=" + Uri.EscapeDataString(Static.version);
        HttpWebRequest requete = (HttpWebRequest)WebRequest.Create(url);
        requete.Timeout = 5000;
        Dictionary<string, string> reponse = new Dictionary<string, string>();
        using (WebResponse wr = requete.GetResponse())
        using (StreamReader sr = new StreamReader(wr.GetResponseStream()))
        {
            string ligne;
            while ((ligne = sr.ReadLine()) != null)
            {
                int i = ligne.IndexOf('=');
                if (i > 0)
                    reponse[ligne.Substring(0, i)] = ligne.Substring(i + 1);
            }
        }
        return reponse;
    }

    /// <summary>
    /// Le serveur de licence répond-il ?
    /// </summary>
    public bool testConnection()
    {
        try
        {
            interrogerServeur();
            return true;
        }
        catch
        {
            return false;
        }
    }

    /// <summary>
    /// Retient le compte et dit si le serveur de licence le reconnaît.
    /// </summary>
    public bool setMotDePasse(string identifiant, string motDePasse)
    {
        CompteNom = identifiant;
        this.motDePasse = motDePasse;
        try
        {
            return interrogerServeur()["identifiant"] == "1";
        }
        catch
        {
            return false;
        }
    }

    /// <summary>
    /// Demande au serveur l'état de la licence du compte (dans un thread) et lève InfoLicenceMajEvent ;
    /// -1 licences quand le serveur ne répond pas.
    /// </summary>
    public void CompteVerificationImmediate()
    {
        Thread t = new Thread(verifierLicence);
        t.IsBackground = true;
        t.Start();
    }

    private void verifierLicence()
    {
        activiteLicence actlic;
        try
        {
            Dictionary<string, string> reponse = interrogerServeur();
            actlic.nbLicence = int.Parse(reponse["nbLicence"]);
            actlic.nbLicenceUtilise = int.Parse(reponse["nbLicenceUtilise"]);
            actlic.autorise = reponse["identifiant"] == "1" && reponse["autorise"] == "1";
        }
        catch
        {
            actlic.nbLicence = -1;
            actlic.nbLicenceUtilise = -1;
            actlic.autorise = false;
        }
        lock (verrou)
        {
            derniereActivite = actlic;
        }
        if (InfoLicenceMajEvent != null)
            InfoLicenceMajEvent(actlic);
    }

    /// <summary>
    /// Appelé quand un scénario commence à jouer : sans licence autorisée, il sera arrêté
    /// Static.nbMinutesFree minutes plus tard.
    /// </summary>
    public void CompteResetVerification()
    {
        contexteJeu = SynchronizationContext.Current;
        lock (verrou)
        {
            debutUsage = DateTime.Now;
            surveillanceArmee = true;
            jeuVu = false;
        }
        CompteVerificationImmediate();
        if (threadSurveillance == null)
        {
            threadSurveillance = new Thread(surveillerUsage);
            threadSurveillance.IsBackground = true;
            threadSurveillance.Name = "Licence";
            threadSurveillance.Start();
        }
    }

    private void surveillerUsage()
    {
        while (true)
        {
            Thread.Sleep(100);
            lock (verrou)
            {
                if (!surveillanceArmee)
                    continue;
                if (Scenario.globalWaiting)
                    jeuVu = true;
                else if (jeuVu)
                {
                    // le scénario s'est terminé avant la limite
                    surveillanceArmee = false;
                    continue;
                }
                if ((DateTime.Now - debutUsage).TotalMinutes < Static.nbMinutesFree)
                    continue;
                surveillanceArmee = false;
                if (derniereActivite.autorise || !Scenario.globalWaiting)
                    continue;
            }
            // arrêt comme le bouton Stop (Scenario.stop), redit une fois si un déclencheur démarrait juste
            Scenario.globalWaiting = false;
            Thread.Sleep(500);
            Scenario.globalWaiting = false;
            prevenirArret();
        }
    }

    private void prevenirArret()
    {
        string texte = "Usage non attribué à une licence : le scénario a été arrêté après " + Static.nbMinutesFree + " minutes.\n"
            + "Pour acquérir une licence d'usage complète, rendez vous sur '" + Static.addressServeur + "'.";
        contexteJeu.Post(delegate { MessageBox.Show(texte, Static.nomLogiciel, MessageBoxButtons.OK, MessageBoxIcon.Information); }, null);
    }

    #endregion
}
