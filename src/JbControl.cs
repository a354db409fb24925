/*
 * Defines the drawable, hit-testable elements that ControlContainer hosts, together with the Depth
 * ordering it sorts them by. JbControl holds position, size, depth, visibility and enabled state,
 * plus public delegate fields that serve as events. Its test methods return false, so a plain
 * JbControl never takes input. JbImage draws a Bitmap and handles clicks, presses, releases and
 * moves inside its rectangle, tracking whether the pointer is inside so it can raise MouseLeave.
 * JbLigne keeps a segment with a derived bounding box and handles clicks and double clicks near
 * the line once it is enabled.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

public class JbControlComparer : IComparer<JbControl>
{
    #region IComparer Members

    /// <summary>
    /// Orders by ascending Depth and treats equal depths as 0. Because List.Sort is not stable,
    /// controls of equal depth may change relative order between sorts.
    /// </summary>
    public int Compare(JbControl x, JbControl y)
    {
        if (x.Depth > y.Depth)
            return 1;
        if (x.Depth < y.Depth)
            return -1;
        return 0;
    }

    #endregion
}

public class JbControl
{
    /// <summary>
    /// These nested delegate types hide the System ones inside this class. Handlers are stored in
    /// public fields and called directly, so any caller can replace or invoke them.
    /// </summary>
    public delegate void EventHandler(object sender, System.EventArgs ea);
    public delegate void KeyEventHandler(object sender, System.Windows.Forms.KeyEventArgs kea);
    public delegate void MouseEventHandler(object sender, System.Windows.Forms.MouseEventArgs ea);

    protected int _Depth;
    protected Color _BackColor;

    public EventHandler Click;
    public EventHandler DoubleClick;
    public EventHandler MouseLeave;
    public MouseEventHandler MouseMove;
    public MouseEventHandler MouseDown;
    public MouseEventHandler MouseUp;
    public KeyEventHandler KeyDown;

    protected Point _Location;
    protected bool _Visible;
    protected Size _size=new Size(0,0);
    protected bool _Enabled = true;

    public JbControl()
    {
        _BackColor = Color.White;
        _Visible = true;
        _Depth = 0;
    }

    public int Depth
    {
        get
        {
            return _Depth;
        }
        set
        {
            _Depth = value;
        }
    }
    public Color BackColor
    {
        get
        {
            return _BackColor;
        }
        set
        {
            _BackColor = value;
        }
    }
    /// <summary>
    /// Raises Click with the given sender and arguments; nothing happens when no handler is set.
    /// </summary>
    public void OnClick(object sender, EventArgs ea)
    {
        if (Click != null)
            Click(sender, ea);
    }
    public Point Location
    {
        get
        {
            return _Location;
        }
        set
        {
            _Location = value;
        }
    }
    public bool Visible
    {
        get
        {
            return _Visible;
        }
        set
        {
            _Visible = value;
        }
    }
    
    public virtual Size Size
    {
        get
        {
            return _size;
        }
        set
        {
            _size = value;
        }
    }

    /// <summary>
    /// Each test method receives the pointer as ControlContainer computed it. It returns true when
    /// the control consumed the event, which stops ControlContainer from offering it to later
    /// controls.
    /// </summary>
    public virtual bool testDoubleClick(Point coordonnee, MouseEventArgs mea)
    {
        return false;
    }
    public virtual bool testClick(Point coordonnee, MouseEventArgs mea)
    {
        return false;
    }
    public virtual bool testMove(Point coordonnee, MouseEventArgs mea)
    {
        return false;
    }
    public virtual bool testMouseDown(Point coordonnee, MouseEventArgs mea)
    {
        return false;
    }
    public virtual bool testMouseUp(Point coordonnee, MouseEventArgs mea)
    {
        return false;
    }
    /// <summary>
    /// Bounds that ControlContainer uses to skip images outside the view; the base version returns
    /// a zero-size rectangle at (-10, -10).
    /// </summary>
    public virtual Rectangle donneRectangle()
    {
        return new Rectangle(-10, -10, 0, 0);
    }

    public bool Enabled
    {
        get
        {
            return _Enabled;
        }
        set
        {
            _Enabled = value;
        }
    }
}

public class JbImage : JbControl
{
    public Bitmap Image;

    /// <summary>
    /// Depth 2 sorts images after lines in ControlContainer, so images are drawn over lines.
    /// </summary>
    public JbImage()
        : base()
    {
        _Depth = 2;
    }
    /// <summary>
    /// Size follows Image: with no Image it reads 0×0, and setting it replaces Image with a new
    /// blank bitmap of that size, dropping its content.
    /// </summary>
    public override Size Size
    {
        get
        {
            if (Image != null)
                return Image.Size;
            return new Size(0, 0);
        }
        set
        {
            Image = new Bitmap(value.Width, value.Height);
        }
    }

    /// <summary>
    /// True while the last handled move was inside the image; it lets testMove raise MouseLeave
    /// once when the pointer leaves.
    /// </summary>
    bool mouseIn=false;
    /// <summary>
    /// The test is half-open: Location is inside, but Location + Size is not. With Location (10,10)
    /// and a 20×20 image, x = 29 is inside and x = 30 is outside.
    /// </summary>
    bool contientCoordonnee(Point coordonnee)
    {
        
        if (coordonnee.X < Location.X)
            return false;
        if (coordonnee.Y < Location.Y)
            return false;
        if (Location.X + this.Size.Width <= coordonnee.X)
            return false;
        if (Location.Y + this.Size.Height <= coordonnee.Y)
            return false;
        return true;
    }

    public override bool testMouseDown(Point coordonnee, MouseEventArgs mev)
    {
        if (_Enabled && _Visible)
            if (contientCoordonnee(coordonnee))
            {
                mouseIn = true;
                // The handler gets a point built from the pointer and the result of
                // Static.multPoint(Location, -1), together with the original button, clicks and
                // delta.
                Point p = Static.addPoint(coordonnee, Static.multPoint(Location, -1));
                MouseEventArgs mea = new MouseEventArgs(mev.Button, mev.Clicks, p.X, p.Y, mev.Delta);
                if (MouseDown != null)
                    MouseDown(this, mea);
                // True is returned even without a MouseDown handler, so any visible, enabled image
                // under the pointer still stops the event.
                return true;
            }
        return false;
    }
    public override bool testMouseUp(Point coordonnee, MouseEventArgs mev)
    {
        if (Enabled && _Visible)
            if (contientCoordonnee(coordonnee))
            {
                mouseIn = true;
                Point p=Static.addPoint(coordonnee, Static.multPoint(Location, -1));
                MouseEventArgs mea = new MouseEventArgs(mev.Button, mev.Clicks, p.X, p.Y, mev.Delta);
                if (MouseUp != null)
                    MouseUp(this, mea);
                return true;
            }
        return false;
    }
    public override bool testMove(Point coordonnee, MouseEventArgs mev)
    {
        if (Enabled && _Visible)
        {
            if (contientCoordonnee(coordonnee))
            {
                mouseIn = true;
                Point p = Static.addPoint(coordonnee, Static.multPoint(Location, -1));
                MouseEventArgs mea = new MouseEventArgs(mev.Button, mev.Clicks, p.X, p.Y, mev.Delta);
                if (MouseMove != null)
                    MouseMove(this, mea);
                return true;
            }
            else if (mouseIn)
            {
                // On leaving, MouseLeave fires once and mouseIn is cleared, but false is returned
                // so other controls still receive the move.
                Point p = Static.addPoint(coordonnee, Static.multPoint(Location, -1));
                MouseEventArgs mea = new MouseEventArgs(mev.Button, mev.Clicks, p.X, p.Y, mev.Delta);
                mouseIn = false;
                if (MouseLeave != null)
                    MouseLeave(this, mea);
            }
        }
        return false;
    }
    public override bool testDoubleClick(Point coordonnee, MouseEventArgs mev)
    {
        if (Enabled && _Visible)
            if (contientCoordonnee(coordonnee))
            {
                Point p = Static.addPoint(coordonnee, Static.multPoint(Location, -1));
                MouseEventArgs mea = new MouseEventArgs(mev.Button, mev.Clicks, p.X, p.Y, mev.Delta);
                if (DoubleClick != null)
                    DoubleClick(this, mea);
                return true;
            }
        return false;
    }
    public override bool testClick(Point coordonnee, MouseEventArgs mev)
    {
        if (Enabled && _Visible)
            if (contientCoordonnee(coordonnee))
            {
                Point p = Static.addPoint(coordonnee, Static.multPoint(Location, -1));
                MouseEventArgs mea = new MouseEventArgs(mev.Button, mev.Clicks, p.X, p.Y, mev.Delta);
                if (Click != null)
                    Click(this, mea);
                return true;
            }
        return false;
    }

    /// <summary>
    /// The image's rectangle in world coordinates, which ControlContainer tests against the view.
    /// </summary>
    public override Rectangle donneRectangle()
    {
        return new Rectangle(Location, Size);
    }

}
/// <summary>
/// A line-segment control whose Location, Width and Height are the bounding box of its two ends.
/// </summary>
class JbLigne : JbControl
{
    Point _StartPoint;
    Point _EndPoint;
    int _Width;
    int _Height;
    Color _BorderColor;
    Color _SelectionColor;
    Rectangle _ZoneGeo;

    public Point StartPoint
    {
        get
        {
            return _StartPoint;
        }
        set
        {
            // A coordinate beyond 1,000,000 in absolute value throws before the point is stored;
            // after storing, the bounding box is recomputed.
            if(Math.Abs(value.X)>1000000)
                throw new Exception("Erreur taille!");
            if(Math.Abs(value.Y)>1000000)
                throw new Exception("Erreur taille!");
            _StartPoint = value;
            recalculeDimension();
        }
    }
    public Point EndPoint
    {
        get
        {
            return _EndPoint;
        }
        set
        {
            if(Math.Abs(value.X)>1000000)
                throw new Exception("Erreur taille!");
            if(Math.Abs(value.Y)>1000000)
                throw new Exception("Erreur taille!");
            _EndPoint = value;
            recalculeDimension();
        }
    }

    public int Width
    {
        get
        {
            return _Width;
        }
    }
    public int Height
    {
        get
        {
            return _Height;
        }
    }
    
    public Color BorderColor
    {
        get
        {
            return _BorderColor;
        }
        set
        {
            _BorderColor = value;
        }
    }
    public Color SelectionColor
    {
        get
        {
            return _SelectionColor;
        }
        set
        {
            _SelectionColor = value;
        }
    }

    bool mouseIn = false;

    public JbLigne():base()
    {
        _StartPoint = new Point(0, 0);
        _EndPoint = new Point(0, 0);
        initCommun();
    }

    void initCommun()
    {
        // Lines start disabled, so their click tests return false until Enabled is set; depth 1
        // keeps them under images.
        _Enabled = false;
        _BorderColor = Color.Black;
        _Depth = 1;
        recalculeDimension();
    }
    /// <summary>
    /// Example: start (50,10) and end (20,40) give Location (20,10), Width 30 and Height 30.
    /// </summary>
    void recalculeDimension()
    {
        try
        {
            _Location = new Point(Math.Min(_StartPoint.X, _EndPoint.X), Math.Min(_StartPoint.Y, _EndPoint.Y));
            _Width = Math.Abs(_StartPoint.X-_EndPoint.X);
            _Height = Math.Abs(_StartPoint.Y-_EndPoint.Y);
            _ZoneGeo= new Rectangle(_Location,new Size(_Width,_Height));
        }
        catch
        {

        }
    }
    public JbLigne(int xStart, int yStart, int xEnd, int yEnd)
    {
        _StartPoint = new Point(xStart, yStart);
        _EndPoint = new Point(xEnd, yEnd);
        initCommun();
    }

    /// <summary>
    /// Returns true if any point lies within proximite of aChercher on both axes, that is inside a
    /// square of side 2 × proximite + 1. A negative proximite throws.
    /// </summary>
    bool chercheProximité(List<Point> lp, Point aChercher, int proximite)
    {
        if (proximite >= 0)
        {
            foreach (Point p in lp)
            {
                if (Math.Abs(p.X - aChercher.X) <= proximite)
                    if (Math.Abs(p.Y - aChercher.Y) <= proximite)
                        return true;
            }
        }
        else
        {
            throw new Exception("Proximite doit >= 0");
        }
        return false;
    }
    bool contientCoordonnee(Point coordonnees,int proximite)
    {
        // A horizontal or vertical line has a box of zero width or height, for which
        // Rectangle.Contains is never true. Such thin boxes therefore skip the box test and go
        // straight to the point scan.
        if (_ZoneGeo.Contains(coordonnees) || _ZoneGeo.Width <= proximite || _ZoneGeo.Height <= proximite)
        {
            // The segment is turned into points by Ligne.donneListePoint, and each point is
            // checked against the pointer.
            Ligne ligne = new Ligne(_StartPoint, _EndPoint);
            if (chercheProximité(ligne.donneListePoint(), coordonnees, proximite))
                return true;
        }
        return false;
    }
    /// <summary>
    /// Clicks within one pixel of the line on both axes count as hits.
    /// </summary>
    public override bool testClick(Point coordonnee, MouseEventArgs mev)
    {
        if (Enabled && _Visible)
            if (contientCoordonnee(coordonnee,1))
            {
                Point p = Static.addPoint(coordonnee, Static.multPoint(Location, -1));
                MouseEventArgs mea = new MouseEventArgs(mev.Button, mev.Clicks, p.X, p.Y, mev.Delta);
                if (Click != null)
                    Click(this, mea);
                return true;
            }
        return false;
    }
    public override bool testDoubleClick(Point coordonnee, MouseEventArgs mev)
    {
        if (Enabled && _Visible)
            if (contientCoordonnee(coordonnee,1))
            {
                Point p = Static.addPoint(coordonnee, Static.multPoint(Location, -1));
                MouseEventArgs mea = new MouseEventArgs(mev.Button, mev.Clicks, p.X, p.Y, mev.Delta);
                if (DoubleClick != null)
                    DoubleClick(this, mea);
                return true;
            }
        return false;
    }
}
