using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

/// <summary>
/// Choix du modèle d'un nouveau scénario parmi les fichiers préconçus, avec leur commentaire.
/// </summary>
class FChoixModele : Form
{
    private ListBox lbModeles;
    private Label lbCommentaire;
    private Button btOk;
    private Button btAnnuler;

    public int indiceModele
    {
        get { return lbModeles.SelectedIndex; }
    }

    public FChoixModele()
    {
        lbModeles = new ListBox();
        lbModeles.Location = new Point(10, 10);
        lbModeles.Size = new Size(150, 220);
        foreach (string fichier in Static.listeNomDeFichierPreconçu)
            lbModeles.Items.Add(Path.GetFileNameWithoutExtension(fichier));
        lbModeles.SelectedIndexChanged += new EventHandler(lbModeles_SelectedIndexChanged);
        lbModeles.DoubleClick += new EventHandler(lbModeles_DoubleClick);

        lbCommentaire = new Label();
        lbCommentaire.Location = new Point(170, 10);
        lbCommentaire.Size = new Size(360, 220);
        lbCommentaire.Font = Static.policeTexte;

        btOk = new Button();
        btOk.Text = "Créer";
        btOk.Location = new Point(370, 240);
        btOk.DialogResult = DialogResult.OK;
        btAnnuler = new Button();
        btAnnuler.Text = "Annuler";
        btAnnuler.Location = new Point(455, 240);
        btAnnuler.DialogResult = DialogResult.Cancel;

        Controls.Add(lbModeles);
        Controls.Add(lbCommentaire);
        Controls.Add(btOk);
        Controls.Add(btAnnuler);
        AcceptButton = btOk;
        CancelButton = btAnnuler;
        ClientSize = new Size(540, 275);
        FormBorderStyle = FormBorderStyle.FixedDialog;
        MaximizeBox = false;
        MinimizeBox = false;
        StartPosition = FormStartPosition.CenterParent;
        Text = "Nouveau scénario";

        lbModeles.SelectedIndex = 0;
    }

    private void lbModeles_SelectedIndexChanged(object sender, EventArgs e)
    {
        lbCommentaire.Text = Static.listeCommentairesFichiersPreConçu[lbModeles.SelectedIndex];
    }

    private void lbModeles_DoubleClick(object sender, EventArgs e)
    {
        DialogResult = DialogResult.OK;
    }
}
