/*
 * Finds where one bitmap appears inside another, and captures the desktop as a bitmap.
 * rechercheBmp locks both images as UnsafeBitmap and slides the searched image over every position
 * where it fits. It returns the top-left corner of the first match, or (-1,-1) when nothing
 * matches. Exact mode compares pixels with Compare, and tolerant mode compares them with
 * correlationNb. Both images are unlocked and disposed before any return. GetDesktopImage copies
 * the desktop window's device context into a new Bitmap through GDI and USER32 calls.
 */
using System;
using System.Drawing;

public class CaptureScreen
{
    /// <summary>
    /// Starts the search at the origin, so every position where the pattern fits is tried.
    /// </summary>
    public static Point rechercheBmp(Bitmap bmpMaitre, Bitmap bmpRecherche, bool exact)
    {
        return rechercheBmp(bmpMaitre, bmpRecherche, new Point(0, 0), exact);
    }

    /// <summary>
    /// Positions are tried column by column from ptDepart, with X in the outer loop and Y in the
    /// inner one. Among the positions tried, the returned point is the one with the smallest X, and
    /// among those the smallest Y. If the searched image is wider or taller than the master,
    /// neither loop runs and (-1,-1) comes back.
    /// </summary>
    public static Point rechercheBmp(Bitmap _bmpMaitre, Bitmap _bmpRecherche, Point ptDepart, bool exact)
    {
        UnsafeBitmap bmpMaitre= new UnsafeBitmap(_bmpMaitre);
        UnsafeBitmap bmpRecherche=new UnsafeBitmap(_bmpRecherche);
        bmpMaitre.LockBitmap();
        bmpRecherche.LockBitmap();
        int maxWidth=_bmpMaitre.Width;
        int maxWidthSearch=_bmpRecherche.Width;
        int maxHeight=_bmpMaitre.Height;
        int maxHeightSearch=_bmpRecherche.Height;

        if(exact)
        {
            // The upper bound is inclusive. A 100-pixel-wide master and a 30-pixel-wide pattern
            // give i up to 70, the last offset where the pattern still fits.
            for(int i=ptDepart.X;i<=maxWidth-maxWidthSearch;i++)
            {
                for(int j=ptDepart.Y;j<=maxHeight-maxHeightSearch;j++)
                {
                    int itSearchX=0;
                    int itSearchY=0;
                    bool bContinue=true;
                    // bContinue turns false on the first mismatching pixel, which ends both inner
                    // loops for this offset.
                    while(itSearchX<maxWidthSearch&&bContinue)
                    {
                        itSearchY=0;
                        while(itSearchY<maxHeightSearch&&bContinue)
                        {
                            if(!bmpMaitre.Compare(i+itSearchX, j+itSearchY, bmpRecherche.GetPixel(itSearchX,itSearchY)))
                                bContinue=false;
                            itSearchY++;
                        }
                        itSearchX++;
                    }
                    if(bContinue)
                    {
                        bmpMaitre.UnlockBitmap();
                        bmpRecherche.UnlockBitmap();
                        bmpMaitre.Dispose();
                        bmpRecherche.Dispose();
                        return new Point(i,j);
                    }
                }
                ptDepart.Y=0;//selon le premier pixel, on n'initialise pas le deuxième indice à 0, et après non plus.
            }
        }
        else
        {
            for(int i=ptDepart.X;i<=maxWidth-maxWidthSearch;i++)
            {
                for(int j=ptDepart.Y;j<=maxHeight-maxHeightSearch;j++)
                {

                    int itSearchX=0;
                    int itSearchY=0;
                    bool bContinue=true;
                    while(itSearchX<maxWidthSearch&&bContinue)
                    {
                        itSearchY=0;
                        while(itSearchY<maxHeightSearch&&bContinue)
                        {
                            if(!correlationNb(bmpMaitre.GetPixel(i+itSearchX,j+itSearchY),bmpRecherche.GetPixel(itSearchX,itSearchY),0.05))//solution choisie par changement de niveau delta different de96
                                bContinue=false;
                            itSearchY++;
                        }
                        itSearchX++;
                    }

                    if(bContinue)
                    {
                        bmpMaitre.UnlockBitmap();
                        bmpRecherche.UnlockBitmap();
                        bmpMaitre.Dispose();
                        bmpRecherche.Dispose();
                        return new Point(i,j);
                    }		
                }
                ptDepart.Y=0;//selon le premier pixel, on n'initialise pas le deuxième indice à 0, et après non plus.
            }

        }
        bmpMaitre.UnlockBitmap();
        bmpRecherche.UnlockBitmap();
        bmpMaitre.Dispose();
        bmpRecherche.Dispose();
        return new Point(-1,-1);
    }

    /// <summary>
    /// Compares the grey levels of two pixels, each the average of its three channels, and matches
    /// when the relative difference |x - y| / (x + 1) is at most taux. A pix2 pixel whose alpha is
    /// not 255 matches anything, so such pixels in the searched image act as wildcards. Example: x
    /// = 100 and y = 104 give 4/101 ≈ 0.04, a match at 0.05; x = 0 and y = 1 give 1, no match.
    /// </summary>
    static bool correlationNb(PixelData pix1, PixelData pix2, double taux) {
        if(pix2.alpha != 255) 
            return true;
        double x=(pix1.red+pix1.green+pix1.blue)/3;
        double y=(pix2.red+pix2.green+pix2.blue)/3;
        // Adding 1 to both values keeps the divisor positive when pix1 is black; the numerator is
        // still just x - y.
        if(System.Math.Abs((x + 1 - (y + 1)) / (x + 1)) <= taux)
            return true;
        return false;
    }
    public static Bitmap GetDesktopImage()
    {
        // Takes a device context for the desktop window and creates a compatible memory context;
        // the bitmap size comes from GetSystemMetrics indices 0 and 1.
        IntPtr hDesk = PlatformInvokeUSER32.GetDesktopWindow();
        IntPtr hSrce = PlatformInvokeUSER32.GetDC(hDesk);
        IntPtr hDest = PlatformInvokeGDI32.CreateCompatibleDC(hSrce);
        SIZE size;
        size.cx = PlatformInvokeUSER32.GetSystemMetrics(0);
        size.cy = PlatformInvokeUSER32.GetSystemMetrics(1);
        IntPtr hBmp = PlatformInvokeGDI32.CreateCompatibleBitmap(hSrce, size.cx, size.cy);
        // CreateCompatibleBitmap returns IntPtr.Zero on failure, and in that case null is
        // returned.
        if (hBmp != IntPtr.Zero)
        {
            // The new bitmap is selected into the memory context so that BitBlt copies the desktop
            // pixels into it. The previous object is selected back before the context is deleted.
            IntPtr hOldBmp = PlatformInvokeGDI32.SelectObject(hDest, hBmp);
            PlatformInvokeGDI32.BitBlt(hDest, 0, 0, size.cx, size.cy, hSrce, 0, 0, 0x00CC0020);
            PlatformInvokeGDI32.SelectObject(hDest, hOldBmp);
            PlatformInvokeGDI32.DeleteDC(hDest);
            PlatformInvokeUSER32.ReleaseDC(PlatformInvokeUSER32.GetDesktopWindow(), hSrce);
            // Image.FromHbitmap builds a managed Bitmap from the handle, and the GDI bitmap is
            // then deleted with DeleteObject.
            Bitmap bmp = Image.FromHbitmap(hBmp);
            PlatformInvokeGDI32.DeleteObject(hBmp);
            System.GC.Collect();
            return bmp;
        }
        return null;
    }
}
