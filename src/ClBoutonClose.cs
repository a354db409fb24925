/*
 * Defines a flat button whose visible and clickable area is clipped to a rectangle with a rounded
 * top-right corner. The static colours are shared by every instance and are read in the
 * constructor, so changing them affects only buttons created afterwards.
 */
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;

class ButtonClose: Button
{
    public static Color StBackColor=Color.LightBlue;
    public static Color StForeColor= Color.CadetBlue;

    int radius;

    public ButtonClose(string texte, int _radius, int width, int height, int x, int y)
    {
        this.Location=new Point(x,y);
        this.Size = new Size(width, height);
        this.FlatStyle = FlatStyle.Flat;
        
        radius = _radius;
        // The path runs along the top edge to width - radius and follows a quarter arc from 270
        // degrees to (width, radius). It then closes down the right, bottom and left sides.
        GraphicsPath path = new GraphicsPath();
        path.AddLine(0, 0, width-radius, 0);
            Rectangle arc = new Rectangle(new Point(width - radius * 2, 0), new Size(radius * 2, radius * 2));
            path.AddArc(arc, 270, 90);
        //Right Line
        path.AddLine(width, radius, width, height);
        path.AddLine(width, height, 0, height);
        path.AddLine(0, height, 0, 0);
        path.CloseFigure();
        this.BackColor = StBackColor;
        this.ForeColor = StForeColor;
        this.Region = new Region(path);

        this.Text = texte;
    }
    void ButtonClose_Paint(object sender, PaintEventArgs e)
    {
    }


}
