using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Xunit;
using Action = GardaVel.Action;

// la fenêtre principale remplace les statiques du programme (Static.listeOrdre...) : les tests passent l'un après l'autre
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SimulMe.Tests
{
    /// <summary>
    /// La fenêtre principale telle que Program la crée ; les clics de la zone de dessin passent par Static.listeOrdre comme ceux des composants.
    /// </summary>
    [Collection("Bureau")]
    public class FPrincipaleTests : IDisposable
    {
        FPrincipale f;

        public FPrincipaleTests()
        {
            Fixture.init();
            f = fenetre();
        }

        public void Dispose()
        {
            f.Dispose();
        }

        internal static FPrincipale fenetre()
        {
            FPrincipale fp = new FPrincipale();
            fp.Show();
            pomper(200);
            return fp;
        }

        internal static void pomper(int ms)
        {
            DateTime fin = DateTime.Now.AddMilliseconds(ms);
            while (DateTime.Now < fin)
            {
                Application.DoEvents();
                Thread.Sleep(5);
            }
        }

        internal static void attendre(Func<bool> condition)
        {
            Assert.True(HookTests.attendre(condition));
        }

        /// <summary> Un clic tel que l'envoient la zone de dessin (zone null, coordonnées du dessin) ou un composant (coordonnées dans le composant). </summary>
        internal static void click(object zone, Point pt, MouseButtons bouton = MouseButtons.Left)
        {
            Static.listeOrdre.ajouter(new Ordre(CodeOrdre.click, new ClickObjet(zone, pt, bouton)));
            pomper(150);
        }

        internal static T inserer<T>(FPrincipale fp, ToolStripButton bouton, int x, int y) where T : ZoneGraphique
        {
            bouton.PerformClick();
            click(null, new Point(x, y));
            bouton.PerformClick();
            return (T)fp.actuel;
        }

        /// <summary> Premier point du composant (par la gauche ou par la droite) où la condition est vraie : une sortie, une entrée. </summary>
        internal static Point point(ZoneGraphique zg, Func<Point, bool> dans, bool parLaDroite = false)
        {
            Rectangle r = zg.donneRectangle();
            for (int i = 0; i < r.Width; i++)
                for (int y = 0; y < r.Height; y++)
                {
                    Point p = new Point(parLaDroite ? r.Width - 1 - i : i, y);
                    if (dans(p))
                        return p;
                }
            throw new Exception("aucun point");
        }

        /// <summary> Relie la sortie de a (celle de droite si parLaDroite) à l'entrée de b, en mode transition, par les points intermédiaires donnés. </summary>
        internal static void relier(FPrincipale fp, ZoneGraphique a, ZoneGraphique b, bool parLaDroite, params Point[] intermediaires)
        {
            fp.tsbTransition.PerformClick();
            click(a, point(a, a.estLinkableDeclencheur, parLaDroite));
            foreach (Point p in intermediaires)
                click(null, p);
            click(b, point(b, b.estLinkableReception));
            fp.tsbTransition.PerformClick();
        }

        static List<string> erreurs(Scenario scenar)
        {
            return scenar.check().Where(ic => !ic.VerificationValide).Select(ic => ((AZoneParam)ic.ObjectChecké).nom + " : " + ic.texte).ToList();
        }

        static Bitmap image(Control c)
        {
            Bitmap bmp = new Bitmap(c.Width, c.Height);
            c.DrawToBitmap(bmp, new Rectangle(0, 0, c.Width, c.Height));
            return bmp;
        }

        static bool contientCouleur(Bitmap bmp, Color couleur)
        {
            for (int x = 0; x < bmp.Width; x++)
                for (int y = 0; y < bmp.Height; y++)
                    if (bmp.GetPixel(x, y).ToArgb() == couleur.ToArgb())
                        return true;
            return false;
        }

        // une tâche qui déplace seulement la souris, aux coordonnées de la tâche (0, 0), ajoutée par le bouton '+' de l'action sélectionnée
        static void ajouterTache(FPrincipale fp, Action action)
        {
            Static.listeOrdre.ajouter(new Ordre(CodeOrdre.click, action));
            attendre(() => fp.pnlParametres.Controls.ContainsKey("bAjouter"));
            ((Button)fp.pnlParametres.Controls["bAjouter"]).PerformClick();
            attendre(() => fp.pnlParametres.Controls.Find("rbClickNon", true).Length > 0);
            ((RadioButton)fp.pnlParametres.Controls.Find("rbClickNon", true)[0]).Checked = true;
            pomper(100);
        }

        static void attendreFinLecture(FPrincipale fp)
        {
            Assert.False(fp.Visible);
            DateTime fin = DateTime.Now.AddSeconds(15);
            while (!fp.Visible && DateTime.Now < fin)
                pomper(20);
            Assert.True(fp.Visible);
        }

        [Fact]
        public void leModeleDeclencheurActionTerminalAvecUneTacheEstEnregistreReouvertVerifieEtJoue()
        {
            Assert.Contains(f.tsbDeclencheur, f.tsOutils.Items.Cast<ToolStripItem>());
            Assert.NotNull(f.tsbAction.Image);
            Assert.Same(f.splitContainer.Panel1, f.cc.Parent);
            Assert.Same(f.splitContainer.Panel2, f.pnlParametres.Parent);
            Assert.Same(f.splitContainer.Panel2, f.lblLegende.Parent);

            f.nouveau(1);
            Assert.Equal("", f.scenario.nomFichier);
            // un vrai clic (XTest) au milieu de l'action, à la position écrite dans le modèle
            string modele = File.ReadAllText(Static.listeNomDeFichierPreconçu[1]);
            int debut = modele.IndexOf("<type>Action</type>");
            Point ecran = f.cc.PointToScreen(new Point(int.Parse(entre(modele, "<X>", "</X>", debut)) + 50, int.Parse(entre(modele, "<Y>", "</Y>", debut)) + 10));
            Tache.SetCursorPos(ecran.X, ecran.Y);
            Tache.mouse_event(MouseCommand.MOUSEEVENTF_LEFTDOWN, 0, 0, 0, 0);
            Tache.mouse_event(MouseCommand.MOUSEEVENTF_LEFTUP, 0, 0, 0, 0);
            attendre(() => { pomper(10); return f.actuel is Action; });
            Action action = (Action)f.actuel;
            Assert.Contains("Action", f.lblLegende.Text);
            ajouterTache(f, action);
            Assert.Equal(1, action.NbTâches);

            string fichier = Path.Combine(Path.GetTempPath(), "fprincipale-test.scn");
            f.scenario.nomFichier = fichier;
            f.tsbEnregistrer.PerformClick();
            Assert.EndsWith("fprincipale-test.scn", f.Text);
            f.Dispose();

            f = fenetre();
            f.ouvrir(fichier);
            f.tsbVerifier.PerformClick();
            Assert.Empty(erreurs(f.scenario));
            Assert.Contains(f.pnlParametres.Controls.Cast<Control>(), c => c.Text == "Validation : OK");

            Tache.SetCursorPos(300, 250);
            f.tsbJouer.PerformClick();
            attendreFinLecture(f);
            Assert.Equal(new Point(0, 0), Cursor.Position);

            // démarrer avec ce scénario : il est ouvert et joué une fois, puis la fenêtre revient avec son titre
            ParametreApplication param = ParametreApplication.charger();
            param.bDemarrerAutoScenario = true;
            param.scenarioProchaineDemarrage = fichier;
            param.save();
            try
            {
                f.Dispose();
                Tache.SetCursorPos(300, 250);
                f = fenetre();
                attendre(() => { pomper(10); return !f.Visible; });
                attendreFinLecture(f);
                Assert.Equal(new Point(0, 0), Cursor.Position);
                Assert.EndsWith("fprincipale-test.scn", f.Text);
            }
            finally
            {
                param.bDemarrerAutoScenario = false;
                param.save();
            }
        }

        [Fact]
        public void lesComposantsInseresReliesDeplacesEtSupprimesLaVerificationDitCeQuiManque()
        {
            Declencheur dec = inserer<Declencheur>(f, f.tsbDeclencheur, 150, 20);
            Action act = inserer<Action>(f, f.tsbAction, 150, 150);
            Alternative alt = inserer<Alternative>(f, f.tsbAlternative, 150, 280);
            Terminal ter = inserer<Terminal>(f, f.tsbTerminal, 100, 420);
            Terminal ter2 = inserer<Terminal>(f, f.tsbTerminal, 300, 420);

            // deux points intermédiaires, le clic droit retire le dernier
            f.tsbTransition.PerformClick();
            click(dec, point(dec, dec.estLinkableDeclencheur));
            click(null, new Point(300, 60));
            click(null, new Point(320, 100));
            click(null, new Point(5, 5), MouseButtons.Right);
            click(act, point(act, act.estLinkableReception));
            f.tsbTransition.PerformClick();
            Transition tr = dec.lienSortant;
            Assert.Same(act, tr.donneDestination());
            Point[] sommets = { tr.donneCoordonneesDepart(), new Point(300, 60), tr.donneCoordonneesArrivee() };
            Assert.Equal(Rectangle.FromLTRB(sommets.Min(p => p.X), sommets.Min(p => p.Y), sommets.Max(p => p.X), sommets.Max(p => p.Y)), tr.donneRectangle());
            relier(f, act, alt, false);
            relier(f, alt, ter, false);
            relier(f, alt, ter2, true);
            Assert.True(alt.lienSortantUtiliseOui && alt.lienSortantUtiliseNon);

            Static.listeOrdre.ajouter(new Ordre(CodeOrdre.debutMoving, act));
            Static.listeOrdre.ajouter(new Ordre(CodeOrdre.sourisBouge, new Point(400, 200)));
            Static.listeOrdre.ajouter(new Ordre(CodeOrdre.finMoving, new ClickObjet(act, new Point(400, 200), MouseButtons.Left)));
            pomper(300);
            Rectangle r = act.donneRectangle();
            Assert.Equal(new Point(400, 200), new Point(r.X + r.Width / 2, r.Y + r.Height / 2));
            Assert.True(Rectangle.Inflate(r, 3, 3).Contains(tr.donneCoordonneesArrivee()));
            Assert.True(act.Empiete(Rectangle.Inflate(r, 5, 5)));

            // la fenêtre réduite à rien puis rétablie plus basse, le dessin défilé : une transition sous le bas de la vue y apparaît décalée
            f.ClientSize = new Size(0, 0);
            f.ClientSize = new Size(1100, 300);
            Transition bas = alt.lienSortantOui.donneDestination() == ter ? alt.lienSortantOui : alt.lienSortantNon;
            Assert.True(bas.donneCoordonneesDepart().Y > f.cc.Height);
            f.vsbDessin.Value = 200;
            List<Point> pixels = new Ligne(bas.donneCoordonneesDepart(), bas.donneCoordonneesArrivee()).donneListePoint();
            Point milieu = pixels[pixels.Count / 2];
            Assert.NotEqual(Color.White.ToArgb(), image(f.cc).GetPixel(milieu.X, milieu.Y - 200).ToArgb());
            f.vsbDessin.Value = 0;
            f.ClientSize = new Size(1100, 780);

            // les paramètres d'une transition, d'un déclencheur qui recommence, d'une alternative selon une durée
            Static.listeOrdre.ajouter(new Ordre(CodeOrdre.click, tr));
            pomper(150);
            NumericUpDownTiming nupTransition = (NumericUpDownTiming)f.pnlParametres.Controls["nupTiming"];
            nupTransition.Value = 2500;
            Static.listeOrdre.ajouter(new Ordre(CodeOrdre.click, dec));
            pomper(150);
            Assert.True(nupTransition.IsDisposed);
            ((RadioButton)f.pnlParametres.Controls.Find("rbRepetitionOui", true)[0]).Checked = true;
            ((NumericUpDownTiming)f.pnlParametres.Controls["nupTiming"]).Value = 3000;
            Static.listeOrdre.ajouter(new Ordre(CodeOrdre.click, alt));
            pomper(150);
            ((RadioButton)f.pnlParametres.Controls.Find("rbPassageDuréeExecution", true)[0]).PerformClick();
            ((RadioButton)f.pnlParametres.Controls.Find("rbDureeDernierPassage", true)[0]).PerformClick();
            ((NumericUpDownTiming)f.pnlParametres.Controls["nupTiming"]).Value = 4200;
            string fichier = Path.GetTempFileName();
            f.scenario.save(fichier, 0, 0);
            string texte = File.ReadAllText(fichier);
            Assert.Contains("<timingMs>2500</timingMs>", texte);
            Assert.Contains("<timingRepetition>3000</timingRepetition>", texte);
            Assert.Contains("<_dureeMillisecond>4200</_dureeMillisecond>", texte);

            Static.listeOrdre.ajouter(new Ordre(CodeOrdre.click, ter2));
            pomper(150);
            f.tsbSupprimer.PerformClick();
            Assert.False(alt.lienSortantUtiliseNon);

            f.tsbVerifier.PerformClick();
            List<string> attendu = new List<string> {
                act.nom + " : " + Static.dicoInfoCheck[InfoCheck.CodeCheck.pasDeTache],
                alt.nom + " : " + Static.dicoInfoCheck[InfoCheck.CodeCheck.pasSortantNon] };
            Assert.Equal(attendu, erreurs(f.scenario).OrderBy(e => e));
            List<string> enRouge = f.pnlParametres.Controls.Cast<Control>().Where(c => c.ForeColor == Color.Red).Select(c => c.Text).ToList();
            Assert.True(attendu.All(enRouge.Contains));

            // les transitions partent avec les composants qu'elles reliaient
            foreach (ZoneGraphique zg in new ZoneGraphique[] { dec, act, alt, ter })
            {
                Static.listeOrdre.ajouter(new Ordre(CodeOrdre.click, zg));
                pomper(150);
                f.tsbSupprimer.PerformClick();
            }
            Assert.True(f.scenario.isEmpty());
        }

        [Fact]
        public void ameliorerPlaceEnLignesEtLesCouleursDistinguentLesTransitions()
        {
            Declencheur dec = inserer<Declencheur>(f, f.tsbDeclencheur, 400, 350);
            Action act = inserer<Action>(f, f.tsbAction, 80, 40);
            Terminal ter = inserer<Terminal>(f, f.tsbTerminal, 250, 500);
            Declencheur dec2 = inserer<Declencheur>(f, f.tsbDeclencheur, 550, 100);
            Action act2 = inserer<Action>(f, f.tsbAction, 550, 250);
            relier(f, dec, act, false);
            relier(f, act, ter, false);
            relier(f, dec2, act2, false);

            f.tsbRedessiner.PerformClick();
            ZoneGraphique[] ordre = { dec, act, ter };
            Assert.True(dec.donneRectangle().Bottom < act.donneRectangle().Top && act.donneRectangle().Bottom < ter.donneRectangle().Top);
            Assert.Single(ordre.Select(z => (z.donneRectangle().Left + z.donneRectangle().Right) / 2).Distinct());
            // deux transitions côte à côte, chacune dans sa colonne, passent à la même hauteur
            Assert.NotEqual(dec.lienSortant.donneCoordonneesDepart().Y, dec.lienSortant.donneAvantDernierPoint().Y);
            Assert.Equal(dec.lienSortant.donneAvantDernierPoint().Y, dec2.lienSortant.donneAvantDernierPoint().Y);

            Assert.False(contientCouleur(image(f.cc), Color.Red));
            f.tsbCouleur.PerformClick();
            try
            {
                Bitmap couleurs = image(f.cc);
                Assert.True(contientCouleur(couleurs, Static.NextColor(1)) && contientCouleur(couleurs, Static.NextColor(2)));
                Assert.NotEqual(Static.NextColor(1), Static.NextColor(2));
            }
            finally
            {
                f.tsbCouleur.PerformClick();
            }

            // les éléments libres remplissent une colonne jusqu'en bas, le suivant prend la colonne d'après
            List<Terminal> libres = new List<Terminal>();
            for (int i = 0; i <= 100; i++)
            {
                libres.Add(new Terminal(new Point(600, 600), f.pnlParametres.Controls, f.cc, f.tp, f, f.scenario));
                f.scenario.ajouter(libres[i]);
            }
            f.tsbRedessiner.PerformClick();
            Assert.True(libres[100].donneRectangle().X > libres[0].donneRectangle().X);
        }

        [Fact]
        public void jouerDepuisUneTransitionCommenceACetteTransition()
        {
            Declencheur dec = inserer<Declencheur>(f, f.tsbDeclencheur, 150, 20);
            Action act = inserer<Action>(f, f.tsbAction, 150, 150);
            Terminal ter = inserer<Terminal>(f, f.tsbTerminal, 150, 300);
            relier(f, dec, act, false);
            relier(f, act, ter, false);
            ajouterTache(f, act);

            Tache.SetCursorPos(300, 250);
            f.playTransition(dec.lienSortant);
            attendreFinLecture(f);
            Assert.Equal(new Point(0, 0), Cursor.Position);
            Assert.False(dec.aEteJoue);
        }

        [Fact]
        public void lAssistantAccueilleAuDemarrageSiDemandeEtExpliqueChaqueInsertion()
        {
            ParametreApplication param = ParametreApplication.charger();
            bool avant = param.bProposerAssistantDemarrage;
            param.bProposerAssistantDemarrage = true;
            param.save();
            FPrincipale g = null;
            try
            {
                g = fenetre();
                Assert.True(g.pnlAssistant.Visible);
                Assert.Equal(Message.msgAccueil.Titre, g.lblTitreAssistant.Text);
                attendre(() => { pomper(10); return g.tsbAssistant.BackColor == Color.Orange; });

                inserer<Alternative>(g, g.tsbAlternative, 100, 100);
                Assert.Equal(Message.msgAlternativeInsérée.Contenu, g.lblTexteAssistant.Text);

                Action action = inserer<Action>(g, g.tsbAction, 300, 100);
                Static.listeOrdre.ajouter(new Ordre(CodeOrdre.click, action));
                attendre(() => { pomper(10); return g.pnlParametres.Controls.ContainsKey("bAjouter"); });
                ((Button)g.pnlParametres.Controls["bAjouter"]).PerformClick();
                attendre(() => { pomper(10); return g.lblTitreAssistant.Text == Message.msgActionTâcheAjoutée.Titre; });

                // la tâche clique sur des coordonnées : "Suivant" détaille chaque ligne de son message et fait clignoter son contrôle
                Static.listeOrdre.ajouter(new Ordre(CodeOrdre.click, action));
                attendre(() => { pomper(10); return g.lblTitreAssistant.Text == Message.msgActionclickAbsolu.Titre; });
                foreach (string nom in new[] { "btEnregistrementClick", "btCapture", "pnlChoix", "pnlClick", "pnlMode" })
                {
                    g.btSuivant.PerformClick();
                    Assert.Equal(nom, ((Control)g.objetClignotant).Name);
                }
                Assert.False(g.btSuivant.Visible);
                ((RadioButton)g.pnlParametres.Controls.Find("rbSequence", true)[0]).Checked = true;
                attendre(() => { pomper(10); return g.lblTitreAssistant.Text == Message.msgclicSequence.Titre; });
                Assert.Equal("pnlTypeEnregistrement", ((Control)g.objetClignotant).Name);

                // le plus long des messages tient entier dans la boîte de l'assistant
                Static.listeOrdre.ajouter(new Ordre(CodeOrdre.click, new ClickObjet(null, new Point(600, 400), MouseButtons.Left)));
                attendre(() => { pomper(10); return g.lblTitreAssistant.Text == Message.msg5optionsAvecTransition.Titre; });
                Assert.True(g.lblTexteAssistant.GetPreferredSize(new Size(g.lblTexteAssistant.Width, 0)).Height <= g.lblTexteAssistant.Height);
            }
            finally
            {
                param.bProposerAssistantDemarrage = avant;
                param.save();
                if (g != null)
                    g.Dispose();
            }
        }

        static string entre(string texte, string avant, string apres, int depuis)
        {
            int i = texte.IndexOf(avant, depuis) + avant.Length;
            return texte.Substring(i, texte.IndexOf(apres, i) - i);
        }
    }
}
