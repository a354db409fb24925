/*
 * Draws and manages a terminal node: a round end point that accepts incoming transitions but has
 * no outgoing ones. Each instance is named from a shared counter and drawn into a 60×60 bitmap
 * whose backdrop becomes transparent. Attaching a transition re-sorts every incoming transition
 * around the centre and moves each one's end onto the outer circle, where the line from its
 * next-to-last point meets it. The check reports an error while nothing comes in, and the same
 * condition drives the red error fill.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

class Terminal : ZoneGraphique
{
    #region CHAMPS
    #region champs statiques
    //num de compteur
    private static int nbTerminal = 0;
    /// <summary>
    /// Inset in pixels between the bitmap edge and the outer circle.
    /// </summary>
    private static int min = 1;
    /// <summary>
    /// Radius of the outer circle and of the clickable or linkable area, so the bitmap is 60 pixels
    /// square.
    /// </summary>
    private static double RayonLarge = 30;
    private static double RayonIntérieur = 12;
    /// <summary>
    /// Circle centre in bitmap coordinates, (30,30), used for hit tests against points local to the
    /// picture box.
    /// </summary>
    private static Point centre = new Point((int)RayonLarge, (int)RayonLarge);
    #endregion
    public enum modeAlternative { compteur = 1, imagePresente = 2, }
    #endregion
    #region méthodes statiques
    /// <summary>
    /// Increments before formatting, so names start at "Terminal 1" and continue after razCompteur
    /// resets the count to zero.
    /// </summary>
    private static string nextNom()
    {
        nbTerminal++;
        return "Terminal " + nbTerminal;
    }
    public static void razCompteur()
    {
        nbTerminal = 0;
    }
    #endregion
    #region constructeurs
    public Terminal(Point _coordonnee, Control.ControlCollection _colParam, ControlContainer _colPb, ToolTip tp, FPrincipale form, Scenario _scenar)
       : base(nextNom(), new Point(_coordonnee.X - (int)RayonLarge, _coordonnee.Y), _colParam, _colPb, tp, form, _scenar)
    {
        reDraw();
    }
    #endregion
    #region methodes
    public override void reDraw()
    {
        Bitmap b = new Bitmap((int)RayonLarge * 2, (int)RayonLarge * 2, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
        pb.Size = b.Size;
        Graphics g = Graphics.FromImage(b);
        //on bouche les traits
        SolidBrush sb = new SolidBrush(Color.Green);
        // The green backdrop is the colour later made transparent, because pixel (0,0) is sampled
        // after drawing and the ellipses never reach that corner.
        g.FillRectangle(sb, new Rectangle(0, 0, b.Width - 1, b.Height - 1));
        bool ajout = true;
        // The red outer fill shows only while errors are displayed and no transition comes in; a
        // pending link highlight then paints over it.
        if (montreZoneErreur && listInput.Count == 0)
        {
            SolidBrush sbRed = new SolidBrush(Color.Red);
            // With min = 1 the outer ellipse spans (1,1) to (58,58), leaving the last pixels of
            // each row and column as backdrop.
            g.FillEllipse(sbRed, new Rectangle(min, min, b.Width - min * 3, b.Height - min * 3));
            g.DrawEllipse(new Pen(Color.Black), new Rectangle(min, min, b.Width - min * 3, b.Height - min * 3));
            ajout = false;
        }
        switch (compSouris)
        {
            case ComposantMacro.ComportementSouris.drawLinkabilityReceveur:
                SolidBrush sb2 = new SolidBrush(colorFillPotentialLinkability);
                g.FillEllipse(sb2, new Rectangle(min, min, b.Width - min * 3, b.Height - min * 3));
                g.DrawEllipse(new Pen(colorBorderPotentialLinkability), new Rectangle(min, min, b.Width - min * 3, b.Height - min * 3));
                ajout = false;
                break;
        }
        // The normal outer circle is drawn only when neither the error fill nor the linkability
        // highlight was used.
        if (ajout)
        {
            //on dessine un grand cercle
            SolidBrush sb4 = new SolidBrush(Static.fondTerminalExterieur);
            g.FillEllipse(sb4, new Rectangle(min, min, b.Width - min * 3, b.Height - min * 3));
            g.DrawEllipse(new Pen(Color.Black), new Rectangle(min, min, b.Width - min * 3, b.Height - min * 3));
        }
        //on dessine un petit
        SolidBrush sb3 = new SolidBrush(Static.fondTerminalIntern);
        // The inner circle is centred at (30,30) with radius 12, giving rectangle (18,18,24,24);
        // it is drawn in every state.
        g.FillEllipse(sb3, new Rectangle((int)RayonLarge - (int)RayonIntérieur, (int)RayonLarge - (int)RayonIntérieur, (int)RayonIntérieur * 2, (int)RayonIntérieur * 2));
        g.DrawEllipse(new Pen(Color.Black), new Rectangle((int)RayonLarge - (int)RayonIntérieur, (int)RayonLarge - (int)RayonIntérieur, (int)RayonIntérieur * 2, (int)RayonIntérieur * 2));
        //on défini la transparence
        b.MakeTransparent(b.GetPixel(0, 0));
        pb.Image = b;
        base.reDraw();
    }
    /// <summary>
    /// Effectue un retour vers le contexte principal
    /// </summary>
    public override void leaveContexte()
    {
        // Only a drawn context panel is torn down, so calling this twice is harmless.
        if (contexteDrawn)
            base.leaveContexte();
    }
    public override bool estLinkableReception(Point pt)
    {
        // At most ten incoming transitions are accepted; beyond that the terminal refuses new
        // links.
        if (listInput.Count >= 10)
            return false;
        return Static.distanceEntrePoint(pt, centre) < RayonLarge;
    }
    public override void remove(Scenario scenar)
    {
        // Removes the first incoming transition until the list is empty; the loop ends only if
        // each removal takes that transition out of listInput.
        while (listInput.Count > 0)
            listInput[0].remove(scenar);
        base.remove(scenar);
    }
    protected override bool clickDansForme(Point mouse)
    {
        return Static.distanceEntrePoint(centre, mouse) < RayonLarge;
    }
    private Rectangle donneRectangleExt()
    {
        return new Rectangle(min, min, (int)RayonLarge * 2 - min * 3, (int)RayonLarge * 2 - min * 3);
    }
    private Rectangle donneRectangleInt()
    {
        // Unlike the rectangle in reDraw, this one is shifted up-left by min, giving
        // (17,17,24,24).
        return new Rectangle((int)RayonLarge - (int)RayonIntérieur - min, (int)RayonLarge - (int)RayonIntérieur - min, (int)RayonIntérieur * 2, (int)RayonIntérieur * 2);
    }
    public override void drawLinkability(Point pt)
    {
        // Paints the hover overlay onto the current image once per highlight; base.reDraw is
        // called instead of reDraw so the overlay is not repainted away.
        if (estLinkableReception(pt))
            if (!linkabilityDrawed)
            {
                Bitmap b = pb.Image;
                Graphics g = Graphics.FromImage(b);
                SolidBrush sb = new SolidBrush(Color.Black);
                g.FillEllipse(sb, donneRectangleExt());
                g.DrawEllipse(new Pen(colorBorderLinkability), donneRectangleExt());
                SolidBrush sb2 = new SolidBrush(Color.DarkOrchid);
                g.FillEllipse(sb2, donneRectangleInt());
                g.DrawEllipse(new Pen(colorBorderLinkability), donneRectangleInt());
                pb.Image = b;
                base.reDraw();
            }
    }

    protected override Point donneCentre()
    {
        // Circle centre in the parent's coordinates, the picture box location plus the radius on
        // each axis.
        return new Point((int)RayonLarge + pb.Location.X, (int)RayonLarge + pb.Location.Y);
    }
    private Point donnePointeEntree(Transition tr)
    {
        Point trl = tr.donneAvantDernierPoint();
        Point tplocation = donneCentre();
        // Example: centre (100,100) and next-to-last point (130,140) give vector (30,40), length
        // 50, scale 0.6, offset (18,24), entry point (118,124).
        Point sommet = new Point(trl.X - tplocation.X, trl.Y - tplocation.Y);
        double hypothenus = Math.Sqrt(sommet.X * sommet.X + sommet.Y * sommet.Y);
        // A transition ending exactly at the centre has no direction, so the centre is returned
        // instead of dividing by zero.
        if (hypothenus == 0)
            return tplocation;
        double proportion = RayonLarge / hypothenus;
        Point decalage = new Point((int)(sommet.X * proportion), (int)(sommet.Y * proportion));
        Point pointeEntree = new Point(decalage.X + tplocation.X, decalage.Y + tplocation.Y);
        if (Math.Abs(pointeEntree.X) > 10000000)
            throw new Exception("taille !!");
        if (Math.Abs(pointeEntree.Y) > 10000000)
            throw new Exception("taille !!");
        return pointeEntree;
    }
    public override Point attacherInput(Transition tr, Point click)
    {
        // The click position is not used; the returned point comes from the transition's geometry
        // after all inputs are re-sorted.
        listInput.Add(tr);
        redrawPositionTransitionEntrant();
        return donnePointeEntree(tr);
    }
    public override void redrawPositionTransitionEntrant()
    {
        if (listInput.Count > 0)
        {
            // The comparer is given the centre before sorting, so incoming transitions are ordered
            // around that point before their ends are recomputed.
            ComparerTransitionLastPoint comparaisonAngle = new ComparerTransitionLastPoint();
            comparaisonAngle.setPointCentre(donneCentre());
            listInput.Sort(comparaisonAngle);
            for (int i = 0; i < listInput.Count; i++)
            {
                listInput[i].setPositionFinale(donnePointeEntree(listInput[i]));
            }
        }
    }
    /// <summary>
    /// Affiche les données sur la zone de contexte secondaire
    /// </summary>
    public override void drawContexte()
    {
        // The flag stops a second call from adding duplicate controls to the panel.
        if (contexteDrawn)
            return;
        contexteDrawn = true;

        // drawContexteCheck returns the y position where the next row of controls starts.
        int curDrawY = drawContexteCheck();
        //le label "Nom"
        Label ltmp = addLabel(0, curDrawY + espaceEntreLigne, "Nom : ", Static.policeTitre1);
        //tbNomAction
        TextBox tb = addInputBox(ltmp.Location.X + ltmp.Size.Width + 5, ltmp.Location.Y, nom, colParam, "tbNomAction", Static.policeTitre1, widthName);
        tb.TextChanged += new EventHandler(tbNomAction_TextChanged);
        
        base.drawContexte();
    }
    private void tbNomAction_TextChanged(object sender, EventArgs e)
    {
        // The name is read back through the control's key in colParam on every keystroke.
        nom = ((TextBox)colParam["tbNomAction"]).Text;
    }
    /// <summary>
    /// Contrôle la cohérence 
    /// </summary>
    public override List<InfoCheck> check()
    {
        // The list is rebuilt on each call; the ok entry is added only when no error was found.
        listeTextCheck.Clear();
        if (listInput.Count == 0)
            listeTextCheck.Add(new InfoCheck(this, false, Static.dicoInfoCheck[InfoCheck.CodeCheck.pasEntrant]));
        if (listeTextCheck.Count == 0)
            listeTextCheck.Add(new InfoCheck(this, true, Static.dicoInfoCheck[InfoCheck.CodeCheck.ok]));
        return listeTextCheck;
    }
    #region save
    public override void save(System.IO.StreamWriter sw, int indice)
    {
        // Header, shared data and footer must be written in this order.
        saveEntete(sw, indice);
        base.save(sw, indice);
        saveBasDePage(sw, indice);
    }
    #endregion
    #region Geometric
    public override int largeurDescendance()
    {
        // A terminal has no descendants, so it takes no width in the layout.
        descendanceCalculée = true;
        return 0;
    }
    public override int donneHauteur()
    {
        // The diameter plus two pixels, that is 62.
        return ((int)RayonLarge) * 2 + 2;
    }
    public override void inscritDescendance(SimuClickGraph.TabStructure ts)
    {
        // Only marks the node as visited; nothing is written into the structure.
        if (!descendanceCalculée)
        {
            descendanceCalculée = true;
        }
    }

    #endregion
    #endregion
    public override void drawLegende(Label lblLegende)
    {
        lblLegende.Text = "Toute interprétation de scénario s'arrêtera sur ce terminal.\n" +
                    "Si le déclencheur initial est en mode 'répétition', le scénario redémarrerra aussitôt.\n";
    }
    #region Getter&Setter
    public override bool ManqueTransitionEntrant
    {
        get
        {
            // Matches the condition reported as an error by check.
            return listInput.Count == 0;
        }
    }
    public override bool ManqueTransitionSortant
    {
        get
        {
            // A terminal never has outgoing transitions, so none is ever missing.
            return false;
        }
    }
    #endregion
}
