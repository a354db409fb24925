using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using Xunit;
using Action = GardaVel.Action;

namespace SimulMe.Tests
{
    /// <summary>
    /// Les tâches d'une action jouées sur le bureau (Xvfb) : une fenêtre de test reçoit les clics et les touches.
    /// </summary>
    [Collection("Bureau")]
    public class TacheTests : IDisposable
    {
        Plan plan = new Plan();
        Scenario scenar;
        Action action;
        Form fenetre;
        TextBox tbSaisie;
        PictureBox pbMotif;
        List<string> recu = new List<string>();

        public TacheTests()
        {
            // la fenêtre principale affichée hors de l'écran : la liste des tâches de l'action réagit alors à la sélection
            plan.fenetre.WindowState = FormWindowState.Normal;
            plan.fenetre.StartPosition = FormStartPosition.Manual;
            plan.fenetre.Location = new Point(-3000, -3000);
            plan.fenetre.Show();
            scenar = plan.nouveauScenario();
            action = new Action(new Point(100, 100), 0, plan.parametres.Controls, plan.dessin, plan.tp, plan.fenetre, scenar);
            scenar.ajouter(action);
            action.drawContexte();

            // la fenêtre de test est sur le thread des tests, comme les fenêtres du programme : deux threads graphiques à la fois font planter le pilote X11 de Mono
            fenetre = new Form();
            fenetre.FormBorderStyle = FormBorderStyle.None;
            fenetre.StartPosition = FormStartPosition.Manual;
            fenetre.Bounds = new Rectangle(400, 300, 300, 200);
            Panel zone = new Panel();
            zone.Bounds = new Rectangle(0, 0, 300, 100);
            zone.MouseDown += (s, e) => note("clic " + zone.PointToScreen(e.Location));
            tbSaisie = new TextBox();
            tbSaisie.Bounds = new Rectangle(10, 110, 200, 20);
            tbSaisie.MouseDown += (s, e) => note("clic " + tbSaisie.PointToScreen(e.Location));
            tbSaisie.KeyDown += (s, e) => note("touche " + e.KeyCode);
            pbMotif = new PictureBox();
            pbMotif.Bounds = new Rectangle(230, 140, 20, 14);
            pbMotif.Image = motif();
            pbMotif.MouseDown += (s, e) => note("clic " + pbMotif.PointToScreen(e.Location));
            fenetre.Controls.AddRange(new Control[] { zone, tbSaisie, pbMotif });
            fenetre.Show();
            pompe(300);
        }

        public void Dispose()
        {
            pompe(300);
            plan.fenetre.Close();
            fenetre.Close();
        }

        void note(string evenement)
        {
            recu.Add(evenement);
        }

        string[] recus()
        {
            return recu.ToArray();
        }

        static Bitmap motif()
        {
            Bitmap bmp = new Bitmap(20, 14);
            for (int x = 0; x < 20; x++)
                for (int y = 0; y < 14; y++)
                    bmp.SetPixel(x, y, Color.FromArgb(255, 12 * x, 255 - 17 * y, (37 * x + 53 * y) % 256));
            return bmp;
        }

        static void pompe(int ms)
        {
            DateTime fin = DateTime.Now.AddMilliseconds(ms);
            while (DateTime.Now < fin)
            {
                Application.DoEvents();
                Thread.Sleep(10);
            }
        }

        Control trouve(string nom)
        {
            return plan.parametres.Controls.Find(nom, true)[0];
        }

        /// <summary> Le clic d'un bouton du panneau (PerformClick n'agit que sur un bouton visible à l'écran) </summary>
        void appuie(string nom)
        {
            appuie(trouve(nom));
        }

        static void appuie(Control bouton)
        {
            typeof(Control).GetMethod("OnClick", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(bouton, new object[] { EventArgs.Empty });
        }

        void choisit(params string[] noms)
        {
            foreach (string nom in noms)
                ((RadioButton)trouve(nom)).Checked = true;
        }

        /// <summary> Des touches (lettres, chiffres) enfoncées et relâchées d'un coup, puis traitées par l'application </summary>
        static void tape(string touches)
        {
            foreach (char c in touches)
            {
                Tache.keybd_event((byte)c, 0, 0, 0);
                Tache.keybd_event((byte)c, 0, 2, 0);
            }
            pompe(300);
        }

        Tache ajouteTache()
        {
            appuie("bAjouter");
            return action.TacheAct;
        }

        void joue()
        {
            Scenario.globalWaiting = true;
            action.play(scenar);
            pompe(400);
        }

        static void clic(Point pt, bool droit = false)
        {
            Tache.SetCursorPos(pt.X, pt.Y);
            Tache.mouse_event(droit ? MouseCommand.MOUSEEVENTF_RIGHTDOWN : MouseCommand.MOUSEEVENTF_LEFTDOWN, 0, 0, 0, 0);
            Tache.mouse_event(droit ? MouseCommand.MOUSEEVENTF_RIGHTUP : MouseCommand.MOUSEEVENTF_LEFTUP, 0, 0, 0, 0);
        }

        /// <summary> Joue les étapes sur un autre thread dès que la fenêtre du type donné est affichée (pendant son ShowDialog). </summary>
        internal static void pilote<T>(params System.Action<T>[] etapes) where T : Form
        {
            new Thread(() =>
            {
                T f = null;
                while (f == null)
                {
                    Thread.Sleep(100);
                    try { f = Application.OpenForms.OfType<T>().FirstOrDefault(x => x.Visible); } catch (InvalidOperationException) { }
                }
                Thread.Sleep(800);
                foreach (System.Action<T> etape in etapes)
                {
                    etape(f);
                    Thread.Sleep(150);
                }
            }) { IsBackground = true }.Start();
        }

        /// <summary> Capture d'écran d'une tâche : un clic choisit des coordonnées, un cadre choisit une image, le clic droit termine. </summary>
        void capture(string bouton, Point depart, Point arrivee)
        {
            pilote<FormCapture>(f => tire(depart, arrivee), f => clic(arrivee, true));
            appuie(bouton);
            pompe(300);
        }

        /// <summary> Un cadre tiré bouton gauche enfoncé, de depart à arrivee. </summary>
        static void tire(Point depart, Point arrivee)
        {
            Tache.SetCursorPos(depart.X, depart.Y);
            Tache.mouse_event(MouseCommand.MOUSEEVENTF_LEFTDOWN, 0, 0, 0, 0);
            Tache.SetCursorPos((depart.X + arrivee.X) / 2, (depart.Y + arrivee.Y) / 2);
            Tache.SetCursorPos(arrivee.X, arrivee.Y);
            Tache.mouse_event(MouseCommand.MOUSEEVENTF_LEFTUP, 0, 0, 0, 0);
        }

        [Fact]
        public void lesTachesSourisSurCoordonneesCliquentOuDeplacentSeulement()
        {
            Tache tch = ajouteTache();
            capture("btCapture", new Point(450, 320), new Point(450, 320));
            Assert.Equal("Clic (450, 320)", tch.nom);
            joue();
            Assert.Equal(new[] { "clic {X=450,Y=320}" }, recus());

            choisit("rbClickNon");
            Tache.SetCursorPos(10, 10);
            recu.Clear();
            joue();
            Assert.Equal(Tache.typeTache.positionneAbsolu, tch.type);
            Assert.Equal(new Point(450, 320), Cursor.Position);
            Assert.Empty(recus());

            // enregistrer un clic : un clic à l'écran puis Stop le prend ; Stop seul, pendant l'enregistrement, n'en est pas un
            foreach (Point pt in new[] { new Point(420, 330), Point.Empty })
            {
                pilote<SimuClickGraph.FormRecording1Click>(
                    f => f.Invoke(new MethodInvoker(() => appuie(f.Controls["button1"]))),
                    f => { if (pt != Point.Empty) clic(pt); },
                    f => clic((Point)f.Invoke(new Func<Point>(() => f.Controls["button2"].PointToScreen(new Point(10, 10))))));
                appuie("btEnregistrementClick");
                Assert.Equal("Souris (420, 330)", tch.nom);
            }
        }

        [Fact]
        public void uneTacheClicSurImageCliqueLeCentreDeLImageCapturee()
        {
            Tache tch = ajouteTache();
            choisit("rbImage");
            Point coin = pbMotif.PointToScreen(Point.Empty);
            capture("bCapturer", coin, coin + new Size(20, 14));
            Assert.Equal(Tache.typeTache.clickImage, tch.type);
            joue();
            Assert.Equal(new[] { "clic " + (coin + new Size(10, 7)) }, recus());

            // une petite image d'un fichier : un cadre tiré puis le clic droit la prennent
            Bitmap petite = new Bitmap(80, 60);
            using (Graphics g = Graphics.FromImage(petite))
            {
                g.Clear(Color.White);
                g.FillRectangle(Brushes.Red, 20, 15, 30, 25);
            }
            FormAfficheBitmap fab = new FormAfficheBitmap(new Bitmap(enregistrePng(petite)));
            Point image = Point.Empty;
            pilote<FormAfficheBitmap>(f =>
            {
                image = (Point)f.Invoke(new Func<Point>(() => f.Controls.OfType<Panel>().First().Controls[0].PointToScreen(Point.Empty)));
                tire(image + new Size(10, 10), image + new Size(50, 40));
            }, f => clic(image + new Size(50, 40), true), f => { if (f.Visible) f.Invoke(new MethodInvoker(f.Close)); });
            fab.ShowDialog();
            Assert.Equal(DialogResult.OK, fab.DialogResult);
            Assert.Equal(new Size(40, 30), fab.bitmapSelectionnee.Size);
            Assert.Equal(Color.Red.ToArgb(), fab.bitmapSelectionnee.GetPixel(25, 15).ToArgb());
            Assert.Equal(Color.White.ToArgb(), fab.bitmapSelectionnee.GetPixel(5, 2).ToArgb());
        }

        [Fact]
        public void lesTachesDeSaisieTapentLeTexteEtLeCompteur()
        {
            ajouteTache();
            choisit("rbClavier");
            // tapées vite dans le champ, les touches attendent pendant que l'application traite la précédente : aucune ne se perd
            // (sans gestionnaire de fenêtres, X envoie le clavier à la fenêtre sous le pointeur, et Mono au contrôle qui a le focus)
            Tache.SetCursorPos(450, 320);
            trouve("tbChoix").Focus();
            tape("AB");
            tape("C");
            Assert.Equal("abc", trouve("tbChoix").Text);
            trouve("tbChoix").Text = "Ab1";
            clic(tbSaisie.PointToScreen(new Point(5, 5)));
            Thread.Sleep(200);
            joue();
            Assert.Equal("Ab1", tbSaisie.Text);

            choisit("rbCompteur");
            joue();
            joue();
            action.reset();
            joue();
            Assert.Equal("Ab1121", tbSaisie.Text);
        }

        [Fact]
        public void uneSequenceEnregistreeRejoueLesMemesClicsEtTouches()
        {
            ajouteTache();
            choisit("rbSequence");
            Point pointSaisie = tbSaisie.PointToScreen(new Point(5, 5));
            // pendant l'enregistrement (dialogue modal), les événements vont à l'écran sans atteindre la fenêtre de test
            pilote<FormStopRecording>(
                f => f.Invoke(new MethodInvoker(f.declencheRecording)),
                f => clic(pointSaisie),
                f => Tache.keybd_event(0x51, 0, 0, 0),
                f => Tache.keybd_event(0x51, 0, 2, 0),
                f => clic(new Point(420, 330)),
                f => clic(new Point(1270, 1010)), // le clic sur "Stop", retiré de la séquence
                f => f.Invoke(new MethodInvoker(() => appuie(f.Controls["button2"]))));
            appuie("bAjouterS");
            pompe(300);
            Assert.Empty(recus());

            joue();
            Assert.Equal(new[] { "clic " + pointSaisie, "touche Q", "clic {X=420,Y=330}" }, recus());
            Assert.Equal("q", tbSaisie.Text);
        }

        [Fact]
        public void unScenarioAvecUneTacheDeChaqueTypeEstReluIdentique()
        {
            string[][] choix = {
                new string[0], new[] { "rbClickNon" }, new[] { "rbImage" }, new[] { "rbImage", "rbClickNon" },
                new[] { "rbClavier" }, new[] { "rbClavier", "rbCompteur" },
                new[] { "rbSequence" }, new[] { "rbSequence", "rbSeqSouris" }, new[] { "rbSequence", "rbSeqClavier" } };
            foreach (string[] c in choix)
            {
                ajouteTache();
                choisit(c);
                if (c.Length == 1 && c[0] == "rbClavier")
                    trouve("tbChoix").Text = "a<b & \"c\" ";
            }
            // "B" deux fois sur la première tâche : elle devient la troisième, toujours sélectionnée
            ((ListView)trouve("lvListe")).SelectedIndices.Add(0);
            Tache premiere = action.TacheAct;
            appuie("bElementBas");
            appuie("bElementBas");
            Assert.Same(premiere, action.TacheAct);
            Assert.Equal(2, ((ListView)trouve("lvListe")).SelectedIndices[0]);
            // sans tâche sélectionnée, "H" et "B" ne déplacent rien
            ((ListView)trouve("lvListe")).SelectedIndices.Clear();
            appuie("bElementHaut");
            appuie("bElementBas");
            string fichier = Path.GetTempFileName();
            scenar.save(fichier, 0, 0);
            // des coordonnées, une image et une séquence dans chaque tâche
            string nl = Environment.NewLine;
            string texte = File.ReadAllText(fichier)
                .Replace("<coordonnee>" + nl + "      <X>0</X>", "<coordonnee>" + nl + "      <X>123</X>").Replace(" (0, 0)</nom>", " (123, 0)</nom>")
                .Replace("<sequence>" + nl + "  </sequence>", "<sequence>" + nl + "    <evenement><message>257</message><X>0</X><Y>0</Y><scanCodes>30</scanCodes><flag>129</flag><delai>40</delai></evenement>" + nl + "  </sequence>");
            string image1x1 = Regex.Match(texte, "<bmpARechercher>([^<]*)</bmpARechercher>").Groups[1].Value;
            texte = texte.Replace(image1x1, Convert.ToBase64String(File.ReadAllBytes(enregistrePng(motif()))));
            File.WriteAllText(fichier, texte, System.Text.Encoding.Unicode);

            pompe(500); // la fenêtre principale traite les ordres des tâches avant que le chargement ne vide le panneau
            Scenario relu = new Scenario(fichier, 0, 0, plan.parametres.Controls, plan.dessin, plan.fenetre, plan.tp, plan.dessin, 700, 1000);
            string fichier2 = Path.GetTempFileName();
            relu.save(fichier2, 0, 0);

            foreach (Tache.typeTache t in Enum.GetValues(typeof(Tache.typeTache)))
                Assert.Contains("<type>" + t + "</type>", texte);
            Assert.True(texte.IndexOf("<type>clickImage</type>") < texte.IndexOf("<type>clickAbsolu</type>"));
            Assert.Contains("<texte>a&lt;b &amp; &quot;c&quot; </texte>", texte);
            // (le nom d'une action n'est pas relu : ComposantMacro.loadXmlComposant ne le reprend pas)
            Assert.Equal(sansNomAction(texte), sansNomAction(File.ReadAllText(fichier2)));
        }

        static string sansNomAction(string texte)
        {
            return Regex.Replace(texte, "<nom>Action [0-9]+</nom>", "");
        }

        static string enregistrePng(Bitmap bmp)
        {
            string f = Path.GetTempFileName();
            bmp.Save(f, System.Drawing.Imaging.ImageFormat.Png);
            return f;
        }

        [Fact]
        public void lEditionRetireDesPixelsDeLaRecherche()
        {
            Bitmap bmp = motif();
            FormEditBitmapcs fe = new FormEditBitmapcs(bmp);
            pilote<FormEditBitmapcs>(
                f => clic((Point)f.Invoke(new Func<Point>(() => f.Controls.OfType<PictureBox>().First().PointToScreen(new Point(2 * 13 + 6, 1 * 13 + 6))))),
                f => f.Invoke(new MethodInvoker(f.Close)));
            fe.ShowDialog();

            Bitmap edite = fe.imageEditee;
            Assert.Equal(1, edite.GetPixel(2, 1).A);
            Assert.Equal(255, edite.GetPixel(3, 1).A);
            Bitmap ecran = new Bitmap(60, 40);
            using (Graphics g = Graphics.FromImage(ecran))
            {
                g.Clear(Color.White);
                g.DrawImage(bmp, 20, 10);
            }
            ecran.SetPixel(22, 11, Color.White);
            Assert.Equal(new Point(-1, -1), CaptureScreen.rechercheBmp(ecran, bmp, true));
            Assert.Equal(new Point(20, 10), CaptureScreen.rechercheBmp(ecran, edite, true));
            Assert.Equal(new Point(20, 10), CaptureScreen.rechercheBmp(ecran, edite, false));
        }
    }
}
