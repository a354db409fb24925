/*
 * Draws a diagram element as an image control (`pb`) inside a container, moves it, highlights its
 * link points and spreads its incoming transitions along a segment. Mouse and key events on the
 * image become orders queued on `Static.listeOrdre` instead of being handled here. Each move first
 * repositions the image, then recomputes the entry points of incoming transitions through
 * `moveLinkability`, asks each input to redraw and finally calls the output hook. Entry points are
 * interpolated between `ptExtremeGauche` and `ptExtremeDroite`, which are relative to the image
 * and offset by its location. Shape, linkability tests and drawing come from virtual members that
 * default to empty, false or zero.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;
using System.Drawing;

public class ZoneGraphique:ComposantMacro
{
    /// <summary>
    /// Image control whose `Location` is the element's position in container coordinates; borders
    /// and highlights are drawn into its `Image`.
    /// </summary>
    protected JbImage pb;
    protected Point position;
    protected ControlContainer colPb;
    protected FPrincipale fGraphique;
    /// <summary>
    /// End points, relative to `pb`, of the segment where inputs attach; `donneCentre` and
    /// `donneEntree` add `pb.Location` to turn them into container coordinates.
    /// </summary>
    protected Point ptExtremeGauche;
    protected Point ptExtremeDroite;
    protected Color colorFillLinkability = Color.Black;
    protected Color colorBorderLinkability = Color.Red;
    protected Color colorFillPotentialLinkability = Color.Gray;
    protected Color colorBorderPotentialLinkability = Color.Blue;

    /// <summary>
    /// Incoming transitions; after `redrawPositionTransitionEntrant` sorts them, a transition's
    /// index decides which entry point it gets.
    /// </summary>
    protected List<Transition> listInput = new List<Transition>();

    /// <summary>
    /// Last mouse position seen by `pb_MouseMove`. It starts at (-1,-1) so the first event always
    /// counts, and repeated events at the same pixel are ignored.
    /// </summary>
    private Point memoMouse = new Point(-1, -1);

    public virtual void makeOutputRedrawLinkability()
    {
    }

    /// <summary>
    /// Shifts by an offset rather than to an absolute point, and, unlike `bouger`, sets the
    /// location without going through `fInvoke`.
    /// </summary>
    public override void deplacementRelatif(int x, int y)
    {
       pb.Location= Static.addPoint(pb.Location,new Point(x,y));
       moveLinkability();
       for (int i = 0; i < listInput.Count; i++)
	    {
         listInput[i].makeInputRedrawLinkability();
	    }
       makeOutputRedrawLinkability();
    }

    /// <summary>
    /// Centres the image on (x,y): a 40x20 image moved to (100,50) gets `Location` (80,40). It
    /// marks the element selected and draws the border before moving, and sets the location through
    /// `fInvoke.Invoke` so it runs on the form's thread.
    /// </summary>
    public override void bouger(int x, int y)
    {
        _selectionne = true;
        redrawBordure();
        fInvoke.Invoke(new MethodInvoker(delegate()
        {
            pb.Location = new Point(x - pb.Size.Width / 2, y - pb.Size.Height / 2);
        }));
        // The image must already be at its new place, because entry points are computed from
        // `pb.Location`.
        moveLinkability();
        for (int i = 0; i < listInput.Count; i++)
        {
            listInput[i].makeInputRedrawLinkability();
        }
        makeOutputRedrawLinkability();
        colPb.Refresh();
    }

    /// <summary>
    /// Centres only horizontally, so y becomes the top edge. It neither sets `_selectionne` nor
    /// refreshes the container.
    /// </summary>
    public void localiser(int x, int y)
    {
        redrawBordure();
        fInvoke.Invoke(new MethodInvoker(delegate()
        {
            pb.Location = new Point(x - pb.Size.Width / 2, y);
        }));
        moveLinkability();
        for (int i = 0; i < listInput.Count; i++)
        {
            listInput[i].makeInputRedrawLinkability();
        }
        makeOutputRedrawLinkability();
    }

    /// <summary>
    /// Midpoint of the attach segment, truncated by integer division. Ends (10,30) and (51,30) give
    /// (30,30), to which `pb.Location` is then added.
    /// </summary>
    protected virtual Point donneCentre()
    {
        Point p = new Point((ptExtremeDroite.X + ptExtremeGauche.X) / 2, (ptExtremeDroite.Y + ptExtremeGauche.Y) / 2);
        return new Point(p.X + pb.Location.X, p.Y + pb.Location.Y);
    }

    /// <summary>
    /// Callers pass `indice` from 0 to Count-1 over a non-empty list. One input sits at the centre.
    /// Two inputs sit at one third and two thirds: with ends (0,0) and (30,0), index 0 gives
    /// (2*0+1*30)/3=10 and index 1 gives 20. Otherwise the weights are Count-1-indice and indice
    /// over Count-1, which spaces inputs from end to end: three inputs give x 0, 15 and 30.
    /// </summary>
    protected Point donneEntree(int indice)
    {
        switch (listInput.Count)
        {
            case 1:
                return donneCentre();
            case 2:
                {
                    Point pt;
                    Point p1 = ptExtremeGauche;
                    Point p2 = ptExtremeDroite;
                    int i1 = 0;
                    int i2 = 0;
                    int i3 = 3;
                    switch (indice)
                    {
                        case 0:
                            i1 = 2;
                            i2 = 1;
                            break;
                        case 1:
                            i1 = 1;
                            i2 = 2;
                            break;
                    }
                    pt = new Point((p1.X * i1 + p2.X * i2) / (i3), (p1.Y * i1 + p2.Y * i2) / (i3));
                    return new Point(pt.X + pb.Location.X, pt.Y + pb.Location.Y);
                }
            default:
                {
                    Point pt;
                    Point p1 = ptExtremeGauche;
                    Point p2 = ptExtremeDroite;
                    int i1 = (listInput.Count - 1 - indice);
                    int i2 = (listInput.Count - 1 - i1);
                    int i3 = (i1 + i2);
                    pt = new Point((p1.X * i1 + p2.X * i2) / (i3), (p1.Y * i1 + p2.Y * i2) / (i3));
                    return new Point(pt.X + pb.Location.X, pt.Y + pb.Location.Y);
                }
        }
    }

    /// <summary>
    /// True if `tasseHeritier` succeeds for the source of any input. Because `||` short-circuits,
    /// once one call returns true it is not called for the remaining inputs.
    /// </summary>
    public virtual bool RapprochePère(SimuClickGraph.TabStructure ts)
    {
        bool ret = false;
        if (listInput.Count >= 1)
            foreach (Transition item in listInput)
            {
                ret = ret || ts.tasseHeritier(item.ComposantInput, this);
            }

        return ret;
    }

    /// <summary>
    /// Sorts the inputs with a comparer given the element's centre, then gives each input the entry
    /// point for its sorted index, so the comparer decides which input lands where.
    /// </summary>
    public virtual void redrawPositionTransitionEntrant()
    {
        if (listInput.Count > 0)
        {
            ComparerTransitionLastPoint ctlp = new ComparerTransitionLastPoint();
            ctlp.setPointCentre(donneCentre());
            listInput.Sort(ctlp);
            for (int i = 0; i < listInput.Count; i++)
            {
                listInput[i].setPositionFinale(donneEntree(i));
            }
        }
    }

    /// <summary>
    /// Removes the image from the container on the form's thread before the base removal runs.
    /// </summary>
    public override void remove(Scenario scenar)
    {
        fInvoke.Invoke(new MethodInvoker(delegate(){
        colPb.Remove(pb);
        }));
        base.remove(scenar);
    }
    
    /// <summary>
    /// Places the inputs by their current list order first, so the sort in
    /// `redrawPositionTransitionEntrant` runs on transitions already at the new location. The final
    /// positions come from the sorted order.
    /// </summary>
    protected virtual void moveLinkability()
    {

        int i = 0;
        foreach (Transition tr in listInput)
        {
            tr.setPositionFinale(donneEntree(i));
            i++;
        }
        redrawPositionTransitionEntrant();
    }

    /// <summary>
    /// Moves the image right by half its width: a 40-wide image at x 80 goes to x 100.
    /// </summary>
    public void decalLargeur()
    {
        pb.Location = new Point(pb.Size.Width / 2 + pb.Location.X, pb.Location.Y);
    }

    /// <summary>
    /// The starting point is stored as `position` and used as the image's top-left. The same form
    /// serves as `fInvoke` in the base and as `fGraphique` here. All pointer and key handling is
    /// wired to the image.
    /// </summary>
    public ZoneGraphique(string _nom, Point _coordonnee, Control.ControlCollection _colParam,
        ControlContainer _colPb, ToolTip _tp, FPrincipale _fInvoke, Scenario _scenar)
        : base(_nom, _colParam, _fInvoke, _tp, _scenar)
    {
        position = _coordonnee;
        colPb = _colPb;
        fGraphique = _fInvoke;
        pb = new JbImage();
        pb.Location = _coordonnee;
        colPb.Add(pb);
        pb.Click += new JbControl.EventHandler(pb_Click);
        pb.MouseMove += new JbControl.MouseEventHandler(pb_MouseMove);
        pb.MouseLeave += new JbControl.EventHandler(pb_MouseLeave);
        pb.MouseDown += new JbControl.MouseEventHandler(pb_MouseDown);
        pb.MouseUp += new JbControl.MouseEventHandler(pb_MouseUp);
        pb.KeyDown += new JbControl.KeyEventHandler(pb_KeyDown);
    }

    /// <summary>
    /// Delete only queues a `supprimerActuel` order for this element; the removal happens wherever
    /// orders are processed.
    /// </summary>
    private void pb_KeyDown(object sender, KeyEventArgs e)
    {
        if (e.KeyCode == Keys.Delete)
            Static.listeOrdre.ajouter(new Ordre(CodeOrdre.supprimerActuel,this));
    }

    /// <summary>
    /// Only a left release in `Moving` mode does anything. It ends the drag with the pointer
    /// converted to container coordinates by adding `pb.Location`.
    /// </summary>
    private void pb_MouseUp(object sender, MouseEventArgs e)
    {
        if (e.Button == MouseButtons.Left)
        {
            switch (compSouris)
            {
                case ComportementSouris.drawLinkabilityDeclencheur:
                    break;
                case ComportementSouris.drawLinkabilityReceveur:
                    break;
                case ComportementSouris.Moving:
                    Static.listeOrdre.ajouter(new Ordre(CodeOrdre.finMoving, new ClickObjet(this,
                            new Point(e.X + pb.Location.X, e.Y + pb.Location.Y)
                           ,e.Button)));
                    break;
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// Only forwards to the base property.
    /// </summary>
    public override ComportementSouris comportementSouris
    {
        get
        {
            return base.comportementSouris;
        }
        set
        {
            base.comportementSouris = value;
        }
    }

    /// <summary>
    /// Every branch is empty, so a press has no effect here; drags start from `pb_MouseMove` and
    /// clicks from `pb_Click`.
    /// </summary>
    private void pb_MouseDown(object sender, MouseEventArgs e)
    {
        if (e.Button == MouseButtons.Left)
            switch (compSouris)
            {
                case ComportementSouris.drawLinkabilityDeclencheur:
                    break;
                case ComportementSouris.drawLinkabilityReceveur:
                    break;
                case ComportementSouris.Selection:
                    break;
            }
    }


    /// <summary>
    /// Clears a highlight left over when the pointer exits the image.
    /// </summary>
    protected virtual void pb_MouseLeave(object sender, EventArgs e)
    {
        if (linkabilityDrawed)
            reDraw();
    }

    /// <summary>
    /// In trigger mode, a link point is highlighted when `estLinkableDeclencheur` accepts the
    /// position. It is redrawn only if not yet shown, if `changementLinkability` asks for it, or
    /// always for `Alternative`. Leaving a linkable spot redraws the plain border.
    /// </summary>
    protected virtual void pb_MouseMove(object sender, MouseEventArgs e)
    {
        Point mouse = new Point(e.X, e.Y);
        if (mouse != memoMouse)
        {
            switch (compSouris)
            {
                case ComportementSouris.drawLinkabilityDeclencheur:
                    if (estLinkableDeclencheur(mouse))
                    {
                        if (!linkabilityDrawed || changementLinkability || this is Alternative)
                        {
                            drawLinkability(mouse);
                            linkabilityDrawed = true;
                        }

                    }
                    else
                    {
                        if (linkabilityDrawed)
                        {
                            reDraw();
                            linkabilityDrawed = false;
                        }
                    }
                    break;
                case ComportementSouris.drawLinkabilityReceveur:
                    if (estLinkableReception(mouse))
                    {
                        if (!linkabilityDrawed || changementLinkability)
                        {
                            drawLinkability(mouse);
                            linkabilityDrawed = true;
                        }
                    }
                    else
                    {
                        if (linkabilityDrawed)
                        {
                            reDraw();
                            linkabilityDrawed = false;
                        }
                    }
                    // Reports the pointer in container coordinates so the pending link can follow
                    // it even over this element.
                    Static.listeOrdre.ajouter(new Ordre(CodeOrdre.sourisBouge, new Point(pb.Location.X + mouse.X, pb.Location.Y + mouse.Y)));
                    break;
                case ComportementSouris.Selection:
                    // Moving with the left button held while in `Selection` mode starts a drag;
                    // the next moves arrive under `Moving`.
                    if (e.Button == MouseButtons.Left)
                        Static.listeOrdre.ajouter(new Ordre(CodeOrdre.debutMoving, this));
                    break;
                case ComportementSouris.Moving:
                    Static.listeOrdre.ajouter(new Ordre(CodeOrdre.sourisBouge, new Point(pb.Location.X + mouse.X, pb.Location.Y + mouse.Y)));
                    break;
                default:
                    break;
            }
            memoMouse = mouse;
        }
    }

    /// <summary>
    /// Subclasses return true to force a redraw while a highlight is already shown, for example
    /// when the pointer moves to another link point.
    /// </summary>
    public virtual bool changementLinkability
    {
        get{
            return false;
        }
    }

    /// <summary>
    /// Closed outline of the image edge in local pixels: five points with the first repeated, and
    /// inclusive corners at width-1 and height-1.
    /// </summary>
    public virtual Point[] pointContours
    {
        get {
            Point[] ret = new Point[5];
            ret[0] = new Point(0, 0);
            ret[1] = new Point(0, pb.Size.Height - 1);
            ret[2] = new Point(pb.Size.Width - 1, pb.Size.Height - 1);
            ret[3] = new Point(pb.Size.Width - 1, 0);
            ret[4] = new Point(0, 0);
            return ret;
        }
    }

    protected virtual Point[] tabPointContour()
    {
        return new Point[0];
    }

    protected virtual bool clickDansForme(Point mouse)
    {
        return Static.pointDansTableau(tabPointContour(), mouse);
    }

    /// <summary>
    /// The cast requires `Click` to be raised with `MouseEventArgs`; other arguments throw
    /// `InvalidCastException`.
    /// </summary>
    private void pb_Click(object sender, EventArgs e)
    {
        MouseEventArgs mouse = (MouseEventArgs)e;
        Point coord = new Point(mouse.X, mouse.Y);
        switch (compSouris)
        {
            case ComportementSouris.drawLinkabilityDeclencheur:
                Static.listeOrdre.ajouter(new Ordre(CodeOrdre.click, new ClickObjet(this, coord, mouse.Button)));
                break;
            case ComportementSouris.drawLinkabilityReceveur:
                // A shown highlight sends the click to this element in local coordinates. If
                // nothing is highlighted, a click outside the shape is sent with a null object and
                // container coordinates, and a click inside the shape is dropped.
                if (linkabilityDrawed)
                    Static.listeOrdre.ajouter(new Ordre(CodeOrdre.click, new ClickObjet(this, coord, mouse.Button)));
                else
                    if (!clickDansForme(coord))
                    {
                        Static.listeOrdre.ajouter(new Ordre(CodeOrdre.click, new ClickObjet(null, new Point(coord.X + pb.Location.X, coord.Y + pb.Location.Y), mouse.Button)));
                    }
                break;
            // Outside the shape, the click goes out with a null object and container coordinates;
            // inside, the order carries this element.
            case ComportementSouris.Selection:
                if (!clickDansForme(coord))
                {
                    Static.listeOrdre.ajouter(new Ordre(CodeOrdre.click, new ClickObjet(null, new Point(coord.X + pb.Location.X, coord.Y + pb.Location.Y), mouse.Button)));
                }
                else
                    Static.listeOrdre.ajouter(new Ordre(CodeOrdre.click, this));
                break;
        }
    }

    /// <summary>
    /// Draws a dotted one-pixel frame on the image edge, black when selected and white otherwise,
    /// which paints over a previous black frame. If the image is missing, `Graphics.FromImage`
    /// throws and the empty catch leaves nothing drawn.
    /// </summary>
    protected override void redrawBordure()
    {
        try
        {
            Bitmap tmp = pb.Image;
            Graphics gr = Graphics.FromImage(pb.Image);
            Pen pn;
            if (_selectionne)
            {
                pn = new Pen(Color.Black);
            }
            else
            {
                pn = new Pen(Color.White);
            }
            pn.DashStyle = System.Drawing.Drawing2D.DashStyle.Dot;
            gr.DrawRectangle(pn, new Rectangle(new Point(0, 0), new Size(pb.Size.Width - 1, pb.Size.Height - 1)));
            pn.Dispose();
            gr.Dispose();

            pb.Image = tmp;
        }
        catch { }
    }

    /// <summary>
    /// Overlap test with inclusive edges. It first checks whether any corner of `zg` lies in the
    /// image bounds, then whether `zg` crosses the image fully in one direction while overlapping
    /// in the other. For an image spanning 0..10 both ways, `zg` (-5,3,20,2) has no corner inside
    /// but spans x and covers y 3..5, so the result is true.
    /// </summary>
    public override bool Empiete(Rectangle zg)
    {
        int x1 = pb.Location.X;
        int x2 = pb.Location.X + pb.Size.Width;
        int y1 = pb.Location.Y;
        int y2 = pb.Location.Y + pb.Size.Height;

        Point[] p = new Point[4];
        p[0] = new Point(zg.X, zg.Y);
        p[1] = new Point(zg.X + zg.Width, zg.Y);
        p[2] = new Point(zg.X, zg.Y + zg.Height);
        p[3] = new Point(zg.X + zg.Width, zg.Y + zg.Height);
        foreach (Point item in p)
        {
            if (item.X >= x1)
                if (item.X <= x2)
                    if (item.Y >= y1)
                        if (item.Y <= y2)
                            return true;
        }

        // Also covers the image lying wholly inside `zg`.
        if (p[0].X <= x1 && p[3].X >= x2)
            if (p[0].Y <= y2 && p[3].Y >= y1)
                return true;

        if (p[0].Y <= y1 && p[3].Y >= y2)
            if (p[0].X <= x2 && p[3].X >= x1)
                return true;
        return false;
    }

    /// <summary>
    /// The remaining inputs are re-spaced, so a list of three shrinking to two moves from thirds at
    /// the ends to one-third and two-thirds.
    /// </summary>
    public virtual void unsetTransitionEntrant(Transition tr)
    {
        listInput.Remove(tr);
        redrawPositionTransitionEntrant();
    }

    public virtual void unsetTransitionSortant(Transition tr)
    {
    }

    /// <summary>
    /// Clears the highlight flag and paints the border back over it, then refreshes the container
    /// so the change shows.
    /// </summary>
    public override void reDraw()
    {
        linkabilityDrawed = false;
        redrawBordure();
        colPb.Refresh();
    }

    public virtual bool estLinkable(Point pt)
    {
        return (estLinkableDeclencheur(pt) || estLinkableReception(pt));

    }

    public virtual bool estLinkableDeclencheur(Point pt)
    {
        return false;
    }

    public virtual bool estLinkableReception(Point pt)
    {
        return false;
    }

    public override Rectangle donneRectangle()
    {
        return new Rectangle(pb.Location, pb.Size);
    }

    /// <summary>
    /// The setter keeps `pb.Visible` in step with `_visible`.
    /// </summary>
    public override bool visible
    {
        get
        {
            return _visible;
        }
        set
        {
            pb.Visible = value;
            _visible = value;
        }
    }

    public virtual void drawLinkability(Point pt)
    {
    }

    public void toBack()
    {
    }

    /// <summary>
    /// Default for elements that accept no link; subclasses return the point where the transition
    /// attaches.
    /// </summary>
    public virtual Point attacherInput(Transition tr, Point click)
    {
        return new Point(0, 0);
    }

    public virtual Point attacherOutput(Transition tr, Point click)
    {
        return new Point(0, 0);
    }

    public Point coordonneesTopPB()
    {
        return pb.Location;
    }

    /// <summary>
    /// Fills the polygon first so the border is drawn on top, and disposes the brush and pen after
    /// both draws.
    /// </summary>
    protected void drawZone(Graphics gr, Point[] zone, Color border, Color fill)
    {
        Brush brFill = new SolidBrush(fill);
        gr.FillPolygon(brFill, zone);
        Pen pnBorder = new Pen(border);
        gr.DrawPolygon(pnBorder, zone);
        brFill.Dispose();
        pnBorder.Dispose();
    }

    /// <summary>
    /// Writes only the image's top-left in container coordinates as tagged lines; the rest of the
    /// element is not written here.
    /// </summary>
    public override void save(StreamWriter sw, int indice)
    {
        sw.WriteLine("<coordonneesPB>");
        sw.WriteLine("      <X>" + pb.Location.X + "</X>");
        sw.WriteLine("      <Y>" + pb.Location.Y + "</Y>");
        sw.WriteLine("</coordonneesPB>");
    }
}
