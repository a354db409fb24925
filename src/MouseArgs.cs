using System;
using System.Drawing;

/// <summary>
/// Position de la souris transmise par le hook souris.
/// </summary>
public class MouseArgs : EventArgs
{
    public Point pt;

    public MouseArgs(Point _pt)
    {
        pt = _pt;
    }

    public int x { get { return pt.X; } }
    public int y { get { return pt.Y; } }
}
