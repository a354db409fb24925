/*
 * Runs a small always-on-top recorder window that captures one screen point from a global
 * left-click, driven by a four-state machine. A keyboard hook fires toucheGauche when its
 * configured key sequence is pressed, and button1 does the same; each call moves the state and
 * starts, pauses or resumes a mouse hook. Mouse events are used only while Recording: moves update
 * the live X/Y labels and a left-button release outside the form's buttons stores the point and
 * pauses. button2 tears both hooks down and closes the form, returning OK only if a point was
 * captured since the last resume.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace SimuClickGraph
{
    public class FormRecording1Click : Form
    {
        /// <summary>
        /// Initial is the state before the mouse hook has ever been started; Recording is the only
        /// state in which mouse events are acted on.
        /// </summary>
        public enum etatRecording { Initial = 1, PauseRecordIng = 2, Stop = 3, Recording = 4 }

        /// <summary>
        /// Keyboard hook, started in the constructor; showBoutonRecording changes the key sequence
        /// it watches to match the current state.
        /// </summary>
        private Hook hookToucheRaccourcis;

        /// <summary>
        /// Last mouse point seen while Recording, in screen coordinates; after a captured click it
        /// holds the clicked point.
        /// </summary>
        private Point pt;
        public Point coordonneeClick
        {
            get { return pt; }
        }

        /// <summary>
        /// Mouse hook: created here but only started on the first toggle out of Initial.
        /// </summary>
        private Hook hook;

        private etatRecording etat;

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.Button button2;
        private System.Windows.Forms.Label lbX;
        private System.Windows.Forms.Label lbY;

        public FormRecording1Click()
        {
            // Both hooks are built before InitializeComponent, but showBoutonRecording must run
            // after it because it sets button1's image and toolTip1.
            hookToucheRaccourcis = new Hook(Hook.modeHook.uneTouche);
            hookToucheRaccourcis.ToucheParametreeHooked += new Hook.ToucheParametreeHandler(toucheGauche);
            hookToucheRaccourcis.start();

            hook = new Hook(Hook.modeHook.souris);
            hook.mouseMoveHooked+=new Hook.MouseMoveHandler(MouseMoveLoc);
            hook.mouseLeftClickUpHooked+=new Hook.MouseLeftClickUpHandler(MouseLeftClickUp);

            InitializeComponent();

            etat = etatRecording.Initial;
            showBoutonRecording();
        }

        private void MouseMoveLoc(object sender, MouseArgs hsa)
        {
            switch(etat)
            {
                case etatRecording.Initial:
                case etatRecording.Stop:
                case etatRecording.PauseRecordIng:
                    break;
                case etatRecording.Recording:

                    // Screen coordinates are kept as they come, with no conversion to client
                    // space.
                    pt = hsa.pt;
                    lbX.Text = "X : " + hsa.x;
                    lbY.Text = "Y : " + hsa.y;
                    break;
            }

        }

        /// <summary>
        /// Result handed back on close: OK once a click has been captured, reset to No when
        /// recording resumes.
        /// </summary>
        System.Windows.Forms.DialogResult drTmp = DialogResult.No;
        private void MouseLeftClickUp(object sender, MouseArgs hsa)
        {
            switch (etat)
            {
                case etatRecording.Initial:
                case etatRecording.Stop:
                case etatRecording.PauseRecordIng:
                    break;
                case etatRecording.Recording:

                    // The hook gives screen coordinates; converting to client space lets the point
                    // be compared with the buttons' client-relative bounds.
                    Point pTmp = this.PointToClient(hsa.pt);

                    Point pBouton =  button1.Location;
                    Size tBouton = button1.Size;

                    // Clicks on either button are ignored so that pressing Record or Stop is never
                    // taken as the captured point. button1's test is inclusive on every edge: at
                    // (12,0) with size 28x25 it rejects X 12..40 and Y 0..25.
                    if (!(pTmp.X >= pBouton.X && pTmp.X <= pBouton.X + tBouton.Width && pTmp.Y >= pBouton.Y && pTmp.Y <= pBouton.Y + tBouton.Height) && !button2.Bounds.Contains(pTmp))
                    {
                        pt = hsa.pt;
                        lbX.Text = "X : " + hsa.x;
                        lbY.Text = "Y : " + hsa.y;
                        // Leaving Recording makes both handlers ignore later events, so only this
                        // click's point is kept.
                        etat = etatRecording.PauseRecordIng;
                        showBoutonRecording();
                        drTmp = DialogResult.OK;
                    }
                    break;
            }

        }

        private void showBoutonRecording()
        {
            switch (etat)
            {
                case etatRecording.Initial:

                    // Initial and PauseRecordIng arm the keyboard hook with the start sequence and
                    // Recording arms it with the stop sequence, so one shortcut toggles in both
                    // directions.
                    hookToucheRaccourcis.setModeArretTouche(Static.Parametre.donnelistDemarrerCaptureFlux());

                    button1.Image = new System.Drawing.Bitmap(Static.rep + "//Ressources//Enregistrer.bmp");

                    toolTip1.SetToolTip(button1, "Enregistrer. Raccourcis : " + Static.Parametre.donneTexteSequence(Static.Parametre.titreDemarrerCaptureFlux));

                    break;
                // Stop only resets the image and leaves the watched key sequence and tooltip
                // unchanged.
                case etatRecording.Stop:
                    button1.Image = new System.Drawing.Bitmap(Static.rep + "//Ressources//Enregistrer.bmp");
                    break;
                case etatRecording.Recording:

                    hookToucheRaccourcis.setModeArretTouche(Static.Parametre.donnelistArreterCaptureFlux());

                    button1.Image = new System.Drawing.Bitmap(Static.rep + "//Ressources//PauseEnregistrer.bmp");

                    toolTip1.SetToolTip(button1, "Mettre en pause. Raccourcis : " + Static.Parametre.donneTexteSequence(Static.Parametre.titreArreterCaptureFlux));

                    break;
                case etatRecording.PauseRecordIng:

                    hookToucheRaccourcis.setModeArretTouche(Static.Parametre.donnelistDemarrerCaptureFlux());

                    button1.Image = new System.Drawing.Bitmap(Static.rep + "//Ressources//LectureEnregistrer.bmp");

                    toolTip1.SetToolTip(button1, "Réenregistrer. Raccourcis : " + Static.Parametre.donneTexteSequence(Static.Parametre.titreDemarrerCaptureFlux));
                    
                    break;
            }
        }

        private void toucheGauche()
        {
            // Each call advances the state once: Initial to Recording (hook started), Recording to
            // PauseRecordIng (paused), PauseRecordIng back to Recording (restarted); Stop stops
            // the mouse hook and stays in Stop.
            switch (etat)
            {
                case etatRecording.Initial:
                    etat = etatRecording.Recording;
                    hook.start();
                   break;
                case etatRecording.Stop:
                    hook.stop();
                    break;
                case etatRecording.Recording:
                    etat = etatRecording.PauseRecordIng;
                    hook.pause();
                    break;
                case etatRecording.PauseRecordIng:
                    etat = etatRecording.Recording;
                    hook.reStart();
                    // Resuming throws away an earlier capture, so closing now without a new click
                    // returns No.
                    drTmp = DialogResult.No;
                    break;
            }

            // Runs after every transition so the image, tooltip and watched shortcut match the new
            // state.
            showBoutonRecording();

        }

        private void button1_Click(object sender, EventArgs e)
        {
            toucheGauche();
        }

        private void button2_Click(object sender, EventArgs e)
        {
            closeWindows(); 
        }

        private void closeWindows()
        {
            // The keyboard hook is unsubscribed and disposed first so no shortcut can toggle the
            // state while the form is closing.
            hookToucheRaccourcis.ToucheParametreeHooked -= new Hook.ToucheParametreeHandler(toucheGauche);
                       
            hookToucheRaccourcis.stop();

            hookToucheRaccourcis.dispose();
            
            this.Visible = false;
            this.Hide();
            // The pause and DoEvents let the hide be processed before the mouse hook is released.
            System.Threading.Thread.Sleep(100);
            Application.DoEvents();

            hook.mouseMoveHooked -= new Hook.MouseMoveHandler(MouseMoveLoc);
            hook.mouseLeftClickUpHooked -= new Hook.MouseLeftClickUpHandler(MouseLeftClickUp);
            hook.stop();
            hook.dispose();

            // Set just before Close so the caller sees drTmp as the dialog's result.
            this.DialogResult = drTmp;
            this.Close();
        }

        /// <summary>
        /// Only designer components are disposed here; the hooks are released in closeWindows.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormRecording1Click));
            this.button1 = new System.Windows.Forms.Button();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.button2 = new System.Windows.Forms.Button();
            this.lbX = new System.Windows.Forms.Label();
            this.lbY = new System.Windows.Forms.Label();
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
            this.button2.Location = new System.Drawing.Point(54, 0);
            this.button2.Name = "button2";
            this.button2.Size = new System.Drawing.Size(27, 25);
            this.button2.TabIndex = 1;
            this.toolTip1.SetToolTip(this.button2, "Stop");
            this.button2.UseVisualStyleBackColor = true;
            this.button2.Click += new System.EventHandler(this.button2_Click);
            // 
            // lbX
            // 
            this.lbX.AutoSize = true;
            this.lbX.Location = new System.Drawing.Point(-1, 28);
            this.lbX.Name = "lbX";
            this.lbX.Size = new System.Drawing.Size(17, 13);
            this.lbX.TabIndex = 2;
            this.lbX.Text = "X:";
            // 
            // lbY
            // 
            this.lbY.AutoSize = true;
            this.lbY.Location = new System.Drawing.Point(38, 28);
            this.lbY.Name = "lbY";
            this.lbY.Size = new System.Drawing.Size(17, 13);
            this.lbY.TabIndex = 3;
            this.lbY.Text = "Y:";
            // 
            // FormRecording1Click
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(90, 43);
            this.ControlBox = false;
            this.Controls.Add(this.lbY);
            this.Controls.Add(this.lbX);
            this.Controls.Add(this.button2);
            this.Controls.Add(this.button1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormRecording1Click";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.Text = "Enregistre 1 Click";
            this.TopMost = true;
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
