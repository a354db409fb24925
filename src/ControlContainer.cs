/*
 * Hosts lightweight JbControl objects on a PictureBox, drawing them and routing mouse input to
 * them without real child windows. Controls live in world coordinates: pointScroll shifts them
 * into the view, and rectScreen is the visible world area used to skip images and lines outside
 * it. Each paint sorts the list by Depth, composes the images and lines into an off-screen
 * UnsafeBitmap, and draws it in one call. Mouse handlers convert the pointer with pointScroll and
 * offer it to the controls in the same sorted order, stopping at the first that reports it handled
 * the event. blockRefresh and allowRefresh work as a counter that must stay balanced for
 * repainting to resume.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
public class ControlContainer:PictureBox
{
    /// <summary>
    /// Scroll offset: the world point shown at the top-left of the view.
    /// </summary>
    Point pointScroll;
    /// <summary>
    /// Visible world area, kept equal to pointScroll plus the current size by the scroll setters
    /// and panel_Resize.
    /// </summary>
    Rectangle rectScreen;
    Panel panel;
    List<JbControl> listControl;
    /// <summary>
    /// Moves the view horizontally and rebuilds rectScreen. It does not repaint, so the new
    /// position shows only at the next paint.
    /// </summary>
    public void setScrollX(int value)
    {
        pointScroll.X = value;
        rectScreen = new Rectangle(pointScroll, rectScreen.Size);
    }
    public void setScrollY(int value)
    {
        pointScroll.Y = value;
        rectScreen = new Rectangle(pointScroll, rectScreen.Size);
    }

    /// <summary>
    /// repaintEncours stops a paint that starts while another is running; a countAllowRefresh below
    /// zero means repainting is blocked.
    /// </summary>
    bool repaintEncours=false;
    int countAllowRefresh=0;

    public ControlContainer(SplitterPanel _panel, int dimScroll):base()
    {
        pointScroll = new Point(0, 0);
        panel = _panel;
        this.Location = new Point(0, 0);
        // The initial size leaves dimScroll pixels free on the right and bottom.
        this.Size= new Size(panel.Width-dimScroll, panel.Height-dimScroll);
        rectScreen=new Rectangle(pointScroll , this.Size);
        panel.Resize += new System.EventHandler(panel_Resize);
        listControl = new List<JbControl>();
        Image=new Bitmap(this.Size.Width,this.Size.Height);
        this.Paint += new PaintEventHandler(ControlContainer_Paint);
        this.PreviewKeyDown+=new PreviewKeyDownEventHandler(ControlContainer_PreviewKeyDown);
        this.Enabled = true;
        this.Focus();
    }
    void sortList()
    {
        listControl.Sort(new JbControlComparer());
    }
    void ControlContainer_Paint(object sender, PaintEventArgs e)
    {
        // Skips the whole paint while refresh is blocked or while a paint is already in progress.
        if (countAllowRefresh >= 0 && repaintEncours==false)
        {
            repaintEncours = true;
            bool backInMemory = true;

            // The frame is built in a new bitmap the size of the control, cleared with raz(255),
            // and drawn to the screen once at the end.
            UnsafeBitmap img = new UnsafeBitmap(this.Width, this.Height);
            if (backInMemory)
            {
                img.LockBitmap();
                img.raz(255);
            }
            else
            {
                e.Graphics.Clear(Color.White);
            }
            // Sorting by ascending Depth writes controls with a higher Depth later, so they end up
            // on top; with the constructors shown, images (depth 2) cover lines (depth 1).
            sortList();
            int i;
            for (i = 0; i < listControl.Count; i++)
            {
                JbControl control = listControl[i];
                if (control.Visible)
                {
                    if (control is JbImage)
                    {
                        if (rectScreen.IntersectsWith(control.donneRectangle()))
                        {
                            JbImage bmp = (JbImage)control;
                            if (bmp.Image != null)
                            {
                                if (!backInMemory)
                                {
                                    e.Graphics.DrawImage(bmp.Image, new Point(control.Location.X - pointScroll.X, control.Location.Y - pointScroll.Y));
                                }
                                else
                                {
                                    UnsafeBitmap img2=new UnsafeBitmap(bmp.Image);
                                    img2.LockBitmap();
                                    // World position minus pointScroll gives the position in the
                                    // view. A control at (500, 300) with scroll (400, 250) is
                                    // written at (100, 50).
                                    img.ecritBitmap(control.Location.X - pointScroll.X, control.Location.Y - pointScroll.Y,img2);
                                    img2.UnlockBitmap();
                                    img2.Dispose();
                                }
                            }
                        }
                    }
                    if (control is JbLigne)
                    {
                        JbLigne ligne = (JbLigne)control;
                        if (isLigneToDraw(ligne))
                        {
                            if (!backInMemory)
                            {
                                Pen plume = new Pen(new SolidBrush(ligne.BorderColor));
                                e.Graphics.DrawLine(plume, ligne.StartPoint, ligne.EndPoint);
                            }
                            else
                            {
                                // Both ends are shifted into view coordinates, and the line is
                                // turned into a list of points by Ligne.donneListePoint and
                                // painted with BorderColor.
                                Ligne l = new Ligne(new Point(ligne.StartPoint.X - pointScroll.X, ligne.StartPoint.Y - pointScroll.Y), new Point(ligne.EndPoint.X - pointScroll.X, ligne.EndPoint.Y - pointScroll.Y));
                                img.drawListePoint(l.donneListePoint(), ligne.BorderColor);
                                  
                            }
                        }
                    }
                }
            }
            if (backInMemory)
            {
                img.UnlockBitmap();
                e.Graphics.DrawImage(img.Bitmap, new Point(0, 0));
                img.Dispose();
            }
            repaintEncours = false;
        }
    }

    /// <summary>
    /// Decides whether a line given in world coordinates can show inside rectScreen. Lines whose
    /// two ends are both beyond the same edge are rejected, and lines with an end inside are
    /// accepted. Otherwise the line is accepted only if it crosses one of the four edges. Example:
    /// with rectScreen (0,0,800,600), a line from (-10,50) to (900,50) has no end inside but
    /// crosses the left edge, so it is drawn.
    /// </summary>
    bool isLigneToDraw(JbLigne jbl)
    {
        if (jbl.StartPoint.X < rectScreen.Left && jbl.EndPoint.X < rectScreen.Left)
            return false;
        if (jbl.StartPoint.Y < rectScreen.Top && jbl.EndPoint.Y < rectScreen.Top)
            return false;
        if (jbl.StartPoint.X > rectScreen.Right && jbl.EndPoint.X > rectScreen.Right)
            return false;
        if (jbl.StartPoint.Y > rectScreen.Bottom && jbl.EndPoint.Y > rectScreen.Bottom)
            return false;

        if (rectScreen.Contains(jbl.StartPoint))
            return true;
        if (rectScreen.Contains(jbl.EndPoint))
            return true;

        Segment segMaLigne=new Segment(jbl.StartPoint, jbl.EndPoint);
        if (segMaLigne.Intersect(new Segment(new Point(rectScreen.Left, rectScreen.Top), new Point(rectScreen.Left, rectScreen.Bottom))) == Segment.IntersectResult.INTERESECTING)
            return true;
        if (segMaLigne.Intersect(new Segment(new Point(rectScreen.Left, rectScreen.Top), new Point(rectScreen.Right, rectScreen.Top))) == Segment.IntersectResult.INTERESECTING)
            return true;
        if (segMaLigne.Intersect(new Segment(new Point(rectScreen.Left, rectScreen.Bottom), new Point(rectScreen.Right, rectScreen.Bottom))) == Segment.IntersectResult.INTERESECTING)
            return true;
        if (segMaLigne.Intersect(new Segment(new Point(rectScreen.Right, rectScreen.Top), new Point(rectScreen.Right, rectScreen.Bottom))) == Segment.IntersectResult.INTERESECTING)
            return true;
        return false;
    }

    void panel_Resize(object sender, EventArgs e)
    {
        // Unlike the constructor, this uses the full panel size.
        this.Size = new Size(panel.Width, panel.Height);
        rectScreen = new Rectangle(pointScroll, this.Size);
        // A collapsed panel gives a zero size, and a Bitmap cannot be created with zero width or
        // height, so the old image is kept in that case.
        if (this.Size.Width > 0 && this.Size.Height > 0)
        {
            // The new image is assigned before the old one is disposed, so the control never holds
            // a disposed image.
            Image ancienne = Image;
            Image = new Bitmap(this.Size.Width, this.Size.Height);
            ancienne.Dispose();
        }
    }
    public void Add(JbControl ctrl)
    {
        // Adding a control that is already listed does nothing and causes no repaint; Remove
        // likewise ignores controls that are not listed.
        if (!listControl.Contains(ctrl))
        {
            listControl.Add(ctrl);
            this.Refresh();
        }
    }
    public void Remove(JbControl ctrl)
    {
        if (listControl.Contains(ctrl))
        {
            listControl.Remove(ctrl);
            this.Refresh();
        }
    }
    /// <summary>
    /// Each allowRefresh undoes one blockRefresh, and painting resumes only once the counter is
    /// back to zero or above.
    /// </summary>
    public void allowRefresh()
    {
        countAllowRefresh++;
        this.Refresh();
    }
    public void blockRefresh()
    {
        countAllowRefresh--;
        
    }
    /// <summary>
    /// Every repaint request made through Refresh passes this counter check, including those from
    /// Add, Remove, allowRefresh and the click handlers.
    /// </summary>
    public override void Refresh()
    {
        if (countAllowRefresh >= 0)
            base.Refresh();
    }

    protected override void OnDoubleClick(EventArgs e)
    {
        sortList();
        // The cast relies on the event carrying MouseEventArgs.
        MouseEventArgs mea = (MouseEventArgs)e;
        // The pointer is combined with pointScroll by Static.addPoint before the controls test it
        // against their world positions.
        Point ptMouse = Static.addPoint(new Point(mea.X, mea.Y), pointScroll);
        foreach (JbControl control in listControl)
        {
            if (control.testDoubleClick(ptMouse, mea))
            {//refresh de toute facon sinon aucune action
                this.Refresh();
                return;
            }
        }
        base.OnDoubleClick(e);
    }
    protected override void OnClick(EventArgs e)
    {
        sortList();
        MouseEventArgs mea = (MouseEventArgs)e;
        Point ptMouse = Static.addPoint(new Point(mea.X,mea.Y),pointScroll);
        for (int i = 0; i < listControl.Count; i++)
        {
            if (listControl[i].testClick(ptMouse, mea))
            {//refresh de toute facon sinon aucune action
                this.Refresh();
                return;
            }
        }
        base.OnClick(e);
    }
    protected override void OnBackgroundImageChanged(EventArgs e)
    {
        base.OnBackgroundImageChanged(e);
    }
    /// <summary>
    /// Press, release and move stop at the first control that handles them, but unlike clicks they
    /// do not repaint.
    /// </summary>
    protected override void OnMouseDown(MouseEventArgs e)
    {
        sortList();
        MouseEventArgs mea = e;
        Point ptMouse = Static.addPoint(new Point(mea.X, mea.Y), pointScroll);
        foreach (JbControl control in listControl)
        {
            if (control.testMouseDown(ptMouse, mea))
            {
                return;
            }
        }
        base.OnMouseDown(e);
    }
    protected override void OnMouseUp(MouseEventArgs e)
    {
        sortList();
        MouseEventArgs mea = e;
        Point ptMouse = Static.addPoint(new Point(mea.X, mea.Y), pointScroll);
        foreach (JbControl control in listControl)
        {
            if (control.testMouseUp(ptMouse, mea))
            {
                return;
            }
        }
        base.OnMouseUp(e);
    }
    protected override void OnMouseMove(MouseEventArgs e)
    {
        sortList();
        MouseEventArgs mea = e;
        Point ptMouse = Static.addPoint(new Point(mea.X, mea.Y), pointScroll);
        for (int i = 0; i < listControl.Count; i++)
        {
            if (listControl[i].testMove(ptMouse, mea))//Location, size
            {
                return;
            }
        }
        base.OnMouseMove(e);
    }
    protected override void OnKeyDown(KeyEventArgs e)
    {
        base.OnKeyDown(e);
    }
    /// <summary>
    /// The Delete key queues an order with code supprimerActuel for this container in
    /// Static.listeOrdre.
    /// </summary>
    private void ControlContainer_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
    {
        if (e.KeyCode == Keys.Delete)
        {
            Static.listeOrdre.ajouter(new Ordre(CodeOrdre.supprimerActuel, this));
        }
    }
}
