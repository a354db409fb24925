using System.Drawing;

/// <summary>
/// Petit carré plein (poignée des transitions) dessiné par le ControlContainer comme une JbImage.
/// </summary>
public class JbRectangle : JbImage
{
    public static int cote = 6;
    private Color _FillColor;

    public JbRectangle(int x, int y)
        : base()
    {
        _Location = new Point(x, y);
        _Depth = 3;
        FillColor = Color.Black;
    }

    public Color FillColor
    {
        get
        {
            return _FillColor;
        }
        set
        {
            _FillColor = value;
            Bitmap bmp = new Bitmap(cote, cote);
            using (Graphics g = Graphics.FromImage(bmp))
                g.Clear(value);
            Image = bmp;
        }
    }
}
