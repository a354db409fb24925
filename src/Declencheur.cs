using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Threading;
using System.IO;

/// <summary>
/// Composant macro chargé de lancer un scénario.
/// </summary>
public class Declencheur : ZoneGraphique
{
    /// <summary> indique si le scénario doit se reboucler une fois terminé </summary>
    private bool bRepetition;
    /// <summary> combien de fois doit se répéter le scénario (-1=infini) </summary>
    private int nbRepetition;
    public int NbRepetition
    {
        get { return nbRepetition; }
        set { nbRepetition = value; }
    }
    /// <summary> durée d'attente avant son concurrent pour déclencher </summary>
    private long timingRepetition;
    public long TimingRepetition
    {
        get { return timingRepetition; }
        set { timingRepetition = value; }
    }
    private int prioriteInitiale=0;
    public int PrioriteInitiale
    {
        get { return prioriteInitiale; }
        set { prioriteInitiale = value; }
    }
    // horaireDepart peut être un élément horaire précis, à tout moment dans la journée
    private DateTime horaireDepart;
    private Transition _lienSortant = null;
    // ces deux variables sont utile pour savoir si le "block" actuel déjà est en cours de traitement, ou si un thread asynchrone a intérêt à lancer un déclencheur.
    private bool enCours = false;
    private bool joué = false;
    // objets de gestion de thread
    Thread threadWaiting = null;

    public enum modeDeclencheur
    {
        immediat = 1,
        heureFixe = 2,
        dateHeurePrecise = 3
    }
    private modeDeclencheur mode;

    /// <summary> pour savoir quand le déclencheur doit déclencher (sert de repère pour les autres) </summary>
    public DateTime heureDebutAttente;
    private DateTime heureProchainPassage;
    private bool timingAtteind = false;
    private bool enAttente = false;
    private bool neSeraPasJoue = false;
    public int numeroOrdrePerso = 0;
    private int repetitionFaite=0;
    private static int numeroOrdreImmediat = 0;
    
    public bool declencheurAJouer;

    private string etatAttente;

    public Declencheur(Point _coordonnee, string nom, DateTime _horaireDepart, bool repeter, Control.ControlCollection _colParam, ControlContainer _colPb, ToolTip tp, FPrincipale frm, Scenario _scenar, int _NbRepetition, long _TimingRepetition, int _prioriteInitiale)
        : base(nom, _coordonnee, _colParam, _colPb, tp, frm, _scenar)
    {
        prioriteInitiale = _prioriteInitiale;
        horaireDepart = _horaireDepart;
        bRepetition = repeter;
        nbRepetition = _NbRepetition;
        timingRepetition = _TimingRepetition;
        if (horaireDepart.Date == DateTime.MinValue)
        {
            if (horaireDepart.Hour == 0 && horaireDepart.Minute == 0 && horaireDepart.Second == 0)
                mode = modeDeclencheur.immediat;
            else mode = modeDeclencheur.heureFixe;
        }
        else mode = modeDeclencheur.dateHeurePrecise;
       
        nbDeclencheur++;
        reDraw();
    }

    private static string nextNom()
    {
        nbDeclencheur++;
        return "Déclencheur " + nbDeclencheur;
    }

    public static void razCompteur() { nbDeclencheur = 0; }

    public Declencheur(Point _coordonnee, bool repeter, Control.ControlCollection _colParam, ControlContainer _colPb, ToolTip tp, FPrincipale frm, Scenario _scenar, int _NbRepetition, long _TimingRepetition, int _prioritéInitiale)
        : base(nextNom(), new Point(_coordonnee.X - largeur / 2, _coordonnee.Y), _colParam, _colPb, tp, frm,_scenar)
    {
        prioriteInitiale = _prioritéInitiale;
        horaireDepart = DateTime.Now;

        bRepetition = repeter;
        NbRepetition = _NbRepetition;
        TimingRepetition = _TimingRepetition;
        mode = modeDeclencheur.immediat;
        reDraw();
    }

    public bool repetition
    {
        get { return bRepetition; }
        set { bRepetition = value; }
    }
    public DateTime horaire
    {
        get { return horaireDepart; }
    }

    public bool estHeureFixe
    {
        get { return mode == modeDeclencheur.heureFixe; }
    }
    public bool estImmediat
    {
        get { return mode == modeDeclencheur.immediat; }
    }
    public bool estDateHeurePrecise
    {
        get { return mode == modeDeclencheur.dateHeurePrecise; }
    }
    public void setHeureFixe(DateTime horaire)
    {
        mode = modeDeclencheur.heureFixe;
        horaireDepart = horaire;
    }
    public void setImmediat()
    {
        mode = modeDeclencheur.immediat;
    }
    public void setDateHeurePrecise(DateTime horaire)
    {
        mode = modeDeclencheur.dateHeurePrecise;
        horaireDepart = horaire;
    }



    /// <summary>
    /// Paramétrage de la zone d'état
    /// </summary>
    public override void drawContexte()
    {
        // pour éviter un double passage
        if (contexteDrawn) return;
        contexteDrawn = true;

        int yPlace = drawContexteCheck();

        Label lblNom = addLabel(0, yPlace + espaceEntreLigne, "Nom : ", Static.policeTitre1);
        TextBox txbNom = addInputBox(lblNom.Location.X + lblNom.Size.Width + 5, lblNom.Location.Y, nom, colParam, "nomDeclencheur", Static.policeTitre1,widthName);

        Label lblDemarrage = addLabel(0, lblNom.Location.Y + lblNom.Size.Height + espaceEntreLigne, "Démarrage :", Static.policeTitre2);
        Panel pnlBrHoraire = addPanel(indente, lblDemarrage.Bottom, "pnlBrHoraire");
        RadioButton rbImmediat = addRadioButton(0, 0, "Immédiat", estImmediat, pnlBrHoraire.Controls, "rbImmediat", Static.policeTexte);
        rbImmediat.CheckedChanged += new EventHandler(this.changementBr);

        RadioButton rbHeureFixe = addRadioButton(0, rbImmediat.Bottom, "Heure fixe", estHeureFixe, pnlBrHoraire.Controls, "rbHeureFixe", Static.policeTexte);
        rbHeureFixe.CheckedChanged += new EventHandler(this.changementBr);

        RadioButton rbDateHeurePrecise = addRadioButton(0, rbHeureFixe.Bottom, "Date horaire unique", estDateHeurePrecise, pnlBrHoraire.Controls, "rbDateHeurePrecise", Static.policeTexte);
        rbDateHeurePrecise.CheckedChanged += new EventHandler(this.changementBr);
        int bottom = pnlBrHoraire.Bottom;

        DateTimePicker dtp;
        switch (mode)
        {
            case modeDeclencheur.heureFixe:
            Label lblHoraire = addLabel(0, pnlBrHoraire.Bottom + espaceEntreLigne, "Horaire de départ :", Static.policeTitre2);
            dtp = addDateTimePicker(lblHoraire.Right + 5, lblHoraire.Top, colParam, true, "dateTime", Static.policeTitre2Saisie);
            bottom = dtp.Size.Height;
             dtp.MinDate = new DateTime(1753, 1, 1, 0, 0, 0);
            dtp.MaxDate = new DateTime(1753, 1, 1, 23, 59, 59);
            if (horaireDepart<dtp.MinDate || horaireDepart>dtp.MaxDate)
                horaireDepart = new DateTime(1753, 1, 1, horaire.Hour, horaire.Minute, horaire.Second);
            fInvoke.Invoke(new MethodInvoker(() =>
            {
                dtp.Size = new Size(80, dtp.Size.Height);
                dtp.Value = horaireDepart;
            }));
            bottom = dtp.Bottom;
            dtp.ValueChanged += new System.EventHandler(this.dtp_ValueChanged);
            break;
            case modeDeclencheur.dateHeurePrecise:
            Label lblHorairePrecis = addLabel(0, pnlBrHoraire.Bottom + espaceEntreLigne, "Date et heure de départ :", Static.policeTitre2);

            dtp = addDateTimePicker(lblHorairePrecis.Right + 5, lblHorairePrecis.Top, colParam, false, "dateTime", Static.policeTitre2Saisie);
            bottom = dtp.Size.Height;
            DateTime now = DateTime.Now;
            dtp.MinDate = new DateTime(now.Year - 1, 1, 1, 0, 0, 0);
            dtp.MaxDate = new DateTime(now.Year + 2, 12, 31, 23, 59, 59);
            
            if (horaireDepart<dtp.MinDate || horaireDepart>dtp.MaxDate)
                horaireDepart = now;
             fInvoke.Invoke(new MethodInvoker(() =>
            {
                dtp.Size = new Size(130, dtp.Size.Height);
                dtp.Value = horaireDepart;
            }));
            bottom = lblHorairePrecis.Bottom;
            dtp.ValueChanged += new System.EventHandler(this.dtp_ValueChanged);
            break;
            case modeDeclencheur.immediat:
            bottom = pnlBrHoraire.Bottom;
            break;
        }

        Label lblRecommencer = addLabel(0, bottom + espaceEntreLigne, "Recommencer :", Static.policeTitre2);
        Panel pnlBrRepepetion = addPanel(indente, lblRecommencer.Bottom, "pnlBrRepepetion");
        RadioButton rbRepetitionOui = addRadioButton(0, 0, "Oui : le scénario se redéclenchera une fois terminé", repetition, pnlBrRepepetion.Controls, "rbRepetitionOui", Static.policeTexte);
        rbRepetitionOui.CheckedChanged += new EventHandler(this.changementBr);
        RadioButton rbRepetitionNon = addRadioButton(0, rbRepetitionOui.Bottom, "Non : le scénario ne se redéclenchera pas", !repetition, pnlBrRepepetion.Controls, "rbRepetitionNon ", Static.policeTexte);
        rbRepetitionNon.CheckedChanged += new EventHandler(this.changementBr);
        bottom = pnlBrRepepetion.Bottom;
        // ajout des paramètres supplémentaires
        if (repetition)
        {
            Label lblRepetitions = addLabel(0, pnlBrRepepetion.Bottom + espaceEntreLigne, "Répétitions :", Static.policeTitre2);
            Label lblNbRepetition = addLabel(indente, lblRepetitions.Bottom + espaceEntreLigne, "Nombre de passages :", Static.policeTexte);
            NumericUpDown nbNbRepetition = addNumericUpDown(lblNbRepetition.Location.X + lblNbRepetition.Size.Width + 5, lblNbRepetition.Location.Y, -1, 999, 1, nbRepetition, colParam, "nupCompteur", Static.policeTexte);
            nbNbRepetition.Width = 80;
            setToolTip(nbNbRepetition, "Nombre de fois où le passage par cette alternative est autorisé");
            nbNbRepetition.ValueChanged += new System.EventHandler(this.nupCompteur_ValueChanged);

            Label lblTimingRepetition = addLabel(indente, lblNbRepetition.Bottom + espaceEntreLigne, "Durée d'attente :", "lbTiming", Static.policeTexte);
            NumericUpDownTiming nbTimingRepetition = addNumericUpDownTiming(lblTimingRepetition.Location.X + lblTimingRepetition.Size.Width + 5, lblTimingRepetition.Location.Y, 100, 1000000, 100,1, colParam, "nupTiming", Static.policeTexte);
             nbTimingRepetition.Size = new Size(60, nbTimingRepetition.Size.Height);
            nbTimingRepetition.setTiming(timingRepetition);

            Label lblLegendeTiming = addLabel(nbTimingRepetition.Left + nbTimingRepetition.Width + 5, nbTimingRepetition.Top, "s", "lbTimingDuree", Static.policeTexte);
            generelbTiming();

            setToolTip(nbTimingRepetition, "Si oui : le temps à attendre pour sortir par Oui, prochain passage par non, jusqu'au nouveau temps");
            nbTimingRepetition.ValueChanged += new System.EventHandler(this.nupTiming_ValueChanged);
            bottom = nbTimingRepetition.Bottom;
        }
        Label lblPriorite = addLabel(0, bottom + espaceEntreLigne, "Priorité :", Static.policeTitre2);
        Label lblPrioriteInitiale = addLabel(indente, lblPriorite.Bottom + espaceEntreLigne, "Priorité initiale :", Static.policeTexte);
        NumericUpDown nbPriorite = addNumericUpDown(lblPrioriteInitiale.Location.X + lblPrioriteInitiale.Size.Width + 5, lblPrioriteInitiale.Location.Y, 0, 999, 1, prioriteInitiale, colParam, "nupPriorite", Static.policeTexte);
        nbPriorite.Width = 80;

        nbPriorite.ValueChanged += new System.EventHandler(this.nupPriorite_ValueChanged);

        base.drawContexte();
    }

    private void nupPriorite_ValueChanged(object sender, EventArgs e)
    {
        if (colParam.ContainsKey("nupPriorite"))
        {
            prioriteInitiale = (int)((NumericUpDown)colParam["nupPriorite"]).Value;
            reDraw();
        }
        base.drawContexte();
    }

       
       
    private void nupTiming_ValueChanged(object sender, EventArgs e)
    {
        if (colParam.ContainsKey("nupTiming"))
        {
            timingRepetition =  ((NumericUpDownTiming)colParam["nupTiming"]).donneMillisecond();
            generelbTiming();
            reDraw();
        }
        base.drawContexte();
    }

    private void nupCompteur_ValueChanged(object sender, EventArgs e)
    {
        if (colParam.ContainsKey("nupCompteur"))
        {
            nbRepetition = (int)((NumericUpDown)colParam["nupCompteur"]).Value;
            reDraw();
            base.drawContexte();
        }
    }

    private void generelbTiming()
    {
        ((Label)colParam["lbTimingDuree"]).Text = ((NumericUpDownTiming)colParam["nupTiming"]).donneLibelleLong();
    }

    /// <summary>
    ///  changement d'état "heure fixe" ou "heure de départ"
    /// </summary>
    protected override void changementBr(object sender, EventArgs e)
    {
        reloadContexteCrt();
        reDraw();
    }
    private void dtp_ValueChanged(object sender, EventArgs e)
    {
        horaireDepart = ((DateTimePicker)colParam["dateTime"]).Value;
    }

    /// <summary>
    /// quitte la zone d'état (récupérer les données à ce moment là)
    /// </summary>
    public override void leaveContexte()
    {
        if (contexteDrawn)
        {
            contexteDrawn = false;
            // récupérer les données saisies
            nom = ((TextBox)colParam["nomDeclencheur"]).Text;

            if (((RadioButton)colParam["pnlBrHoraire"].Controls["rbImmediat"]).Checked) setImmediat();
            else if (((RadioButton)colParam["pnlBrHoraire"].Controls["rbHeureFixe"]).Checked) setHeureFixe(horaireDepart);
            else setDateHeurePrecise(horaireDepart);

            if (((RadioButton)colParam["pnlBrRepepetion"].Controls["rbRepetitionOui"]).Checked) repetition = true;
            else repetition = false;

            base.leaveContexte();
        }
    }
    private static int nbDeclencheur = 0;
    private static int min = 1;
    private static int largeur = 100;
    private static int hauteur = 55;
    private static int retraitFleche = 10;
    private static int positionementDecrochement = 25;

    private static Point[] tabPoint = new Point[8];
    private static Point[] tabPointDec = new Point[6];
    public static Point[] donneTabPointContour(int _retraitFleche, int _min, int _largeur, int _hauteur, int _positionementDecrochement)
    {
        Point[] retour = new Point[8];
        retour[0] = new Point(_retraitFleche, _min);
        retour[1] = new Point(_largeur - _retraitFleche, _min);
        retour[2] = new Point(_largeur - _retraitFleche, _positionementDecrochement);
        retour[3] = new Point(_largeur - _min, _positionementDecrochement);
        retour[4] = new Point(_largeur / 2, _hauteur - 1 - _min);
        retour[5] = new Point(_min, _positionementDecrochement);
        retour[6] = new Point(_retraitFleche, _positionementDecrochement);
        retour[7] = new Point(_retraitFleche, _min);
        return retour;
    }

    public static void generateTab() {
        tabPoint = donneTabPointContour(retraitFleche, min, largeur, hauteur, positionementDecrochement);
            tabPointDec[0] = new Point(largeur - retraitFleche, positionementDecrochement);
            tabPointDec[1] = new Point(largeur - min, positionementDecrochement);
            tabPointDec[2] = new Point(largeur / 2, hauteur - 1 - min);
            tabPointDec[3] = new Point(min, positionementDecrochement);
            tabPointDec[4] = new Point(retraitFleche, positionementDecrochement);
            tabPointDec[5] = new Point(largeur - retraitFleche, positionementDecrochement);
    }

    public override void reDraw()
    {
        Bitmap img = new Bitmap(largeur, hauteur);
        pb.Size = img.Size;
        Graphics g = Graphics.FromImage(img);
        SolidBrush brBackground = new SolidBrush(Color.Transparent);
        g.FillRectangle(brBackground, new Rectangle(0, 0, hauteur - 1, largeur - 1));
        g.FillPolygon(new SolidBrush(Static.fondDeclencheur), tabPoint);
        pb.BackColor = Color.Transparent;

        bool iconeHoraireDessinee = false;
        Bitmap bmp;
   
      
        if (estHeureFixe)
        {
            bmp = new Bitmap(Static.rep + "/Ressources/Horloge.bmp");
            bmp.MakeTransparent(bmp.GetPixel(0, 0));
            g.DrawImage(bmp, retraitFleche + 2, 3);
            iconeHoraireDessinee = true;
        }
        else
            if (estDateHeurePrecise)
            {
                bmp = new Bitmap(Static.rep + "/Ressources/Calendrier.bmp");
                bmp.MakeTransparent(bmp.GetPixel(0, 0));
                g.DrawImage(bmp, retraitFleche + 2, 3);
                iconeHoraireDessinee = true;
            }
        int xRepetition;
        if (iconeHoraireDessinee) xRepetition = img.Size.Width / 2;
        else
        {
            bmp = new Bitmap(Static.rep + "/Ressources/Repetition.bmp");
            xRepetition = img.Size.Width / 2 - bmp.Width / 2;
        }

        Font fontRepetition = new Font("Arial", 10);
        SolidBrush brushRepetition = new SolidBrush(Color.Black);
        string lblPassage = "";

        if (bRepetition)
        {
            bmp = new Bitmap(Static.rep + "/Ressources/Repetition.bmp");
            bmp.MakeTransparent(bmp.GetPixel(0, 0));
            g.DrawImage(bmp, xRepetition, 3);
            lblPassage = nbRepetition + "";
           

            g.DrawString(lblPassage, fontRepetition, brushRepetition, xRepetition + bmp.Size.Width + 5, 3);
            lblPassage = Static.donneTexteDureeHMS(timingRepetition) + "";
            Size dimSizeLblTiming = TextRenderer.MeasureText(lblPassage, fontRepetition);
            g.DrawString(lblPassage, fontRepetition, brushRepetition, (largeur - dimSizeLblTiming.Width) / 2 + min, hauteur / 2 - 4);
        }
        else
        {
            bmp = new Bitmap(Static.rep + "/Ressources/NonRepetition.bmp");
            bmp.MakeTransparent(bmp.GetPixel(0, 0));
            g.DrawImage(bmp, xRepetition, 3);
        }
        fontRepetition = new Font("Arial", 8);
        brushRepetition = new SolidBrush(Color.Black);
       lblPassage = prioriteInitiale + "";
        g.DrawString(lblPassage, fontRepetition, brushRepetition, 0, 0);

        Pen pen = new Pen(Color.Black);
        g.DrawLines(pen, tabPoint);
        
        
        if (montreZoneErreur) 
            if (_lienSortant == null)
        {
            fontRepetition = new Font("Arial", 8);
            brushRepetition = new SolidBrush(Color.Red);
            g.FillPolygon(brushRepetition, tabPointDec);
            Pen penDec = new Pen(Color.Black);
            g.DrawPolygon(penDec, tabPointDec);
        }
        switch (compSouris)
        {
            case ComportementSouris.drawLinkabilityDeclencheur:
                {
                    if (_lienSortant == null)
                        drawZone(g, tabPointDec, colorBorderPotentialLinkability, colorFillPotentialLinkability);
                } break;
        }
        pb.Image = img;
        base.reDraw();

    }

    private Point donnePointOutput()
    {
        return new Point(pb.Location.X + largeur / 2, pb.Location.Y + hauteur - 1 - min);
    }

    public override Point attacherOutput(Transition tr, Point click)
    {
        _lienSortant = tr;
        return donnePointOutput();
    }
    
    public bool lienSortantUtilise{
        get{
            return lienSortant != null;
        }
    }

    public Transition lienSortant
    {
        get
        {
            return _lienSortant;
        }
    }

    public override bool estLinkableReception(Point pt)
    {
        return false;
    }
    public override bool estLinkableDeclencheur(Point pt)
    {
        if (lienSortantUtilise) return false;
        return Static.pointDansTableau(tabPointDec, pt);
    }

    public override void remove(Scenario scenar)
    {
        // pour ne pas supprimer les transitions qui sont supprimées à chaud après 
        if (lienSortantUtilise)
            lienSortant.remove(scenar);
    
        base.remove(scenar);
       
    }

    protected override void moveLinkability()
    {
        if (lienSortantUtilise) lienSortant.setPositionInitiale(donnePointOutput());
    }
    protected override Point[] tabPointContour()
    {
        return tabPoint;
    }

    public override void unsetTransitionEntrant(Transition tr)
    {

    }
    public override void unsetTransitionSortant(Transition tr)
    {
        if (tr == _lienSortant) _lienSortant = null;
    }

    public override void  drawLinkability(Point pt)
    {
        if (estLinkableDeclencheur(pt))
        {
            Bitmap imgCrt = pb.Image;
            Graphics g = Graphics.FromImage(imgCrt);
            SolidBrush Brush = new SolidBrush(colorFillLinkability);
            g.FillPolygon(Brush, tabPointDec);
            Pen pen = new Pen(colorBorderLinkability);
            g.DrawPolygon(pen, tabPointDec);
            pb.Image = imgCrt;
            base.reDraw();
        }
    }
    public override void save(StreamWriter sw, int indice)
    {
        saveEntete(sw, indice);
        base.save(sw, indice);

        sw.WriteLine("<bRepetition>" + bRepetition + "</bRepetition>");
        sw.WriteLine("<mode>" + (int)mode + "</mode>");
        sw.WriteLine("<horaireDepart>" + horaireDepart + "</horaireDepart>");
        sw.WriteLine("<nbRepetition>" + nbRepetition + "</nbRepetition>");
        sw.WriteLine("<timingRepetition>" + timingRepetition + "</timingRepetition>");
        sw.WriteLine("<prioriteInitiale>" + prioriteInitiale + "</prioriteInitiale>");
        saveBasDePage(sw, indice);
    }

    public bool EnCours
    {
        get
        {
            return enCours;
        }
        set
        {
            enCours = value;
        }
    }
    /// <summary>
    /// vérifie le composant et renvoi sa liste d'incohérences
    /// </summary>
    /// <returns></returns>
    public override List<InfoCheck> check()
    {
        listeTextCheck.Clear();
        if (_lienSortant == null) listeTextCheck.Add(new InfoCheck(this, false, Static.dicoInfoCheck[InfoCheck.CodeCheck.pasSortant]));
        if (listeTextCheck.Count == 0) listeTextCheck.Add(new InfoCheck(this, true, Static.dicoInfoCheck[InfoCheck.CodeCheck.ok]));
        return listeTextCheck;
    }

    public bool aEteJoue
    {
        get
        {
            return joué;
        }
    }

    

    public modeDeclencheur modeDeclenchement
    {
        get
        {
            return mode;
        }
    }
    public override ComposantMacro play(Scenario scenar)
    {
        repetitionFaite++;
        setNextHoraire(DateTime.Now);
        scenar.InfoAfficheTexte(nom);
       
        return declenchePlayingMaintenant();
    }


    public void setStart() {
       
    }

    /// <summary>
    /// Déclenche ce qui est lié au déclencheur (déclenchement juste à l'horaire précisé, thread ok).
    /// </summary>
    private ComposantMacro declenchePlayingMaintenant()
    {
        joué = true;
        Static.depart = DateTime.Now;
        return _lienSortant;
    }

    public void unloadThreadWaiting()
    {
        enAttente = false;
    }

    /// <summary>
    /// attend jusqu'a ce que le temps du déclencheur soit atteind, ou interruption du déclencheur.
    /// </summary>
    private void launchThreadWaiting()
    {
        timingAtteind = false;
        DateTime now = DateTime.Now;
        DateTime dest;
        if (mode == modeDeclencheur.heureFixe)
        {
            dest = new DateTime(now.Year, now.Month, now.Day, horaire.Hour, horaire.Minute, horaire.Second);
            if (now > dest) // si l'heure demandée est déjà passée, c'est un jour de plus
            {
                dest += new TimeSpan(1, 0, 0, 0);
            }
        }
        else dest = horaire;
        if (now < dest)
        {
            enAttente = true;
            while (enAttente && now < dest)
            {
                now = DateTime.Now;
                Thread.Sleep(200);
            }
            if (now >= dest)  timingAtteind = true;
            
        }
        else neSeraPasJoue = true;
        enAttente = false;

    }


    public bool DoitEtreAttendu
    {
        get
        {
            return !neSeraPasJoue && (enAttente || !aEteJoue);
        }
    }

    public bool IsTimingAtteind
    {
        get
        {
            return timingAtteind;
        }
    }

    //legende du déclencheur
    public override void drawLegende(Label lblLegende)
    {
        lblLegende.Text = "Le déclencheur '" + nom + "' débutera le scénario '" + scenar.nom + "' ";
        switch (mode)
        {
            case modeDeclencheur.immediat:
                lblLegende.Text += " dés son lancement.";
                break;
            case modeDeclencheur.dateHeurePrecise:
                lblLegende.Text += " le " + horaireDepart.ToShortDateString() + " à " + horaireDepart.ToShortTimeString() + ".";
                break;
            case modeDeclencheur.heureFixe:
                lblLegende.Text += " à " + horaireDepart.ToShortTimeString() + ".";
                break;
        }
        if (repetition)
            lblLegende.Text += "\nCe déclencheur est en mode répéter : une fois le scénario arrivé à son terme, il recommencera aussitôt.";
        else
            lblLegende.Text += "\nCe déclencheur n'est pas en mode répéter : la fin du scénario est définitive.";
    }

    public override void reset(DateTime now)
    {
        joué = false;
        threadWaiting = null;
        timingAtteind = false;
        enAttente = false;
        numeroOrdrePerso = numeroOrdreImmediat;
        heureDebutAttente = now;
        repetitionFaite = 0;
        declencheurAJouer = true;
        setNextHoraire(now);
    }

    /// <summary>
    /// remet à zéro le déclencheur pour un nouveau déclenchement
    /// </summary>
    public override void reset() {
        joué = false;
        threadWaiting = null;
        timingAtteind = false;
        enAttente = false;
        numeroOrdrePerso = numeroOrdreImmediat;
        heureDebutAttente = DateTime.Now;
        repetitionFaite = 0;
        declencheurAJouer = true;
        setNextHoraire(DateTime.Now);
    }

    public DateTime HeureProchainPassage
    {
        get
        {
            return heureProchainPassage;
        }
    }
    /// <summary>
    /// Force le calcul de l'heure de prochain passage, pour voir si le scénario est "fini", dans Scenario.play.
    /// </summary>
    public void forceProchainPassage()
    {
        heureProchainPassage = new DateTime(0);
    }

    public void setNextHoraire(DateTime now)
    {
        if (repetitionFaite == 0)//pas encore rejoué
        {
            if (bRepetition && nbRepetition == 0)
                declencheurAJouer = false;
            else
            {
                switch (mode)
                {
                    case modeDeclencheur.dateHeurePrecise:
                        {
                         heureProchainPassage = horaireDepart;
                            if (heureProchainPassage < now)
                            {
                                declencheurAJouer = false;
                            }
                        } break;

                    case modeDeclencheur.heureFixe:
                        {
                            DateTime nowDate = DateTime.Now;
                            horaireDepart = new DateTime(nowDate.Year, nowDate.Month, nowDate.Day, horaireDepart.Hour, horaireDepart.Minute, horaireDepart.Second);
                            TimeSpan UnJour= new TimeSpan(1, 0, 0, 0);
                            if (nowDate > horaire) // si l'heure demandée est déjà passée, c'est un jour de plus
                            {
                               
                                heureProchainPassage = horaireDepart+UnJour;
                            }
                            else
                                heureProchainPassage = horaireDepart;
                    } break;
                case modeDeclencheur.immediat:
                        {
                            heureProchainPassage = now;
                   
                        } break;
                  
                }
            }
            heureDebutAttente = now;

        }
        else//rejoué
        {
            if (bRepetition)//si répétition programmée
            {
                if (nbRepetition == -1 || repetitionFaite < nbRepetition)
                {
                    TimeSpan timingActuel = TimeSpan.FromMilliseconds(timingRepetition);
                    heureProchainPassage = now+timingActuel;
                    heureDebutAttente = now;
                } else
                     declencheurAJouer = false;
            }
            else
                declencheurAJouer = false;
        }
    }

    public string EtatAttente
    {
        get
        {
            return etatAttente;
        }
        set
        {
            etatAttente = value;
        }
    }
    public override int largeurDescendance()
    {
        descendanceCalculée = true;
        if (_lienSortant != null) return _lienSortant.largeurDescendance()+1;
        else return 1;

    }
    public override int donneHauteur()
    {
        return hauteur;
    }
    public override void inscritDescendance(SimuClickGraph.TabStructure ts)
    {
        if (!descendanceCalculée)
        {
            descendanceCalculée = true;
            if (lienSortantUtilise)
            {
                List<ComposantMacro> listEnfant = new List<ComposantMacro>();
                ComposantMacro crt = _lienSortant.donneDestination();
                if (!crt.estDescendanceCalculée) listEnfant.Add(crt);
                ts.ajouteHeritier(this, listEnfant);
                crt.inscritDescendance(ts);
            }
        }
    }

    public override bool ManqueTransitionEntrant
    {
        get
        {
            return false;
        }
    }

    public override bool ManqueTransitionSortant
    {
        get
        {
            return _lienSortant == null;
        }
    }


}
