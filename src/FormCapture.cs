using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;

/// <summary>
/// Capture d'écran en plein écran : un clic choisit un point, un cadre tiré choisit une image, le clic droit termine.
/// </summary>
public class FormCapture : FormAfficheBitmap
{
    public FormCapture()
        : this(captureEcran())
    {
    }

    private FormCapture(Bitmap ecran)
        : base(ecran)
    {
        ecran.Dispose();
        bitmapSelectionnee.Dispose();
        bitmapSelectionnee = new Bitmap(1, 1);
        bChoixFait = false;
        FormBorderStyle = FormBorderStyle.None;
        StartPosition = FormStartPosition.Manual;
        Bounds = new Rectangle(0, 0, bmpFond.Width, bmpFond.Height);
        TopMost = true;
        lbInfo.Dock = DockStyle.None;
        lbInfo.Location = new Point(0, 0);
        lbInfo.BorderStyle = BorderStyle.FixedSingle;
        lbInfo.BringToFront();
    }

    /// <summary>
    /// L'écran une fois la fenêtre principale cachée et l'écran repeint
    /// </summary>
    private static Bitmap captureEcran()
    {
        Application.DoEvents();
        Thread.Sleep(250);
        return CaptureScreen.GetDesktopImage();
    }
}
