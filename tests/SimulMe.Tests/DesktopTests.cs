using System.Collections.Generic;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace SimulMe.Tests
{
    [Collection("Bureau")]
    public class DesktopTests
    {
        static Bitmap motif()
        {
            Bitmap bmp = new Bitmap(24, 16);
            for (int x = 0; x < 24; x++)
                for (int y = 0; y < 16; y++)
                    bmp.SetPixel(x, y, Color.FromArgb(255, 200 - 5 * x, 30 + 9 * y, 90 + 3 * x));
            return bmp;
        }

        /// <summary> Une fenêtre de test qui montre le motif ; l'image est à l'écran quand la fonction rend la main. </summary>
        static Form fenetreAvecMotif(Bitmap bmp, out PictureBox pb)
        {
            Form f = new Form();
            f.FormBorderStyle = FormBorderStyle.None;
            f.StartPosition = FormStartPosition.Manual;
            f.Location = new Point(300, 200);
            f.Size = new Size(120, 90);
            f.BackColor = Color.White;
            f.TopMost = true;
            pb = new PictureBox();
            pb.Image = bmp;
            pb.Location = new Point(37, 21);
            pb.Size = bmp.Size;
            f.Controls.Add(pb);
            f.Show();
            for (int i = 0; i < 30; i++)
            {
                Application.DoEvents();
                Thread.Sleep(10);
            }
            f.Refresh();
            return f;
        }

        [Fact]
        public void laCaptureDEcranContientLaFenetreDeTestASaPlace()
        {
            PictureBox pb;
            Form f = fenetreAvecMotif(motif(), out pb);
            Point attendu = pb.PointToScreen(Point.Empty);

            Bitmap ecran = CaptureScreen.GetDesktopImage();
            f.Close();

            Assert.Equal(Screen.PrimaryScreen.Bounds.Size, ecran.Size);
            Assert.Equal(attendu, CaptureScreen.rechercheBmp(ecran, motif(), true));
        }

        [Fact]
        public void takeScreenShotEcarteLeCurseurPuisLeRemet()
        {
            Tache.SetCursorPos(321, 234);
            Form coin = new Form();
            coin.FormBorderStyle = FormBorderStyle.None;
            coin.StartPosition = FormStartPosition.Manual;
            coin.Location = Point.Empty;
            coin.Size = new Size(30, 30);
            bool survole = false;
            coin.MouseMove += (s, e) => survole = true;
            coin.Show();
            Application.DoEvents();

            Plan plan = new Plan();
            Bitmap ecran = plan.nouveauScenario().takeScreenShot();

            Assert.True(HookTests.attendre(() => survole));
            coin.Close();
            plan.fenetre.Dispose();
            Assert.NotNull(ecran);
            Assert.Equal(new Point(321, 234), Cursor.Position);
        }

        [Fact]
        public void uneAlternativeImagesMultiplesCliqueLeCentreDeLImageEtPrendOuiSinonNon()
        {
            Plan plan = new Plan();
            Scenario scenar = plan.nouveauScenario();
            Alternative alt = new Alternative(new Point(100, 150), 4, null, plan.parametres.Controls, plan.dessin, plan.tp, plan.fenetre, scenar);
            Terminal ter = new Terminal(new Point(100, 300), plan.parametres.Controls, plan.dessin, plan.tp, plan.fenetre, scenar);
            plan.relier(scenar, alt, ter);
            plan.relier(scenar, alt, ter);
            alt.setListeImages(new List<Bitmap> { motif() }, true, true);
            PictureBox pb;
            Form f = fenetreAvecMotif(motif(), out pb);
            Point click = new Point(-1, -1);
            pb.MouseClick += (s, e) => click = e.Location;

            ComposantMacro suivant = alt.play(scenar);

            Assert.True(HookTests.attendre(() => click.X != -1));
            Assert.Same(alt.lienSortantOui, suivant);
            Assert.Equal(new Point(12, 8), click);
            f.Close();
            Application.DoEvents();
            Assert.Same(alt.lienSortantNon, alt.play(scenar));
            plan.fenetre.Dispose();
        }
    }
}
