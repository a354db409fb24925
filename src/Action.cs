/*
 * Models one action box in a scenario diagram: an ordered list of tasks played one after another
 * with a fixed delay, drawn as a box with an incoming-link tab on top and an outgoing-link tab at
 * the bottom. The box height and outline come from the task count, so every change to the list is
 * followed by reDraw, then reloadContexteCrt, then the linkability and outgoing-link updates, so
 * that the picture and link endpoints follow the new size. A side panel built by drawContexte (a
 * ListView named "lvListe" plus buttons) edits the list, and the selected row opens that task's
 * own panel, tracked through memoIndice. leaveContexte clears the shared colParam collection,
 * which is why most handlers first check that "lvListe" is still present. At run time play runs
 * each task in order and returns the single outgoing transition as the next step.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Imaging;
using System.Xml;
using System.IO;
using System.Media;

namespace GardaVel
{
    /// <summary>
    /// Diagram component holding the tasks, the delay and at most one outgoing transition; incoming
    /// transitions live in the inherited listInput.
    /// </summary>
    internal class Action : ZoneGraphique
    {
        /// <summary>
        /// Tasks in play order; the same order is used for the rows of the box and the rows of the
        /// list view.
        /// </summary>
        private List<Tache> listeTache;
        /// <summary>
        /// Delay in milliseconds that play waits after each task, and the value shown in the box
        /// header.
        /// </summary>
        private int timingMs;

        /// <summary>
        /// Shared counter used only to build default names, so new actions are named "Action 1",
        /// "Action 2" and so on.
        /// </summary>
        private static int nbAction = 0;
        /// <summary>
        /// Height of the top and bottom link tabs, which is also the vertical offset of the box
        /// body.
        /// </summary>
        private static int hauteurZoneAccroche = 10;
        /// <summary>
        /// Width of the top and bottom link tabs.
        /// </summary>
        private static int largeurZoneAccroche = 75;
        /// <summary>
        /// Margin kept between the outline and the bitmap edge so the one-pixel border is not
        /// clipped.
        /// </summary>
        private static int min = 1;
        private static int largeur = 100;
        /// <summary>
        /// Height of one task row; each added task makes the box this much taller.
        /// </summary>
        private static int hauteurParElement = 15;
        /// <summary>
        /// Height of the header row above the first task.
        /// </summary>
        private static int positionPremièreTache = 15;
        private static int count = 0;

        /// <summary>
        /// Increments before building the text, so the first name after a reset is "Action 1".
        /// </summary>
        private static string nextNom()
        {
            nbAction++;
            return "Action " + nbAction;
        }

        /// <summary>
        /// Resets the default naming, so the next action created is named "Action 1" again.
        /// </summary>
        public static void razCompteur()
        {
            nbAction = 0;
        }

        /// <summary>
        /// False when the side panel has not been built or has been cleared by leaveContexte, as
        /// well as when no row is selected.
        /// </summary>
        public bool ElementSelectionne
        {
            get
            {
                if (!colParam.ContainsKey("lvListe")) return false;
                if (((ListView)colParam["lvListe"]).SelectedIndices.Count > 0) return true;
                return false; 
            }
        }

        public int NbTâches
        {
            get
            {
                return listeTache.Count;
            }
        }

        /// <summary>
        /// Returns the task under the first selected row, or null when there are no tasks or no
        /// selection; when tasks exist it needs the panel's list view to be present.
        /// </summary>
        public Tache TacheAct
        {
            get
            {
                if(listeTache.Count == 0) return null;
                if (((ListView)colParam["lvListe"]).SelectedIndices.Count > 0)
                {
                    return listeTache[((ListView)colParam["lvListe"]).SelectedIndices[0]];
                }
                return null;
            }
        }

        public Scenario scenario
        {
            get { return scenar; }
        }

        /// <summary>
        /// Set by a click on the list so that the following selection change posts one more
        /// changementTacheAction order and then clears it.
        /// </summary>
        bool aEteClick = false;
        /// <summary>
        /// Index of the task whose own panel is currently drawn, or -1 when none is.
        /// </summary>
        int memoIndice = -1;

        /// <summary>
        /// Raised while rewriteItemActuel replaces a row, so the selection change that follows does
        /// not close and reopen task panels.
        /// </summary>
        bool stopSelectedIndexChange = false;

        /// <summary>
        /// The only outgoing transition; null means the bottom tab is free and is drawn red in
        /// error mode.
        /// </summary>
        Transition _lienSortant = null;

        /// <summary>
        /// The given point is the horizontal centre of the box: the base receives X minus half the
        /// width (50 px), so the box straddles the click. The list must exist before pointContours
        /// is read, because the outline height depends on the task count.
        /// </summary>
        public Action(Point _coordonnee, int _timing, Control.ControlCollection _colParam, ControlContainer _colPb, ToolTip tp, FPrincipale frm, Scenario _scenar)
            : base(nextNom(), new Point(_coordonnee.X - largeur / 2, _coordonnee.Y), _colParam, _colPb, tp, frm, _scenar)
        {
            timingMs = _timing;
            listeTache = new List<Tache>();
            // The left and right corners of the top tab, (12,1) and (87,1) with the default sizes.
            ptExtremeGauche = pointContours[1];
            ptExtremeDroite = pointContours[2];
            reDraw();
        }

        /// <summary>
        /// Moves the click point of the outgoing link to the middle of the bottom tab, averaging
        /// its first and third corners. With no tasks these are (87,24) and (12,33), giving about
        /// (49,28) in the picture box's own coordinates, without adding pb.Location as
        /// donnePointOutput does.
        /// </summary>
        private void recalculePositionClickOutput()
        {
            if (lienSortantUtilise)
            {
                Point p = Static.addPoint(tabPointDeclencheur[0], tabPointDeclencheur[2]);
                p = Static.multPoint(p, 0.5);
                _lienSortant.positionneClickInput(p);
            }
        }
        /// <summary>
        /// Appends to the model only; the caller must redraw and refresh the panel itself.
        /// </summary>
        public void AddTache(Tache tche)
        {
            listeTache.Add(tche);
        }

        /// <summary>
        /// Inserts before the given index, so an index equal to NbTâches appends.
        /// </summary>
        public void AddTache(Tache tche, int indice)
        {
            listeTache.Insert(indice, tche);
        }

        public void removeAt(int indice)
        {
            listeTache.RemoveAt(indice);
        }

        public void clear()
        {
            listeTache.Clear();
        }

        /// <summary>
        /// Swaps the task with the one after it, moving it one place toward the end; the last task
        /// is left where it is.
        /// </summary>
        public void indiceUpPosition(int indice)
        {
            if (indice < listeTache.Count - 1)
            {
                Tache t = listeTache[indice];
                listeTache.RemoveAt(indice);
                listeTache.Insert(indice + 1, t);
            }
        }

        /// <summary>
        /// Swaps the task with the one before it, moving it one place toward the start; index 0 is
        /// left where it is.
        /// </summary>
        public void indiceDownPosition(int indice)
        {
            if (indice >= 1)
            {
                Tache t = listeTache[indice];
                listeTache.RemoveAt(indice);
                listeTache.Insert(indice - 1, t);
            }
        }

        /// <summary>
        /// The setter redraws because the header text of the box shows the delay.
        /// </summary>
        public int timing
        {
            get { return timingMs; }
            set 
            { 
                timingMs = value;
                reDraw();
            }
        }
        /// <summary>
        /// Header plus one row per task plus both link tabs: 15 + 3 × 15 + 2 × 10 = 80 pixels for
        /// three tasks.
        /// </summary>
        int hauteur
        {
            get
            {
                return positionPremièreTache + listeTache.Count * hauteurParElement + hauteurZoneAccroche * 2;
            }

        }
        /// <summary>
        /// Recomputed on every read, so the outline always matches the current task count.
        /// </summary>
        public override Point[] pointContours
        {
            get
            {
                return generePointContours(largeur, hauteur, min, largeurZoneAccroche, hauteurZoneAccroche);
            }
        }

        /// <summary>
        /// Builds a closed 13-point outline: a body with a narrower tab on top (points 0 to 3) and
        /// one below (points 6 to 9). With width 100, margin 1, tab 75 × 10 and height 35, p0 =
        /// ((100−1−75)/2, 10) = (12,10), p2 = (87,1), p4 = (98,10), p5 = (98,24), p7 = (87,33), p10
        /// = (1,24), and p12 repeats p0 to close the shape.
        /// </summary>
        public static Point[] generePointContours(int _largeur, int _hauteur, int _min, int _largeurZoneAccroche, int _hauteurZoneAccroche)
        {
            Point[] p = new Point[13];
            p[0] = new Point((_largeur - _min - _largeurZoneAccroche) / 2, _hauteurZoneAccroche);
            p[1] = new Point(p[0].X, _min);
            p[2] = new Point(_largeur - p[0].X - _min, _min);
            p[3] = new Point(p[2].X, p[0].Y);
            p[4] = new Point(_largeur - 2 * _min, p[0].Y);
            // Uses the static margin field min rather than the _min parameter; the two are equal
            // for the box's own sizes.
            p[5] = new Point(p[4].X, _hauteur - _hauteurZoneAccroche - min);
            p[6] = new Point(p[2].X, p[5].Y);
            p[7] = new Point(p[2].X, _hauteur - 2 * _min);
            p[8] = new Point(p[0].X, p[7].Y);
            p[9] = new Point(p[0].X, p[5].Y);
            p[10] = new Point(_min, p[5].Y);
            p[11] = new Point(p[10].X, p[0].Y);
            p[12] = p[0];
            return p;
        }
        /// <summary>
        /// Redraws into a new bitmap each time: body outline, header line, one text and icon row
        /// per task, then error highlights and link hints. The PictureBox is resized first because
        /// the height changes with the task count.
        /// </summary>
        public override void reDraw()
        {
            pb.Size = new Size(largeur, hauteur);
            Bitmap bTmp = new Bitmap(largeur, hauteur, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
            Graphics g = Graphics.FromImage(bTmp);
            SolidBrush sob = new SolidBrush(Color.Transparent);
            g.FillRectangle(sob, new Rectangle(0, 0, largeur - 1, hauteur - 1));
            Pen p = new Pen(Color.Black);
            g.FillPolygon(new SolidBrush(Static.fondAction), pointContours);
            g.DrawPolygon(p, pointContours);

            // Separator under the header at y = 15 + 10 − 1 = 24, running from the left edge (p10)
            // to the right edge (p4) of the body.
            g.DrawLine(p, new Point(pointContours[10].X, positionPremièreTache + hauteurZoneAccroche - min), new Point(pointContours[4].X, positionPremièreTache+ hauteurZoneAccroche- min));

            Font font = new Font("Arial", 8, FontStyle.Bold);
            SolidBrush sb = new SolidBrush(Color.Black);
            g.DrawString("Action :" + NumericUpDownTiming.donneValeurAffichage(timingMs) + " " + NumericUpDownTiming.donneLibelleAffichage(timingMs) + "/tch", font, sb, min, min + hauteurZoneAccroche -1);
            font = new Font("Arial", 8, FontStyle.Regular);
            int positionCourante = 0;
            // Row i is drawn at y = (i + 1) × 15 + 10, so the first task sits at 25 and the second
            // at 40, with its name at x = 16 and its icon at x = 5, 2 px lower.
            for (int i = 0; i < listeTache.Count; i++)
            {
                Tache t = listeTache[i];
                g.DrawString(t.nom, font, sb, min + 1 + 14, (positionCourante + 1) * hauteurParElement + hauteurZoneAccroche);
                Bitmap b = t.donneImage();
                g.DrawImage(b, min + 4, (positionCourante + 1) * hauteurParElement + hauteurZoneAccroche + 2);
                positionCourante++;
            }

            // In error mode, each missing piece is marked: the top tab when nothing links in, the
            // bottom tab when nothing links out, and the whole body in translucent red (alpha 125)
            // when there is no task.
            if (montreZoneErreur)
            {
                if (listInput.Count == 0)
                {
                    sb = new SolidBrush(Color.Red);
                    g.FillPolygon(sb, tabPointReception);
                    Pen p2 = new Pen(Color.Black);
                    g.DrawPolygon(p2, tabPointReception);
                }
                if (_lienSortant == null)
                {
                    sb = new SolidBrush(Color.Red);
                    g.FillPolygon(sb, tabPointDeclencheur);
                    Pen p2 = new Pen(Color.Black);
                    g.DrawPolygon(p2, tabPointDeclencheur);
                }
                if (listeTache.Count == 0)
                {
                    sb = new SolidBrush(Color.FromArgb(125, Color.Red));
                    // Points 4, 5, 10 and 11 are the four corners of the body between the two
                    // tabs.
                    Point[] pts = new Point[4];
                    pts[0] = tabPointContour()[4];
                    pts[1] = tabPointContour()[5];
                    pts[2] = tabPointContour()[10];
                    pts[3] = tabPointContour()[11];
                    g.FillPolygon(sb, pts);
                    Pen p2 = new Pen(Color.Black);
                    g.DrawPolygon(p2, pts);
                }
            }
            
            // While the user drags a link, the tab it could attach to is shaded; the bottom tab
            // only when it is still free.
            switch (compSouris)
            {
                case ComposantMacro.ComportementSouris.drawLinkabilityDeclencheur:
                    if (_lienSortant == null)
                    {
                        drawZone(g, tabPointDeclencheur, colorBorderPotentialLinkability, colorFillPotentialLinkability);
                    }
                    break;
                case ComposantMacro.ComportementSouris.drawLinkabilityReceveur:
                    drawZone(g, tabPointReception, colorBorderPotentialLinkability, colorFillPotentialLinkability);
                    break;
                default:
                    break;
            }
            pb.Size = bTmp.Size;
            pb.Image = bTmp;
            base.reDraw();
        }

        protected override Point[] tabPointContour()
        {
            return pointContours;
        }

        /// <summary>
        /// Copies the long form of the delay from the spinner into the unit label beside it.
        /// </summary>
        void generelbTiming()
        {
            ((Label)colParam["lbTimingDuree"]).Text = ((NumericUpDownTiming)colParam["nupTiming"]).donneLibelleLong();
        }
        
        /// <summary>
        /// Builds the side panel once per opening; contexteDrawn stops a second build until
        /// leaveContexte resets it. The controls are stored in colParam under fixed keys that the
        /// handlers below look up.
        /// </summary>
        public override void drawContexte()
        {
            if (contexteDrawn) return;
            contexteDrawn = true;
            int positionCourante =  drawContexteCheck();
            Label l = addLabel(0, positionCourante + espaceEntreLigne, "Nom :", Static.policeTitre1);
            TextBox tb = addInputBox(l.Location.X + l.Size.Width + 5, l.Location.Y, nom, colParam, "tbNomAction", Static.policeTitre1, widthName);
            tb.TextChanged += new EventHandler(tbNomAction_TextChanged);
            l = addLabel(0, espaceEntreLigne + l.Location.Y + l.Size.Height, "Délai entre chaque tâche :", "lbTiming", Static.policeTitre2);
            NumericUpDownTiming nup = addNumericUpDownTiming(l.Location.X + l.Size.Width + 5, l.Location.Y, 0, 1000000, 100, 1, colParam, "nupTiming", Static.policeTitre2Saisie);
            nup.Size = new Size(60, nup.Size.Height);
            nup.setTiming(timingMs);
            Label lbDuree = addLabel(nup.Left + nup.Width + 5, nup.Top, "s", "lbTimingDuree", Static.policeTitre2);
            
            generelbTiming();
            nup.Left = l.Left + l.Width + 5;
            setToolTip(nup, "Durée d'attente entre chaque tâche");
            nup.ValueChanged += new EventHandler(nupTiming_ValueChanged);

            Label l2 = addLabel(0, espaceEntreLigne + l.Location.Y + l.Size.Height, "Liste des tâches :", Static.policeTitre2);
            ListView lv = addListView(espaceEntreLigne, l2.Location.Y + espaceEntreLigne * 2, colParam, "lvListe");
            setToolTip(lv, "Liste des tâches");
            lv.LargeImageList = Tache.donneImgList() ;
            lv.View = View.Tile;
            lv.Sorting = SortOrder.None;
            lv.AutoArrange = false;
            // Invoke runs each row addition on the thread that owns the form and waits for it to
            // finish.
            for (int i = 0; i < listeTache.Count; i++)
            {
                Tache tch = listeTache[i];
                fInvoke.Invoke(new MethodInvoker(() =>
                {
                    lv.Items.Add( tch.donneListViewItem() );
                }));
            }
            lv.Click += new EventHandler(lvListe_Click);
            // SelectedIndexChanged is connected before the first row is selected below, so that
            // selection already opens the first task's panel and shows the replay button.
            lv.SelectedIndexChanged += new EventHandler(lvListe_SelectedIndexChanged);
            fInvoke.Invoke(new MethodInvoker(() =>
            {
                lv.TabIndex = 0;
                lv.UseCompatibleStateImageBehavior = false;
                lv.MultiSelect = false;
                lv.HideSelection = false;
            }));
            Button bPlus = addButton(lv.Location.X + lv.Size.Width + 5, lv.Location.Y, "+", colParam, "bAjouter");
            Button bMoins = addButton(bPlus.Location.X, bPlus.Location.Y + bPlus.Size.Height + 5, "-", colParam, "bMoins");
            Button bElementHaut = addButton(bPlus.Location.X, bMoins.Location.Y + bMoins.Size.Height + 5, "H", colParam, "bElementHaut");
            Button bElementBas = addButton(bPlus.Location.X, bElementHaut.Location.Y + bElementHaut.Size.Height + 5, "B", colParam, "bElementBas");
            Button bRePlay = addButton(bPlus.Location.X + bPlus.Width , bPlus.Location.Y, "", colParam, "bRePlay");

            // The replay button takes the size of its image.
            Bitmap pbTmp = new Bitmap(Static.rep +@"//Ressources//Lecture.bmp");
            bRePlay.Image = pbTmp;
            bRePlay.Width = pbTmp.Width;
            bRePlay.Height = pbTmp.Height;
            bRePlay.Click += new EventHandler(bRePlay_Click);
            tp.SetToolTip(bRePlay, "Rejouer la séquence immédiatement");
            fInvoke.Invoke(new MethodInvoker(() =>
            {
                lv.Size = new Size(lv.Size.Width, bElementBas.Location.Y + bElementBas.Size.Height - lv.Location.Y);
                // With one task, the move buttons are hidden; with none, only the add button stays
                // visible, since remove, move and replay all need a selected task.
                if (listeTache.Count > 0)
                {
                    lv.SelectedIndices.Clear();
                    lv.SelectedIndices.Add(0);
                    if (listeTache.Count <= 1)
                    {
                        bElementHaut.Visible = false;
                        bElementBas.Visible = false;
                    }
                }
                else
                {
                    bMoins.Visible = false;
                    bElementHaut.Visible = false;
                    bElementBas.Visible = false;
                    bRePlay.Visible = false;
                }
            }));

            bPlus.Click += new EventHandler(bAjouter_Click);
            bMoins.Click += new EventHandler(bMoins_Click);
            bElementHaut.Click += new EventHandler(bElementHaut_Click);
            bElementBas.Click += new EventHandler(bElementBas_Click);

            base.drawContexte();
        }

        /// <summary>
        /// Posts a changementTacheAction order and flags the click for the next selection change.
        /// </summary>
        private void lvListe_Click(object sender, EventArgs e)
        {
            aEteClick = true;
            Static.listeOrdre.ajouter(new Ordre(CodeOrdre.changementTacheAction, this));
        }

        /// <summary>
        /// Plays only the selected task once, after a confirmation. The form is hidden and DoEvents
        /// plus a 250 ms pause let it disappear before the task runs, then it is shown again.
        /// </summary>
        private void bRePlay_Click(object sender, EventArgs e)
        {
            if (((ListView)colParam["lvListe"]).SelectedIndices.Count > 0)
            {
                int indice = ((ListView)colParam["lvListe"]).SelectedIndices[0];
                if (indice >= 0)
                {
                    if (MessageBox.Show("Souhaitez vous exécuter cette tâche ?", "Confirmation", MessageBoxButtons.YesNo) == System.Windows.Forms.DialogResult.Yes)
                    {
                        fInvoke.Hide();
                        Application.DoEvents();
                        System.Threading.Thread.Sleep(250);
                        Scenario.globalWaiting = true;
                        listeTache[indice].playOnce(scenar, timingMs);
                        fInvoke.Show();
                    }
                }
            }
            else
            {
                MessageBox.Show("Aucune tâche sélectionnée", "Erreur", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }

        /// <summary>
        /// Guarded because the spinner can fire after leaveContexte has cleared colParam. It stores
        /// the new delay, refreshes the unit label and the box header, and posts a contexteDrawn
        /// order.
        /// </summary>
        private void nupTiming_ValueChanged(object sender, EventArgs e)
        {
            if (colParam.ContainsKey("nupTiming"))
            {
                timingMs = ((NumericUpDownTiming)colParam["nupTiming"]).donneMillisecond();
                generelbTiming();
                reDraw();
                Static.listeOrdre.ajouter(new Ordre(CodeOrdre.contexteDrawn));
            }
        }

        /// <summary>
        /// Keeps the name in step with the text box on every keystroke.
        /// </summary>
        private void tbNomAction_TextChanged(object sender, System.EventArgs e)
        {
            nom = ((TextBox)colParam["tbNomAction"]).Text;
        }

        /// <summary>
        /// Moves the selected task one row down (one index later). Its panel is closed first, the
        /// selection is set to the new index before reloadContexteCrt so that method reopens it,
        /// and set again at the end after the link positions are updated.
        /// </summary>
        private void bElementBas_Click(object sender, System.EventArgs e)
        {
            if (((ListView)colParam["lvListe"]).SelectedIndices.Count < 1) return;
            int indice = ((ListView)colParam["lvListe"]).SelectedIndices[0];
            if (indice < listeTache.Count - 1)
            {
                listeTache[indice].leaveContexte();
                indiceUpPosition(indice);
                selectIndiceDansLView(indice + 1);
                reDraw();
                reloadContexteCrt();
                makeOutputRedrawLinkability();
                moveLinkability();
                recalculePositionClickOutput();
                selectIndiceDansLView(indice + 1);
            }
        }

        /// <summary>
        /// Moves the selected task one row up (one index earlier), with the same closing, redraw,
        /// reload and link update sequence as moving down.
        /// </summary>
        private void bElementHaut_Click(object sender, System.EventArgs e)
        {
            if (((ListView)colParam["lvListe"]).SelectedIndices.Count < 1) return;
            int indice = ((ListView)colParam["lvListe"]).SelectedIndices[0];
            if (indice > 0)
            {
                listeTache[indice].leaveContexte();
                indiceDownPosition(indice);
                selectIndiceDansLView(indice - 1);
                reDraw();
                reloadContexteCrt();
                makeOutputRedrawLinkability();
                moveLinkability();
                recalculePositionClickOutput();
                selectIndiceDansLView(indice- 1);
            }
        }

        /// <summary>
        /// Closes the selected task's panel and removes it. The selection then stays at the same
        /// index when a later task exists, otherwise goes to the new last task: removing index 3 of
        /// 4 selects index 2. Nothing is selected when the list becomes empty.
        /// </summary>
        private void bMoins_Click(object sender, EventArgs e)
        {
            if (((ListView)colParam["lvListe"]).SelectedIndices.Count < 1) return;
            int indice = ((ListView)colParam["lvListe"]).SelectedIndices[0];
            listeTache[indice].leaveContexte();
            removeAt(indice);
            if (listeTache.Count > 0)
            {
                if (indice < listeTache.Count - 1)
                    selectIndiceDansLView(indice);
                else
                    selectIndiceDansLView(listeTache.Count - 1);
            }
            reDraw();
            reloadContexteCrt();
            makeOutputRedrawLinkability();
            moveLinkability();
            recalculePositionClickOutput();
        }

        /// <summary>
        /// Clears first so that only the given row stays selected.
        /// </summary>
        void selectIndiceDansLView(int indice)
        {
            ((ListView)colParam["lvListe"]).SelectedIndices.Clear();
            ((ListView)colParam["lvListe"]).SelectedIndices.Add(indice);
        }

        /// <summary>
        /// Vertical position just below the list view, where a task's own controls are placed.
        /// </summary>
        private int hauteurSectionTache()
        {
            return ((ListView)colParam["lvListe"]).Location.Y + ((ListView)colParam["lvListe"]).Size.Height + espaceEntreLigne;
        }

        /// <summary>
        /// Appends a new task, which makes the box 15 px taller, then selects it as the last row so
        /// its panel opens, and moves the link points to the new outline.
        /// </summary>
        private void bAjouter_Click(object sender, EventArgs e)
        {
            listeTache.Add(new Tache(hauteurSectionTache(), colParam, tp, fInvoke, this));
            reDraw();
            reloadContexteCrt();
            selectIndiceDansLView(listeTache.Count - 1);
            makeOutputRedrawLinkability();
            moveLinkability();
            recalculePositionClickOutput();
        }

        /// <summary>
        /// Closes the previously opened task panel and opens the newly selected one, unless
        /// stopSelectedIndexChange is set. The replay button is shown only while a row is selected.
        /// </summary>
        private void lvListe_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!stopSelectedIndexChange) Application.DoEvents();
            if (aEteClick)
            {
                Static.listeOrdre.ajouter(new Ordre(CodeOrdre.changementTacheAction, this));
                aEteClick = false;
            }
            if (!stopSelectedIndexChange)
            {
                if (memoIndice != -1)
                {
                    // After a removal memoIndice can point past the end; it is clamped, for
                    // example from 2 to 1 when one of three tasks was removed, and stays skipped
                    // when the list is empty.
                    if (memoIndice > listeTache.Count - 1) memoIndice = listeTache.Count - 1;
                    if(memoIndice < listeTache.Count && memoIndice >=0) listeTache[memoIndice].leaveContexte();
                }
                if (colParam.ContainsKey("lvListe"))
                    if (((ListView)colParam["lvListe"]).SelectedIndices.Count > 0)
                    {
                        int indice = ((ListView)colParam["lvListe"]).SelectedIndices[0];
                        // A selected row without a matching task clears the selection and forgets
                        // memoIndice.
                        if (indice < listeTache.Count)
                        {
                            memoIndice = indice;
                            listeTache[indice].drawContexte();
                        }
                        else
                        {
                            memoIndice = -1;
                            ((ListView)colParam["lvListe"]).SelectedIndices.Clear();
                        }
                    }
            }
            if (colParam.ContainsKey("lvListe"))
            {
                if (((ListView)colParam["lvListe"]).SelectedIndices.Count > 0)
                {
                    ((Button)colParam["bRePlay"]).Visible = true;
                }
                else
                    ((Button)colParam["bRePlay"]).Visible = false;
            }
        }

        /// <summary>
        /// Replaces the row of the currently opened task with a fresh item and selects it again,
        /// then redraws the box. It does nothing while leaveContexte is running.
        /// </summary>
        public void rewriteItemActuel()
        {
            if (!leavingContexte)
            {
                stopSelectedIndexChange = true;
                if (colParam.ContainsKey("lvListe"))
                {
                    fInvoke.Invoke(new MethodInvoker(() =>
                    {
                        ((ListView)colParam["lvListe"]).Items[memoIndice] = listeTache[memoIndice].donneListViewItem();
                    }));
                    ((ListView)colParam["lvListe"]).SelectedIndices.Add(memoIndice);
                }
                reDraw();
                stopSelectedIndexChange = false;
            }
        }

        /// <summary>
        /// Posts a memoScroll order, rebuilds every row from its task, selects memoIndice again and
        /// redraws. Because Invoke waits for the delegate, the captured loop variable still holds
        /// the current index when the row is replaced.
        /// </summary>
        public void rewriteListeItem()
        {
            if (!leavingContexte)
            {
                Static.listeOrdre.ajouter(new Ordre(CodeOrdre.memoScroll));
                for (int i = 0; i < listeTache.Count; i++)
                {
                    Tache tch = listeTache[i];
                    fInvoke.Invoke(new MethodInvoker(() =>
                    {
                        ((ListView)colParam["lvListe"]).Items[i] = tch.donneListViewItem();
                    }));
                }
                selectIndiceDansLView(memoIndice);
                reDraw();
            }
        }

        /// <summary>
        /// After the base reload, reopens the selected task's panel only when its index is greater
        /// than memoIndice, which is the case after adding a task or moving one down.
        /// </summary>
        public override void reloadContexteCrt()
        {
            base.reloadContexteCrt();
            if (((ListView)colParam["lvListe"]).SelectedIndices.Count > 0 && memoIndice < ((ListView)colParam["lvListe"]).SelectedIndices[0])
            {
                int indice = ((ListView)colParam["lvListe"]).SelectedIndices[0];
                memoIndice = indice;
                listeTache[indice].drawContexte();
            }
        }

        /// <summary>
        /// Closed outline of the top tab, points 0 to 3 and back to 0, where incoming links attach.
        /// </summary>
        public Point[] tabPointReception
        {
            get
            {
                Point[] p = new Point[5];
                p[0] = pointContours[0]; p[1] = pointContours[1]; p[2] = pointContours[2]; p[3] = pointContours[3]; p[4] = pointContours[0];
                return p;
            }
        }

        /// <summary>
        /// Closed outline of the bottom tab, points 6 to 9 and back to 6, where the outgoing link
        /// starts.
        /// </summary>
        public Point[] tabPointDeclencheur
        {
            get
            {
                Point[] p = new Point[5];
                p[0] = pointContours[6]; p[1] = pointContours[7]; p[2] = pointContours[8]; p[3] = pointContours[9]; p[4] = pointContours[6];
                return p;
            }
        }

        public bool lienSortantUtilise
        {
            get { return _lienSortant != null;}
        }

        /// <summary>
        /// Registers the incoming transition, repositions all incoming ends, and returns the entry
        /// point for its place in listInput.
        /// </summary>
        public override Point attacherInput(Transition tr, Point click)
        {
            listInput.Add(tr);
            redrawPositionTransitionEntrant();
            return donneEntree(listInput.IndexOf(tr));
        }

        public override void makeOutputRedrawLinkability()
        {
            if (_lienSortant != null) _lienSortant.makeOutputRedrawLinkability();
        }

        /// <summary>
        /// Middle of the bottom edge of the lower tab in the parent's coordinates: with no tasks,
        /// ((12 + 87) / 2, 33) = (49, 33) plus pb.Location.
        /// </summary>
        Point donnePointOutput()
        {
            return new Point((pointContours[8].X + pointContours[7].X) / 2 + pb.Location.X, (pointContours[8].Y + pointContours[7].Y) / 2 + pb.Location.Y);
        }

        /// <summary>
        /// Attaches only when the click falls in the bottom tab and no outgoing link exists yet;
        /// otherwise returns (-1,-1) and leaves the current link unchanged.
        /// </summary>
        public override Point attacherOutput(Transition tr, Point click)
        {
            if (estLinkableDeclencheur(click))
            {
                _lienSortant = tr;
                return donnePointOutput();
            }
            else
                return new Point(-1, -1);
        }

        /// <summary>
        /// Refuses a twenty-sixth incoming link, then accepts only points inside the top tab.
        /// </summary>
        public override bool estLinkableReception(Point pt)
        {
            if (listInput.Count >= 25) return false;
            return Static.pointDansTableau(tabPointReception, pt);
        }

        /// <summary>
        /// Loops on index 0 until listInput is empty, so each Transition.remove call must take
        /// itself out of listInput for the loop to end. The outgoing link and each task are removed
        /// before the base cleanup.
        /// </summary>
        public override void remove(Scenario scenar)
        {
            while (listInput.Count > 0)
                listInput[0].remove(scenar);
            if (lienSortantUtilise)
                _lienSortant.remove(scenar);
            for (int i = 0; i < listeTache.Count; i++)
            {
                Tache tch = listeTache[i];
                tch.remove();
            }
            base.remove(scenar);
        }

        public override bool estLinkableDeclencheur(Point pt)
        {
            if (lienSortantUtilise) return false;
            return Static.pointDansTableau(tabPointDeclencheur, pt);
        }

        /// <summary>
        /// Clears the link only when the given transition is the current one.
        /// </summary>
        public override void unsetTransitionSortant(Transition tr)
        {
            if (tr == _lienSortant) _lienSortant = null;
        }

        /// <summary>
        /// Moves the start of the outgoing link to the current bottom tab before the base moves the
        /// other link ends.
        /// </summary>
        protected override void moveLinkability()
        {
            if (lienSortantUtilise)
                _lienSortant.setPositionInitiale(donnePointOutput());
            base.moveLinkability();
        }

        /// <summary>
        /// Paints the hover highlight straight onto the current image instead of rebuilding it;
        /// linkabilityDrawed stops repainting until it is reset, and the bottom tab is tested
        /// first.
        /// </summary>
        public override void drawLinkability(Point pt)
        {
            if (estLinkableDeclencheur(pt))
            {
                if (!linkabilityDrawed)
                {
                    Bitmap bmE = pb.Image;
                    Graphics g = Graphics.FromImage(bmE);
                    SolidBrush sb = new SolidBrush(colorFillLinkability);
                    g.FillPolygon(sb, tabPointDeclencheur);
                    Pen p = new Pen(colorBorderLinkability);
                    g.DrawPolygon(p, tabPointDeclencheur);
                    linkabilityDrawed = true;
                    pb.Image = bmE;
                    base.reDraw();
                }
            }
            if (estLinkableReception(pt))
            {
                if (!linkabilityDrawed)
                {
                    Bitmap bmE = pb.Image;
                    Graphics g = Graphics.FromImage(bmE);
                    SolidBrush sb = new SolidBrush(colorFillLinkability);
                    g.FillPolygon(sb, tabPointReception);
                    Pen p = new Pen(colorBorderLinkability);
                    g.DrawPolygon(p, tabPointReception);
                    linkabilityDrawed = true;
                    pb.Image = bmE;
                    base.reDraw();
                }
            }
        }

        /// <summary>
        /// leavingContexte is raised while the panel is torn down so that rewriteItemActuel and
        /// rewriteListeItem do nothing. Clearing colParam makes the later "lvListe" checks fail
        /// until drawContexte runs again.
        /// </summary>
        public override void leaveContexte()
        {
            base.leaveContexte();
            leavingContexte = true;
            fInvoke.Invoke(new MethodInvoker(() =>
            {
                contexteDrawn = false;
                colParam.Clear();
            }));
            leavingContexte = false;
        }

        /// <summary>
        /// Rebuilds the list of problems on each call: missing incoming link, missing outgoing
        /// link, no task. A single ok entry is returned only when none of these applies.
        /// </summary>
        public override List<InfoCheck> check()
        {
            listeTextCheck.Clear();
            if (listInput.Count == 0)
                listeTextCheck.Add(new InfoCheck(this, false, Static.dicoInfoCheck[InfoCheck.CodeCheck.pasEntrant]));
            if (_lienSortant == null)
                listeTextCheck.Add(new InfoCheck(this, false, Static.dicoInfoCheck[InfoCheck.CodeCheck.pasSortant]));
            if (listeTache.Count == 0)
                listeTextCheck.Add(new InfoCheck(this, false, Static.dicoInfoCheck[InfoCheck.CodeCheck.pasDeTache]));
            if (listeTextCheck.Count == 0)
                listeTextCheck.Add(new InfoCheck(this, true, Static.dicoInfoCheck[InfoCheck.CodeCheck.ok]));
            return listeTextCheck;
        }

        /// <summary>
        /// Writes the component header, the base data, the delay, then each task with its position
        /// as its index, then the footer.
        /// </summary>
        public override void save(System.IO.StreamWriter sw, int indice)
        {
            saveEntete(sw, indice);
            base.save(sw, indice);
            sw.WriteLine("<timingMs>" + timingMs + "</timingMs>");
            for (int i = 0; i < listeTache.Count; i++)
            {
                listeTache[i].save(sw, i);
            }
            saveBasDePage(sw, indice);

        }

        /// <summary>
        /// Builds the side panel first because each loaded task is placed below the list view and
        /// registers its controls in colParam. Tasks are appended in the order of the indices
        /// Static.iteratorXml returns, then the panel is closed and the box redrawn for the new
        /// count.
        /// </summary>
        public void loadTache(System.Xml.XPath.XPathNavigator xmlNav, int indiceComposant)
        {
            drawContexte();
            foreach (int i in Static.iteratorXml(xmlNav, "/Scenario/composantMacro[indice=" + indiceComposant + "]/tache[indice=ITERATOR]/nom"))
            {
                listeTache.Add(Tache.loadXmlTache(xmlNav, indiceComposant, i, hauteurSectionTache(), colParam, colPb, fInvoke, tp, this));
            }
            leaveContexte();
            reDraw();
        }

        /// <summary>
        /// Resets every task before the base state.
        /// </summary>
        public override void reset()
        {
            for (int i = 0; i < listeTache.Count; i++)
            {
                Tache tch = listeTache[i];
                tch.reset();
            }
            base.reset();
        }

        /// <summary>
        /// Shows the action name, then runs each task with the info display hidden. It waits the
        /// delay after every task, including the last, unless the stop window is closing, and
        /// returns the outgoing transition, or null when there is none.
        /// </summary>
        public override ComposantMacro play(Scenario scenar)
        {
            scenar.InfoAfficheTexte(nom);
            for (int i = 0; i < listeTache.Count; i++)
            {
                Tache tch = listeTache[i];
                scenar.InfoCache();
                tch.play(scenar, timingMs);
                scenar.InfoMontre();
                if (!FormStopPlaying.bClosingFSP)
                    scenar.attendreDuree(timingMs);
            }
            return _lienSortant;
        }

        /// <summary>
        /// Marks this action as visited; the width comes only from the outgoing link, or 0 when
        /// there is none.
        /// </summary>
        public override int largeurDescendance()
        {
            descendanceCalculée = true;
            if (_lienSortant != null) 
                return _lienSortant.largeurDescendance(); 
            else
                return 0;
        }

        public override int donneHauteur()
        {
            return hauteur;
        }

        /// <summary>
        /// The visited flag stops the walk from looping when links form a cycle. The destination is
        /// listed as an heir only when it has not been visited yet, and the recursive call returns
        /// at once for a visited destination.
        /// </summary>
        public override void inscritDescendance(SimuClickGraph.TabStructure ts)
        {
            if (!descendanceCalculée)
            {
                descendanceCalculée = true;
                if (lienSortantUtilise)
                {
                    List<ComposantMacro> cmTmp = new List<ComposantMacro>();
                    ComposantMacro cm = _lienSortant.donneDestination();
                    if (!cm.estDescendanceCalculée)
                        cmTmp.Add(cm);
                    ts.ajouteHeritier(this, cmTmp);
                    cm.inscritDescendance(ts);
                }
            }
        }
        /// <summary>
        /// Describes the action and its delay; when tasks exist and a row is selected, the label is
        /// passed to that task. With no task, it asks for at least one to be added.
        /// </summary>
        public override void drawLegende(Label lblLegende)
        {
            lblLegende.Text = "L'action '" + nom + "' est composée de " + listeTache.Count + " tâche(s).\nLe temps d'attente entre chaque tâche est de " + Static.donneTexteDureeLong(timingMs).TrimEnd() + ".\n";
            if (listeTache.Count > 0)
            {
                if (colParam.ContainsKey("lvListe"))
                    if (((ListView)colParam["lvListe"]).SelectedIndices.Count > 0)
                    {
                        int indice = ((ListView)colParam["lvListe"]).SelectedIndices[0];
                        listeTache[indice].drawLegende(lblLegende);
                    }
            }
            else
            {
                lblLegende.Text += "\nIl faut ajouter au moins une tâche.";
            }
        }

        public override bool ManqueTransitionEntrant
        {
            get
            {
                return listInput.Count == 0;
            }
        }

        public override bool ManqueTransitionSortant
        {
            get
            {
                return _lienSortant == null;
            }
        }
    }
}
