using System;
using System.Collections.Generic;
using System.Drawing.Imaging;
using System.Drawing;

    public unsafe  class UnsafeBitmap
    {
        protected Bitmap bitmap;           // Lien avec l'image
        // Informations servant à exploiter l'image :
        // le nombre d'octets pour une largeur d'images, l'objet avec les donnees de l'image,
        // l'adresse du premier octet de l'image et le nombre de verrous pris
        private int width; 
        BitmapData bitmapData = null;
        Byte* pBase = null;
        int countLock = 0;

        /// <summary>
        /// On charge l'instance de classe avec la bitmap prise en paramètre. La bitmap de la classe est donc une copie distincte
        /// de la bitmap donnée avec le constructeur. Tous les modificaiton seront donc sur la nouvelle bitmap qui appartient donc à
        /// la classe
        /// </summary>
        /// <param name="_bitmap">Bitmap servant de base a l'instanciation</param>
        public UnsafeBitmap(Bitmap _bitmap)
        {
            bitmap = new Bitmap(_bitmap);
        }

        /// <summary>
        /// Crée une Bitmap avec la taille en paramètre.
        /// </summary>
        /// <param name="width">largeur de l'image</param>
        /// <param name="height">hauteur de l'image</param>
        public UnsafeBitmap(int width, int height)
        {
            bitmap = new Bitmap(width, height, PixelFormat.Format32bppArgb);
        }

        public void Dispose()
        {
            bitmap.Dispose();
        }

        public Bitmap Bitmap
        {
            get
            {
                return (bitmap);
            }
        }

        private Point PixelSize
        {
            get
            {
                GraphicsUnit unit = GraphicsUnit.Pixel;
                RectangleF bounds = bitmap.GetBounds(ref unit);

                return new Point((int)bounds.Width, (int)bounds.Height);
            }
        }

        /// <summary>
        /// LockBitmap()
        /// Prend le verrou de la Bitmap, si le verrou est déjà pris, il est octroyé (voir countLock++)
        /// Double les données nécessaires pour utiliser les méthodes getpixel , setpixel ,pixelAt
        /// A faire avant de faire des opérations sur les pixels
        /// </summary>
        public void LockBitmap()
        {
            if (countLock == 0)
            {
                GraphicsUnit unit = GraphicsUnit.Pixel;
                RectangleF boundsF = bitmap.GetBounds(ref unit);
                Rectangle bounds = new Rectangle((int)boundsF.X,
                    (int)boundsF.Y,
                    (int)boundsF.Width,
                    (int)boundsF.Height);

                // Figure out the number of bytes in a scanline
                // PixelData - default pixel that we can query for size info
                width = (int)boundsF.Width * sizeof(PixelData);
                if (width % 4 != 0)
                {
                    width = 4 * (width / 4 + 1);

                }


                // Lock bitmap and return bitmap data
                bitmapData = bitmap.LockBits(bounds, ImageLockMode.ReadWrite,
                                             PixelFormat.Format32bppArgb);

                pBase = (Byte*)bitmapData.Scan0.ToPointer();
            }
            countLock++;
        }

        public void drawVLigne(int indiceXLigne, Color clr)
        {
            LockBitmap();
            PixelData pixData = new PixelData();
            pixData.alpha = clr.A;
            pixData.red = clr.R;
            pixData.green = clr.G;
            pixData.blue = clr.B;
            for (int i = 0; i < bitmap.Height; ++i)
            {
                SetPixel(indiceXLigne, i, pixData);
            }
            UnlockBitmap();
        }

        public void drawHLigne(int indiceYLigne, Color clr)
        {
            LockBitmap();
            PixelData pixData = new PixelData();
            pixData.alpha = clr.A;
            pixData.red = clr.R;
            pixData.green = clr.G;
            pixData.blue = clr.B;
            for (int i = 0; i < bitmap.Width; ++i)
            {
                SetPixel(i, indiceYLigne, pixData);
            }
            UnlockBitmap();
        }

        public void drawListePoint(List<Point> lp, Color clr)
        {

            PixelData pixData = new PixelData();
            pixData.alpha = clr.A;
            pixData.red = clr.R;
            pixData.green = clr.G;
            pixData.blue = clr.B;
            foreach (Point p in lp)
            {
                if (p.X >= 0 && p.Y >= 0 && p.X < bitmap.Width && p.Y < bitmap.Height)
                    SetPixel(p.X, p.Y, pixData);
            }
        }

        public void raz(byte bt)
        {
            Byte* ptrGauche;
            int maxHauteur = bitmap.Height;
            int maxLargeur = bitmap.Width;
            ptrGauche = pBase;

            Byte* ptrMaxDroite = pBase + (maxHauteur - 1) * width + maxLargeur * sizeof(PixelData);
            for (Byte* ptr = ptrGauche; ptr < ptrMaxDroite; ptr++)
            {
                *ptr = bt;
            }
        }

        public unsafe bool Compare(int x, int y, PixelData pixelToCompare)
        {
            PixelData pixel = *PixelAt(x, y);
            if (pixelToCompare.alpha != 255)
                return true;
            else
            {
                if (pixel.blue == pixelToCompare.blue && pixel.red == pixelToCompare.red && pixel.green == pixelToCompare.green)
                    return true;
                else
                    return false;
            }
        }

        public void ecritBitmapZoom(int xDepartOriginal,int yDepartOriginal,float coeffZoom,UnsafeBitmap subOriginal)
        {
            LockBitmap();
            subOriginal.LockBitmap();

            int maxLargeurOriginal = subOriginal.Bitmap.Width;
            int maxHauteurOriginal = subOriginal.Bitmap.Height;
            int xDepartOriginalSafe = Math.Min(maxLargeurOriginal, xDepartOriginal);
            int yDepartOriginalSafe = Math.Min(maxHauteurOriginal, yDepartOriginal);

            int pixToDrawX = Math.Min(this.bitmap.Width, (int)(maxLargeurOriginal * coeffZoom - xDepartOriginal * coeffZoom));
            int pixToDrawY = Math.Min(this.bitmap.Height, (int)(maxHauteurOriginal * coeffZoom - yDepartOriginal * coeffZoom));

            if (pixToDrawX > 0 && pixToDrawY > 0)
            {
                int[] xOrg = new int[pixToDrawX];

                for (int i = 0;i< pixToDrawX;i++)
                {
                    xOrg[i] = (int)(i / coeffZoom) + xDepartOriginalSafe;
                }

                for (int j = 0; j < pixToDrawY; j++)
                {
                    int yOrg = (int)(j / coeffZoom) + yDepartOriginalSafe;
                    for (int i = 0; i < pixToDrawX; i++)
                    {
                        SetPixel(i, j, subOriginal.GetPixel(xOrg[i], yOrg));
                    }
                }
            }



            UnlockBitmap();
            subOriginal.UnlockBitmap();
        }

        /// <summary>
        /// ecritBitmap
        /// Ecrit l'image usbCpy dans la Bitmap de la classe à la position donnée.
        /// Seuls les pixels qui tombent dans l'image de la classe sont ecrits.
        /// </summary>
        /// <param name="x">Point d'ecriture pour l'axe x</param>
        /// <param name="y">Point d'ecriture pour l'axe y</param>
        /// <param name="usbCpy">Image a ecrire</param>
        public void ecritBitmap(int x, int y, UnsafeBitmap usbCpy)
        {
            int maxHauteur = usbCpy.Bitmap.Height;  
            int maxLargeur = usbCpy.Bitmap.Width;

            //  on trouve le pixel equivalent dans l'image de la classe de l'image en paramètre ( de coordonné y et x)
            // on test si il est inclu aussi dans l'image de la classe
            for (int yi = 0; yi < maxHauteur; yi++)
            {
                int Y = yi + y ;
                if (Y >= 0 && Y < bitmap.Height)
                {
                    
                    for (int xi = 0; xi < maxLargeur; xi++)
                    {
                        int X = xi + x;
                        if (X >= 0 && X < bitmap.Width)
                        {
                            this.SetPixel(X, Y, usbCpy.GetPixel(xi, yi));
                        }
                    }
                }
                
                
            }
        }

        /// <summary>
        /// GetPixel()
        /// Permet l'accès à des méthode UNSAFE depuis le code
        /// Voir aussi pixelAt et SetPixel
        /// </summary>
        /// <param name="x">position axe x</param>
        /// <param name="y">position axe y</param>
        /// <returns></returns>
        public unsafe PixelData GetPixel(int x, int y)
        {

            return *PixelAt(x, y);
        }

        /// <summary>
        /// SetPixel()
        /// Permet l'accès à des méthode UNSAFE depuis le code
        /// Voir aussi pixelAt et GetPixel
        /// </summary>
        /// <param name="x">position axe x</param>
        /// <param name="y">position axe y</param>
        /// <param name="colour">pixel de couleur RVBA</param>
        public unsafe void SetPixel(int x, int y, PixelData colour)
        {
            if (colour.alpha > 0)
            {
                *PixelAt(x, y) = colour;
            }
        }

        /// <summary>
        /// UnlockBitmap()
        /// Libère le verrou de la bitmap, si le verous est encore pris par un autre, ne fait que le rendre (countLock--)
        /// </summary>
        public unsafe void UnlockBitmap()
        {
            countLock--;
            if (countLock == 0)
            {
                bitmap.UnlockBits(bitmapData);
                bitmapData = null;
                pBase = null;
            }
            if (countLock < 0)
                throw new Exception("Count Lock négatif ! trop de unlock");
        }

        public unsafe PixelData* PixelAt(int x, int y)
        {
            return (PixelData*)(pBase + y * width + x * sizeof(PixelData));
        }
    }
