using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;

/// <summary>
/// Affiche une image : un clic choisit un point, un cadre tiré choisit une portion de l'image, le clic droit termine.
/// </summary>
public class FormAfficheBitmap : Form
{
    public Bitmap bitmapSelectionnee;
    public Point pointSelectionne;

    protected Bitmap bmpFond;
    protected PictureBox pbFond;
    protected Panel pnlFond;
    protected Label lbInfo;
    protected bool bChoixFait;
    private Point ptDepart;
    private Rectangle rectSelection = Rectangle.Empty;
    private bool bSelectionEnCours = false;

    public FormAfficheBitmap(Bitmap bmp)
    {
        bmpFond = new Bitmap(bmp); // au format 32 bits, que Clone sait découper
        bitmapSelectionnee = new Bitmap(bmp);
        pointSelectionne = new Point(bmp.Width / 2, bmp.Height / 2);
        bChoixFait = true;
        InitializeComponent();
        Text = Message.msgCapture.Titre;
        Rectangle ecran = Screen.PrimaryScreen.WorkingArea;
        ClientSize = new Size(Math.Min(Math.Max(bmp.Width, lbInfo.PreferredWidth) + 20, ecran.Width - 40), Math.Min(bmp.Height + lbInfo.Height + 20, ecran.Height - 40));
    }

    private void InitializeComponent()
    {
        lbInfo = new Label();
        lbInfo.AutoSize = true;
        lbInfo.Dock = DockStyle.Top;
        lbInfo.BackColor = Color.LightYellow;
        lbInfo.Text = Message.msgCapture.Contenu;
        pbFond = new PictureBox();
        pbFond.Location = new Point(0, 0);
        pbFond.SizeMode = PictureBoxSizeMode.AutoSize;
        pbFond.Image = bmpFond;
        pbFond.Cursor = Cursors.Cross;
        pbFond.MouseDown += pbFond_MouseDown;
        pbFond.MouseMove += pbFond_MouseMove;
        pbFond.MouseUp += pbFond_MouseUp;
        pbFond.Paint += pbFond_Paint;
        pnlFond = new Panel();
        pnlFond.Dock = DockStyle.Fill;
        pnlFond.AutoScroll = true;
        pnlFond.Controls.Add(pbFond);
        Controls.Add(pnlFond);
        Controls.Add(lbInfo);
        StartPosition = FormStartPosition.CenterScreen;
        ShowInTaskbar = false;
    }

    private void pbFond_MouseDown(object sender, MouseEventArgs e)
    {
        if (e.Button != MouseButtons.Left) return;
        ptDepart = e.Location;
        bSelectionEnCours = true;
    }

    private void pbFond_MouseMove(object sender, MouseEventArgs e)
    {
        if (!bSelectionEnCours) return;
        rectSelection = Rectangle.Intersect(new Rectangle(Math.Min(ptDepart.X, e.X), Math.Min(ptDepart.Y, e.Y), Math.Abs(e.X - ptDepart.X), Math.Abs(e.Y - ptDepart.Y)), new Rectangle(Point.Empty, bmpFond.Size));
        pbFond.Invalidate();
    }

    private void pbFond_MouseUp(object sender, MouseEventArgs e)
    {
        if (e.Button == MouseButtons.Right)
        {
            DialogResult = bChoixFait ? DialogResult.OK : DialogResult.Cancel;
            Close();
            return;
        }
        if (!bSelectionEnCours) return;
        pbFond_MouseMove(sender, e);
        bSelectionEnCours = false;
        if (rectSelection.Width > 2 && rectSelection.Height > 2)
        {
            bitmapSelectionnee.Dispose();
            bitmapSelectionnee = bmpFond.Clone(rectSelection, PixelFormat.Format32bppArgb);
            pointSelectionne = new Point(rectSelection.X + rectSelection.Width / 2, rectSelection.Y + rectSelection.Height / 2);
        }
        else
            pointSelectionne = e.Location;
        bChoixFait = true;
        pbFond.Invalidate();
    }

    private void pbFond_Paint(object sender, PaintEventArgs e)
    {
        Pen p = new Pen(Color.Red, 1);
        if (rectSelection.Width > 0 && rectSelection.Height > 0)
            e.Graphics.DrawRectangle(p, rectSelection);
        if (bChoixFait)
        {
            e.Graphics.DrawLine(p, pointSelectionne.X - 5, pointSelectionne.Y, pointSelectionne.X + 5, pointSelectionne.Y);
            e.Graphics.DrawLine(p, pointSelectionne.X, pointSelectionne.Y - 5, pointSelectionne.X, pointSelectionne.Y + 5);
        }
        p.Dispose();
    }
}
