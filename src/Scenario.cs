/*
 * Holds the ordered list of macro components that make up a scenario, rebuilds it from an XML file
 * and writes it back, draws the scenario's validation, name and description controls, and plays it
 * on a background thread. Loading builds the ordinary components first, then retries every index
 * that failed as a transition, using a map from XML index to component. Playback starts in play,
 * which runs threadPlaying: that method either follows a chain from a starting transition, or
 * repeatedly plays the earliest due Declencheur and re-sorts the rest. The static globalWaiting
 * flag is the run switch checked by every waiting loop, and pausing blocks on autoEvent until
 * rePlay signals it. Status and countdown text go to the FormStopPlaying held in fsp.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.IO;
using System.Threading;
using System.Xml;
using System.Xml.XPath;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Drawing;

public class Scenario : AZoneParam {
    private string _nomFichier = "";
    private string description = "";
    /// <summary>
    /// Static, so it is shared by every Scenario. It is set true when playback starts and false by
    /// stop() or at the end of threadPlaying; the loops in attendreDuree, playDeclencheur and
    /// threadPlaying exit once it is false.
    /// </summary>
    public static bool globalWaiting = false;
    /// <summary>
    /// Order matters: a component's position is the index passed to its save call and the one
    /// returned by donneIndice.
    /// </summary>
    private List<ComposantMacro> listeZoneGraphique;
    /// <summary>
    /// Static, created by launchWindowsChargement and closed by endLoading, so only one loading
    /// window is tracked at a time.
    /// </summary>
    public static FChargement FormChargement;
    /// <summary>
    /// Set by InfoCache so a second hide does not overwrite the saved location in InfoMémoLoc
    /// before InfoMontre restores it.
    /// </summary>
    private bool InfoCacher = false;
    private Point InfoMémoLoc;
    /// <summary>
    /// Polling step of attendreDuree in milliseconds: the wait loop sleeps in 30 ms slices and does
    /// one final shorter sleep for the remainder.
    /// </summary>
    private int stepAttente = 30;
    /// <summary>
    /// When true, threadPlaying plays the chain starting at transitionDepart instead of scheduling
    /// the triggers.
    /// </summary>
    private bool modeTransition = false;
    private Transition transitionDepart = null;

    [DllImport("User32.dll")]
    private static extern void SetCursorPos(int X, int Y);
    [DllImport("user32.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.StdCall)]
    static extern int GetCursorPos(ref POINT lpPoint);
    [DllImport("user32.dll", CallingConvention = CallingConvention.StdCall)]
    static extern void mouse_event(uint dwFlags, uint dx, uint dy, uint dwData, int dwExtraInfo);
    
    /// <summary>
    /// Static, replaced by each play call. While paused, the scenario thread blocks on it, and
    /// rePlay sets it to wake that thread.
    /// </summary>
    private static AutoResetEvent autoEvent;
    private FormStopPlaying fsp;
    private DateTime InstantDepart; // instant du lancement du scénario
    private Thread threadScenario = null;

    public delegate void finDeScenarioHandler();
    /// <summary>
    /// Invoked on the scenario thread once playback ends, before the final "Terminé !" text is
    /// shown.
    /// </summary>
    public finDeScenarioHandler finScenario;



    /// <summary>
    /// Builds an empty scenario; components are added later with ajouter.
    /// </summary>
    public Scenario(string _nom, Control.ControlCollection _colParam, FPrincipale _fInvoke, ToolTip _tp)
        : base(_nom,  _colParam,  _fInvoke, _tp) {
        listeZoneGraphique = new List<ComposantMacro>();
    }

    public bool isEmpty() {
        return listeZoneGraphique.Count == 0;
    }

    // generateur de scénario à partir d'un fichier xml
    public Scenario(string fileName, int scrollBarH, int scrollBarV, Control.ControlCollection _colParam, ControlContainer _colPb, FPrincipale _fInvoke, ToolTip _tp, ControlContainer _sc, int hauteur, int largeur) : base("", _colParam, _fInvoke, _tp) {
        // création de la fenetre de chargement, sur ce thread : libgdiplus (Pango) ne dessine pas de texte sur deux threads à la fois
        _fInvoke.Hide();
        // The window is created before the try block, so the finally block has a form to close
        // even if parsing fails.
        launchWindowsChargement();

        try {
            listeZoneGraphique = new List<ComposantMacro>();
            nomFichier = fileName;

            XmlDocument doc = new XmlDocument();
            // With no resolver, external DTDs and entities referenced by the file are not fetched.
            doc.XmlResolver = null;
            doc.Load(fileName);
            XPathNavigator nav = doc.CreateNavigator();

            nom = Static.interrogeXml(nav, "/Scenario/nom");
            description = Static.interrogeXml(nav, "/Scenario/description");

            // int.Parse throws if a saved scroll value is missing or not a number; the finally
            // block still closes the loading window and shows the main form, and the exception
            // propagates.
            int scrollBarHS = int.Parse(Static.interrogeXml(nav, "/Scenario/scrollBarH"));
            int scrollBarVS = int.Parse(Static.interrogeXml(nav, "/Scenario/scrollBarV"));

            Dictionary<int, ComposantMacro> dicoCode = new Dictionary<int, ComposantMacro>();
            List<int> ListePb = new List<int>();
            // traitement de tout les noeuds
            int taille = Static.indiceMaxXmlNav(nav, "/Scenario/composantMacro/nom")-1;
            for (int i = 0; i <= taille; i++) {
                FormChargement.setInfoText("Composant : "+(i+1)+" / "+(taille+1));
                // A null result means index i could not be built as an ordinary component; that
                // index is kept in ListePb for the transition pass.
                ComposantMacro zg=ComposantMacro.loadXmlComposant(nav, i,_colParam,_colPb,_fInvoke,_tp,this);
                if (zg != null) {
                    // The key is the XML index, not the list position; the two differ as soon as
                    // one index has been put aside as a problem.
                    dicoCode.Add(i, zg);
                    listeZoneGraphique.Add(zg);
                    if (zg is ZoneGraphique) {
                        ((ZoneGraphique)zg).decalLargeur();
                    }
                } else {
                    ListePb.Add(i);
                }
            }
            // traitement des transitions
            for (int i = 0; i < ListePb.Count; i++) {
                int j=ListePb[i];
                ComposantMacro zg = ComposantMacro.loadXmlTransition(nav, j, _colParam, _colPb, _fInvoke, _tp, this,_sc,dicoCode);
                if (zg != null) listeZoneGraphique.Add(zg);
            }
            ListePb.Clear();
            dicoCode.Clear();


            // Shifts everything by the difference between the saved and current scroll positions.
            // For example, saved scrollBarHS 100 and current scrollBarH 40 give x = -40 + 100 =
            // 60.
            deplacementRelatif(-scrollBarH+scrollBarHS, -scrollBarV+scrollBarVS,hauteur,largeur );
        } finally {
            // on libere les threads
            endLoading(_fInvoke);
        }
        
    }

    /// <summary>
    /// Closes the loading window and shows the main form again, which was hidden when loading
    /// began.
    /// </summary>
    private void endLoading(FPrincipale _fInvoke) {
        /// on ferme la fenetre de chargement
        FormChargement.Close();
        _fInvoke.Show();
        
    }


    private void launchWindowsChargement() {

        // Replaces the static reference, so only the newest loading window is the one endLoading
        // closes.
        FormChargement=new FChargement();
        FormChargement.Show();
        // cadre et texte dessinés avant que le chargement ne garde ce thread
        Application.DoEvents();
    }

    /// <summary>
    /// Appended at the end, so the new component is saved with the last index.
    /// </summary>
    public void ajouter(ComposantMacro zg) {
        listeZoneGraphique.Add(zg);
    }

    public void deplacer(int x, int y) {
        for (int i = 0; i < listeZoneGraphique.Count; i++) {
            ComposantMacro act = listeZoneGraphique[i];
            act.bouger(x, y);
        }
    }
    
    /// <summary>
    /// Sets every component's selection flag, then calls leaveContexte. The overload taking an
    /// exception does not call it.
    /// </summary>
    public void setCodeSelection(bool selection) {
        for (int i = 0; i < listeZoneGraphique.Count; i++) {
            ComposantMacro act = listeZoneGraphique[i];
            if (act.selectionne != selection)
                act.selectionne = selection;
        }
        leaveContexte();
    }

    /// <summary>
    /// Returns the index of the first component whose selection flag differs from selection, or
    /// Count if none does. For example, flags [true, true, false] with selection true give 2.
    /// </summary>
    public int countCodeSelection(bool selection) {
        int resultat = 0;
        for(resultat=0;resultat<listeZoneGraphique.Count;resultat++) {
            ComposantMacro act = listeZoneGraphique[resultat];
            if (act.selectionne != selection)
                return resultat;
        }
        return resultat;
    }

    public void selectionne() {
        drawContexte();
    }

    /// <summary>
    /// Except is compared by reference; that one component keeps its current flag.
    /// </summary>
    public void setCodeSelection(bool selection,object Except) {
        for (int i = 0; i < listeZoneGraphique.Count; i++) {
            ComposantMacro act = listeZoneGraphique[i];
            if (act.selectionne != selection)
                if(Except!=act)       
                    act.selectionne = selection;
        }
    }


    /// <summary>
    /// Returns true at the first component whose rectangle zgTest overlaps; an empty scenario gives
    /// false.
    /// </summary>
    public bool Empiete(ComposantMacro zgTest) {
        for (int i = 0; i < listeZoneGraphique.Count; i++) {
            ComposantMacro act = listeZoneGraphique[i];
            if (zgTest.Empiete(act.donneRectangle()))
                return true;
        }
        return false;
    }

    public void SetComportementMouse(ComposantMacro.ComportementSouris comportement) {
        for (int i = 0; i < listeZoneGraphique.Count; i++) {
            ComposantMacro act = listeZoneGraphique[i];
            act.comportementSouris = comportement;
        }
    }

    public string nomFichier {
        get { return _nomFichier; }
        set { _nomFichier = value; }
    }

    /// <summary>
    /// List.IndexOf returns -1 when cm is not in the scenario.
    /// </summary>
    public int donneIndice(ComposantMacro cm) {
        return listeZoneGraphique.IndexOf(cm);
    }


    public bool ADeclencheur {
        get {
            for (int i = 0; i < listeZoneGraphique.Count; i++) {
                ComposantMacro act = listeZoneGraphique[i];
                if (act is Declencheur)
                    return true;
            }
            return false;
        }
    }

    /// <summary>
    /// True only when the list holds exactly one component and it is a Declencheur; false when the
    /// list is empty or holds two or more components.
    /// </summary>
    public bool ADeclencheurSeul {
        get {
            if (listeZoneGraphique.Count > 1)
                return false;
            else {
                for (int i = 0; i < listeZoneGraphique.Count; i++) {
                    ComposantMacro act = listeZoneGraphique[i];
                    if (act is Declencheur)
                        return true;
                }
                return false;
            }
        }
    }



    /// <summary>
    /// Only ZoneGraphique components are asked; it returns true as soon as one of them reports a
    /// missing incoming transition.
    /// </summary>
    public bool ManqueTransitionEntrant {
        get {
            for (int i = 0; i < listeZoneGraphique.Count; i++) {
                ComposantMacro act = listeZoneGraphique[i];
                if (act is ZoneGraphique) {
                    ZoneGraphique zg = (ZoneGraphique)act;
                    if (zg.ManqueTransitionEntrant)
                        return true;
                }
            }
            return false;
        }
    }

    /// <summary>
    /// Same scan as ManqueTransitionEntrant, but for outgoing transitions.
    /// </summary>
    public bool ManqueTransitionSortant {
        get {
            for (int i = 0; i < listeZoneGraphique.Count; i++) {
                ComposantMacro act = listeZoneGraphique[i];
                if (act is ZoneGraphique) {
                    ZoneGraphique zg = (ZoneGraphique)act;
                    if (zg.ManqueTransitionSortant)
                        return true;
                }
            }
            return false;
        }
    }

    /// <summary>
    /// Rebuilds listeTextCheck from scratch: first every component's own results in list order,
    /// then the scenario-level errors. An empty scenario gets both the no-trigger and the
    /// no-component entries.
    /// </summary>
    public override List<InfoCheck> check() {
        listeTextCheck.Clear();

        bool ADeclencheur = false;
        bool ATerminal = false;
        for (int i = 0; i < listeZoneGraphique.Count; i++) {
            ComposantMacro zg = listeZoneGraphique[i];
            listeTextCheck.AddRange(zg.check());
            if (zg is Declencheur)
                ADeclencheur = true;
            if (zg is Terminal)
                ATerminal = true;
        }
        if (!ADeclencheur)
            listeTextCheck.Add(new InfoCheck(this, false, Static.dicoInfoCheck[InfoCheck.CodeCheck.pasDeDeclencheur]));
        if (listeZoneGraphique.Count == 0)
            listeTextCheck.Add(new InfoCheck(this, false, Static.dicoInfoCheck[InfoCheck.CodeCheck.pasDeComposantDansLeScenario]));

        return listeTextCheck;
    }

    /// <summary>
    /// Each component updates its own display before the base class handles the scenario itself.
    /// </summary>
    public override void showCheck(bool modeAffichage) {
        for (int i = 0; i < listeZoneGraphique.Count; i++) {
            ComposantMacro zg = listeZoneGraphique[i];
            zg.showCheck(modeAffichage);
        }
        base.showCheck(modeAffichage);
    }

    public override void drawContexte() {
        // The guard stops a second call from adding the labels and text boxes again.
        if (contexteDrawn) return;
        contexteDrawn = true;

        // The validation block comes first; the y it returns is where the name row starts.
        int y = drawContexteCheck(); // check de failles pour les scénarios

        //draw nom
        Label l = addLabel(0, y + espaceEntreLigne, "Nom :", Static.policeTitre1);
        TextBox tb = addInputBox(l.Location.X + l.Size.Width + 5, l.Location.Y, nom, colParam, "tbNomAction", Static.policeTitre1, widthName);
        // The handlers look the text box up in colParam by this control name, so the two must stay
        // in sync.
        tb.TextChanged += new EventHandler(tbNomAction_TextChanged);

        //draw description
        l = addLabel(l.Location.X, l.Location.Y + l.Size.Height + espaceEntreLigne, "Description : ", Static.policeTitre2);
        tb = addInputBox(l.Location.X + l.Size.Width + 5, l.Location.Y, description, colParam, "tbDescription", Static.policeTexte);
        tb.TextChanged += new EventHandler(tbDescription_TextChanged);

        base.drawContexte();

    }

    private void tbDescription_TextChanged(Object sender, EventArgs e) {
        description = ((TextBox)colParam["tbDescription"]).Text;
    }

    private void tbNomAction_TextChanged(Object sender, EventArgs e) {
        nom = ((TextBox)colParam["tbNomAction"]).Text;
    }


    /// <summary>
    /// Returns the next free vertical position: 0 when montreZoneErreur is false, or just below
    /// "Validation : OK" when there are no errors; otherwise each error appears as a red line below
    /// "Validation :".
    /// </summary>
    protected override int drawContexteCheck() {
        int y = 0;
        if (montreZoneErreur) {
            check();

            Label l;
            if (estOk()) {
                l = addLabel(0, 0, "Validation : OK", Static.policeTitre2);
                return l.Location.Y + l.Size.Height + espaceEntreLigne / 2;
            } else {
                l = addLabel(0, 0, "Validation :", Static.policeTitre2);
                y = l.Location.Y + l.Size.Height + espaceEntreLigne / 2;
            }

            for (int i = 0; i < listeTextCheck.Count; i++) {
                // ObjectChecké is cast to AZoneParam to print its nom, so every checked object
                // must be an AZoneParam or the cast throws.
                Label l2 = addLabel(espaceEntreLigne, y, ((AZoneParam)listeTextCheck[i].ObjectChecké).nom + " : " + listeTextCheck[i].texte, Static.policeErreur);
                l2.ForeColor = Color.Red;
                y = l2.Location.Y + l2.Size.Height + espaceEntreLigne / 2;
            }
        }

        return y;
    }

    /// <summary>
    /// All transitions are moved in a first pass, then every other component in a second pass.
    /// </summary>
    public void deplacementRelatif(int x, int y, int hauteur, int largeur) {
        Rectangle r = new Rectangle(x, y, largeur, hauteur);

        for (int i = 0; i < listeZoneGraphique.Count; i++) {
            ComposantMacro act = listeZoneGraphique[i];
            if(act is Transition){
                act.deplacementRelatif(x, y);
            }
        }
        for (int i = 0; i < listeZoneGraphique.Count; i++) {
            ComposantMacro act = listeZoneGraphique[i];
            if (!(act is Transition)) {
                act.deplacementRelatif(x, y);
            }
        }
    }

    //sauvegarde dans un fichier 

    public void save(string _nomFichier, int scrollBarH, int scrollBarV) {
        nomFichier = _nomFichier;
        save(scrollBarH, scrollBarV);
    }

    public void save(int scrollBarH, int scrollBarV) {
        // Overwrites the file in UTF-16, which matches the "Unicode" encoding named in the XML
        // declaration written next.
        StreamWriter sw = new StreamWriter(nomFichier, false, Encoding.GetEncoding("Unicode"));
        sw.WriteLine("<?xml version=\"1.0\" encoding=\"Unicode\" ?>");
        sw.WriteLine("<Scenario>");
        // SecurityElement.Escape replaces XML special characters so free text cannot break the
        // document.
        sw.WriteLine("  <nom>"+System.Security.SecurityElement.Escape(nom)+"</nom>");
        sw.WriteLine("  <description>" + System.Security.SecurityElement.Escape(description) + "</description>");
        sw.WriteLine("  <scrollBarH>" + scrollBarH + "</scrollBarH>");
        sw.WriteLine("  <scrollBarV>" + scrollBarV + "</scrollBarV>");
        for (int i = 0; i < listeZoneGraphique.Count; i++) {
            ComposantMacro act = listeZoneGraphique[i];
            // Each component writes its own elements, receiving its list position as its index.
            act.save(sw,i);
        }
        sw.WriteLine("</Scenario>");
        sw.Close();
    }

    
    /// <summary>
    /// Each component detaches itself from this scenario, but the list itself is left as is.
    /// </summary>
    public void clean() {
        for (int i = 0; i < listeZoneGraphique.Count; i++) {
            ComposantMacro act = listeZoneGraphique[i];
            act.remove(this);
        }
    }

    /// <summary>
    /// Does nothing for a component that is not in the list; after a removal, any transition left
    /// without a defined component is removed too.
    /// </summary>
    public void remove(ComposantMacro cm) {
        if (listeZoneGraphique.Contains(cm)) {
            listeZoneGraphique.Remove(cm);
            cm.remove(this);
            clearTransitionPbm();
        }
    }

    // Deroulement du scenario

    private bool playDeclencheur(Declencheur dm) {
        ComposantMacro act = dm;
        dm.EnCours = true;
        // Restarts the shared reference time for this run of the chain.
        Static.depart = DateTime.Now;
        dm.EtatAttente = "En cours";
        globalWaiting = true;
        while (act != null && globalWaiting) {
            if (globalWaiting) {
                dm.EtatAttente = "Joue : " + act.nom;
                act = act.play(this);
            }
        }

        dm.EtatAttente = "Joué";
        dm.EnCours = false;
        /* on renvoit si le déclencheur est à rejouer */
        return dm.aEteJoue & dm.repetition;

    }

/* fonction d'acces au info de la fenetre d'information */
    public void InfoCache() {
        if (!InfoCacher) {
            InfoMémoLoc = InfoLocalisation;
            InfoLocalisation = new Point(-InfoTaille.Width, -InfoTaille.Height);
            attendreDuree(100); // on attends la repaintage de l'écran
            InfoCacher = true;
        }
    }

    public void InfoMontre() {
        if (InfoCacher) {
            // Only restores when InfoCache actually hid the window, so unmatched calls do nothing.
            InfoLocalisation = InfoMémoLoc;
            InfoCacher = false;
        }
    }

    private void PositionneSouris(Point pt) {
        PositionneSouris(pt.X, pt.Y);

    }

    private void PositionneSouris(int x, int y) {
        SetCursorPos( x, y);
    }

	/// <summary>
	/// Hides the info window and parks the cursor at (-10, -10), so neither shows in the capture,
	/// then restores both. DoEvents lets pending repaints run before and after the capture.
	/// </summary>
	public Bitmap takeScreenShot() {
        Bitmap result;
        InfoCache();
        // on positionne la souris en haut a gauche
        POINT pt1 = new POINT();
        GetCursorPos(ref pt1);
        PositionneSouris(-10,-10);
        Application.DoEvents();
        result=CaptureScreen.GetDesktopImage();
		Application.DoEvents();
        // on repositionne la souris suivant les données en entrée

        SetCursorPos(pt1.x, pt1.y);
        InfoMontre();
        return result;
    }



    /// <summary>
    /// Waits in 30 ms slices while more than 30 ms remain, showing a countdown, then sleeps the
    /// rest. Time spent paused is added to the target. For example, 100 ms with no pause gives
    /// remainders of 100, 70 and 40, then a 10 ms final sleep. A 500 ms pause extends the wait to
    /// about 600 ms.
    /// </summary>
    public void attendreDuree(long dureeMilliseconde) {
        // A pause already active when the call starts blocks before any timing begins.
        if (estEnPause) {
            autoEvent.WaitOne();
            autoEvent.Reset();
        }

        DateTime Debut = DateTime.Now;
        TimeSpan tempsEcoule = DateTime.Now - Debut;
        TimeSpan TempsEnPause = new TimeSpan(0);

        while (dureeMilliseconde - tempsEcoule.TotalMilliseconds + TempsEnPause.TotalMilliseconds > stepAttente && globalWaiting) {
            InfoAfficheStatusTexte(Static.donneTexteDuree((decimal)(dureeMilliseconde - tempsEcoule.TotalMilliseconds + TempsEnPause.TotalMilliseconds)) + " à attendre");

            Thread.Sleep(stepAttente);
            tempsEcoule = DateTime.Now - Debut;
            // gestion des pauses pour un calcul juste des temps d'attente
            if (estEnPause) {
                DateTime Top1 = DateTime.Now;
                autoEvent.WaitOne();
                autoEvent.Reset();
                TimeSpan unPause = DateTime.Now - Top1;
                TempsEnPause = TempsEnPause + unPause;
            }
       }
        // Math.Max keeps the final sleep at 0 when the loop has already overshot the target.
        if (globalWaiting) Thread.Sleep((int)Math.Max(0, dureeMilliseconde + TempsEnPause.TotalMilliseconds - tempsEcoule.TotalMilliseconds));
        InfoAfficheStatusTexte("");
    }

    public void setModeTransition(bool mode) {
        modeTransition = mode;
    }
    public void setTransition(Transition tr) {
        transitionDepart = tr;
    }
    /// <summary>
    /// Any previous scenario thread is aborted before a new one starts. The method always returns
    /// null; playback continues on the new thread.
    /// </summary>
    public ComposantMacro play(FormStopPlaying _fsp) {
        autoEvent = new AutoResetEvent(false);
        fsp = _fsp;
        if (threadScenario != null) {
            threadScenario.Abort();
            threadScenario = null;
        }
        threadScenario = new Thread(threadPlaying);
        // Cleared before the thread starts, so a pause left over from the last run does not block
        // the new one.
        _estEnPause = false;
        threadScenario.Name = "Scénario";
        threadScenario.Start();
        return null;
    }
    
    /// <summary>
    /// Only clears the shared flag; the running loops notice it at their next check, and
    /// threadPlaying then runs its end steps.
    /// </summary>
    public void stop() {
        globalWaiting = false;
    }

    private bool _estEnPause = false;
    public bool estEnPause {
        get {
            return _estEnPause;
        }
    }

    public void pausePlaying() {
        _estEnPause = true;
    }
    /// <summary>
    /// Clears the pause flag before setting the event, so the woken thread does not pause again
    /// straight away.
    /// </summary>
    public void rePlay() {
        _estEnPause = false;
        autoEvent.Set();
    }

    /// <summary>
    /// Every component is reset with the same instant.
    /// </summary>
    private void reset() {
        DateTime instant = DateTime.Now;
        for (int i = 0; i < listeZoneGraphique.Count; i++) {
            ComposantMacro act = listeZoneGraphique[i];
            act.reset(instant);
        }
    }
    private void resetSaufDeclencheur() {
        for (int i = 0; i < listeZoneGraphique.Count; i++) {
            ComposantMacro act = listeZoneGraphique[i];
            if (!(act is Declencheur))
                act.reset();
        }
    }


    /// <summary>
    /// Resets everything first, then returns the triggers marked declencheurAJouer, in the order
    /// set by CompareurDeclencheur.
    /// </summary>
    public List<Declencheur> donneListeDeclencheurInitial() {
        reset();

        List<Declencheur> listeDMAJouer = new List<Declencheur>();
        for (int i = 0; i < listeZoneGraphique.Count; i++) {
            ComposantMacro act = listeZoneGraphique[i];
            if (act is Declencheur) {
                Declencheur dm = (Declencheur)act;
                if (dm.declencheurAJouer)
                    listeDMAJouer.Add(dm);
            }
        }
        // on trie cette liste suivant l'ordre des passages
        CompareurDeclencheur listCompare = new CompareurDeclencheur();
        listCompare.setScenario(this);
        listeDMAJouer.Sort(listCompare);

        return listeDMAJouer;
    }

    /// <summary>
    /// Does not reset, and adds triggers only while globalWaiting is true, so it returns an empty
    /// list when nothing is playing.
    /// </summary>
    public List<Declencheur> donneListeDeclencheur() {
        List<Declencheur> listeDMAJouer = new List<Declencheur>();
        for (int i = 0; i < listeZoneGraphique.Count; i++) {
            ComposantMacro act = listeZoneGraphique[i];
            if (act is Declencheur && globalWaiting) {
                Declencheur dm = (Declencheur)act;
                if (dm.declencheurAJouer)
                    listeDMAJouer.Add(dm);
            }
        }
        // on trie cette liste suivant l'ordre des passages
        CompareurDeclencheur listCompare = new CompareurDeclencheur();
        listCompare.setScenario(this);
        listeDMAJouer.Sort(listCompare);

        return listeDMAJouer;
    }

    /// <summary>
    /// Runs on the "Scénario" thread; whichever mode runs, it finishes with the same end steps.
    /// </summary>
    private void threadPlaying() {
        reset();

        if (modeTransition) {
            // In transition mode with no starting transition, nothing is played and the end steps
            // follow at once.
            if (transitionDepart != null) {
                ComposantMacro act = transitionDepart;
                Static.depart = DateTime.Now;
                globalWaiting = true;

                while (act != null && globalWaiting) {
                    act = act.play(this);
                }
            }
        } else {
            globalWaiting = true;
            // on recupere la liste de tous les declencheurs
            List<Declencheur> listeDMAJouer = new List<Declencheur>();
            for (int i = 0; i < listeZoneGraphique.Count; i++) {
                ComposantMacro act = listeZoneGraphique[i];
                if (act is Declencheur && globalWaiting) {
                    Declencheur dm = (Declencheur)act;
                    if (dm.declencheurAJouer)
                        listeDMAJouer.Add(dm);
                }
            }
            // on trie cette liste suivant l'ordre des passages
            CompareurDeclencheur listCompare = new CompareurDeclencheur();
            listCompare.setScenario(this);
            listeDMAJouer.Sort(listCompare);
            fsp.setListDeclencheur(listeDMAJouer);
            long i2 = 0;
            // Ends when no trigger remains to be played or when stop clears globalWaiting.
            while (listeDMAJouer.Count > 0 && globalWaiting) {
                // on traite l'interruption
                if (estEnPause) {
                    autoEvent.WaitOne();
                    autoEvent.Reset();
                } else {
                    // on prend le premier de la liste
                    if (DateTime.Now >= listeDMAJouer[0].HeureProchainPassage) {
                        playDeclencheur(listeDMAJouer[0]);
                        // on reconstruit une liste temporaire des déclencheurs à jouer
                        List<Declencheur> Tamponlist = listeDMAJouer;
                        listeDMAJouer = new List<Declencheur>();
                        foreach (Declencheur dmbis in Tamponlist)
                            if (dmbis.declencheurAJouer) {
                                listeDMAJouer.Add(dmbis);
                                dmbis.EtatAttente = "En attente";
                            }

                        listeDMAJouer.Sort(listCompare);
                        fsp.setListDeclencheur(listeDMAJouer);
                    } else {
                        // Not yet due: it shows the time left and polls every 100 ms.
                        TimeSpan Attente = listeDMAJouer[0].HeureProchainPassage - DateTime.Now;
                        if(!FormStopPlaying.bClosingFSP)
                            InfoAfficheTexte("Suivant: " + Static.donneTexteDuree((decimal)Attente.TotalMilliseconds));
                        if (globalWaiting) // si utilisateur in pas actif
                            Thread.Sleep(100);
                        // on verifie si l'attente a changé
                        i2++;
                        // Every 10th poll, about once a second, the list is re-sorted in case the
                        // next passage times have changed.
                        if (i2 % 10 == 0) {
                            listeDMAJouer.Sort(listCompare);
                            fsp.setListDeclencheur(listeDMAJouer);
                        }
                    }
                }
                fsp.Refresh();
            }
        }
        // Clears the flag, notifies finScenario and shows the end text. After fsp is set to null,
        // InfoAffiche calls do nothing.
        globalWaiting = false;
        finScenario.Invoke();
        InfoAfficheTexte("Terminé !");
        fsp = null;
        threadScenario=null;
    }

    /// <summary>
    /// Does nothing when no FormStopPlaying is attached.
    /// </summary>
    public void InfoAfficheStatusTexte(string texte) {
        if (fsp != null) {
            fsp.setStatusText(texte);
            fsp.Refresh();
        }
    }
    public void InfoAfficheTexte(string texte) {
        if (fsp != null) {
            fsp.setText(texte);
            fsp.Refresh();
        }
    }

    /// <summary>
    /// The getter returns (0, 0) with no form attached. The setter runs on the form's UI thread
    /// through Invoke and is skipped while the form is closing.
    /// </summary>
    private Point InfoLocalisation {
        get {
            if (fsp != null)
                return fsp.Location;
            else
                return new Point(0, 0);
        }
        set {
            if(!FormStopPlaying.bClosingFSP)
                if (fsp != null)
                    fsp.Invoke(
                        (MethodInvoker)delegate { fsp.Location = value; }
                    );
        }
    }

    private Size InfoTaille {
        get {
            if (fsp != null)
                return fsp.Size;
            else
                return new Size(0, 0);
        }

    }

	
	/// <summary>
	/// Removing a transition shifts the later items down one place, so i-- makes the loop check the
	/// same index again.
	/// </summary>
	private void clearTransitionPbm() {
        for (int i = 0; i < listeZoneGraphique.Count; i++) {
            ComposantMacro act = listeZoneGraphique[i];
            if (act is Transition) {
                Transition tr = (Transition)act;
                if (!tr.isComposantDefined) {
                    tr.remove(this);
                    this.remove(tr);
                    i--;
                }
            }
        }
    }
	
    /// <summary>
    /// Dangling transitions are removed before TabStructure positions the remaining components.
    /// </summary>
    public void redessiner() {
		
		clearTransitionPbm();
        SimuClickGraph.TabStructure tabStruct = new SimuClickGraph.TabStructure(100, 50, 50, 100, listeZoneGraphique);
        tabStruct.positionneElement();
    }

    /// <summary>
    /// Only Transition components are changed; all others are skipped.
    /// </summary>
    public void setModeColorTransition(bool modeColor) {
        for (int i = 0; i < listeZoneGraphique.Count; i++) {
            ComposantMacro act = listeZoneGraphique[i];
            if(act is Transition)
                ((Transition)act).setModeColor(modeColor);
        }
    }

    /// <summary>
    /// A scenario has no legend, so the label is cleared.
    /// </summary>
    public override void drawLegende(Label lblLegende) {
        lblLegende.Text = "";
    }

}
