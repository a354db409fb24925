using System;
using System.Drawing;
using System.Windows.Forms;

/// <summary>
/// Grille agrandie d'une image : un clic sur un pixel le retire de la recherche (alpha 1) ou l'y remet.
/// </summary>
public class FormEditBitmapcs : Form
{
    public Bitmap imageEditee;

    private static int nbCarreauxLargeur = 48;
    private static int nbCarreauxHauteur = 32;
    private static int epaisseurCarreau = 12;
    private ubBitmapZoom zoom;
    private PictureBox pbGrille;
    private HScrollBar hsbGrille;
    private VScrollBar vsbGrille;
    private Label lbInfo;

    public FormEditBitmapcs(Bitmap bmp)
    {
        zoom = new ubBitmapZoom(bmp, nbCarreauxLargeur, nbCarreauxHauteur, epaisseurCarreau);
        imageEditee = zoom.Bitmap;
        InitializeComponent();
        hsbGrille.Visible = zoom.scrollX;
        hsbGrille.Maximum = Math.Max(0, bmp.Width - zoom.maxX);
        vsbGrille.Visible = zoom.scrollY;
        vsbGrille.Maximum = Math.Max(0, bmp.Height - zoom.maxY);
    }

    private void InitializeComponent()
    {
        lbInfo = new Label();
        lbInfo.AutoSize = true;
        lbInfo.MaximumSize = new Size(Math.Max(zoom.width, 250), 0);
        lbInfo.BackColor = Color.LightYellow;
        lbInfo.Text = Message.msgEdition.Contenu;
        lbInfo.Location = new Point(0, 0);
        Controls.Add(lbInfo);
        int haut = lbInfo.GetPreferredSize(lbInfo.MaximumSize).Height + 5;
        pbGrille = new PictureBox();
        pbGrille.Location = new Point(0, haut);
        pbGrille.Size = new Size(zoom.width, zoom.height);
        pbGrille.Image = zoom.donneBmpGrid();
        pbGrille.MouseClick += pbGrille_MouseClick;
        Controls.Add(pbGrille);
        hsbGrille = new HScrollBar();
        hsbGrille.Location = new Point(0, pbGrille.Bottom);
        hsbGrille.Width = zoom.width;
        hsbGrille.LargeChange = 1;
        hsbGrille.ValueChanged += hsbGrille_ValueChanged;
        Controls.Add(hsbGrille);
        vsbGrille = new VScrollBar();
        vsbGrille.Location = new Point(pbGrille.Right, haut);
        vsbGrille.Height = zoom.height;
        vsbGrille.LargeChange = 1;
        vsbGrille.ValueChanged += vsbGrille_ValueChanged;
        Controls.Add(vsbGrille);
        Text = Message.msgEdition.Titre;
        FormBorderStyle = FormBorderStyle.FixedToolWindow;
        StartPosition = FormStartPosition.CenterScreen;
        ShowInTaskbar = false;
        ClientSize = new Size(Math.Max(vsbGrille.Right, lbInfo.MaximumSize.Width), hsbGrille.Bottom);
    }

    private void pbGrille_MouseClick(object sender, MouseEventArgs e)
    {
        int x = e.X / (epaisseurCarreau + 1);
        int y = e.Y / (epaisseurCarreau + 1);
        if (x >= zoom.maxX || y >= zoom.maxY) return;
        zoom.SetPixel(x + hsbGrille.Value, y + vsbGrille.Value);
        imageEditee = zoom.Bitmap;
        pbGrille.Invalidate();
    }

    private void hsbGrille_ValueChanged(object sender, EventArgs e)
    {
        zoom.scrollingX(hsbGrille.Value);
        pbGrille.Invalidate();
    }

    private void vsbGrille_ValueChanged(object sender, EventArgs e)
    {
        zoom.scrollingY(vsbGrille.Value);
        pbGrille.Invalidate();
    }
}
