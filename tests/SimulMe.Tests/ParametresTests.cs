using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;

namespace SimulMe.Tests
{
    public class ParametresTests
    {
        // les paramètres des tests ne vont pas dans ceux de l'utilisateur (Mono : ApplicationData = $XDG_CONFIG_HOME)
        static string config = Path.Combine(Path.GetTempPath(), "SimulMe.Tests.config");
        static string rep = Path.Combine(Path.GetTempPath(), "SimulMe.Tests.scn");

        public ParametresTests()
        {
            Fixture.init();
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", config);
            if (Directory.Exists(config))
                Directory.Delete(config, true);
            Static.Parametre = ParametreApplication.charger();
            Static.Parametre.adresseServeurLicence = "127.0.0.1:1"; // rien n'écoute
            Static.Parametre.repertoireSvg = Directory.CreateDirectory(rep).FullName;
        }

        static bool attendre(Func<bool> condition)
        {
            for (int i = 0; i < 750 && !condition(); i++)
            {
                Application.DoEvents();
                Thread.Sleep(20);
            }
            return condition();
        }

        static T trouve<T>(Form f, string nom) where T : Control
        {
            return (T)f.Controls.Find(nom, true)[0];
        }

        static void clic(Control c)
        {
            typeof(Control).GetMethod("OnClick", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(c, new object[] { EventArgs.Empty });
        }

        /// <summary> Un minuteur du thread des tests ferme dans leur boucle modale les boîtes de message choisies, comme un clic sur OK, et note leurs titres. </summary>
        static System.Windows.Forms.Timer fermeLesMessages(Func<Form, bool> choisie, List<string> titres)
        {
            System.Windows.Forms.Timer minuteur = new System.Windows.Forms.Timer();
            minuteur.Tick += delegate
            {
                foreach (Form m in Application.OpenForms.Cast<Form>().Where(m => m.Visible && choisie(m)).ToList())
                {
                    titres.Add(m.Text);
                    m.Close();
                }
            };
            minuteur.Start();
            return minuteur;
        }

        [Fact]
        public void lesChoixDuFormulaireSontRetrouvesAuDemarrageSuivant()
        {
            string scn = Path.Combine(rep, "matin.scn");
            File.Copy(Static.listeNomDeFichierPreconçu[0], scn, true); // vierge : ouvert au démarrage, non joué
            Static.Parametre.save(); // la fenêtre principale relit ces paramètres
            FPrincipale fp = FPrincipaleTests.fenetre();
            Assert.True(fp.pnlAssistant.Visible);
            FormParamètres f = null;
            TacheTests.pilote<FormParamètres>(d => d.Invoke((MethodInvoker)(() =>
            {
                f = d;
                trouve<ListControl>(f, "cbTypeAction").SelectedIndex = 2;
                foreach (CheckBox cb in trouve<TabPage>(f, "tbDémarrage").Controls.OfType<CheckBox>())
                    if (cb.Checked || cb.Text == "Ctrl Droite" || cb.Text == "F5")
                        clic(cb);
                trouve<CheckBox>(f, "cbProposerAssistant").Checked = false;
                trouve<CheckBox>(f, "cbFermerAvecFenetrePrincipale").Checked = false;
                trouve<CheckBox>(f, "cbDémarrerScenario").Checked = true;
                trouve<ListControl>(f, "cbListeScénario").SelectedIndex = 0;
            })), d => d.Invoke((MethodInvoker)d.Close));
            fp.tsbParametres.PerformClick();
            fp.Dispose();
            Assert.Contains(trouve<TabPage>(f, "tbDémarrage").Controls.OfType<Label>(), l => l.Text == "Ctrl Droite + F5");
            // rien n'écoute : le statut le dit
            Assert.Equal("Connection impossible", trouve<Label>(f, "lbLicenseAcquise").Text);

            FPrincipale suivante = FPrincipaleTests.fenetre();
            bool assistant = suivante.pnlAssistant.Visible;
            ParametreApplication relu = Static.Parametre;
            suivante.Dispose();
            File.Delete(Path.Combine(config, "SimulMe", "parametres.txt"));
            Assert.False(assistant);
            Assert.Equal("Ctrl Droite + F5", relu.donneTexteSequence(relu.titreJouerScenario));
            Assert.Equal("Ctrl Gauche + F12", relu.donneTexteSequence(relu.titreStopperScenario));
            Assert.Equal(rep, relu.repertoireSvg);
            Assert.False(relu.bFermerAvecFenetrePrincipale);
            Assert.True(relu.bDemarrerAutoScenario);
            Assert.Equal(scn, relu.scenarioProchaineDemarrage);
        }

        [Fact]
        public void demarrerAvecLOrdinateurEcritPuisEnleveLaValeurRun()
        {
            string run = @"Software\Microsoft\Windows\CurrentVersion\Run";
            Static.Parametre.bDemarrerAuto = true;
            using (RegistryKey cle = Registry.CurrentUser.OpenSubKey(run))
                Assert.Contains(Application.ExecutablePath, (string)cle.GetValue(Static.nomLogiciel));
            Static.Parametre.bDemarrerAuto = false;
            using (RegistryKey cle = Registry.CurrentUser.OpenSubKey(run))
                Assert.Null(cle.GetValue(Static.nomLogiciel));
        }

        [Fact]
        public void leStandInDuServeurRefuseLeCompteEtLaLicence()
        {
            string script = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(script, "stubs/licence/serveur_licence.py")))
                script = Path.GetDirectoryName(script.TrimEnd('/'));
            TcpListener l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            Process serveur = Process.Start(new ProcessStartInfo("python3", Path.Combine(script, "stubs/licence/serveur_licence.py") + " " + port) { UseShellExecute = false });
            try
            {
                ParametreApplication param = Static.Parametre;
                param.adresseServeurLicence = "127.0.0.1:" + port;
                Assert.True(attendre(() => param.testConnection()));
                Assert.False(param.setMotDePasse("client", "secret"));
                param.bSouvenirIdentifiant = param.bSeSouvenirMotDePasse = true;

                FormParamètres f = new FormParamètres(param);
                f.Show();
                Assert.True(attendre(() => trouve<Label>(f, "lbLicenseAcquise").Text == "0 license(s) achetée(s)"));
                Assert.Equal("Usage limité", trouve<Label>(f, "lbUsage").Text);
                // "Tester" avec le mot de passe retenu masqué : il faut le ressaisir
                using (fermeLesMessages(m => m != f, new List<string>()))
                    clic(trouve<Button>(f, "btTester"));
                Assert.Equal("", trouve<TextBox>(f, "tbMotDePasse").Text);
                f.Close();

                // le mot de passe retenu n'est pas écrit en clair, et il est relu
                param.save();
                Assert.DoesNotContain("secret", File.ReadAllText(Path.Combine(config, "SimulMe", "parametres.txt")));
                Assert.Equal("secret", typeof(ParametreApplication).GetField("motDePasse", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(ParametreApplication.charger()));
            }
            finally
            {
                serveur.Kill();
                File.Delete(Path.Combine(config, "SimulMe", "parametres.txt"));
            }
        }

        [Fact]
        public void unScenarioSansLicenceEstArreteApresLesMinutesGratuites()
        {
            Plan plan = new Plan();
            Scenario scenar = plan.nouveauScenario();
            // un déclencheur prévu dans une heure : le scénario joue en l'attendant
            scenar.ajouter(new Declencheur(new Point(100, 20), "Plus tard", DateTime.Now.AddHours(1), false, plan.parametres.Controls, plan.dessin, plan.tp, plan.fenetre, scenar, 1, 1000, 1));
            FormStopPlaying fsp = new FormStopPlaying();
            IntPtr poignee = fsp.Handle;
            fsp.scenar = scenar;
            bool fini = false;
            scenar.finScenario += () => fini = true;
            float memo = Static.nbMinutesFree;
            Static.nbMinutesFree = 0.02f;
            // le message d'arrêt s'affiche sur le thread qui a lancé le scénario, celui-ci
            List<string> messages = new List<string>();
            System.Windows.Forms.Timer fermeture = fermeLesMessages(m => m.Text == Static.nomLogiciel, messages);
            try
            {
                DateTime debut = DateTime.Now;
                fsp.declenchePlaying();
                Assert.True(attendre(() => fini));
                Assert.True(DateTime.Now - debut >= TimeSpan.FromMinutes(0.02));
                Assert.True(attendre(() => messages.Count > 0));
            }
            finally
            {
                fermeture.Dispose();
                Static.nbMinutesFree = memo;
                FormStopPlaying.bClosingFSP = true;
                fsp.Close();
                plan.fenetre.Dispose();
            }
        }
    }
}
