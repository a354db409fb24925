using System.Drawing;
using System.Windows.Forms;

/// <summary>
/// Fenêtre d'attente affichée pendant le chargement d'un scénario.
/// </summary>
public class FChargement : Form
{
    private Label lbInfo;

    public FChargement()
    {
        Text = "Chargement";
        FormBorderStyle = FormBorderStyle.FixedToolWindow;
        StartPosition = FormStartPosition.CenterScreen;
        ClientSize = new Size(300, 60);
        ShowInTaskbar = false;
        lbInfo = new Label();
        lbInfo.Dock = DockStyle.Fill;
        lbInfo.TextAlign = ContentAlignment.MiddleCenter;
        lbInfo.Text = "Chargement du scénario...";
        Controls.Add(lbInfo);
    }

    public void setInfoText(string texte)
    {
        lbInfo.Text = texte;
        // le chargement ne rend pas la main aux messages de ce thread : le texte est dessiné tout de suite
        lbInfo.Refresh();
    }
}
