partial class FormParamètres
{
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing)
    {
        Static.Parametre.ChangementScenarioProchainDemarrageHooked -= new ParametreApplication.ChangementScenarioProchainDemarrageHandler(changementScénarioProchainDémarrage);

        if (disposing && (components != null))
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    #region Windows Form Designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormParamètres));
            this.tcMetre = new System.Windows.Forms.TabControl();
            this.tbGénéral = new System.Windows.Forms.TabPage();
            this.cbFermerAvecFenetrePrincipale = new System.Windows.Forms.CheckBox();
            this.label2 = new System.Windows.Forms.Label();
            this.cbDémarrerScenario = new System.Windows.Forms.CheckBox();
            this.btOuvrirAutre = new System.Windows.Forms.Button();
            this.cbListeScénario = new System.Windows.Forms.ComboBox();
            this.cbDémarrerAutomatiquement = new System.Windows.Forms.CheckBox();
            this.button1 = new System.Windows.Forms.Button();
            this.tbRepertoireParDefault = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.tbDémarrage = new System.Windows.Forms.TabPage();
            this.cbTypeAction = new System.Windows.Forms.ListBox();
            this.lbTypeAction = new System.Windows.Forms.Label();
            this.tpCompte = new System.Windows.Forms.TabPage();
            this.lbUsage = new System.Windows.Forms.Label();
            this.lbLicenseUtilisee = new System.Windows.Forms.Label();
            this.lbLicenseAcquise = new System.Windows.Forms.Label();
            this.cbSeConnecterAutomatiquement = new System.Windows.Forms.CheckBox();
            this.lbStatut = new System.Windows.Forms.Label();
            this.cbSeSouvenirIdentifiant = new System.Windows.Forms.CheckBox();
            this.cbSeSouvenirMotDePasse = new System.Windows.Forms.CheckBox();
            this.label6 = new System.Windows.Forms.Label();
            this.btTester = new System.Windows.Forms.Button();
            this.btConnecter = new System.Windows.Forms.Button();
            this.tbMotDePasse = new System.Windows.Forms.TextBox();
            this.tbIdentifiant = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.folderBrowserDialog1 = new System.Windows.Forms.FolderBrowserDialog();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.cbProposerAssistant = new System.Windows.Forms.CheckBox();
            this.tcMetre.SuspendLayout();
            this.tbGénéral.SuspendLayout();
            this.tbDémarrage.SuspendLayout();
            this.tpCompte.SuspendLayout();
            this.SuspendLayout();
            // 
            // tcMetre
            // 
            this.tcMetre.Controls.Add(this.tbGénéral);
            this.tcMetre.Controls.Add(this.tbDémarrage);
            this.tcMetre.Controls.Add(this.tpCompte);
            this.tcMetre.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.tcMetre.Location = new System.Drawing.Point(0, 0);
            this.tcMetre.Name = "tcMetre";
            this.tcMetre.SelectedIndex = 0;
            this.tcMetre.Size = new System.Drawing.Size(863, 596);
            this.tcMetre.TabIndex = 0;
            // 
            // tbGénéral
            // 
            this.tbGénéral.Controls.Add(this.cbProposerAssistant);
            this.tbGénéral.Controls.Add(this.cbFermerAvecFenetrePrincipale);
            this.tbGénéral.Controls.Add(this.label2);
            this.tbGénéral.Controls.Add(this.cbDémarrerScenario);
            this.tbGénéral.Controls.Add(this.btOuvrirAutre);
            this.tbGénéral.Controls.Add(this.cbListeScénario);
            this.tbGénéral.Controls.Add(this.cbDémarrerAutomatiquement);
            this.tbGénéral.Controls.Add(this.button1);
            this.tbGénéral.Controls.Add(this.tbRepertoireParDefault);
            this.tbGénéral.Controls.Add(this.label1);
            this.tbGénéral.Location = new System.Drawing.Point(4, 29);
            this.tbGénéral.Name = "tbGénéral";
            this.tbGénéral.Padding = new System.Windows.Forms.Padding(3);
            this.tbGénéral.Size = new System.Drawing.Size(855, 563);
            this.tbGénéral.TabIndex = 0;
            this.tbGénéral.Text = "Général";
            this.tbGénéral.UseVisualStyleBackColor = true;
            // 
            // cbFermerAvecFenetrePrincipale
            // 
            this.cbFermerAvecFenetrePrincipale.AutoSize = true;
            this.cbFermerAvecFenetrePrincipale.Location = new System.Drawing.Point(8, 100);
            this.cbFermerAvecFenetrePrincipale.Name = "cbFermerAvecFenetrePrincipale";
            this.cbFermerAvecFenetrePrincipale.Size = new System.Drawing.Size(579, 24);
            this.cbFermerAvecFenetrePrincipale.TabIndex = 9;
            this.cbFermerAvecFenetrePrincipale.Text = "Fermer l\'icône de la barre des tâches en même temps que la fenêtre principale";
            this.cbFermerAvecFenetrePrincipale.UseVisualStyleBackColor = true;
            this.cbFermerAvecFenetrePrincipale.CheckedChanged += new System.EventHandler(this.cbFermerAvecFenetrePrincipale_CheckedChanged);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(509, 161);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(33, 20);
            this.label2.TabIndex = 8;
            this.label2.Text = "OU";
            // 
            // cbDémarrerScenario
            // 
            this.cbDémarrerScenario.AutoSize = true;
            this.cbDémarrerScenario.Location = new System.Drawing.Point(26, 160);
            this.cbDémarrerScenario.Name = "cbDémarrerScenario";
            this.cbDémarrerScenario.Size = new System.Drawing.Size(180, 24);
            this.cbDémarrerScenario.TabIndex = 7;
            this.cbDémarrerScenario.Text = "Démarrer ce scénario";
            this.cbDémarrerScenario.UseVisualStyleBackColor = true;
            this.cbDémarrerScenario.CheckedChanged += new System.EventHandler(this.cbDémarrerScenario_CheckedChanged);
            // 
            // btOuvrirAutre
            // 
            this.btOuvrirAutre.Location = new System.Drawing.Point(548, 158);
            this.btOuvrirAutre.Name = "btOuvrirAutre";
            this.btOuvrirAutre.Size = new System.Drawing.Size(199, 28);
            this.btOuvrirAutre.TabIndex = 6;
            this.btOuvrirAutre.Text = "Utiliser un autre scénario";
            this.toolTip1.SetToolTip(this.btOuvrirAutre, "Pour utiliser un scénario en dehors du répertoire par défaut");
            this.btOuvrirAutre.UseVisualStyleBackColor = true;
            this.btOuvrirAutre.Click += new System.EventHandler(this.btOuvrirAutre_Click);
            // 
            // cbListeScénario
            // 
            this.cbListeScénario.AllowDrop = true;
            this.cbListeScénario.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
            this.cbListeScénario.FormattingEnabled = true;
            this.cbListeScénario.Location = new System.Drawing.Point(212, 158);
            this.cbListeScénario.Name = "cbListeScénario";
            this.cbListeScénario.Size = new System.Drawing.Size(291, 28);
            this.cbListeScénario.TabIndex = 4;
            this.toolTip1.SetToolTip(this.cbListeScénario, "Scénario démarré automatiquement lors du prochain démarrage");
            this.cbListeScénario.SelectedIndexChanged += new System.EventHandler(this.cbListeScénario_SelectedIndexChanged);
            // 
            // cbDémarrerAutomatiquement
            // 
            this.cbDémarrerAutomatiquement.AutoSize = true;
            this.cbDémarrerAutomatiquement.Location = new System.Drawing.Point(8, 130);
            this.cbDémarrerAutomatiquement.Name = "cbDémarrerAutomatiquement";
            this.cbDémarrerAutomatiquement.Size = new System.Drawing.Size(431, 24);
            this.cbDémarrerAutomatiquement.TabIndex = 3;
            this.cbDémarrerAutomatiquement.Text = "Démarrer automatiquement au démarrage de l\'ordinateur";
            this.cbDémarrerAutomatiquement.UseVisualStyleBackColor = true;
            this.cbDémarrerAutomatiquement.CheckedChanged += new System.EventHandler(this.cbDémarrerAutomatiquement_CheckedChanged);
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(287, 6);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(89, 29);
            this.button1.TabIndex = 2;
            this.button1.Text = "Changer";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // tbRepertoireParDefault
            // 
            this.tbRepertoireParDefault.Enabled = false;
            this.tbRepertoireParDefault.Location = new System.Drawing.Point(8, 41);
            this.tbRepertoireParDefault.Name = "tbRepertoireParDefault";
            this.tbRepertoireParDefault.Size = new System.Drawing.Size(837, 26);
            this.tbRepertoireParDefault.TabIndex = 1;
            this.toolTip1.SetToolTip(this.tbRepertoireParDefault, "Chemin d\'accès");
            this.tbRepertoireParDefault.TextChanged += new System.EventHandler(this.tbRepertoireParDefault_TextChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new System.Drawing.Point(3, 10);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(278, 20);
            this.label1.TabIndex = 0;
            this.label1.Text = "Répertoire de sauvegarde par défaut :";
            // 
            // tbDémarrage
            // 
            this.tbDémarrage.Controls.Add(this.cbTypeAction);
            this.tbDémarrage.Controls.Add(this.lbTypeAction);
            this.tbDémarrage.Location = new System.Drawing.Point(4, 29);
            this.tbDémarrage.Name = "tbDémarrage";
            this.tbDémarrage.Padding = new System.Windows.Forms.Padding(3);
            this.tbDémarrage.Size = new System.Drawing.Size(855, 563);
            this.tbDémarrage.TabIndex = 1;
            this.tbDémarrage.Text = "Raccourcis clavier";
            this.tbDémarrage.UseVisualStyleBackColor = true;
            // 
            // cbTypeAction
            // 
            this.cbTypeAction.FormattingEnabled = true;
            this.cbTypeAction.ItemHeight = 20;
            this.cbTypeAction.Location = new System.Drawing.Point(76, 8);
            this.cbTypeAction.Name = "cbTypeAction";
            this.cbTypeAction.Size = new System.Drawing.Size(151, 24);
            this.cbTypeAction.TabIndex = 2;
            this.cbTypeAction.SelectedIndexChanged += new System.EventHandler(this.cbTypeAction_SelectedIndexChanged_1);
            // 
            // lbTypeAction
            // 
            this.lbTypeAction.AutoSize = true;
            this.lbTypeAction.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbTypeAction.Location = new System.Drawing.Point(8, 8);
            this.lbTypeAction.Name = "lbTypeAction";
            this.lbTypeAction.Size = new System.Drawing.Size(62, 20);
            this.lbTypeAction.TabIndex = 0;
            this.lbTypeAction.Text = "Action :";
            // 
            // tpCompte
            // 
            this.tpCompte.Controls.Add(this.lbUsage);
            this.tpCompte.Controls.Add(this.lbLicenseUtilisee);
            this.tpCompte.Controls.Add(this.lbLicenseAcquise);
            this.tpCompte.Controls.Add(this.cbSeConnecterAutomatiquement);
            this.tpCompte.Controls.Add(this.lbStatut);
            this.tpCompte.Controls.Add(this.cbSeSouvenirIdentifiant);
            this.tpCompte.Controls.Add(this.cbSeSouvenirMotDePasse);
            this.tpCompte.Controls.Add(this.label6);
            this.tpCompte.Controls.Add(this.btTester);
            this.tpCompte.Controls.Add(this.btConnecter);
            this.tpCompte.Controls.Add(this.tbMotDePasse);
            this.tpCompte.Controls.Add(this.tbIdentifiant);
            this.tpCompte.Controls.Add(this.label5);
            this.tpCompte.Controls.Add(this.label4);
            this.tpCompte.Controls.Add(this.label3);
            this.tpCompte.Location = new System.Drawing.Point(4, 29);
            this.tpCompte.Name = "tpCompte";
            this.tpCompte.Padding = new System.Windows.Forms.Padding(3);
            this.tpCompte.Size = new System.Drawing.Size(855, 563);
            this.tpCompte.TabIndex = 2;
            this.tpCompte.Text = "Compte";
            this.tpCompte.UseVisualStyleBackColor = true;
            // 
            // lbUsage
            // 
            this.lbUsage.AutoSize = true;
            this.lbUsage.Location = new System.Drawing.Point(157, 270);
            this.lbUsage.Name = "lbUsage";
            this.lbUsage.Size = new System.Drawing.Size(100, 20);
            this.lbUsage.TabIndex = 14;
            this.lbUsage.Text = "Usage limité.";
            // 
            // lbLicenseUtilisee
            // 
            this.lbLicenseUtilisee.AutoSize = true;
            this.lbLicenseUtilisee.Location = new System.Drawing.Point(157, 250);
            this.lbLicenseUtilisee.Name = "lbLicenseUtilisee";
            this.lbLicenseUtilisee.Size = new System.Drawing.Size(141, 20);
            this.lbLicenseUtilisee.TabIndex = 13;
            this.lbLicenseUtilisee.Text = "Licenses utilisées :";
            // 
            // lbLicenseAcquise
            // 
            this.lbLicenseAcquise.AutoSize = true;
            this.lbLicenseAcquise.Location = new System.Drawing.Point(157, 230);
            this.lbLicenseAcquise.Name = "lbLicenseAcquise";
            this.lbLicenseAcquise.Size = new System.Drawing.Size(147, 20);
            this.lbLicenseAcquise.TabIndex = 12;
            this.lbLicenseAcquise.Text = "Licenses acquises :";
            // 
            // cbSeConnecterAutomatiquement
            // 
            this.cbSeConnecterAutomatiquement.AutoSize = true;
            this.cbSeConnecterAutomatiquement.Enabled = false;
            this.cbSeConnecterAutomatiquement.Location = new System.Drawing.Point(145, 144);
            this.cbSeConnecterAutomatiquement.Name = "cbSeConnecterAutomatiquement";
            this.cbSeConnecterAutomatiquement.Size = new System.Drawing.Size(252, 24);
            this.cbSeConnecterAutomatiquement.TabIndex = 11;
            this.cbSeConnecterAutomatiquement.Text = "Se connecter automatiquement";
            this.cbSeConnecterAutomatiquement.UseVisualStyleBackColor = true;
            // 
            // lbStatut
            // 
            this.lbStatut.AutoSize = true;
            this.lbStatut.Location = new System.Drawing.Point(141, 210);
            this.lbStatut.Name = "lbStatut";
            this.lbStatut.Size = new System.Drawing.Size(152, 20);
            this.lbStatut.TabIndex = 10;
            this.lbStatut.Text = "Statut de la license :";
            // 
            // cbSeSouvenirIdentifiant
            // 
            this.cbSeSouvenirIdentifiant.AutoSize = true;
            this.cbSeSouvenirIdentifiant.Enabled = false;
            this.cbSeSouvenirIdentifiant.Location = new System.Drawing.Point(145, 87);
            this.cbSeSouvenirIdentifiant.Name = "cbSeSouvenirIdentifiant";
            this.cbSeSouvenirIdentifiant.Size = new System.Drawing.Size(212, 24);
            this.cbSeSouvenirIdentifiant.TabIndex = 9;
            this.cbSeSouvenirIdentifiant.Text = "Se souvenir de l\'identifiant";
            this.cbSeSouvenirIdentifiant.UseVisualStyleBackColor = true;
            // 
            // cbSeSouvenirMotDePasse
            // 
            this.cbSeSouvenirMotDePasse.AutoSize = true;
            this.cbSeSouvenirMotDePasse.Enabled = false;
            this.cbSeSouvenirMotDePasse.Location = new System.Drawing.Point(145, 114);
            this.cbSeSouvenirMotDePasse.Name = "cbSeSouvenirMotDePasse";
            this.cbSeSouvenirMotDePasse.Size = new System.Drawing.Size(233, 24);
            this.cbSeSouvenirMotDePasse.TabIndex = 8;
            this.cbSeSouvenirMotDePasse.Text = "Se souvenir du mot de passe";
            this.cbSeSouvenirMotDePasse.UseVisualStyleBackColor = true;
            // 
            // label6
            // 
            this.label6.AutoEllipsis = true;
            this.label6.Location = new System.Drawing.Point(458, 3);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(387, 350);
            this.label6.TabIndex = 7;
            this.label6.Text = resources.GetString("label6.Text");
            // 
            // btTester
            // 
            this.btTester.Enabled = false;
            this.btTester.Location = new System.Drawing.Point(388, 174);
            this.btTester.Name = "btTester";
            this.btTester.Size = new System.Drawing.Size(64, 33);
            this.btTester.TabIndex = 6;
            this.btTester.Text = "Tester";
            this.btTester.UseVisualStyleBackColor = true;
            this.btTester.Click += new System.EventHandler(this.button3_Click);
            // 
            // btConnecter
            // 
            this.btConnecter.Enabled = false;
            this.btConnecter.Location = new System.Drawing.Point(145, 174);
            this.btConnecter.Name = "btConnecter";
            this.btConnecter.Size = new System.Drawing.Size(237, 33);
            this.btConnecter.TabIndex = 5;
            this.btConnecter.Text = "Connecter et valider";
            this.btConnecter.UseVisualStyleBackColor = true;
            this.btConnecter.Click += new System.EventHandler(this.button2_Click);
            // 
            // tbMotDePasse
            // 
            this.tbMotDePasse.Location = new System.Drawing.Point(145, 55);
            this.tbMotDePasse.Name = "tbMotDePasse";
            this.tbMotDePasse.PasswordChar = '*';
            this.tbMotDePasse.Size = new System.Drawing.Size(307, 26);
            this.tbMotDePasse.TabIndex = 4;
            this.tbMotDePasse.UseSystemPasswordChar = true;
            this.tbMotDePasse.TextChanged += new System.EventHandler(this.tbMotDePasse_TextChanged_1);
            this.tbMotDePasse.GotFocus += new System.EventHandler(this.tbMotDePasse_GotFocus);
            // 
            // tbIdentifiant
            // 
            this.tbIdentifiant.Location = new System.Drawing.Point(145, 26);
            this.tbIdentifiant.Name = "tbIdentifiant";
            this.tbIdentifiant.Size = new System.Drawing.Size(307, 26);
            this.tbIdentifiant.TabIndex = 3;
            this.toolTip1.SetToolTip(this.tbIdentifiant, "Adresse mail du compte de création");
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(26, 55);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(113, 20);
            this.label5.TabIndex = 2;
            this.label5.Text = "Mot de passe :";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(26, 26);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(88, 20);
            this.label4.TabIndex = 1;
            this.label4.Text = "Identifiant :";
            this.toolTip1.SetToolTip(this.label4, "Adresse mail du compte");
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(6, 3);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(202, 20);
            this.label3.TabIndex = 0;
            this.label3.Text = "Compte Licence AlleTor :";
            // 
            // cbProposerAssistant
            // 
            this.cbProposerAssistant.AutoSize = true;
            this.cbProposerAssistant.Location = new System.Drawing.Point(8, 73);
            this.cbProposerAssistant.Name = "cbProposerAssistant";
            this.cbProposerAssistant.Size = new System.Drawing.Size(398, 24);
            this.cbProposerAssistant.TabIndex = 10;
            this.cbProposerAssistant.Text = "Proposer automatiquement l\'assistant au démarrage";
            this.cbProposerAssistant.UseVisualStyleBackColor = true;
            this.cbProposerAssistant.CheckedChanged += new System.EventHandler(this.cbProposerAssistant_CheckedChanged);
            // 
            // FormParamètres
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(861, 595);
            this.Controls.Add(this.tcMetre);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "FormParamètres";
            this.Text = "Paramétrage";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormParamètres_FormClosing);
            this.tcMetre.ResumeLayout(false);
            this.tbGénéral.ResumeLayout(false);
            this.tbGénéral.PerformLayout();
            this.tbDémarrage.ResumeLayout(false);
            this.tbDémarrage.PerformLayout();
            this.tpCompte.ResumeLayout(false);
            this.tpCompte.PerformLayout();
            this.ResumeLayout(false);

    }

    #endregion

    private System.Windows.Forms.TabControl tcMetre;
    private System.Windows.Forms.TabPage tbGénéral;
    private System.Windows.Forms.TabPage tbDémarrage;
    private System.Windows.Forms.Button button1;
    private System.Windows.Forms.TextBox tbRepertoireParDefault;
    private System.Windows.Forms.Label label1;
    private System.Windows.Forms.Label lbTypeAction;
    private System.Windows.Forms.FolderBrowserDialog folderBrowserDialog1;
    private System.Windows.Forms.ComboBox cbListeScénario;
    private System.Windows.Forms.CheckBox cbDémarrerAutomatiquement;
    private System.Windows.Forms.Button btOuvrirAutre;
    private System.Windows.Forms.ToolTip toolTip1;
    private System.Windows.Forms.CheckBox cbDémarrerScenario;
    private System.Windows.Forms.Label label2;
    private System.Windows.Forms.CheckBox cbFermerAvecFenetrePrincipale;
    private System.Windows.Forms.TabPage tpCompte;
    private System.Windows.Forms.ListBox cbTypeAction;
    private System.Windows.Forms.Label label6;
    private System.Windows.Forms.Button btTester;
    private System.Windows.Forms.Button btConnecter;
    private System.Windows.Forms.TextBox tbMotDePasse;
    private System.Windows.Forms.TextBox tbIdentifiant;
    private System.Windows.Forms.Label label5;
    private System.Windows.Forms.Label label4;
    private System.Windows.Forms.Label label3;
    private System.Windows.Forms.CheckBox cbSeSouvenirIdentifiant;
    private System.Windows.Forms.CheckBox cbSeSouvenirMotDePasse;
    private System.Windows.Forms.Label lbStatut;
    private System.Windows.Forms.CheckBox cbSeConnecterAutomatiquement;
    private System.Windows.Forms.Label lbUsage;
    private System.Windows.Forms.Label lbLicenseUtilisee;
    private System.Windows.Forms.Label lbLicenseAcquise;
    private System.Windows.Forms.CheckBox cbProposerAssistant;
}
