/*
 * Runs the small always-on-top Capture window that starts, pauses, resumes and ends a recording
 * made by the Hook supplied through the hook property. A second one-key Hook,
 * hookToucheRaccourcis, calls toucheGauche on the configured shortcut, just as button1 does.
 * toucheGauche moves etat from Initial to Recording and then back and forth between Recording and
 * PauseRecordIng; showBoutonRecording updates the button and the shortcut list each time. button2
 * runs closeWindows, which tears down the shortcut hook, stops the recording hook and closes the
 * form with a DialogResult that shows whether recording was ever started.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

public class FormStopRecording : Form
{

    public enum etatRecording
    {
        Initial = 1,
        PauseRecordIng = 2,
        Stop = 3,
        Recording = 4,
    }

    etatRecording etat;
    /// <summary>
    /// Listens for the start and pause shortcuts; it is created and disposed by this form, unlike
    /// _hook.
    /// </summary>
    private Hook hookToucheRaccourcis;

    /// <summary>
    /// Recording hook supplied through the hook property; it must be set before the first
    /// toucheGauche or closeWindows, since both call it.
    /// </summary>
    private Hook _hook;
    private Button button1;
    private ToolTip toolTip1;
    private Button button2;
    private IContainer components = null;

    /// <summary>
    /// Becomes true on the first start and decides the DialogResult in closeWindows.
    /// </summary>
    private bool enregistrementEffectué=false;
    private bool stopParClickDirect=false;

    public FormStopRecording()
    {
        InitializeComponent();
        etat=etatRecording.Initial;
        hookToucheRaccourcis=new Hook(Hook.modeHook.uneTouche);
        hookToucheRaccourcis.ToucheParametreeHooked+=new Hook.ToucheParametreeHandler(toucheGauche);
        hookToucheRaccourcis.start();
        enregistrementEffectué = false;
        // Runs before the window handle exists, so Invoke in the Initial branch throws and its
        // catch applies the tooltip and image directly.
        showBoutonRecording();
    }



    /// <summary>
    /// The outer catch keeps any failure to load an image or to marshal from escaping. Initial and
    /// PauseRecordIng arm the start shortcut, Recording arms the stop shortcut, and Stop only
    /// resets the image.
    /// </summary>
    private void showBoutonRecording()
    {
        try
        {

            switch (etat)
            {
                case etatRecording.Initial:

                    hookToucheRaccourcis.setModeArretTouche(Static.Parametre.donnelistDemarrerCaptureFlux());
                    try
                    {
                        this.Invoke(new MethodInvoker(() =>
                        {
                            toolTip1.SetToolTip(button1, "Enregistrer. Raccourcis : " + Static.Parametre.donneTexteSequence(Static.Parametre.titreDemarrerCaptureFlux));
                            button1.Image?.Dispose();
                            button1.Image = new Bitmap(Static.rep +"/Ressources/Enregistrer.bmp");
                        }));
                    }

                    catch
                    {
                            toolTip1.SetToolTip(button1, "Enregistrer. Raccourcis : " + Static.Parametre.donneTexteSequence(Static.Parametre.titreDemarrerCaptureFlux));
                            try
                            {
                                button1.Image?.Dispose();
                                button1.Image = new Bitmap(Static.rep + "/Ressources/Enregistrer.bmp");
                            }
                            catch
                            {
                            }

                    }

                    break;
                case etatRecording.Stop:
                     
                        button1.Image?.Dispose();
                        button1.Image = new Bitmap(Static.rep +"/Ressources/Enregistrer.bmp");
                    break;
                case etatRecording.Recording:
                    hookToucheRaccourcis.setModeArretTouche(Static.Parametre.donnelistArreterCaptureFlux());

                    this.Invoke(new MethodInvoker(() =>
                    {
                        toolTip1.SetToolTip(button1, "Mettre en pause. Raccourcis : " + Static.Parametre.donneTexteSequence(Static.Parametre.titreArreterCaptureFlux));
                        button1.Image?.Dispose();
                        button1.Image = new Bitmap(Static.rep +"/Ressources/PauseEnregistrer.bmp");
                    }));
                    break;
                case etatRecording.PauseRecordIng:
                    hookToucheRaccourcis.setModeArretTouche(Static.Parametre.donnelistDemarrerCaptureFlux());
                    this.Invoke(new MethodInvoker(() =>
                    {
                    toolTip1.SetToolTip(button1, "Continuer. Raccourcis : " + Static.Parametre.donneTexteSequence(Static.Parametre.titreDemarrerCaptureFlux));
                    button1.Image?.Dispose();
                    button1.Image = new Bitmap(Static.rep +"/Ressources/LectureEnregistrer.bmp");
                    }));
                    

                    break;
            }

        }
        catch
        { }
    }
    /// <summary>
    /// Write-only; it stores the recording hook without starting it.
    /// </summary>
    public Hook hook
    {
        set
        {
            _hook=value;

        }
    }

    public void declencheRecording()
    {
        toucheGauche();
    }
    /// <summary>
    /// For example, the first call starts _hook and enters Recording, the next calls pause, and the
    /// one after calls reStart; the Stop branch only stops _hook.
    /// </summary>
    private void toucheGauche()
    {
        switch (etat)
        {
            case etatRecording.Initial:
                enregistrementEffectué = true;

                etat = etatRecording.Recording;

                _hook.start();
                
            break;
            case etatRecording.Stop:
                _hook.stop();
            break;
            case etatRecording.Recording:
                stopParClickDirect = false;
                etat=etatRecording.PauseRecordIng;

                _hook.pause();

            break;
            case etatRecording.PauseRecordIng:

                etat=etatRecording.Recording;
                _hook.reStart();
            break;
        }
        showBoutonRecording();
}



    private void button1_Click(object sender, EventArgs e)
    {
        stopParClickDirect = true;
        toucheGauche();
    }
    private void button2_Click(object sender, EventArgs e)
    {
        stopParClickDirect = true;
        closeWindows();
    }
    private void closeWindows()
    {
        // The shortcut hook is detached and disposed first, so no further shortcut can reach
        // toucheGauche while the recording is being ended.
        hookToucheRaccourcis.ToucheParametreeHooked -= new Hook.ToucheParametreeHandler(toucheGauche);
        hookToucheRaccourcis.stop();
        hookToucheRaccourcis.dispose();
        etat=etatRecording.Stop;

        // With etat now Stop, this only resets button1's image.
        showBoutonRecording();
        this.Visible=false;
        this.Hide();
        // Lets pending window messages, including the hide, be processed before the recording hook
        // is stopped.
        System.Threading.Thread.Sleep(100);
        System.Windows.Forms.Application.DoEvents();

        //On stoppe l'enregistrement
        _hook.stop();
        _hook.enleveDernierClickGauche();

        // Si l'utilisateur ferme avec fermeture =ok, on ouvre le dialogue de sauvegarde, sinon on termine le formulaire sans faire la sauvegarde
        if (enregistrementEffectué)
            this.DialogResult = DialogResult.OK;
        else
            this.DialogResult = DialogResult.No;

        this.Close();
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
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormStopRecording));
        this.button1 = new System.Windows.Forms.Button();
        this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
        this.button2 = new System.Windows.Forms.Button();
        this.SuspendLayout();
        // 
        // button1
        // 
        this.button1.Image = ((System.Drawing.Image)(resources.GetObject("button1.Image")));
        this.button1.Location = new System.Drawing.Point(1, 0);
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
        this.button2.Location = new System.Drawing.Point(35, 0);
        this.button2.Name = "button2";
        this.button2.Size = new System.Drawing.Size(27, 25);
        this.button2.TabIndex = 1;
        this.toolTip1.SetToolTip(this.button2, "Stop");
        this.button2.UseVisualStyleBackColor = true;
        this.button2.Click += new System.EventHandler(this.button2_Click);
        // 
        // FormStopRecording
        // 
        this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.ClientSize = new System.Drawing.Size(60, 25);
        this.ControlBox = false;
        this.Controls.Add(this.button2);
        this.Controls.Add(this.button1);
        this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
        this.MaximizeBox = false;
        this.MinimizeBox = false;
        this.Name = "FormStopRecording";
        this.ShowIcon = false;
        this.ShowInTaskbar = false;
        this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
        this.Text = "Capture";
        this.TopMost = true;
        this.ResumeLayout(false);
    }
}
