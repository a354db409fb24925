/*
 * Runs a small always-on-top window that controls playback of a Scenario. It is driven either by
 * button1 or by a one-key keyboard Hook whose ToucheParametreeHooked event calls toucheGauche.
 * toucheGauche moves etat from Initial to Playing, then back and forth between Playing and
 * PausePlaying, and calls the matching Scenario method; showBoutonPlaying then swaps the button
 * image and tooltip and gives the hook the key list for the next action. The scenario's
 * finScenario event returns the form to Initial through finPlaying. The static bClosingFSP flag
 * gates closing, text updates and redraws: the form refuses to close while it is false, so button2
 * sets it before stopping the scenario and closing. An optional list mode shows a grid of
 * Declencheur objects that the user can re-arm or force.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

public class FormStopPlaying : Form
{
    /// <summary>
    /// Static, so one value is shared by every instance; it is set true when stopping and false
    /// again whenever a new scenario is assigned through scenar.
    /// </summary>
    public static bool bClosingFSP=false;
    private Hook hook;
    public enum etatPlaying
    {
        Initial = 1,
        PausePlaying = 2,
        Stop = 3,
        Playing = 4,
    }

    etatPlaying etat;

    public void declenchePlaying()
    {
        toucheGauche();
    }

    /// <summary>
    /// Location captured in the constructor, before the form is shown; resuming from pause moves
    /// the window back here when its X is negative.
    /// </summary>
    Point mémoLoc;
    private Button button1;
    private ToolTip toolTip1;
    private Button button2;
    private StatusStrip statusStrip1;
    private ToolStripStatusLabel tsLabel;
    private DataGridView dgvListeDeclencheur;
    private IContainer components = null;

    /// <summary>
    /// True once modeListDeclencheur has run; refreshListDeclencheur does nothing without it.
    /// </summary>
    private bool modeDeclencheur=false;
    /// <summary>
    /// Copy of the list given to setListDeclencheur; grid row i matches element i, which the
    /// cell-click handler relies on when indexing by RowIndex.
    /// </summary>
    Declencheur[] tabDeclencheur;

    public FormStopPlaying()
    {
        bClosingFSP = false;
        etat=etatPlaying.Initial;
        hook=new Hook(Hook.modeHook.uneTouche);
        InitializeComponent();
        // Runs before the handle exists, so the Initial branch skips its Invoke and only hands the
        // hook the play key list.
        showBoutonPlaying();

        hook.ToucheParametreeHooked+=new Hook.ToucheParametreeHandler(toucheGauche);
        hook.start();

        FormClosing += new FormClosingEventHandler(FormStopPlaying_FormClosing);
        FormClosed += new FormClosedEventHandler(FormStopPlaying_FormClosed);
        this.VisibleChanged += new EventHandler(FormStopPlaying_VisibleChanged);
        // Shown also triggers a grid refresh, since the handle exists by then and
        // refreshListDeclencheur can marshal.
        Shown += new EventHandler(FormStopPlaying_VisibleChanged);
        mémoLoc = this.Location;
        tsLabel.Text = "";
        // Compact size that shows only the two buttons; modeListDeclencheur enlarges the window to
        // reveal the grid.
        this.Size = new Size(95, 74);
        dgvListeDeclencheur.Visible = false;


    }

    void FormStopPlaying_VisibleChanged(object sender, EventArgs e)
    {
        Console.WriteLine("ici");
        refreshListDeclencheur();
    }

    void FormStopPlaying_FormClosing(object sender, FormClosingEventArgs e)
    {
        // Cancels any close request while bClosingFSP is false, so the window only closes after a
        // path such as button2 has set the flag.
        if(!bClosingFSP)
            e.Cancel = true;
    }

    void FormStopPlaying_FormClosed(object sender, FormClosedEventArgs e)
    {
        // Runs once the close has gone through, whatever started it, so the hook is always
        // released here.
        closeWindows();
    }

    public void setText(string text)
    {
        if(!bClosingFSP)
        if (this.IsHandleCreated)
        {
            // The flag is checked before and again inside the Invoke because closing may begin
            // between the two; Invoke runs the lambda on the UI thread and blocks the caller until
            // it finishes.
            this.Invoke(new MethodInvoker(() =>
            {
                if (!bClosingFSP)
                    this.Text = text + " ";
            }));
        }

    }
    /// <summary>
    /// Same pattern as setText, applied to the status-strip label.
    /// </summary>
    public void setStatusText(string text)
    {
        if (!bClosingFSP)
        if (this.IsHandleCreated)
        {
            this.Invoke(new MethodInvoker(() =>
            {
                if (!bClosingFSP)
                    tsLabel.Text = text;
            }));
        }

    }

    /// <summary>
    /// Shows the grid, enlarges the window and adds four columns; the cell-click handler acts on
    /// indexes 2 (Programmation) and 3 (Forcer).
    /// </summary>
    public void modeListDeclencheur()
    {
        modeDeclencheur = true;
        dgvListeDeclencheur.Visible = true;
        this.Size = new Size(473,294);
       dgvListeDeclencheur.Columns.Add("Déclencheur", "Déclencheur");
       dgvListeDeclencheur.Columns.Add("Situation", "Situation");
       dgvListeDeclencheur.Columns.Add("Programmation", "Programmation");
       dgvListeDeclencheur.Columns.Add("Forcer", "Forcer");

        dgvListeDeclencheur.CellClick += new DataGridViewCellEventHandler(dgvListeDeclencheur_CellClick);
    }

    void dgvListeDeclencheur_CellClick(object sender, DataGridViewCellEventArgs e)
    {
        // RowIndex is -1 for a header click, which would index outside tabDeclencheur.
        if (e.RowIndex < 0)
            return;
        switch (e.ColumnIndex)
        {
            // Toggles whether this trigger is to be played and writes the new state into the cell;
            // for example, clicking a programmed row 1 sets declencheurAJouer false and shows
            // "Annulé", while row 0 shows "Dernier".
            case 2:
                bool b = !this.tabDeclencheur[e.RowIndex].declencheurAJouer;
                tabDeclencheur[e.RowIndex].declencheurAJouer = b;
                if (b)
                    tabDeclencheur[e.RowIndex].EtatAttente = "Programmé";
                else
                    if (e.RowIndex == 0) //S'il y a un seul/dernier déclencheur
                        tabDeclencheur[e.RowIndex].EtatAttente = "Dernier";
                    else
                        tabDeclencheur[e.RowIndex].EtatAttente = "Annulé";
                dgvListeDeclencheur.Rows[e.RowIndex].Cells[2].Value = tabDeclencheur[e.RowIndex].EtatAttente;
                break;
            // Re-arms the trigger and calls forceProchainPassage on it; clicks on columns 0 and 1
            // do nothing.
            case 3:
                this.tabDeclencheur[e.RowIndex].declencheurAJouer = true;
                this.tabDeclencheur[e.RowIndex].forceProchainPassage();
                dgvListeDeclencheur.Rows[e.RowIndex].Cells[3].Value = "Forcé";
                break;
    }
    }
    /// <summary>
    /// Rebuilds every row from tabDeclencheur on the UI thread, so setListDeclencheur must have
    /// supplied the array before list mode runs a refresh. Columns 2 and 3 are always rewritten as
    /// "Programmé" and "Suivant", replacing any "Annulé" or "Forcé" shown earlier.
    /// </summary>
    public void refreshListDeclencheur()
    {
       
        if (modeDeclencheur && this.IsHandleCreated)
            {
                this.Invoke(new MethodInvoker(() =>
                {
                    int i = 0;
                    dgvListeDeclencheur.Rows.Clear();
                    foreach (Declencheur decl in tabDeclencheur)
                    {
                        dgvListeDeclencheur.Rows.Add(decl.nom,
                                                     donneTexteDeclencheur(decl),
                                                     "Programmé",
                                                     "Suivant");
                        tabDeclencheur[i] = decl;
                        i++;
                    }
                }));
            }
            else
                Console.WriteLine("Echec refresh");
    }

    /// <summary>
    /// While the trigger runs, shows HeureProchainPassage and EtatAttente. Otherwise it shows the
    /// time waited for, as time only when it falls on the day the wait began and with full date and
    /// time when it falls on another day. For example, a wait begun at 09:00 for 14:30 the same day
    /// gives "Attente : " followed by 14:30 in the culture's long time format.
    /// </summary>
    private string donneTexteDeclencheur(Declencheur dec)
    {
        string texte = "";
        if (dec.EnCours)
        {
            texte = "Depuis " + dec.HeureProchainPassage.ToLongTimeString() + " : " + dec.EtatAttente;
        }
        else
            if (dec.heureDebutAttente.Date == dec.HeureProchainPassage.Date)
                texte = "Attente : " + dec.HeureProchainPassage.ToLongTimeString();
            else
                texte = "Attente : " + dec.HeureProchainPassage.ToString();
        return texte;
    }

    public void setListDeclencheur(List<Declencheur> listD)
    {
        // ToArray takes a separate array, so items later added to or removed from listD do not
        // change the grid rows.
        tabDeclencheur = listD.ToArray();
        refreshListDeclencheur();
    }

    /// <summary>
    /// Rewrites only row 0's Situation cell and, unlike refreshListDeclencheur, does not go through
    /// Invoke.
    /// </summary>
    public void Refresh()
    {
        //On fait le plus simple pour l'instant : on refresh que la première ligne des déclencheurs, car les autres restent figées
        if (dgvListeDeclencheur.Rows.Count > 0 && tabDeclencheur.Length>0)
            dgvListeDeclencheur.Rows[0].Cells[1].Value = donneTexteDeclencheur(tabDeclencheur[0]);                        
    }


    /// <summary>
    /// Sets the idle Play tooltip with the configured play shortcut and reloads the play image from
    /// the Ressources folder under Static.rep.
    /// </summary>
    private void initBoutonPlaying()
    {
        toolTip1.SetToolTip(button1, "Démarrer. Raccourcis : " + Static.Parametre.donneTexteSequence(Static.Parametre.titreJouerScenario));
        // Disposes the previous image first so each swap releases its bitmap.
        button1.Image?.Dispose();
        button1.Image = new Bitmap(Static.rep + "//Ressources//Lecture.bmp");
    }
    /// <summary>
    /// Redraws button1 for the current etat and, except in Stop, hands the hook the key list for
    /// the next toucheGauche: the play list in Initial and PausePlaying, the stop list in Playing.
    /// Nothing happens once bClosingFSP is set.
    /// </summary>
    private void showBoutonPlaying()
    {
        if (!bClosingFSP)
        switch (etat)
        {
            case etatPlaying.Initial:
                try
                {
                    if (this.IsHandleCreated)
                    {
                        this.Invoke(new MethodInvoker(() =>
                        {
                            initBoutonPlaying();
                        }));
                    }
                }

                catch
                {

                    // Retries the same marshalled update when the first attempt throws.
                    if (this.IsHandleCreated)
                    {
                        this.Invoke(new MethodInvoker(() =>
                        {
                            initBoutonPlaying();
                        }));
                    }
                }

                hook.setModeArretTouche(Static.Parametre.donnelistJouerScenario());
            break;
            case etatPlaying.Stop:
                
                    button1.Image?.Dispose();
                    button1.Image = new Bitmap(Static.rep + "//Ressources//Lecture.bmp");
                break;
            case etatPlaying.PausePlaying:
                hook.setModeArretTouche(Static.Parametre.donnelistJouerScenario());
                this.Invoke(new MethodInvoker(() =>
                {
                    toolTip1.SetToolTip(button1, "Continuer. Raccourcis : " + Static.Parametre.donneTexteSequence(Static.Parametre.titreJouerScenario));
                    button1.Image?.Dispose();
                    button1.Image = new Bitmap(Static.rep + "//Ressources//PauseLecture.bmp");
                }));


                break;
            case etatPlaying.Playing:
                hook.setModeArretTouche(Static.Parametre.donnelistStopperScenario());
                this.Invoke(new MethodInvoker(() =>
                {
                        toolTip1.SetToolTip(button1, "Mettre en pause. Raccourcis : " + Static.Parametre.donneTexteSequence(Static.Parametre.titreStopperScenario));
                        button1.Image?.Dispose();
                        button1.Image = new Bitmap(Static.rep + "//Ressources//Pause.bmp");
                }));
                break;
        }
    
}

    Scenario _scenar;
    /// <summary>
    /// Write-only; each assignment subscribes finPlaying to the scenario's end event and clears
    /// bClosingFSP, and it must happen before the first toucheGauche, which calls _scenar.
    /// </summary>
    public Scenario scenar {
        set
        {
            _scenar = value;
            _scenar.finScenario += new Scenario.finDeScenarioHandler(finPlaying);
            bClosingFSP = false;
        }
    }

    /// <summary>
    /// Called when the scenario ends; lock(this) only excludes other code that locks this same form
    /// instance.
    /// </summary>
    private void finPlaying() { 
        lock(this) //si on demande à arreter le scénario, sans deadlock ?
        {
        this.etat = etatPlaying.Initial;
        showBoutonPlaying();
        }
    }

    /// <summary>
    /// Single action key, for example Initial to Playing (play), pressed again to PausePlaying
    /// (pausePlaying), and again to Playing (rePlay); the button is refreshed after every branch.
    /// </summary>
    public void toucheGauche()
    {
        switch (etat)
        { 
            case etatPlaying.Initial:
                Static.Parametre.CompteResetVerification();
                etat = etatPlaying.Playing;
                _scenar.play(this);
                break;
            case etatPlaying.Stop:
                bClosingFSP = true; // ça facilite l'arret
                _scenar.stop();
                break;
            case etatPlaying.Playing:
                etat = etatPlaying.PausePlaying;
                _scenar.pausePlaying();
                break;
            case etatPlaying.PausePlaying:
                etat = etatPlaying.Playing;
                _scenar.rePlay();
                if (this.Location.X < 0) //si window a été mise hors écran
                this.Invoke(new MethodInvoker(() =>
                {
                    this.Location = mémoLoc;
                }));

                break;
        }
        // Also runs after the Stop branch, where bClosingFSP is already true, so nothing is
        // redrawn.
        showBoutonPlaying();
    }
    private void button1_Click(object sender, EventArgs e)
    {
        toucheGauche();
    }
    private void button2_Click(object sender, EventArgs e)
    {
        // Set first so FormStopPlaying_FormClosing lets Close proceed; FormClosed then runs
        // closeWindows.
        bClosingFSP = true;
        _scenar.stop();
        closingWindows();
        
    }

    private void closingWindows()
    {
        Close();
    }
    /// <summary>
    /// Teardown after the form has closed: it hides the window, marks it stopped, then stops,
    /// detaches and disposes the hook.
    /// </summary>
    private void closeWindows()
    {
        this.Visible = false;
        this.Hide();
        
        bClosingFSP = true;
        etat = etatPlaying.Stop; 
        showBoutonPlaying();

        hook.stop();

        // Removing a newly built delegate works because delegate equality compares target and
        // method.
        hook.ToucheParametreeHooked-=new Hook.ToucheParametreeHandler(toucheGauche);
        hook.dispose();
        // The short pause followed by DoEvents lets queued window messages be processed before
        // returning.
        System.Threading.Thread.Sleep(100);
        System.Windows.Forms.Application.DoEvents();
    }

    private void statusStrip1_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
    {

    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
        this.components = new System.ComponentModel.Container();
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormStopPlaying));
        this.button1 = new System.Windows.Forms.Button();
        this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
        this.button2 = new System.Windows.Forms.Button();
        this.statusStrip1 = new System.Windows.Forms.StatusStrip();
        this.tsLabel = new System.Windows.Forms.ToolStripStatusLabel();
        this.dgvListeDeclencheur = new System.Windows.Forms.DataGridView();
        this.statusStrip1.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(this.dgvListeDeclencheur)).BeginInit();
        this.SuspendLayout();
        // 
        // button1
        // 
        this.button1.Image = ((System.Drawing.Image)(resources.GetObject("button1.Image")));
        this.button1.Location = new System.Drawing.Point(12, 0);
        this.button1.Name = "button1";
        this.button1.Size = new System.Drawing.Size(28, 25);
        this.button1.TabIndex = 0;
        this.toolTip1.SetToolTip(this.button1, "Enregistrer");
        this.button1.UseVisualStyleBackColor = true;
        this.button1.Click += new System.EventHandler(this.button1_Click);
        // 
        // button2
        // 
        this.button2.Image = ((System.Drawing.Image)(resources.GetObject("button2.Image")));
        this.button2.Location = new System.Drawing.Point(56, 0);
        this.button2.Name = "button2";
        this.button2.Size = new System.Drawing.Size(27, 25);
        this.button2.TabIndex = 1;
        this.toolTip1.SetToolTip(this.button2, "Stop");
        this.button2.UseVisualStyleBackColor = true;
        this.button2.Click += new System.EventHandler(this.button2_Click);
        // 
        // statusStrip1
        // 
        this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
        this.tsLabel});
        this.statusStrip1.Location = new System.Drawing.Point(0, 247);
        this.statusStrip1.Name = "statusStrip1";
        this.statusStrip1.Size = new System.Drawing.Size(467, 22);
        this.statusStrip1.SizingGrip = false;
        this.statusStrip1.TabIndex = 2;
        this.statusStrip1.Text = "statusStrip1";
        this.statusStrip1.ItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.statusStrip1_ItemClicked);
        // 
        // tsLabel
        // 
        this.tsLabel.Name = "tsLabel";
        this.tsLabel.Size = new System.Drawing.Size(29, 17);
        this.tsLabel.Text = "Test";
        // 
        // dgvListeDeclencheur
        // 
        this.dgvListeDeclencheur.AllowUserToAddRows = false;
        this.dgvListeDeclencheur.AllowUserToDeleteRows = false;
        this.dgvListeDeclencheur.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
        this.dgvListeDeclencheur.Location = new System.Drawing.Point(0, 31);
        this.dgvListeDeclencheur.Name = "dgvListeDeclencheur";
        this.dgvListeDeclencheur.ReadOnly = true;
        this.dgvListeDeclencheur.Size = new System.Drawing.Size(465, 213);
        this.dgvListeDeclencheur.TabIndex = 3;
        // 
        // FormStopPlaying
        // 
        this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.ClientSize = new System.Drawing.Size(467, 269);
        this.ControlBox = false;
        this.Controls.Add(this.dgvListeDeclencheur);
        this.Controls.Add(this.statusStrip1);
        this.Controls.Add(this.button2);
        this.Controls.Add(this.button1);
        this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
        this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
        this.MaximizeBox = false;
        this.MinimizeBox = false;
        this.Name = "FormStopPlaying";
        this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
        this.Text = "Jouer";
        this.TopMost = true;
        this.statusStrip1.ResumeLayout(false);
        this.statusStrip1.PerformLayout();
        ((System.ComponentModel.ISupportInitialize)(this.dgvListeDeclencheur)).EndInit();
        this.ResumeLayout(false);
        this.PerformLayout();
    }
}
