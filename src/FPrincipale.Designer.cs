using System;
using System.Drawing;
using System.Windows.Forms;

public partial class FPrincipale
{
    private System.ComponentModel.IContainer components = null;

    internal ToolStrip tsOutils;
    internal ToolStripButton tsbNouveau;
    internal ToolStripButton tsbOuvrir;
    internal ToolStripButton tsbEnregistrer;
    internal ToolStripButton tsbEnregistrerSous;
    internal ToolStripButton tsbDeclencheur;
    internal ToolStripButton tsbAction;
    internal ToolStripButton tsbAlternative;
    internal ToolStripButton tsbTerminal;
    internal ToolStripButton tsbTransition;
    internal ToolStripButton tsbSupprimer;
    internal ToolStripButton tsbRedessiner;
    internal ToolStripButton tsbCouleur;
    internal ToolStripButton tsbVerifier;
    internal ToolStripButton tsbJouer;
    internal ToolStripButton tsbParametres;
    internal ToolStripButton tsbAssistant;
    internal SplitContainer splitContainer;
    internal HScrollBar hsbDessin;
    internal VScrollBar vsbDessin;
    internal ControlContainer cc;
    internal Panel pnlParametres;
    internal Label lblLegende;
    internal Panel pnlAssistant;
    internal Label lblTitreAssistant;
    internal Label lblTexteAssistant;
    internal Button btSuivant;
    internal ButtonClose btFermerAssistant;
    internal ToolTip tp;
    internal NotifyIcon notifyIcon;
    private Timer timerClignotement;

    private const int dimScroll = 17;

    protected override void Dispose(bool disposing)
    {
        fin = true;
        if (disposing)
        {
            if (notifyIcon != null)
                notifyIcon.Dispose();
            if (components != null)
                components.Dispose();
        }
        base.Dispose(disposing);
    }

    private ToolStripButton addBouton(string texte, string aide, Bitmap image, EventHandler click)
    {
        ToolStripButton bt = new ToolStripButton(texte);
        bt.ToolTipText = aide;
        if (image != null)
        {
            bt.Image = image;
            bt.ImageScaling = ToolStripItemImageScaling.None;
            bt.DisplayStyle = ToolStripItemDisplayStyle.Image;
        }
        bt.Click += click;
        tsOutils.Items.Add(bt);
        return bt;
    }

    private void InitializeComponent()
    {
        this.components = new System.ComponentModel.Container();
        this.tp = new ToolTip(this.components);
        this.timerClignotement = new Timer(this.components);
        this.timerClignotement.Tick += new EventHandler(timerClignotement_Tick);
        this.SuspendLayout();

        // 
        // barre d'outils
        // 
        this.tsOutils = new ToolStrip();
        this.tsOutils.Dock = DockStyle.Top;
        this.tsOutils.GripStyle = ToolStripGripStyle.Hidden;
        this.tsOutils.ImageScalingSize = new Size(22, 22);
        this.tsbNouveau = addBouton("Nouveau", "Nouveau scénario à partir d'un modèle", null, tsbNouveau_Click);
        this.tsbOuvrir = addBouton("Ouvrir", "Ouvrir un scénario", null, tsbOuvrir_Click);
        this.tsbEnregistrer = addBouton("Enregistrer", "Enregistrer le scénario", null, tsbEnregistrer_Click);
        this.tsbEnregistrerSous = addBouton("Sous...", "Enregistrer le scénario sous un autre nom", null, tsbEnregistrerSous_Click);
        this.tsOutils.Items.Add(new ToolStripSeparator());
        this.tsbDeclencheur = addBouton("Déclencheur", "Insérer un déclencheur : entrée du scénario", Static.dicoIconeBitmap["Declencheur"], tsbInsertion_Click);
        this.tsbAction = addBouton("Action", "Insérer une action : tâches clavier / souris", Static.dicoIconeBitmap["Action"], tsbInsertion_Click);
        this.tsbAlternative = addBouton("Alternative", "Insérer une alternative : choix du chemin", Static.dicoIconeBitmap["Alternative"], tsbInsertion_Click);
        this.tsbTerminal = addBouton("Terminal", "Insérer un terminal : fin du scénario", Static.dicoIconeBitmap["Terminal"], tsbInsertion_Click);
        this.tsbTransition = addBouton("Transition", "Relier une sortie à une entrée", null, tsbTransition_Click);
        this.tsbSupprimer = addBouton("Supprimer", "Supprimer l'élément sélectionné", null, tsbSupprimer_Click);
        this.tsOutils.Items.Add(new ToolStripSeparator());
        this.tsbRedessiner = addBouton("Améliorer", "Améliorer le schéma", null, tsbRedessiner_Click);
        this.tsbCouleur = addBouton("Couleurs", "Transitions en couleurs", null, tsbCouleur_Click);
        this.tsbVerifier = addBouton("Vérifier", "Vérifier le scénario", null, tsbVerifier_Click);
        this.tsbJouer = addBouton("Jouer", "Exécuter le scénario", null, tsbJouer_Click);
        this.tsOutils.Items.Add(new ToolStripSeparator());
        this.tsbParametres = addBouton("Paramètres", "Paramètres de Simul'Me", null, tsbParametres_Click);
        this.tsbAssistant = addBouton("Assistant", "Afficher l'assistant", null, tsbAssistant_Click);

        // 
        // zone de dessin (gauche) et panneau des paramètres (droite)
        // 
        this.splitContainer = new SplitContainer();
        this.splitContainer.Dock = DockStyle.Fill;
        this.splitContainer.Size = new Size(1100, 755);
        this.splitContainer.SplitterDistance = 700;
        this.splitContainer.FixedPanel = FixedPanel.Panel2;

        this.hsbDessin = new HScrollBar();
        this.hsbDessin.Dock = DockStyle.Bottom;
        this.hsbDessin.Height = dimScroll;
        this.hsbDessin.Maximum = 3000;
        this.hsbDessin.SmallChange = 20;
        this.hsbDessin.LargeChange = 200;
        this.hsbDessin.ValueChanged += new EventHandler(hsbDessin_ValueChanged);
        this.vsbDessin = new VScrollBar();
        this.vsbDessin.Dock = DockStyle.Right;
        this.vsbDessin.Width = dimScroll;
        this.vsbDessin.Maximum = 3000;
        this.vsbDessin.SmallChange = 20;
        this.vsbDessin.LargeChange = 200;
        this.vsbDessin.ValueChanged += new EventHandler(vsbDessin_ValueChanged);
        this.splitContainer.Panel1.Controls.Add(this.hsbDessin);
        this.splitContainer.Panel1.Controls.Add(this.vsbDessin);
        this.cc = new ControlContainer(this.splitContainer.Panel1, dimScroll);
        this.cc.Click += new EventHandler(cc_Click);
        this.cc.MouseMove += new MouseEventHandler(cc_MouseMove);
        this.cc.MouseUp += new MouseEventHandler(cc_MouseUp);
        this.splitContainer.Panel1.Controls.Add(this.cc);

        this.pnlAssistant = new Panel();
        this.pnlAssistant.Dock = DockStyle.Top;
        this.pnlAssistant.Size = new Size(396, 170);
        this.pnlAssistant.BackColor = ButtonClose.StBackColor;
        this.pnlAssistant.Visible = false;
        this.lblTitreAssistant = new Label();
        this.lblTitreAssistant.Location = new Point(5, 5);
        this.lblTitreAssistant.Size = new Size(350, 20);
        this.lblTitreAssistant.Font = Static.policeTitre1;
        this.lblTitreAssistant.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        this.lblTexteAssistant = new Label();
        this.lblTexteAssistant.Location = new Point(5, 28);
        this.lblTexteAssistant.Size = new Size(386, 110);
        this.lblTexteAssistant.Font = Static.policeTexte;
        this.lblTexteAssistant.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Bottom;
        this.btSuivant = new Button();
        this.btSuivant.Text = "Suivant";
        this.btSuivant.Location = new Point(5, 142);
        this.btSuivant.Size = new Size(75, 23);
        this.btSuivant.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
        this.btSuivant.Click += new EventHandler(btSuivant_Click);
        this.btFermerAssistant = new ButtonClose("X", 8, 22, 20, 369, 3);
        this.btFermerAssistant.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        this.btFermerAssistant.Font = Static.policeTexte;
        this.btFermerAssistant.Click += new EventHandler(btFermerAssistant_Click);
        this.pnlAssistant.Controls.Add(this.btFermerAssistant);
        this.pnlAssistant.Controls.Add(this.lblTitreAssistant);
        this.pnlAssistant.Controls.Add(this.lblTexteAssistant);
        this.pnlAssistant.Controls.Add(this.btSuivant);
        this.tp.SetToolTip(this.btFermerAssistant, "Fermer l'assistant");

        this.lblLegende = new Label();
        this.lblLegende.Dock = DockStyle.Bottom;
        this.lblLegende.Height = 90;
        this.lblLegende.Font = Static.policeTexte;
        this.lblLegende.BorderStyle = BorderStyle.FixedSingle;
        this.lblLegende.BackColor = Color.Ivory;

        this.pnlParametres = new Panel();
        this.pnlParametres.Dock = DockStyle.Fill;
        this.pnlParametres.AutoScroll = true;

        this.splitContainer.Panel2.Controls.Add(this.pnlParametres);
        this.splitContainer.Panel2.Controls.Add(this.lblLegende);
        this.splitContainer.Panel2.Controls.Add(this.pnlAssistant);

        // 
        // icône de notification : le programme reste actif fenêtre fermée
        // 
        this.notifyIcon = new NotifyIcon();
        this.notifyIcon.Text = Static.nomLogiciel;
        this.notifyIcon.Icon = SystemIcons.Application;
        this.notifyIcon.ContextMenu = new ContextMenu(new MenuItem[] {
            new MenuItem("Ouvrir", new EventHandler(notifyIcon_Ouvrir)),
            new MenuItem("Quitter", new EventHandler(notifyIcon_Quitter)) });
        this.notifyIcon.DoubleClick += new EventHandler(notifyIcon_Ouvrir);

        // 
        // FPrincipale
        // 
        this.ClientSize = new Size(1100, 780);
        this.Controls.Add(this.splitContainer);
        this.Controls.Add(this.tsOutils);
        this.Text = Static.nomLogiciel;
        this.KeyPreview = true;
        this.KeyDown += new KeyEventHandler(FPrincipale_KeyDown);
        this.FormClosing += new FormClosingEventHandler(FPrincipale_FormClosing);
        this.Shown += new EventHandler(FPrincipale_Shown);
        this.ResumeLayout(false);
        this.PerformLayout();
    }
}
