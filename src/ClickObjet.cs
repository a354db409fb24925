/*
 * Records which object was clicked, where, and with which mouse button. The constructor sets all
 * three values once, and read-only properties expose them.
 */
using System.Drawing;
using System.Windows.Forms;

class ClickObjet
{
    object zg;
    Point coordClick;
    MouseButtons codeClick;

    public ClickObjet(object _zg, Point _coordonneesClick, MouseButtons _codeClick)
    {
        zg=_zg;
        coordClick=_coordonneesClick;
        codeClick=_codeClick;
    }
    public object zoneGraphique
    {
        get
        {
            return zg;
        }
    }
    public Point coordonneesClick
    {
        get
        {
            return coordClick;
        }
    }
    public MouseButtons boutonClick
    {
        get
        {
            return codeClick;
        }
    }
}
