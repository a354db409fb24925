using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using Action = GardaVel.Action;

/// <summary>
/// Fenêtre principale : éditeur du scénario (barre d'outils, zone de dessin, panneau des paramètres, légende, assistant).
/// Les composants lui envoient leurs ordres par Static.listeOrdre ; un thread les prend et les exécute dans le thread graphique.
/// </summary>
public partial class FPrincipale : Form
{
    public enum CodeClignotage
    {
        rien, assistant, declencheur, action, alternative, terminale, transition, supprimer, schlem, couleur, vérifier, exécuter,
        actio_ajouter, actio_ajouterTacheExistante, actio_panelTypeTache, actio_sequenceEnregistrer, actio_sequenceTypePériphériques,
        actio_OuvrirFichierOuCapturerImage, actio_EditerImage,
        action_OptionSouris, action_bAjouterS, action_btCapture, action_btEnregistrementClick, action_cbListeSéquence, action_lCoordonnee,
        action_pnlChoix, action_pnlClick, action_pnlMode, action_pnlSourceSaisie, action_pnlTypeEnregistrement, action_pnlTypePériphérique, action_tbChoix,
        alternative_Compteur, alternative_Horair, alternative_Timing
    }

    // contrôles du panneau des paramètres dont le nom n'est pas celui qui suit le préfixe du code
    private static Dictionary<CodeClignotage, string> dicoNomClignotant = new Dictionary<CodeClignotage, string>()
    {
        { CodeClignotage.actio_ajouter, "bAjouter" },
        { CodeClignotage.actio_ajouterTacheExistante, "lvListe" },
        { CodeClignotage.actio_panelTypeTache, "pnlMode" },
        { CodeClignotage.actio_sequenceEnregistrer, "bAjouterS" },
        { CodeClignotage.actio_sequenceTypePériphériques, "pnlTypeEnregistrement" },
        { CodeClignotage.actio_OuvrirFichierOuCapturerImage, "bCapturer" },
        { CodeClignotage.actio_EditerImage, "bEditer" },
        { CodeClignotage.alternative_Compteur, "nupCompteur" },
        { CodeClignotage.alternative_Horair, "dtpHoraireDebut" },
        { CodeClignotage.alternative_Timing, "nupTiming" }
    };

    internal Scenario scenario;
    private Thread threadOrdres;
    private ListeOrdre listeOrdre;
    private volatile bool fin = false;

    // édition
    private ToolStripButton boutonInsertion = null;
    private bool modeTransition = false;
    private Transition transitionEnConstruction = null;
    private ComposantMacro composantEnMouvement = null;
    internal AZoneParam actuel = null;
    private int nbTâchesAffichées = 0;
    private bool modeCouleur = false;
    private Point memoScrollParametres = new Point(0, 0);

    // lecture
    private FormStopPlaying fsp = null;

    // assistant
    private bool bAssistant = false;
    private Queue<Message> messagesSuivants = new Queue<Message>();
    internal object objetClignotant = null;
    private Color couleurClignotant;
    private int nbClignotements = 0;

    private bool quitter = false;

    public FPrincipale()
    {
        Static.initTabTouche();
        Static.Parametre = ParametreApplication.charger();
        Static.genereDicoBitmapIcone();
        Alternative.generateTab();
        Declencheur.generateTab();
        Static.listeOrdre = new ListeOrdre();
        listeOrdre = Static.listeOrdre;

        InitializeComponent();
        notifyIcon.Visible = true;

        threadOrdres = new Thread(boucleOrdres);
        threadOrdres.Name = "Ordres";
        threadOrdres.IsBackground = true;
        threadOrdres.Start();
        // détruite sans être fermée, la fenêtre arrête aussi son thread d'ordres
        Disposed += delegate { fin = true; };

        razCompteurs();
        scenario = new Scenario("Nouveau scénario", pnlParametres.Controls, this, tp);
        majTitre();

        if (Static.Parametre.bProposerAssistantDemarrage)
        {
            bAssistant = true;
            afficherMessage(Message.msgAccueil, Message.msgQueFaire);
        }
    }

    private void FPrincipale_Shown(object sender, EventArgs e)
    {
        // une seule fois : Mono relance Shown à chaque fois que la fenêtre est remontrée
        Shown -= FPrincipale_Shown;
        if (Static.Parametre.bDemarrerAutoScenario && File.Exists(Static.Parametre.scenarioProchaineDemarrage))
        {
            ouvrir(Static.Parametre.scenarioProchaineDemarrage);
            jouer();
        }
    }

    #region ordres

    private void boucleOrdres()
    {
        while (!fin)
        {
            Ordre ordre = listeOrdre.prendre(100);
            if (ordre == null)
                continue;
            while (!fin && !IsHandleCreated)
                Thread.Sleep(50);
            if (fin)
                return;
            try
            {
                Invoke(new MethodInvoker(delegate { traiterOrdre(ordre); }));
            }
            catch (ObjectDisposedException)
            {
                return;
            }
            catch (InvalidOperationException)
            {
                // fenêtre détruite entre-temps
            }
        }
    }

    private void traiterOrdre(Ordre ordre)
    {
        // les ordres des composants d'un autre scénario ne concernent pas cette fenêtre
        if (ordre.objOrdre is ComposantMacro && scenario.donneIndice((ComposantMacro)ordre.objOrdre) < 0)
            return;
        switch (ordre.numeroOrdre)
        {
            case CodeOrdre.click:
                traiterClick(ordre.objOrdre);
                break;
            case CodeOrdre.debutMoving:
                debutMoving((ComposantMacro)ordre.objOrdre);
                break;
            case CodeOrdre.sourisBouge:
                sourisBouge((Point)ordre.objOrdre);
                break;
            case CodeOrdre.finMoving:
                finMoving();
                break;
            case CodeOrdre.selection:
                afficherContexte((AZoneParam)ordre.objOrdre);
                break;
            case CodeOrdre.deselection:
                if (ordre.objOrdre == actuel)
                    quitterContexte();
                break;
            case CodeOrdre.supprimerActuel:
                supprimer(ordre.objOrdre as ComposantMacro ?? actuel as ComposantMacro);
                break;
            case CodeOrdre.contexteDrawn:
                if (actuel != null)
                    actuel.drawLegende(lblLegende);
                // le panneau d'une action est redessiné après l'ajout d'une tâche
                if (actuel is Action)
                {
                    if (((Action)actuel).NbTâches > nbTâchesAffichées)
                        afficherMessage(Message.msgActionTâcheAjoutée);
                    nbTâchesAffichées = ((Action)actuel).NbTâches;
                }
                break;
            case CodeOrdre.memoScroll:
                memoScrollParametres = new Point(-pnlParametres.AutoScrollPosition.X, -pnlParametres.AutoScrollPosition.Y);
                break;
            case CodeOrdre.unScroll:
                pnlParametres.AutoScrollPosition = new Point(0, 0);
                break;
            case CodeOrdre.scollToBottom:
                pnlParametres.AutoScrollPosition = memoScrollParametres;
                break;
            case CodeOrdre.changementTacheAction:
                messageTache((Action)ordre.objOrdre);
                break;
            case CodeOrdre.choixTache:
                messageChoixTache((string)ordre.objOrdre);
                break;
            case CodeOrdre.debutCapture:
                afficherMessage(Message.msgDebutCapture, Message.msgCapture);
                break;
            case CodeOrdre.alternative_ListeImages:
            case CodeOrdre.alternative_Image:
                afficherMessage(Message.msgalternative_Image, Message.msgalternative_ImageEditer);
                break;
            case CodeOrdre.alternative_Compteur:
                afficherMessage(Message.msgalternative_Compteur);
                break;
            case CodeOrdre.alternative_Horaire:
                afficherMessage(Message.msgalternative_Horaire);
                break;
            case CodeOrdre.alternative_Timing:
                afficherMessage(Message.msgalternative_Timing);
                break;
            case CodeOrdre.alternative_Duree:
                afficherMessage(Message.msgalternative_Duree);
                break;
        }
    }

    private void traiterClick(object obj)
    {
        if (obj is ClickObjet)
        {
            ClickObjet co = (ClickObjet)obj;
            if (co.zoneGraphique == null)
                clickFond(co.coordonneesClick, co.boutonClick);
            else
                clickComposant((ZoneGraphique)co.zoneGraphique, co.coordonneesClick);
        }
        else if (obj is ComposantMacro)
        {
            selectionner((ComposantMacro)obj);
            if (obj is Action)
                messageTache((Action)obj);
        }
    }

    // click sur le fond de la zone de dessin (coordonnées du dessin)
    private void clickFond(Point pt, MouseButtons bouton)
    {
        if (transitionEnConstruction != null)
        {
            if (bouton == MouseButtons.Right)
                transitionEnConstruction.unsetLast();
            else
                transitionEnConstruction.addRectangleIntermédiaire(pt);
            cc.Refresh();
            return;
        }
        if (boutonInsertion != null)
        {
            if (bouton == MouseButtons.Left)
                inserer(pt);
            return;
        }
        if (modeTransition)
            return;
        scenario.setCodeSelection(false);
        afficherContexte(scenario);
        messageOptions();
        cc.Refresh();
    }

    // click sur une sortie ou une entrée d'un composant (coordonnées dans le composant) en mode transition
    private void clickComposant(ZoneGraphique zg, Point pt)
    {
        if (transitionEnConstruction == null)
        {
            if (modeTransition && zg.estLinkableDeclencheur(pt))
            {
                transitionEnConstruction = new Transition(pnlParametres.Controls, this, tp, cc, zg, pt, scenario);
                scenario.ajouter(transitionEnConstruction);
                scenario.SetComportementMouse(ComposantMacro.ComportementSouris.drawLinkabilityReceveur);
                afficherMessage(Message.msgTransitionSuite);
            }
        }
        else if (zg.estLinkableReception(pt))
        {
            Transition tr = transitionEnConstruction;
            transitionEnConstruction = null;
            tr.addDestination(zg, pt);
            scenario.SetComportementMouse(ComposantMacro.ComportementSouris.drawLinkabilityDeclencheur);
            afficherMessage(Message.msgTransitionInsérée, Message.msgRedessinage);
        }
        cc.Refresh();
    }

    private void inserer(Point pt)
    {
        ZoneGraphique zg;
        Message msg;
        if (boutonInsertion == tsbDeclencheur)
        {
            zg = new Declencheur(pt, false, pnlParametres.Controls, cc, tp, this, scenario, 1, 1000, 0);
            msg = Message.msgDeclencheurInséré;
        }
        else if (boutonInsertion == tsbAction)
        {
            zg = new Action(pt, 1000, pnlParametres.Controls, cc, tp, this, scenario);
            msg = Message.msgActionInsérée;
        }
        else if (boutonInsertion == tsbAlternative)
        {
            zg = new Alternative(pt, 1, null, pnlParametres.Controls, cc, tp, this, scenario);
            msg = Message.msgAlternativeInsérée;
        }
        else
        {
            zg = new Terminal(pt, pnlParametres.Controls, cc, tp, this, scenario);
            msg = Message.msgTerminalInséré;
        }
        scenario.ajouter(zg);
        selectionner(zg);
        if (zg is Action)
            afficherMessage(msg, Message.msgActionInsérée2, Message.msgActionVide);
        else
            afficherMessage(msg);
        cc.Refresh();
    }

    private void debutMoving(ComposantMacro cm)
    {
        if (composantEnMouvement != null || boutonInsertion != null || modeTransition)
            return;
        composantEnMouvement = cm;
        scenario.SetComportementMouse(ComposantMacro.ComportementSouris.Moving);
    }

    private void sourisBouge(Point pt)
    {
        if (composantEnMouvement != null)
            composantEnMouvement.bouger(pt.X, pt.Y);
        else if (transitionEnConstruction != null)
            transitionEnConstruction.setPositionLigneConstruction(pt);
    }

    private void finMoving()
    {
        if (composantEnMouvement == null)
            return;
        ComposantMacro cm = composantEnMouvement;
        composantEnMouvement = null;
        scenario.SetComportementMouse(ComposantMacro.ComportementSouris.Selection);
        selectionner(cm);
        cc.Refresh();
    }

    private void selectionner(ComposantMacro cm)
    {
        scenario.setCodeSelection(false, cm);
        cm.selectionne = true;
        afficherContexte(cm);
        cc.Refresh();
    }

    private void afficherContexte(AZoneParam zp)
    {
        if (actuel != null && actuel != zp)
            actuel.leaveContexte();
        actuel = zp;
        if (zp is Action)
            nbTâchesAffichées = ((Action)zp).NbTâches;
        zp.drawContexte();
        zp.drawLegende(lblLegende);
    }

    private void quitterContexte()
    {
        if (actuel != null)
            actuel.leaveContexte();
        actuel = null;
        lblLegende.Text = "";
    }

    private void rafraichirContexte()
    {
        AZoneParam zp = actuel ?? scenario;
        zp.leaveContexte();
        afficherContexte(zp);
    }

    private void supprimer(ComposantMacro cm)
    {
        if (cm == null)
        {
            afficherMessage(Message.msgSupprimer);
            return;
        }
        if (cm == actuel)
            quitterContexte();
        scenario.remove(cm);
        cc.Refresh();
    }

    #endregion

    #region souris et clavier de la zone de dessin

    private Point pointDessin(int x, int y)
    {
        return new Point(x + hsbDessin.Value, y + vsbDessin.Value);
    }

    // le ControlContainer ne transmet à Click, MouseMove, MouseUp que ce qui n'a touché aucun composant
    private void cc_Click(object sender, EventArgs e)
    {
        if (composantEnMouvement != null)
            return;
        MouseEventArgs me = (MouseEventArgs)e;
        Static.listeOrdre.ajouter(new Ordre(CodeOrdre.click, new ClickObjet(null, pointDessin(me.X, me.Y), me.Button)));
    }

    private void cc_MouseMove(object sender, MouseEventArgs e)
    {
        if (composantEnMouvement != null || transitionEnConstruction != null)
            Static.listeOrdre.ajouter(new Ordre(CodeOrdre.sourisBouge, pointDessin(e.X, e.Y)));
    }

    private void cc_MouseUp(object sender, MouseEventArgs e)
    {
        if (composantEnMouvement != null && e.Button == MouseButtons.Left)
            Static.listeOrdre.ajouter(new Ordre(CodeOrdre.finMoving, new ClickObjet(null, pointDessin(e.X, e.Y), e.Button)));
    }

    private void FPrincipale_KeyDown(object sender, KeyEventArgs e)
    {
        if (e.KeyCode == Keys.Delete && !pnlParametres.ContainsFocus)
            Static.listeOrdre.ajouter(new Ordre(CodeOrdre.supprimerActuel, cc));
    }

    private void hsbDessin_ValueChanged(object sender, EventArgs e)
    {
        cc.setScrollX(hsbDessin.Value);
        cc.Refresh();
    }

    private void vsbDessin_ValueChanged(object sender, EventArgs e)
    {
        cc.setScrollY(vsbDessin.Value);
        cc.Refresh();
    }

    #endregion

    #region barre d'outils

    private void tsbNouveau_Click(object sender, EventArgs e)
    {
        FChoixModele f = new FChoixModele();
        if (f.ShowDialog(this) == DialogResult.OK)
            nouveau(f.indiceModele);
        f.Dispose();
    }

    internal void nouveau(int indiceModele)
    {
        ouvrir(Static.listeNomDeFichierPreconçu[indiceModele]);
        scenario.nomFichier = "";
        majTitre();
    }

    private void tsbOuvrir_Click(object sender, EventArgs e)
    {
        OpenFileDialog ofd = new OpenFileDialog();
        ofd.Filter = "Scénario Simul'Me (*.scn)|*.scn";
        ofd.InitialDirectory = Static.Parametre.repertoireSvg;
        if (ofd.ShowDialog(this) == DialogResult.OK)
            ouvrir(ofd.FileName);
    }

    internal void ouvrir(string fichier)
    {
        arreterModes();
        quitterContexte();
        scenario.leaveContexte();
        scenario.clean();
        razCompteurs();
        scenario = new Scenario(fichier, 0, 0, pnlParametres.Controls, cc, this, tp, cc, cc.Height, cc.Width);
        majTitre();
        cc.Refresh();
    }

    private void razCompteurs()
    {
        Declencheur.razCompteur();
        Action.razCompteur();
        Alternative.razCompteur();
        Terminal.razCompteur();
        Transition.razCompteur();
    }

    private void majTitre()
    {
        if (scenario.nomFichier == "")
            Text = Static.nomLogiciel + " - " + scenario.nom;
        else
            Text = Static.nomLogiciel + " - " + Path.GetFileName(scenario.nomFichier);
    }

    private void tsbEnregistrer_Click(object sender, EventArgs e)
    {
        if (scenario.nomFichier == "")
            enregistrerSous();
        else
        {
            scenario.save(0, 0);
            majTitre();
        }
    }

    private void tsbEnregistrerSous_Click(object sender, EventArgs e)
    {
        enregistrerSous();
    }

    private void enregistrerSous()
    {
        SaveFileDialog sfd = new SaveFileDialog();
        sfd.Filter = "Scénario Simul'Me (*.scn)|*.scn";
        sfd.DefaultExt = "scn";
        sfd.InitialDirectory = Static.Parametre.repertoireSvg;
        sfd.FileName = scenario.nom;
        if (sfd.ShowDialog(this) == DialogResult.OK)
        {
            scenario.save(sfd.FileName, 0, 0);
            majTitre();
        }
    }

    private void tsbInsertion_Click(object sender, EventArgs e)
    {
        ToolStripButton bt = (ToolStripButton)sender;
        bool activer = bt != boutonInsertion;
        arreterModes();
        if (activer)
        {
            boutonInsertion = bt;
            bt.Checked = true;
            afficherMessage(Message.msgInsertion);
        }
    }

    private void tsbTransition_Click(object sender, EventArgs e)
    {
        bool activer = !modeTransition;
        arreterModes();
        if (activer)
        {
            modeTransition = true;
            tsbTransition.Checked = true;
            scenario.setCodeSelection(false);
            quitterContexte();
            scenario.SetComportementMouse(ComposantMacro.ComportementSouris.drawLinkabilityDeclencheur);
            afficherMessage(Message.msgTransitionDébut);
        }
    }

    // fin de l'insertion et du mode transition (une transition inachevée est retirée)
    private void arreterModes()
    {
        if (boutonInsertion != null)
        {
            boutonInsertion.Checked = false;
            boutonInsertion = null;
        }
        if (transitionEnConstruction != null)
        {
            scenario.remove(transitionEnConstruction);
            transitionEnConstruction = null;
        }
        if (modeTransition)
        {
            modeTransition = false;
            tsbTransition.Checked = false;
            scenario.SetComportementMouse(ComposantMacro.ComportementSouris.Selection);
        }
        cc.Refresh();
    }

    private void tsbSupprimer_Click(object sender, EventArgs e)
    {
        supprimer(actuel as ComposantMacro);
    }

    private void tsbRedessiner_Click(object sender, EventArgs e)
    {
        arreterModes();
        scenario.redessiner();
        cc.Refresh();
    }

    private void tsbCouleur_Click(object sender, EventArgs e)
    {
        modeCouleur = !modeCouleur;
        tsbCouleur.Checked = modeCouleur;
        Static.setModeColor(modeCouleur);
        scenario.setModeColorTransition(modeCouleur);
        cc.Refresh();
    }

    private void tsbVerifier_Click(object sender, EventArgs e)
    {
        scenario.check();
        scenario.showCheck(true);
        rafraichirContexte();
        if (scenario.estOk())
            afficherMessage(Message.msgFélicitation);
        else
            afficherMessage(Message.msgCheck);
        cc.Refresh();
    }

    private void tsbJouer_Click(object sender, EventArgs e)
    {
        jouer();
    }

    private void jouer()
    {
        arreterModes();
        scenario.check();
        if (!scenario.estOk())
        {
            scenario.showCheck(true);
            rafraichirContexte();
            afficherMessage(Message.msgCheck);
            cc.Refresh();
            return;
        }
        scenario.setModeTransition(false);
        lancerLecture(true);
    }

    public void playTransition(Transition tr)
    {
        arreterModes();
        scenario.setModeTransition(true);
        scenario.setTransition(tr);
        lancerLecture(false);
    }

    private void lancerLecture(bool listeDeclencheurs)
    {
        fsp = new FormStopPlaying();
        scenario.finScenario = null;
        fsp.scenar = scenario;
        scenario.finScenario += new Scenario.finDeScenarioHandler(finLecture);
        if (listeDeclencheurs && scenario.donneListeDeclencheurInitial().Count > 1)
            fsp.modeListDeclencheur();
        Hide();
        fsp.Show();
        fsp.declenchePlaying();
    }

    // appelée par le thread du scénario à sa fin
    private void finLecture()
    {
        FormStopPlaying.bClosingFSP = true;
        BeginInvoke(new MethodInvoker(delegate
        {
            if (fsp != null && !fsp.IsDisposed)
                fsp.Close();
            fsp = null;
            scenario.setModeTransition(false);
            Show();
        }));
    }

    private void tsbParametres_Click(object sender, EventArgs e)
    {
        FormParamètres f = new FormParamètres(Static.Parametre);
        f.ShowDialog(this);
        Static.Parametre.save();
    }

    private void tsbAssistant_Click(object sender, EventArgs e)
    {
        bAssistant = !bAssistant;
        if (bAssistant)
            afficherMessage(Message.msgAccueil, Message.msgQueFaire);
        else
            fermerAssistant();
    }

    #endregion

    #region assistant

    private void afficherMessage(Message msg, params Message[] suite)
    {
        if (!bAssistant)
            return;
        messagesSuivants = new Queue<Message>(suite);
        montrerMessage(msg);
    }

    private void montrerMessage(Message msg)
    {
        lblTitreAssistant.Text = msg.Titre;
        lblTexteAssistant.Text = msg.Contenu;
        btSuivant.Visible = messagesSuivants.Count > 0;
        pnlAssistant.Visible = true;
        tsbAssistant.Checked = true;
        clignoter(msg.CClignotage, msg.Duree, msg.Repetition);
    }

    private void btSuivant_Click(object sender, EventArgs e)
    {
        if (messagesSuivants.Count > 0)
            montrerMessage(messagesSuivants.Dequeue());
    }

    private void btFermerAssistant_Click(object sender, EventArgs e)
    {
        bAssistant = false;
        fermerAssistant();
    }

    private void fermerAssistant()
    {
        arreterClignotement();
        pnlAssistant.Visible = false;
        tsbAssistant.Checked = false;
    }

    // options proposées après un click sur le fond du scénario
    private void messageOptions()
    {
        if (scenario.isEmpty())
            afficherMessage(Message.msgPropositionDeclencheur);
        else if (scenario.ADeclencheurSeul)
            afficherMessage(Message.msg3options, Message.msgPropositionActions, Message.msgPropositionAlternative, Message.msgPropositionDeclencheur);
        else if (scenario.ManqueTransitionEntrant || scenario.ManqueTransitionSortant)
            afficherMessage(Message.msg5optionsAvecTransition, Message.msgPropositionActions, Message.msgPropositionAlternative, Message.msgPropositionDeclencheur, Message.msgPropositionTransition, Message.msgPropositionTerminal);
        else
        {
            scenario.check();
            if (scenario.estOk())
                afficherMessage(Message.msgScénarComplet);
            else
                afficherMessage(Message.msg4optionsSansTransitions, Message.msgPropositionActions, Message.msgPropositionAlternative, Message.msgPropositionDeclencheur, Message.msgPropositionTerminal);
        }
    }

    private void messageTache(Action action)
    {
        // l'action a pu quitter le panneau avant que l'ordre n'arrive
        if (!action.contexteDrawn)
            return;
        if (action.NbTâches == 0)
        {
            afficherMessage(Message.msgActionVide);
            return;
        }
        Tache tache = action.TacheAct;
        if (tache == null)
        {
            afficherMessage(Message.msgActionPasVide);
            return;
        }
        // le détail de chaque ligne de "Vous pouvez :", dans l'ordre du message
        Message[] suiteCoordonnees = { Message.msgActionsubStringEnregistrerCoordonnées, Message.msgActionsubStringCapturerCoordonnées, Message.msgActionsubStringChangerModeClick, Message.msgActionsubStringSiSourisClick, Message.msgActionsubStringActionOuSequence };
        Message[] suiteImage = { Message.msgActionsubStringChangerImage, Message.msgActionsubStringEditerZoneRecherchée, Message.msgActionsubStringChangerModeClick, Message.msgActionsubStringSiSourisClick, Message.msgActionsubStringActionOuSequence };
        Message[] suiteSaisie = { Message.msgActionsubStringClavierOrigineSaisie, Message.msgActionsubStringPeriphériqueUtilisé, Message.msgActionsubStringActionOuSequence };
        Message[] suiteSequence = { Message.msgActionsubStringEnregistrerSequence, Message.msgActionsubStringChangerPeriphériqueOrigine, Message.msgActionsubStringActionOuSequence };
        if (tache.sequenceEnregistrée)
        {
            afficherMessage(Message.msgActionenvoiSuiteToucheEnregistrée, suiteSequence);
            return;
        }
        switch (tache.type)
        {
            case Tache.typeTache.clickAbsolu: afficherMessage(Message.msgActionclickAbsolu, suiteCoordonnees); break;
            case Tache.typeTache.positionneAbsolu: afficherMessage(Message.msgActionpositionneAbsolu, suiteCoordonnees); break;
            case Tache.typeTache.clickImage: afficherMessage(Message.msgActionclickImage, suiteImage); break;
            case Tache.typeTache.positionneImage: afficherMessage(Message.msgActionpositionneImage, suiteImage); break;
            case Tache.typeTache.saisiTexte: afficherMessage(Message.msgActionsaisiTexte, suiteSaisie); break;
            case Tache.typeTache.saisiCompteur: afficherMessage(Message.msgActionsaisiCompteur, suiteSaisie); break;
            case Tache.typeTache.envoiSuiteClavierSouris: afficherMessage(Message.msgActionenvoiSuiteClavierSouris, suiteSequence); break;
            case Tache.typeTache.envoiSuiteSouris: afficherMessage(Message.msgActionenvoiSuiteSouris, suiteSequence); break;
            case Tache.typeTache.envoiSuiteTouche: afficherMessage(Message.msgActionenvoiSuiteTouche, suiteSequence); break;
        }
    }

    // le message du choix fait dans le panneau d'une tâche (nom du contrôle choisi)
    private void messageChoixTache(string choix)
    {
        switch (choix)
        {
            case "rbUnique": afficherMessage(Message.msgClicUnique); break;
            case "rbSequence": afficherMessage(Message.msgclicSequence, Message.msgActionModeSequence); break;
            case "rbSouris": afficherMessage(Message.msgclicSouris, Message.msgActionSourisChoisie); break;
            case "rbSeqClavierSouris":
            case "rbSeqSouris":
            case "rbSeqClavier": afficherMessage(Message.msgActionCliquerEnregistrer); break;
            case "bAjouterS": afficherMessage(Message.msgActionCliquerEnregistrerDebut); break;
        }
    }

    // le contrôle nommé par le code clignote 'repetition' fois toutes les 'duree' ms
    private void clignoter(CodeClignotage code, int duree, int repetition)
    {
        arreterClignotement();
        object obj = donneObjetClignotant(code);
        if (obj == null || repetition <= 0)
            return;
        objetClignotant = obj;
        couleurClignotant = donneCouleur(obj);
        nbClignotements = repetition * 2;
        timerClignotement.Interval = Math.Max(1, duree);
        timerClignotement.Start();
    }

    private void timerClignotement_Tick(object sender, EventArgs e)
    {
        nbClignotements--;
        if (nbClignotements <= 0)
            arreterClignotement();
        else
            setCouleur(objetClignotant, nbClignotements % 2 == 1 ? Color.Orange : couleurClignotant);
    }

    private void arreterClignotement()
    {
        timerClignotement.Stop();
        if (objetClignotant != null)
            setCouleur(objetClignotant, couleurClignotant);
        objetClignotant = null;
    }

    private object donneObjetClignotant(CodeClignotage code)
    {
        switch (code)
        {
            case CodeClignotage.rien: return null;
            case CodeClignotage.assistant: return tsbAssistant;
            case CodeClignotage.declencheur: return tsbDeclencheur;
            case CodeClignotage.action: return tsbAction;
            case CodeClignotage.alternative: return tsbAlternative;
            case CodeClignotage.terminale: return tsbTerminal;
            case CodeClignotage.transition: return tsbTransition;
            case CodeClignotage.supprimer: return tsbSupprimer;
            case CodeClignotage.schlem: return splitContainer;
            case CodeClignotage.couleur: return tsbCouleur;
            case CodeClignotage.vérifier: return tsbVerifier;
            case CodeClignotage.exécuter: return tsbJouer;
        }
        string nomControle;
        if (!dicoNomClignotant.TryGetValue(code, out nomControle))
            nomControle = code.ToString().Substring(code.ToString().IndexOf('_') + 1);
        Control[] trouves = pnlParametres.Controls.Find(nomControle, true);
        if (trouves.Length == 0)
            return null;
        return trouves[0];
    }

    private static Color donneCouleur(object obj)
    {
        if (obj is ToolStripItem)
            return ((ToolStripItem)obj).BackColor;
        return ((Control)obj).BackColor;
    }

    private static void setCouleur(object obj, Color couleur)
    {
        if (obj is ToolStripItem)
            ((ToolStripItem)obj).BackColor = couleur;
        else
            ((Control)obj).BackColor = couleur;
    }

    #endregion

    #region fermeture et icône de notification

    private void FPrincipale_FormClosing(object sender, FormClosingEventArgs e)
    {
        if (!quitter && e.CloseReason == CloseReason.UserClosing && !Static.Parametre.bFermerAvecFenetrePrincipale)
        {
            e.Cancel = true;
            Hide();
            return;
        }
        fin = true;
        notifyIcon.Visible = false;
    }

    private void notifyIcon_Ouvrir(object sender, EventArgs e)
    {
        Show();
        WindowState = FormWindowState.Normal;
        Activate();
    }

    private void notifyIcon_Quitter(object sender, EventArgs e)
    {
        quitter = true;
        Close();
    }

    #endregion
}
