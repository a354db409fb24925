using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace SimulMe.Tests
{
    /// <summary> Les tests qui se servent de la souris et du clavier du bureau passent l'un après l'autre. </summary>
    [CollectionDefinition("Bureau")]
    public class Bureau { }

    [Collection("Bureau")]
    public class HookTests
    {
        const uint KEYEVENTF_KEYUP = 0x2;
        const uint KEYEVENTF_SCANCODE = 0x8;

        /// <summary> Fait tourner les messages de la fenêtre jusqu'à ce que la condition soit vraie (5 s au plus). </summary>
        public static bool attendre(Func<bool> condition)
        {
            DateTime fin = DateTime.Now.AddSeconds(5);
            while (!condition() && DateTime.Now < fin)
            {
                Application.DoEvents();
                Thread.Sleep(10);
            }
            return condition();
        }

        static void touche(int scan, bool relache)
        {
            Tache.keybd_event(0, (byte)scan, KEYEVENTF_SCANCODE | (relache ? KEYEVENTF_KEYUP : 0), 0);
        }

        static CodeClavier code(int scan, int flag)
        {
            CodeClavier c;
            c.scanCodes = scan;
            c.flag = flag;
            return c;
        }

        [Fact]
        public void leRaccourciEstLeveSeulementQuandSesTouchesSontEnfonceesEnsemble()
        {
            Hook hook = new Hook(Hook.modeHook.uneTouche);
            hook.setModeArretTouche(new List<CodeClavier> { code(29, 0), code(59, 0) }); // Ctrl gauche + F1
            int nbLeves = 0;
            hook.ToucheParametreeHooked += () => nbLeves++;
            hook.start();

            touche(29, false); touche(30, false); touche(30, true); touche(29, true); // Ctrl + q
            touche(59, false); touche(59, true);                                   // F1 seul
            touche(29, false); touche(59, false); touche(59, true); touche(29, true); // Ctrl + F1

            Assert.True(attendre(() => nbLeves > 0));
            Thread.Sleep(200);
            Application.DoEvents();
            hook.stop();
            hook.dispose();
            Assert.Equal(1, nbLeves);
        }

        [Fact]
        public void leModeSourisDonneLeDeplacementEtLeClickGauche()
        {
            Hook hook = new Hook(Hook.modeHook.souris);
            Point deplacement = Point.Empty, click = Point.Empty;
            hook.mouseMoveHooked += (s, e) => deplacement = e.pt;
            hook.mouseLeftClickUpHooked += (s, e) => click = new Point(e.x, e.y);
            hook.start();

            Tache.SetCursorPos(410, 305);
            Tache.mouse_event(MouseCommand.MOUSEEVENTF_LEFTDOWN, 0, 0, 0, 0);
            Tache.mouse_event(MouseCommand.MOUSEEVENTF_LEFTUP, 0, 0, 0, 0);

            Assert.True(attendre(() => click != Point.Empty));
            hook.stop();
            hook.dispose();
            Assert.Equal(new Point(410, 305), deplacement);
            Assert.Equal(new Point(410, 305), click);
        }

        [Fact]
        public void laSequenceEnregistreClicksEtTouchesDansLOrdreHorsPauseEtSansLeClickStop()
        {
            Hook hook = new Hook(Hook.modeHook.sequenceClavierSouris);
            hook.start();
            Tache.SetCursorPos(520, 410);
            Tache.mouse_event(MouseCommand.MOUSEEVENTF_LEFTDOWN, 0, 0, 0, 0);
            Tache.mouse_event(MouseCommand.MOUSEEVENTF_LEFTUP, 0, 0, 0, 0);
            Thread.Sleep(100);
            touche(16, false); touche(16, true); // a
            Assert.True(attendre(() => { lock (hook.sequence) return hook.sequence.Count(e => e.message == Hook.WM_KEYUP) == 1; }));
            hook.pause();
            touche(17, false); touche(17, true); // z, non enregistré
            Thread.Sleep(200);
            hook.reStart();
            Tache.mouse_event(MouseCommand.MOUSEEVENTF_LEFTDOWN, 0, 0, 0, 0); // le click sur Stop
            Tache.mouse_event(MouseCommand.MOUSEEVENTF_LEFTUP, 0, 0, 0, 0);
            Assert.True(attendre(() => { lock (hook.sequence) return hook.sequence.Count(e => e.message == Hook.WM_LBUTTONUP) == 2; }));
            hook.stop();
            hook.enleveDernierClickGauche();

            List<Hook.EvenementHook> sansDeplacement = hook.sequence.Where(e => e.message != Hook.WM_MOUSEMOVE).ToList();
            Assert.Equal(new[] { Hook.WM_LBUTTONDOWN, Hook.WM_LBUTTONUP, Hook.WM_KEYDOWN, Hook.WM_KEYUP }, sansDeplacement.Select(e => e.message));
            Assert.Equal(new Point(520, 410), sansDeplacement[0].pt);
            Assert.Equal(code(16, 0), sansDeplacement[2].touche);
            Assert.Equal(code(16, 128), sansDeplacement[3].touche);
            Assert.True(sansDeplacement[2].delai >= 80);
        }
    }
}
