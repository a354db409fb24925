using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Linq;
using System.IO;

public partial class FormParamètres : Form
{
    private ParametreApplication param;
    private CheckBox[] tabCheckBox;
    private Label lbTexteSynthèse;
    private int memoSelection = -1;
    private List<string> listeNomFichierComplet;
    private string textMdpDefaut = "***************";
    private bool canChange=true;
 
    public FormParamètres(ParametreApplication _param)
    {
        param = _param;
    
        InitializeComponent();

        //creation de la grille checkbox pour chaque code
        tabCheckBox = new CheckBox[Static.dicoCodeToucheInversePaire.Count()];
        int ecartVerti = 2;
        int ecartHori = 5;
        int numCB = 0;
        int positionHori = 0;
        int positionVerti = lbTypeAction.Location.Y + lbTypeAction.Size.Height + ecartVerti+5;

        foreach (string key in Static.dicoCodeToucheInversePaire.Keys)
        {
            CheckBox tmp = new CheckBox();  
            tmp.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.0F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            tabCheckBox[numCB] = tmp;
            tmp.Text = key;
            if (positionHori + tmp.Size.Width + ecartHori > tbDémarrage.Size.Width)
            {
                positionVerti += tmp.Size.Height + ecartVerti;
                positionHori = 0;
            }
            tmp.Location = new Point(positionHori, positionVerti);
            tmp.Click += new EventHandler(cbTmp_Click);
            tbDémarrage.Controls.Add(tmp);
            positionHori += tmp.Size.Width + ecartHori;
            numCB++;
        }
        
        //zone texte synthese sequence raccourcis selectionnés
        lbTexteSynthèse = new Label();
        lbTexteSynthèse.AutoSize = true;
        tbDémarrage.Controls.Add(lbTexteSynthèse);
        //liste des type action dans la combobox
        cbTypeAction.Items.Clear();
        cbTypeAction.Size = new Size(175, cbTypeAction.Size.Height);
        foreach (string str in param.donneListeTypeAction())
        {
            cbTypeAction.Items.Add(str);
        }
        cbTypeAction.SelectedIndex = 0;
        //position zone texte
        lbTexteSynthèse.Location = new Point(cbTypeAction.Location.X + cbTypeAction.Size.Width + ecartHori, lbTypeAction.Location.Y);
        genereLbTexteSyntheseTexte();

        cbProposerAssistant.Checked = param.bProposerAssistantDemarrage;
        cbDémarrerAutomatiquement.Checked = param.bDemarrerAuto;
        cbDémarrerScenario.Checked = param.bDemarrerAutoScenario;

        applicCheck();

        if (!Directory.Exists(param.repertoireSvg))
            param.initDirectory();

        tbRepertoireParDefault.Text = param.repertoireSvg;

        listeNomFichierComplet = new List<string>();
        cbListeScénario.Items.Clear();
        Static.Parametre.ChangementScenarioProchainDemarrageHooked += new ParametreApplication.ChangementScenarioProchainDemarrageHandler(changementScénarioProchainDémarrage);
        gererScénarioProchainDemarrageFromParam();

        cbFermerAvecFenetrePrincipale.Checked = param.bFermerAvecFenetrePrincipale;
        if (param.bSouvenirIdentifiant)
        {
            tbIdentifiant.Text = param.CompteNom;
            cbSeSouvenirIdentifiant.Checked = param.bSouvenirIdentifiant;
            if (param.bSouvenirIdentifiant)
            {
                tbMotDePasse.Text = textMdpDefaut;
                cbSeSouvenirMotDePasse.Checked = param.bSeSouvenirMotDePasse;
                if (param.bSeSouvenirMotDePasse)
                    cbSeConnecterAutomatiquement.Checked = param.bResterConnecter;


            }
        }
        setEvenementCompte();
        VisibiliteZoneCompte();
        param.InfoLicenceMajEvent += new ParametreApplication.InfoLicenceMajHandler(majAffichageConnexion);
        Shown += delegate { param.CompteVerificationImmediate(); };
    }
    private void majAffichageConnexion(ParametreApplication.activiteLicence actlic)
    {
        if(this.IsHandleCreated)
        this.Invoke((MethodInvoker)(() =>
        {
            if (actlic.nbLicence >= 0 && actlic.nbLicenceUtilise>=0)
            {
                lbLicenseAcquise.Text = actlic.nbLicence.ToString() + " license(s) achetée(s)";

                lbLicenseUtilisee.Text = actlic.nbLicenceUtilise.ToString() + " license(s) utilisée(s) ";
            }
            else
            {
                lbLicenseAcquise.Text = "Connection impossible";
                lbLicenseUtilisee.Text = "Problème connexion internet";

            }
            if(actlic.autorise)
            {
                lbUsage.Text = "Usage complet autorisé";
            }
            else
            {
                lbUsage.Text = "Usage limité";
            }
        }));



    }
    private void setEvenementCompte()
    {
        cbSeSouvenirIdentifiant.Click += new EventHandler(cbSeSouvenirIdentifiant_CheckedChanged);
        cbSeSouvenirMotDePasse.Click += new EventHandler(cbSeSouvenirMotDePasse_CheckedChanged);
        tbMotDePasse.TextChanged += new EventHandler(tbMotDePasse_TextChanged);


        tbIdentifiant.TextChanged += new EventHandler(tbIdentifiant_TextChanged);



    }
    private void changementScénarioProchainDémarrage()
    {
        gererScénarioProchainDemarrageFromParam();
    }
    private void gererScénarioProchainDemarrageFromParam()
    {
        listeNomFichierComplet.Clear();
        cbListeScénario.Items.Clear();
        foreach (string fichier in Directory.GetFiles(param.repertoireSvg))
        {
            if (Path.GetExtension(fichier) == ".scn")
            {
                cbListeScénario.Items.Add(Path.GetFileNameWithoutExtension(fichier));
                listeNomFichierComplet.Add(fichier);
            }
        }

        if (listeNomFichierComplet.Contains(param.scenarioProchaineDemarrage))
        {
            this.cbListeScénario.SelectedIndex = listeNomFichierComplet.IndexOf(param.scenarioProchaineDemarrage);
        }
        else
        {
            if (File.Exists(param.scenarioProchaineDemarrage))
            {
                cbListeScénario.Items.Insert(Math.Max(0, cbListeScénario.Items.Count-1),Path.GetFileNameWithoutExtension(param.scenarioProchaineDemarrage));
                listeNomFichierComplet.Insert(Math.Max(0, listeNomFichierComplet.Count-1), param.scenarioProchaineDemarrage);
                this.cbListeScénario.SelectedIndex = listeNomFichierComplet.IndexOf(param.scenarioProchaineDemarrage);
            }
        }



    }

    private void saveCB(int indiceItem)
    {
        List<CodeClavier> tmp = new List<CodeClavier>();

        foreach (CheckBox cb in tabCheckBox)
        {
            if (cb.Checked)
            {
                tmp.Add(Static.dicoCodeToucheInversePaire[cb.Text]);
            }
        }

        param.setClés(cbTypeAction.Items[indiceItem].ToString(), tmp);
    }

    private void cbTmp_Click(object sender, EventArgs e)
    {
        CheckBox cb = (CheckBox)sender;
        if (cb.Checked)
            cb.BackColor = Color.Red;
        else
            cb.BackColor = Color.White;
        saveCB(cbTypeAction.SelectedIndex);
        genereLbTexteSyntheseTexte();
    }

    private void genereLbTexteSyntheseTexte()
    {
        lbTexteSynthèse.Text = param.donneTexteSequence(cbTypeAction.Text);
    }

    private void resetSelectionCC()
    {
        foreach (CheckBox cb in tabCheckBox)
        {
            cb.Checked = false;
            cb.BackColor = Color.White;
        }
    }

    private void cbTypeAction_SelectedIndexChanged(object sender, EventArgs e)
    {
        if (memoSelection != -1)
        {
            saveCB(memoSelection);
        }
        memoSelection = cbTypeAction.SelectedIndex;

        resetSelectionCC();

        List<CodeClavier> L = param.donneListeCléSelectionnée(cbTypeAction.Text);
        foreach (CodeClavier cc in L)
        {
            int indexTab = Static.dicoCodeToucheInversePaire.Values.ToList().IndexOf(cc);
            tabCheckBox[indexTab].Checked = true;
            tabCheckBox[indexTab].BackColor = Color.Red;
        }
        genereLbTexteSyntheseTexte();
    }

    private void button1_Click(object sender, EventArgs e)
    {
        folderBrowserDialog1.SelectedPath = tbRepertoireParDefault.Text;
        DialogResult result = folderBrowserDialog1.ShowDialog();
        if (result == DialogResult.OK)
        {
            tbRepertoireParDefault.Text = folderBrowserDialog1.SelectedPath;
            gererScénarioProchainDemarrageFromParam();
            param.repertoireSvg = folderBrowserDialog1.SelectedPath;
        }
    }

    private void tbRepertoireParDefault_TextChanged(object sender, EventArgs e)
    {
        param.repertoireSvg = tbRepertoireParDefault.Text;
    }

    private void cbDémarrerAutomatiquement_CheckedChanged(object sender, EventArgs e)
    {
        Static.Parametre.bDemarrerAuto = cbDémarrerAutomatiquement.Checked;
        applicCheck();
    }

    private void cbDémarrerScenario_CheckedChanged(object sender, EventArgs e)
    {
        Static.Parametre.bDemarrerAutoScenario = cbDémarrerScenario.Checked;
        applicCheck();
    }
    private void applicCheck()
    {
        if (cbDémarrerAutomatiquement.Checked)
        {
            cbDémarrerScenario.Enabled = true;
            if (cbDémarrerScenario.Checked)
            {
                this.cbListeScénario.Enabled = true;
                this.btOuvrirAutre.Enabled = true;
            }
            else
            {
                this.cbListeScénario.Enabled = false;
                this.btOuvrirAutre.Enabled = false;
            }
        }
        else
        {
            cbDémarrerScenario.Enabled = false;
            this.cbListeScénario.Enabled = false;
            this.btOuvrirAutre.Enabled = false;
        }
    }

    private void btOuvrirAutre_Click(object sender, EventArgs e)
    {
        Static.Parametre.paramétrerScenarioProchainDemarrage();
    }

    private void cbListeScénario_SelectedIndexChanged(object sender, EventArgs e)
    {
        if (this.cbListeScénario.SelectedIndex != -1 && canChange)
        {
            canChange = false;
                param.scenarioProchaineDemarrage = listeNomFichierComplet[cbListeScénario.SelectedIndex];
            canChange = true;

        }
    }

    private void cbProposerAssistant_CheckedChanged(object sender, EventArgs e)
    {
        param.bProposerAssistantDemarrage = this.cbProposerAssistant.Checked;
    }

    private void cbFermerAvecFenetrePrincipale_CheckedChanged(object sender, EventArgs e)
    {
      param.bFermerAvecFenetrePrincipale=cbFermerAvecFenetrePrincipale.Checked;  
    }

    private void cbTypeAction_SelectedIndexChanged_1(object sender, EventArgs e)
    {
        if (memoSelection != -1)
        {
            saveCB(memoSelection);
        }
        memoSelection = cbTypeAction.SelectedIndex;

        resetSelectionCC();

        List<CodeClavier> L = param.donneListeCléSelectionnée(cbTypeAction.Text);
        foreach (CodeClavier cc in L)
        {
            int indexTab = Static.dicoCodeToucheInversePaire.Values.ToList().IndexOf(cc);
            tabCheckBox[indexTab].Checked = true;
            tabCheckBox[indexTab].BackColor = Color.Red;
        }
        genereLbTexteSyntheseTexte();
    }

    private void button2_Click(object sender, EventArgs e)
    {
        if (tbMotDePasse.Text == textMdpDefaut)
        {
            MessageBox.Show("Veuillez resaisir le mot de passe");
            tbMotDePasse.Text = "";
        }
        else
        {
            if (param.testConnection())
            {
                
                param.bSouvenirIdentifiant = cbSeSouvenirIdentifiant.Checked;
                param.bSeSouvenirMotDePasse = cbSeSouvenirMotDePasse.Checked;
                param.bResterConnecter = cbSeConnecterAutomatiquement.Checked;
                param.save();

                if (param.setMotDePasse(tbIdentifiant.Text, tbMotDePasse.Text))
                {
                    MessageBox.Show("Connexion validée");
                }
                else
                {
                    MessageBox.Show("Information erronée");
                }
               
            }
            else
                MessageBox.Show("Connection impossible avec le serveur de licence.");
        }
        param.CompteVerificationImmediate();
    }

    private void tbIdentifiant_TextChanged(object sender, EventArgs e)
    {
        VisibiliteZoneCompte();
        param.CompteNom = tbIdentifiant.Text;
    }

    private void button3_Click(object sender, EventArgs e)
    {
        if (tbMotDePasse.Text == textMdpDefaut)
        {
            MessageBox.Show("Veuillez resaisir le mot de passe");
            tbMotDePasse.Text = "";
        }
        else if (param.testConnection())
        {
            if (param.setMotDePasse(tbIdentifiant.Text, tbMotDePasse.Text))
            {
                MessageBox.Show("Compte Ok !");
            }
            else
            {
                MessageBox.Show("Information erronée");
            }
        }
        else
            MessageBox.Show("Connection impossible avec le serveur de licence.");
    }


    private void VisibiliteZoneCompte()
    {
        if (tbIdentifiant.Text.Length >= 1)
        {
            cbSeSouvenirIdentifiant.Enabled = true;

            tbMotDePasse.Enabled = true;
            if (tbMotDePasse.Text.Length >= 1)
            {
                btConnecter.Enabled = true;
                btTester.Enabled = true;
                if (cbSeSouvenirIdentifiant.Checked)
                {

                    cbSeSouvenirMotDePasse.Enabled = true;
                    if (cbSeSouvenirMotDePasse.Checked)
                    {
                        cbSeConnecterAutomatiquement.Enabled = true;

                    }
                    else
                    {
                        cbSeConnecterAutomatiquement.Checked = false;
                        cbSeConnecterAutomatiquement.Enabled = false;
                    }
                }
                else
                {
                    cbSeSouvenirMotDePasse.Checked = false;
                    cbSeSouvenirMotDePasse.Enabled = false;
                    cbSeConnecterAutomatiquement.Checked = false;
                    cbSeConnecterAutomatiquement.Enabled = false;
                }

            }
            else
            {
                cbSeSouvenirMotDePasse.Checked = false;
                cbSeSouvenirMotDePasse.Enabled = false;
                cbSeConnecterAutomatiquement.Checked = false;
                cbSeConnecterAutomatiquement.Enabled = false;
                btConnecter.Enabled = false;
                btTester.Enabled = false;
            }
        }
        else
        {
            tbMotDePasse.Enabled = false;
            tbMotDePasse.Text = "";
            btConnecter.Enabled = false;
            btTester.Enabled = false;
            cbSeSouvenirIdentifiant.Enabled = false;
            cbSeSouvenirMotDePasse.Enabled = false;
            tbMotDePasse.Text = "";
            cbSeSouvenirMotDePasse.Checked = false;
            cbSeSouvenirIdentifiant.Checked = false;

            cbSeConnecterAutomatiquement.Checked = false;
            cbSeConnecterAutomatiquement.Enabled = false;

        }
    }

    private void tbMotDePasse_TextChanged(object sender, EventArgs e)
    {
        VisibiliteZoneCompte();
    }

    private void tbReconnecter_Click(object sender, EventArgs e)
    {

    }

    private void cbSeSouvenirIdentifiant_CheckedChanged(object sender, EventArgs e)
    {
        VisibiliteZoneCompte();

    }

    private void cbSeSouvenirMotDePasse_CheckedChanged(object sender, EventArgs e)
    {
        VisibiliteZoneCompte();


    }

    private void FormParamètres_FormClosing(object sender, FormClosingEventArgs e)
    {

        param.InfoLicenceMajEvent -= new ParametreApplication.InfoLicenceMajHandler(majAffichageConnexion);
        Static.Parametre.ChangementScenarioProchainDemarrageHooked -= new ParametreApplication.ChangementScenarioProchainDemarrageHandler(changementScénarioProchainDémarrage);
    }

    private void tbMotDePasse_TextChanged_1(object sender, EventArgs e)
    {

    }

    private void tbMotDePasse_GotFocus(object sender, EventArgs e)
    {
        tbMotDePasse.Text = "";
    }

}
