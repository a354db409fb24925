using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.IO;
using System.Xml.Serialization;

/// <summary>
/// Transition drawn as a polyline between two components. Invariant: listeLigne.Count ==
/// listeRectangleIntermédiaire.Count + 1, and intermediate rectangle i sits at the joint where line
/// i ends and line i + 1 starts. bouger, insertPoint, suppRectangle, unsetLast and save all rely on
/// this pairing.
/// </summary>
public class Transition : ComposantMacro
{
    private ControlContainer sc;
    private ZoneGraphique composantInput;
    private ZoneGraphique composantOutput;
    private Point clickComposantInput;
    private Point clickComposantOutput;

    private List<JbLigne> listeLigne;
    private List<JbRectangle> listeRectangleIntermédiaire;
    private JbRectangle RectangleInput, RectangleOutput;

    //Numéro de l'instance de la classe - utilisé pour les couleurs
    private int compteurTransition;
    private static int nbTransition = 0;
    //Durée de la transition
    private int timingMs = 1000;
    //Cote des carrés sur la transition
    private int coteRectangle = 6;

    //Mode de la transition : reset du compteur ou non
    private bool _resetTransition = false;
    
    //Représente la petite flêche
    private JbLigne lsGauche = null, lsDroite = null;
    //Optionnellement on rajoute une petite barre perpendiculaire en fin de flêche, si la transition remet à zéro le compteur de son arrivée
    private JbLigne lsGauche2 = null, lsDroite2 = null;

    //Rectangle intermédiaire en cours de déplacement
    private JbRectangle rs = null;

    public ZoneGraphique ComposantInput { get { return composantInput; } }

    public bool isComposantDefined { get { return composantInput != null && composantOutput != null; } }

    public bool resetTransition
    {
        get
        {
            return _resetTransition;
        }
        set
        {
            _resetTransition = value;
            // Redraws at once so the reset chevron appears or disappears with the mode.
            drawArrowHead();
        }
    }


    /// <summary>
    /// Incremented before the base constructor runs. The constructor then copies nbTransition into
    /// compteurTransition, so the color index equals the number in the default name.
    /// </summary>
    private static string nextNom()
    {
        nbTransition++;
        return "Transition " + nbTransition;
    }

    /// <summary>
    /// After a reset, new default names start again at "Transition 1".
    /// </summary>
    public static void razCompteur()
    {
        nbTransition = 0;
    }

    //Déplacement relatif de l'ensemble de la transition
    public override void deplacementRelatif(int x, int y)
    {
        // Rectangle visibility follows the selection state before moving.
        redrawBordure();
        // Only intermediate rectangles and lines move by (x, y). RectangleInput and
        // RectangleOutput are not moved here; the attached components are asked to redraw
        // afterward.
        foreach (JbRectangle r in listeRectangleIntermédiaire)
        {
            r.Location = Static.addPoint(r.Location, new Point(x, y));
        }
        foreach (JbLigne l in listeLigne)
        {
            l.StartPoint = Static.addPoint(l.StartPoint, new Point(x, y));
            l.EndPoint = Static.addPoint(l.EndPoint, new Point(x, y));
        }
        makeOutputRedrawLinkability();
        makeInputRedrawLinkability();
    }

    public Transition(Control.ControlCollection colParam1, FPrincipale fInvoke1, ToolTip tp1, ControlContainer _sc, ZoneGraphique _composantInput, Point click, Scenario _scenar)
        : base(nextNom(), colParam1, fInvoke1, tp1, _scenar)
    {
        compteurTransition = nbTransition;
        sc = _sc;
        composantInput = _composantInput;
        clickComposantInput = click;
        listeLigne = new List<JbLigne>();
        listeRectangleIntermédiaire = new List<JbRectangle>();

        Point coordRectangleInput = composantInput.attacherOutput(this, click);
        //Creation du rectangle sur le composant
        RectangleInput = new JbRectangle(coordRectangleInput.X - coteRectangle / 2, coordRectangleInput.Y - coteRectangle / 2);
        RectangleInput.FillColor = Color.Black;
        fInvoke.Invoke(new MethodInvoker(delegate()
        {
            sc.Add(RectangleInput);
            fInvoke.Refresh();
            //Création de la première ligne
            JbLigne ligne = addLigneIntermediare(coordRectangleInput.X, coordRectangleInput.Y, click.X + composantInput.coordonneesTopPB().X, click.Y + composantInput.coordonneesTopPB().Y);
            ligne.Enabled = false;
            listeLigne.Add(ligne);
            drawArrowHead();
        }
            ));
    }

    //A partir de deux points, ajout de la ligne associé à la transition
    private JbLigne addLigneIntermediare(int x1, int y1, int x2, int y2)
    {
        JbLigne ligne = new JbLigne(x1, y1, x2, y2);
        ligne.Click += ligne_Click;
        ligne.DoubleClick += ligne_DoubleClick;
        ligne.SelectionColor = Color.Transparent;
        ligne.BorderColor = Static.NextColor(compteurTransition);
        ligne.KeyDown += new JbControl.KeyEventHandler(ligne_KeyDown);

        sc.Add(ligne);
        return ligne;
    }

    //Gestion des touches sur une ligne, notamment la touche SUPPR pour l'effacer, et donc effacer la transition
    private void ligne_KeyDown(object sender, KeyEventArgs e)
    {
        if (e.KeyCode == Keys.Delete)
        {
            // On supprime la ligne courante
            Static.listeOrdre.ajouter(new Ordre(CodeOrdre.supprimerActuel, this));
        }
    }

    /////LIGNE////
    //Trace la flêche vers la destination pour montrer visuellement le sens de la transition
    private void drawArrowHead()
    {
        if (lsGauche == null && lsDroite == null)
        {
            lsGauche = new JbLigne();
            sc.Add(lsGauche);
            lsGauche.Enabled = false;
            //--
            lsDroite = new JbLigne();
            sc.Add(lsDroite);
            lsDroite.Enabled = false;
        }

        // Always reads the last line, so listeLigne must hold at least one line before any call.
        // The constructor adds the first line before it calls this.
        Point ptEnd = listeLigne[listeLigne.Count - 1].EndPoint;
        lsGauche.EndPoint = ptEnd;
        lsDroite.EndPoint = ptEnd;

        Point ptStart = listeLigne[listeLigne.Count - 1].StartPoint;
        // While the last segment is still zero length (just added, end not yet moved), the
        // direction comes from the previous line's start. With a single zero-length line the
        // distance stays 0 and the head is collapsed below.
        if (ptStart == ptEnd) //si la dernière ligne est de longueur nulle, on prend le départ de la ligne précédente
        {
            if (listeLigne.Count - 2 < 0)
            {
                ptStart = listeLigne[listeLigne.Count - 1].StartPoint;
            }
            else
            {
                ptStart = listeLigne[listeLigne.Count - 2].StartPoint;
            }
        }
        Point vecteur = Static.diffPoint(ptEnd, ptStart);
        double distance = Static.distanceEntrePoint(new Point(0, 0), vecteur);

        // Segments shorter than 2 px get no head: the barbs collapse onto the tip and any reset
        // chevron is removed.
        if (distance >= 2)
        {
            // Head length is 4/5 of the segment, capped at 15 pixels. A 10 px segment gives an 8
            // px head; a 100 px segment gives a 15 px head.
            double distanceLigneFleche = Math.Min(distance * 4.0 / 5.0, 15); //min pour réduire la flêche si le segment final est trop petit
            Point vecteurDist = Static.multPoint(vecteur, (1.0 / distance) * distanceLigneFleche);
            // 150° from the forward direction places each barb 30° either side of the line,
            // pointing back from the tip.
            double angleArrowHead = 150.0 / 180.0 * Math.PI;
            fInvoke.Invoke(new MethodInvoker(delegate()
            {
                lsGauche.StartPoint = Static.addPoint(Static.rotation(vecteurDist, angleArrowHead), ptEnd);
                lsDroite.StartPoint = Static.addPoint(Static.rotation(vecteurDist, -angleArrowHead), ptEnd);

                lsGauche.BorderColor =Static.NextColor(compteurTransition);
                lsDroite.BorderColor = Static.NextColor(compteurTransition);
            }
            ));

            if (_resetTransition) //Si le reset est actif, on dessine une petite bar supplémentaire perpendiculaire, parallèle à la flêche.
            {
                if (lsGauche2 == null && lsDroite2 == null)
                {
                    lsGauche2 = new JbLigne();
                    sc.Add(lsGauche2);
                    lsGauche2.Enabled = false;
                    //--
                    lsDroite2 = new JbLigne();
                    sc.Add(lsDroite2);
                    lsDroite2.Enabled = false;

                    lsGauche2.BorderColor = Static.NextColor(compteurTransition);
                    lsDroite2.BorderColor = Static.NextColor(compteurTransition);
                }
                // In reset mode a second chevron of the same shape is drawn one head length behind
                // the tip.
                lsGauche2.EndPoint = Static.addPoint(ptEnd, Static.multPoint(vecteurDist, -1));
                lsDroite2.EndPoint = Static.addPoint(ptEnd, Static.multPoint(vecteurDist, -1));

                lsGauche2.StartPoint = Static.addPoint(Static.rotation(vecteurDist, angleArrowHead), lsGauche2.EndPoint);
                lsDroite2.StartPoint = Static.addPoint(Static.rotation(vecteurDist, -angleArrowHead), lsGauche2.EndPoint);

            }
            else //Sinon, on supprime simplement les lignes déjà tracées
            {
                if (lsGauche2 != null && lsDroite2 != null)
                {
                    sc.Remove(lsGauche2);
                    lsGauche2 = null;
                    sc.Remove(lsDroite2);
                    lsDroite2 = null;
                }
            }
        }
        else //ici, la longueur de "l'arête" est trop courte, donc on ne trace pas la flêche.
        {
            lsGauche.StartPoint = lsGauche.EndPoint;
            lsDroite.StartPoint = lsDroite.EndPoint;
            if (lsGauche2 != null && lsDroite2 != null)
            {
                sc.Remove(lsGauche2);
                lsGauche2 = null;
                sc.Remove(lsDroite2);
                lsDroite2 = null;
            }
        }
    }

    //Insère un point à l'indice "indice" à la position "pt"
    public void insertPoint(int indice, Point pt)
    {
        Point mouse = pt;
        JbRectangle rectInt = new JbRectangle(mouse.X - coteRectangle / 2, mouse.Y - coteRectangle / 2);
        rectInt.Click += rectInt_Click;
        rectInt.MouseDown += rectInt_MouseDown;
        rectInt.MouseUp += rectInt_MouseUp;
        rectInt.MouseMove += rectInt_MouseMove;
        rectInt.FillColor = Color.Black;
        fInvoke.Invoke(new MethodInvoker(delegate()
        {
            //On ajoute le rectangle 
            sc.Add(rectInt);
            fInvoke.Refresh();



            listeRectangleIntermédiaire.Insert(indice, rectInt);
            // A new rectangle is shown only while the transition is selected, matching
            // redrawBordure.
            rectInt.Visible = selectionne;


            Point sPtL = listeLigne[indice].EndPoint;

            //On modifie l'extremité de la ligne
            listeLigne[indice].EndPoint = mouse;

            JbLigne ligne = addLigneIntermediare(mouse.X, mouse.Y, sPtL.X, sPtL.Y);
            ligne.Enabled = true;

            listeLigne.Insert(indice + 1, ligne);
        }
            ));
        drawArrowHead();
        
    }

    //Double clicker sur une ligne permet d'ajouter un point sur la transition
    private void ligne_DoubleClick(object sender, EventArgs e)
    {
        if (compSouris == ComportementSouris.Selection)
        {
            if (e is MouseEventArgs)
            {
                Static.listeOrdre.ajouter(new Ordre(CodeOrdre.selection, this));

                JbLigne tmpLigne = (JbLigne)sender;
                MouseEventArgs eventArgs = (MouseEventArgs)e;
                if (eventArgs.Button == MouseButtons.Left)
                {
                    // The mouse position is relative to the line's bounding box, whose top-left is
                    // the min of both ends. Adding left and top gives container coordinates for
                    // the new point.
                    int top = Math.Min(tmpLigne.StartPoint.Y, tmpLigne.EndPoint.Y);
                    int left = Math.Min(tmpLigne.StartPoint.X, tmpLigne.EndPoint.X);
                    Point p=new Point(eventArgs.X + left, eventArgs.Y + top);

                    int indice = listeLigne.IndexOf(tmpLigne);

                    
                    insertPoint(indice, p);
                }
            }
        }
    }

    //Déplacement de la transition. Le paramètre x et y indique la position de la transition sur l'écran.
    public override void bouger(int x, int y)
    {
        // Forces the selected state so that redrawBordure shows the rectangles while a point is
        // dragged.
        _selectionne = true;
        redrawBordure();
        fInvoke.Invoke(new MethodInvoker(delegate()
        {
            // Centers the rectangle on (x, y) by subtracting half its size.
            rs.Location=new Point(x - rs.Size.Width / 2, y - rs.Size.Height / 2);
            int i = listeRectangleIntermédiaire.IndexOf(rs);

            listeLigne[i].EndPoint = new Point(x,y);
            // Index i from the rectangle list addresses the lines on both sides of that joint:
            // line i ends there and line i + 1 starts there.
            listeLigne[i + 1].StartPoint = new Point(x,y);
        }
            ));
        drawArrowHead();
        makeOutputRedrawLinkability();
    }

    public void makeOutputRedrawLinkability()
    {
        if (composantOutput != null)
            composantOutput.redrawPositionTransitionEntrant();
    }
    public void makeInputRedrawLinkability()
    {
        if (composantInput != null)
            composantInput.redrawPositionTransitionEntrant();
    }

    private void rectInt_Click(object sender, EventArgs e)
    {
    }

    //Donne la dernière ligne, c'est à dire l'objet avant la pointe de la flêche.
    public Point donneAvantDernierPoint()
    {
        // Start of the last line: the last intermediate point, or the source attach point when
        // there is none.
        return listeLigne[listeLigne.Count - 1].StartPoint;
    }

    //Ajoute la cible de la flêche une fois la destination connue
    public void addDestination(ZoneGraphique _composantOutput,Point click)
    {
        // Created at (0, 0); setPositionFinale later centers it on the end point.
        RectangleOutput = new JbRectangle(0, 0);

        // The line end snaps to the point returned by the destination component, not to the raw
        // click.
        Point dest = _composantOutput.attacherInput(this, click);

        composantOutput = _composantOutput;
        clickComposantOutput = click;

        RectangleOutput.FillColor = Color.Black;

        fInvoke.Invoke(new MethodInvoker(delegate()
        {
            listeLigne[listeLigne.Count-1].EndPoint = dest;
            //On ajoute le rectangle terminal
            sc.Add(RectangleOutput);
            fInvoke.Refresh();

        }
            ));

        VisibilityRectangle(false);
        EnableLigne(true);
    }

    //Ajoute un rectangle intermédiaire sur la transition
    public void addRectangleIntermédiaire(Point pt)
    {
        JbRectangle rectInt = new JbRectangle(pt.X - coteRectangle / 2, pt.Y - coteRectangle / 2);
        rectInt.Click += rectInt_Click;
        rectInt.MouseDown += rectInt_MouseDown;
        rectInt.MouseUp += rectInt_MouseUp;
        rectInt.MouseMove += rectInt_MouseMove;
        rectInt.KeyDown += new JbControl.KeyEventHandler(ligne_KeyDown);
        rectInt.FillColor = Color.Black;

        fInvoke.Invoke(new MethodInvoker(delegate()
        {
            sc.Add(rectInt);
            fInvoke.Refresh();
            
            listeRectangleIntermédiaire.Add(rectInt);

            // Fixes the current last line at the clicked point. Then a zero-length line is
            // appended for later setPositionLigneConstruction calls to stretch toward the mouse.
            listeLigne[listeLigne.Count - 1].EndPoint = pt; //on place la ligne précédente au bon endroit

            JbLigne ligne = addLigneIntermediare(pt.X, pt.Y, pt.X, pt.Y);
            // Lines stay disabled during construction; addDestination enables them all.
            ligne.Enabled = false;
            listeLigne.Add(ligne);

            drawArrowHead();
        }
            ));


        
    }

    //Gestion de la souris sur un rectangle intermédiaire
    //Gestion de la souris lors destination connue, et qu'elle reste sur un rectangle intermédiaire =>changement du composantOutput, on revient au le curseur normal pour montrer le déplacement de la transition sur le nouveau composant.
    private void rectInt_MouseMove(object sender, MouseEventArgs e)
    {
        Point pArg = new Point(e.X, e.Y);

        switch(compSouris)
        {
            case ComportementSouris.Selection:
                if (e.Button == MouseButtons.Left)
                    Static.listeOrdre.ajouter(new Ordre(CodeOrdre.debutMoving, this));
                break;
            case ComportementSouris.Moving:
                // e is relative to the rectangle under the mouse, so rs.Location is added to get
                // container coordinates. rs is set by rectInt_MouseDown, which must have fired
                // first.
                Static.listeOrdre.ajouter(new Ordre(CodeOrdre.sourisBouge,new Point(rs.Location.X + pArg.X, rs.Location.Y + pArg.Y))); 
                break;
        }
    }


    //Gestion de la souris lors destination connue, lorsqu'elle passe ailleurs (on met à jour les composantsInput/composantsOutput). On repasse en mode moving à l'autre stade.
    //Gestion pour supprimer un rectangle, au click droit de la souris sur un rectangle intermédiaire.
    private void rectInt_MouseUp(object sender, MouseEventArgs e)
    {
        if (e.Button == MouseButtons.Left)
        {
            switch (compSouris)
            {
                case ComportementSouris.drawLinkabilityDeclencheur:
                    {
                        break;
                    }
                case ComportementSouris.drawLinkabilityReceveur:
                    {
                        break;
                    }
                case ComportementSouris.Moving:
                    {
                        Static.listeOrdre.ajouter(new Ordre(CodeOrdre.finMoving, new ClickObjet(this, new Point(e.X+rs.Location.X,e.Y+rs.Location.Y), e.Button)));
                        break;
                    }
            }
        }

        if (e.Button == MouseButtons.Right)
        {
            //Le click droit sert à la suppression du rectangle intermediaire.
            switch (compSouris)
            {
                case ComportementSouris.Selection:
                    // Right-click deletes an intermediate point only when the transition is
                    // already selected.
                    if (selectionne)
                    {
                        suppRectangle((JbRectangle)sender);
                    }
                    break;
            }
        }
    }

    //Fonction appellée pour supprimer un rectangle intermédiaire, en fonction de l'objet rectangle passé en paramètre
    private void suppRectangle(JbRectangle rectangle)
    {
        // The rectangle's following line (indice + 1) is dropped and line indice is stretched to
        // that line's old end, so the Count + 1 pairing still holds.
        int indice= listeRectangleIntermédiaire.IndexOf(rectangle);
        Point endPt = listeLigne[indice+1].EndPoint;
        sc.Remove(listeLigne[indice + 1]);
        listeLigne.RemoveAt(indice + 1);
        sc.Remove(listeRectangleIntermédiaire[indice]);
        listeRectangleIntermédiaire.RemoveAt(indice);
        listeLigne[indice].EndPoint = endPt;
        drawArrowHead();
        sc.Refresh();
    }

    //Principalement utilisé pour le moving
    private void rectInt_MouseDown(object sender, MouseEventArgs e)
    {
        rs = (JbRectangle)sender;

    }

    //Gestion d'un click sur le composant Transition - juste pour la sélection avec click gauche
    private void ligne_Click(object sender, EventArgs e)
    {
        MouseEventArgs eventArgs = (MouseEventArgs)e;
        Point pArg = new Point(eventArgs.X, eventArgs.Y);
        //On effectue une action différente suivant l'état du DrawMode
        switch (compSouris)
        {
            case ComportementSouris.drawLinkabilityDeclencheur:
                break;
            case ComportementSouris.drawLinkabilityReceveur:
                break;
            case ComportementSouris.Selection:
                Static.listeOrdre.ajouter(new Ordre(CodeOrdre.click, this));
                break;
        }
    }

    //redéfinition du comportement de la souris pour la transition en fonction des différents états de la transition.
    public override ComportementSouris comportementSouris
    {
        get
        {
            return base.comportementSouris;
        }
        set
        {
            base.comportementSouris = value;
            // Lines are enabled only in Selection. In the linking and moving modes they are
            // disabled and the rectangles are hidden.
            switch (value)
            {
                case ComportementSouris.Selection :
                    {
                        EnableLigne(true);
                        break;
                    }
                case ComportementSouris.drawLinkabilityDeclencheur :
                case ComportementSouris.drawLinkabilityReceveur :
                case ComportementSouris.Moving :
                    {
                        EnableLigne(false);
                        VisibilityRectangle(false);
                        break;
                    }

            }
        }
    }

    //Appelée par Scenario lors de la création de la transition, pour dessiner la flêche entre le component source et la souris.
    public void setPositionLigneConstruction(Point position)
    {
        //On positionne la ligne en cours de création
        fInvoke.Invoke(new MethodInvoker(delegate()
        {
            listeLigne[listeLigne.Count - 1].EndPoint = position;
            //On met à jour les rectangle
            drawArrowHead();
        }
            ));
 
    }
    //Appelée par Scenario pour indiquer la position de départ de la transition
    public void setPositionInitiale(Point position)
    {
        fInvoke.Invoke(new MethodInvoker(delegate()
        {
            // Moves only the start of the first line and recenters the source rectangle on it.
            listeLigne[0].StartPoint = position;
            //On met à jour le rectangle
            RectangleInput.Location = new Point(position.X - coteRectangle / 2, position.Y - coteRectangle / 2);
            drawArrowHead();
        }
            ));
    }

    //Appelée par Scenario pour indiquer la position de fin de la transition
    public void setPositionFinale(Point position)
    {
        // Exceptions are discarded. If RectangleOutput is still null, the line end has already
        // moved when the rectangle update throws.
        try
        {
            fInvoke.Invoke(new MethodInvoker(delegate()
            {
                listeLigne[listeLigne.Count - 1].EndPoint = position;
                RectangleOutput.Location = new Point(position.X - coteRectangle / 2, position.Y - coteRectangle / 2);
                drawArrowHead();
            }
            ));
        }
        catch { }
    }

    //A utiliser lorsqu'un clickdroit annule la création de la transition, il faut donc annuler aussi le dernier rectangle intermédiaire rajouté (au lengemain du click)
    public void unsetLast()
    {
        fInvoke.Invoke(new MethodInvoker(delegate()
        {
            // Guard keeps the first line: only a line that follows an intermediate rectangle is
            // ever removed, together with that rectangle.
            if (listeLigne.Count > 1)
            {
                //On place le dernier élément de la liste des points intermédiaires à la fin de l'avant dernier élément. On a alors deux ligne de longueur nulle
                listeLigne[listeLigne.Count - 2].EndPoint = listeLigne[listeLigne.Count - 1].EndPoint;
                //On supprime le dernier rectangle
                sc.Remove(listeRectangleIntermédiaire[listeRectangleIntermédiaire.Count - 1]);
                listeRectangleIntermédiaire.Remove(listeRectangleIntermédiaire[listeRectangleIntermédiaire.Count - 1]);
                //On supprime la dernière ligne (visuellement de longueur nulle)
                sc.Remove(listeLigne[listeLigne.Count - 1]);
                listeLigne.Remove(listeLigne[listeLigne.Count - 1]);
                drawArrowHead();
            }
        }
            ));
    }

    //Enable les lignes associées à la transition. Permet une meilleur adaptation des évenements relatifs à la souris
    public void EnableLigne(bool enability)
    {
        foreach (JbLigne l in listeLigne)
        {
            l.Enabled = enability;
        }
    }

    //Permet d'avoir une meilleure adaptation du changement de couleur au niveau des rectangles intermédiaires. 
    public void VisibilityRectangle(bool visibility)
    {
        fInvoke.Invoke(new MethodInvoker(delegate()
        {
            foreach (JbRectangle r in listeRectangleIntermédiaire)
            {
                r.Visible = visibility;
            }
            if (RectangleInput!=null)
                RectangleInput.Visible = visibility;
            if (RectangleOutput!=null)
                RectangleOutput.Visible = visibility;
        }
            ));
    }

    //Redifinition de la fonction remove. Il faut qu'elle supprime les associations avec les composants d'entrée/sortie, et qu'elle enlève de tout l'affichage. 
    public override void remove(Scenario scenar)
    {
        fInvoke.Invoke(new MethodInvoker(delegate()
        {
            // Refresh is suspended while the arrow, lines and rectangles are removed one by one.
            sc.blockRefresh();

            if (lsGauche != null)
            {
                sc.Remove(lsGauche);
            }
            if (lsDroite != null)
            {
                sc.Remove(lsDroite);
            }
            if (lsGauche2 != null && lsDroite2 != null)
            {
                sc.Remove(lsGauche2);
                lsGauche2 = null;
                sc.Remove(lsDroite2);
                lsDroite2 = null;
            }
            // Both components drop their link to this transition before the base removal.
            if (composantInput != null)
            {
                composantInput.unsetTransitionSortant(this);
                composantInput = null;
            }
            if (composantOutput != null)
            {
                composantOutput.unsetTransitionEntrant(this);
                composantOutput = null;
            }

            foreach (JbLigne l in listeLigne)
            {
                sc.Remove(l);
            }

            foreach (JbRectangle r in listeRectangleIntermédiaire)
            {
                sc.Remove(r);
            }

            sc.allowRefresh();

            if (RectangleInput!=null)
                sc.Remove(RectangleInput);
            if (RectangleOutput!=null)
                sc.Remove(RectangleOutput);
        }
            ));

        base.remove(scenar);
    }

    //Redéfinition pour la transition : affiche ou masque les rectangles suivant la sélection
    protected override void redrawBordure()
    {
        try
        {
            if (_selectionne)
            {
                VisibilityRectangle(true);
            }
            else
            {
                VisibilityRectangle(false);
            }
        }
        catch { }
    }


    private void generelbTiming()
    {
        ((Label)colParam["lbTimingDuree"]).Text = ((NumericUpDownTiming)colParam["nupTiming"]).donneLibelleLong();
    }

    public override void drawContexte()
    {
        if (contexteDrawn)
            return;
        contexteDrawn = true;
        int top = drawContexteCheck();

        Label lbNom = addLabel(0, top + espaceEntreLigne, "Nom : ", "lbNom",Static.policeTitre1);
        TextBox tbNom = addInputBox(lbNom.Location.X + lbNom.Size.Width + 5, lbNom.Location.Y, nom, colParam, "tbNomAction", Static.policeTitre1, widthName);
        tbNom.TextChanged += tbNomAction_TextChanged;



        Label lbTiming = addLabel(0, espaceEntreLigne + lbNom.Location.Y + lbNom.Size.Height, "Durée :", "lbTiming",Static.policeTitre2);
        // Duration entry, bounded between 100 and 1000000.
        NumericUpDownTiming nupTiming = addNumericUpDownTiming(lbTiming.Right, lbTiming.Location.Y, 100, 1000000, 100, 1, colParam, "nupTiming",Static.policeTitre2Saisie);
        nupTiming.Size = new Size(60, nupTiming.Size.Height);
        nupTiming.setTiming(timingMs);
        Label lbTimingDuree = addLabel(nupTiming.Right, nupTiming.Top, "s", "lbTimingDuree",Static.policeTitre2);
        generelbTiming();
        setToolTip(nupTiming, "Durée de la transition");
        nupTiming.ValueChanged += new EventHandler(nupTiming_ValueChanged);

        int posBouton = nupTiming.Bottom;
        // The reset choice is offered only when the destination is an Alternative used as a
        // counter. Otherwise the replay button goes straight under the duration.
        if (composantOutput is Alternative)
        {

            Alternative a= (Alternative) composantOutput;
            if (a.estCompteur == true)
            {
                Label lbMode = addLabel(0, lbTiming.Bottom + espaceEntreLigne, "Cette transition doit-elle :", Static.policeTitre2);
                Panel pMode = addPanel(indente, lbMode.Bottom, "pnlMode");
                RadioButton rblResetTransitionOui = addRadioButton(0, 0, "remettre à zéro le compteur de l'alternative déclenchée", _resetTransition, pMode.Controls, "rblResetTransitionOui", Static.policeTexte);
                RadioButton rblResetTransitionNon = addRadioButton(0, rblResetTransitionOui.Bottom, "ne pas toucher au compteur de l'alternative déclenchée", !_resetTransition, pMode.Controls, "rblResetTransitionNon", Static.policeTexte);
                rblResetTransitionNon.Click += new EventHandler(rblResetTransitionNon_Click);
                // One handler serves both radio buttons and reads only the "Oui" button's state.
                rblResetTransitionOui.Click += new EventHandler(rblResetTransitionNon_Click);
                posBouton = pMode.Bottom;
            }
        }

        Button bRePlay = addButton(lbTiming.Location.X, posBouton + espaceEntreLigne, "Interpréter depuis cette transition", colParam, "bRePlay");
        bRePlay.Click += new EventHandler(bRePlay_Click);
        tp.SetToolTip(bRePlay, "Rejouer la séquence immédiatement");
        
        base.drawContexte();
    }

    private void bRePlay_Click(object sender, EventArgs e)
    {
        if (MessageBox.Show("Souhaitez-vous commencer l'interprétation de ce scénario, immédiatement depuis cette transition ?", "Confirmation", MessageBoxButtons.YesNo) == DialogResult.Yes)
            fInvoke.playTransition(this);
    }

    private void rblResetTransitionNon_Click(object sender, EventArgs e)
    {
        if (((RadioButton)((Panel)colParam["pnlMode"]).Controls["rblResetTransitionOui"]).Checked == true)
            _resetTransition = true;
        else
            _resetTransition = false;
        drawArrowHead();
    }

    public int timing
    {
        get
        {
            return timingMs;
        }
        set
        {
            timingMs = value;
        }
    }

    private void nupTiming_ValueChanged(object sender, EventArgs e)
    {
        // Guard against the event firing while "nupTiming" is not registered in colParam.
        if (colParam.ContainsKey("nupTiming"))
        {
            timingMs = ((NumericUpDownTiming)colParam["nupTiming"]).donneMillisecond();
            generelbTiming();
            Static.listeOrdre.ajouter(new Ordre(CodeOrdre.contexteDrawn));
        }
    }

    private void tbNomAction_TextChanged(object sender, EventArgs e)
    {
        nom = ((TextBox)colParam["tbNomAction"]).Text;
    }


    public override List<InfoCheck> check()
    {
        listeTextCheck.Clear();

        // Clear always empties the list, so check always returns a single ok entry.
        if (listeTextCheck.Count == 0)
            listeTextCheck.Add(new InfoCheck(this, true, Static.dicoInfoCheck[InfoCheck.CodeCheck.ok]));

        return listeTextCheck;
    }

    public override void save(StreamWriter sw, int indice)
    {
        saveEntete(sw, indice);

        sw.WriteLine("<timingMs>" + timingMs + "</timingMs>");
        sw.WriteLine("<_resetTransition>" + _resetTransition.ToString() + "</_resetTransition>");

        sw.WriteLine("<indiceComposantInput>" + scenar.donneIndice(composantInput) +"</indiceComposantInput>");
        sw.WriteLine("<clickComposantInput>");
        sw.WriteLine("      <X>" + clickComposantInput.X + "</X>");
        sw.WriteLine("      <Y>" + clickComposantInput.Y + "</Y>");
        sw.WriteLine("</clickComposantInput>");
        sw.WriteLine("<indiceComposantOutput>" + scenar.donneIndice(composantOutput) + "</indiceComposantOutput>");
        sw.WriteLine("<clickComposantOutput>");
        sw.WriteLine("      <X>" + clickComposantOutput.X + "</X>");
        sw.WriteLine("      <Y>" + clickComposantOutput.Y + "</Y>");
        sw.WriteLine("</clickComposantOutput>");

        // Starts at 1 because the start of line i is intermediate point i - 1, so each saved
        // indice matches a rectangle index. The first start point and the last end point are not
        // written here; they come from the components and their click points.
        for (int i = 1, tgt = listeLigne.Count; i < tgt; i++)
        {
            sw.WriteLine("<ligne>");
            sw.WriteLine("  <indice>" + (i - 1) + "</indice>");
            sw.WriteLine("  <coordonnees>");
            sw.WriteLine("      <X>" + listeLigne[i].StartPoint.X + "</X>");
            sw.WriteLine("      <Y>" + listeLigne[i].StartPoint.Y + "</Y>");
            sw.WriteLine("  </coordonnees>");
            sw.WriteLine("</ligne>");
        }
        saveBasDePage(sw, indice);
    }

    public override bool visible
    {
        get
        {
            return _visible;
        }
        set
        {
            // Covers lines and arrow heads only; rectangle visibility is handled by
            // VisibilityRectangle.
            foreach (JbLigne l in listeLigne)
                l.Visible = value;

            if (lsDroite != null)
                lsDroite.Visible = value;
            if (lsGauche != null)
                lsGauche.Visible = value;
            if (lsDroite2 != null)
                lsDroite2.Visible = value;
            if (lsGauche2 != null)
                lsGauche2.Visible = value;

            _visible = value;
        }
    }

    public override Rectangle donneRectangle()
    {
        // An empty line list gives an empty rectangle.
        if (listeLigne.Count == 0)
            return new Rectangle();

        // Starts from the bounding box of the first line. Each later end point then extends it;
        // every later start equals the previous end.
        Point origine = new Point(Math.Min(listeLigne[0].StartPoint.X, listeLigne[0].EndPoint.X), Math.Min(listeLigne[0].StartPoint.Y, listeLigne[0].EndPoint.Y));
        Size dimension = new Size(Math.Abs(listeLigne[0].StartPoint.X - listeLigne[0].EndPoint.X), Math.Abs(listeLigne[0].StartPoint.Y - listeLigne[0].EndPoint.Y));
        Rectangle rectangle = new Rectangle(origine, dimension);

        if (listeLigne.Count > 1)
        {
            for (int i = 1, tgt=listeLigne.Count; i < tgt; i++)
            {
                Static.etendreRectangleToPoint(ref rectangle, listeLigne[i].EndPoint);
            }
        }
        return rectangle;
    }

    private String _complementMessage="";
    public void setComplementMessage(string complement)
    {
        _complementMessage = complement;
    }

    
    


    public override ComposantMacro play(Scenario scenar)
    {
        scenar.InfoAfficheTexte(_complementMessage+" " + nom);
        scenar.attendreDuree(timingMs);
        // The destination counter is reset only for an Alternative in reset mode, after the full
        // delay. The return value is the next component to play, null if none was attached.
        if (composantOutput is Alternative)
            if (_resetTransition)
                ((Alternative)composantOutput).reset();
        return composantOutput;
    }

    public void positionneClickInput(Point click)
    {
        clickComposantInput = click;
    }

    public bool descendanceUtilisée()
    {
        // Requires a destination; composantOutput is read without a null check.
        return composantOutput.estDescendanceCalculée;
    }
    public override int largeurDescendance()
    {
        // A second call returns -1, so the destination's descendant width is counted only once per
        // calculation pass.
        if (!descendanceCalculée)
        {
            descendanceCalculée = true;
            return composantOutput.largeurDescendance();
        }
        else
            return -1;
    }

    //Raz des points intermédiaires en vue de la suppression (il faut supprimer les composants intermédiaires avant le scénario, pas après)
    public void razPointIntermédiaire()
    {
        // Each suppRectangle call removes index 0 and merges two lines, so the loop ends with
        // exactly one straight line from start to end.
        while (listeRectangleIntermédiaire.Count > 0)
        {
            suppRectangle(listeRectangleIntermédiaire[0]);
        }
    }

    public ComposantMacro donneDepart()
    {
        return composantInput;
    }

    public ComposantMacro donneDestination()
    {
        return composantOutput;
    }
    public Point donneCoordonneesDepart()
    {
        return listeLigne[0].StartPoint;
    }
    public Point donneCoordonneesArrivee()
    {
        return listeLigne[listeLigne.Count-1].EndPoint;
    }

    //Gestion du changement de couleur pour certaines "Options"
    public void setModeColor(bool modeColor)
    {
        // Colored mode uses the per-instance color from compteurTransition; otherwise every line
        // is black.
        if (modeColor)
        {
            foreach (JbLigne l in listeLigne)
                l.BorderColor = Static.NextColor(compteurTransition);
            if (lsGauche != null)
                lsGauche.BorderColor = Static.NextColor(compteurTransition);
            if (lsDroite != null)
                lsDroite.BorderColor = Static.NextColor(compteurTransition);
            if (lsGauche2 != null)
                lsGauche2.BorderColor = Static.NextColor(compteurTransition);
            if (lsDroite2 != null)
                lsDroite2.BorderColor = Static.NextColor(compteurTransition);
        }
        else
        {
            foreach (JbLigne l in listeLigne)
                l.BorderColor = Color.Black;
            if (lsGauche != null)
                lsGauche.BorderColor = Color.Black;
            if (lsDroite != null)
                lsDroite.BorderColor = Color.Black;
            if (lsGauche2 != null)
                lsGauche2.BorderColor = Color.Black;
            if (lsDroite2 != null)
                lsDroite2.BorderColor = Color.Black;
        }
    }


    //Gestion de la légende associée à la transition, qui sera donc différente en fonction de la situation (une des deux stations n'existe pas, etc...)
    public override void drawLegende(Label lblLegende)
    {
        // With a destination set, composantInput is also dereferenced.
        if (composantOutput != null)
            lblLegende.Text = "La transition '" + nom + "' entre '" + composantInput.nom + "' et '" + composantOutput.nom + "' durera " + Static.donneTexteDureeLong(timingMs).TrimEnd()+".\n";
        else if (composantInput != null)
            lblLegende.Text = "La transition '" + nom + "' debutera après '"+composantInput.nom+"'.";
        else
            leaveContexte();
    }
}
