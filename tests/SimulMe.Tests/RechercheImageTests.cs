using System.Drawing;
using Xunit;

namespace SimulMe.Tests
{
    public class RechercheImageTests
    {
        static Bitmap motif()
        {
            Bitmap bmp = new Bitmap(8, 6);
            for (int x = 0; x < 8; x++)
                for (int y = 0; y < 6; y++)
                    bmp.SetPixel(x, y, Color.FromArgb(255, 100 + 15 * x, 100 + 20 * y, 150));
            return bmp;
        }

        static Bitmap ecranAvec(Bitmap bmpMotif, int decalageCouleur)
        {
            Bitmap ecran = new Bitmap(60, 40);
            using (Graphics g = Graphics.FromImage(ecran))
                g.Clear(Color.White);
            for (int x = 0; x < bmpMotif.Width; x++)
                for (int y = 0; y < bmpMotif.Height; y++)
                {
                    Color c = bmpMotif.GetPixel(x, y);
                    ecran.SetPixel(20 + x, 10 + y, Color.FromArgb(255, c.R + decalageCouleur, c.G + decalageCouleur, c.B + decalageCouleur));
                }
            return ecran;
        }

        [Fact]
        public void laRechercheApprocheeTolereUnLegerEcartDeCouleur()
        {
            Bitmap ecran = ecranAvec(motif(), 3);
            Assert.Equal(new Point(-1, -1), CaptureScreen.rechercheBmp(ecran, motif(), true));
            Assert.Equal(new Point(20, 10), CaptureScreen.rechercheBmp(ecran, motif(), false));
            // l'image cherchée contre les bords droit et bas (ici de la même taille que l'écran)
            Assert.Equal(new Point(0, 0), CaptureScreen.rechercheBmp(motif(), motif(), true));
            Assert.Equal(new Point(0, 0), CaptureScreen.rechercheBmp(motif(), motif(), false));
        }

        [Fact]
        public void repondMoinsUnQuandLeMotifEstAbsent()
        {
            Bitmap ecran = new Bitmap(60, 40);
            using (Graphics g = Graphics.FromImage(ecran))
                g.Clear(Color.White);
            Assert.Equal(new Point(-1, -1), CaptureScreen.rechercheBmp(ecran, motif(), false));
        }
    }
}
