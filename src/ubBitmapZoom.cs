/*
 * Shows a bitmap enlarged as a grid, drawn into a separate bitmap usfFond. Each source pixel
 * becomes a square cell epaisseurCarreau pixels wide, with one-pixel black lines between cells. At
 * most maxCarreauWidth by maxCarreauHeight cells are shown, and carreauX and carreauY choose which
 * source pixel sits in the top-left cell. SetPixel toggles a pixel's alpha between 1 and 255, and
 * cells of alpha-1 pixels are drawn as a grey and red checkerboard.
 */
using System.Drawing;
using System.Windows.Forms;
class ubBitmapZoom:UnsafeBitmap
{
    int maxCarreauWidth;
    int maxCarreauHeight;
    int epaisseurCarreau;
    int carreauX;
    int carreauY;
    int topCarreauX;
    int topCarreauY;
    UnsafeBitmap usfFond;

    public ubBitmapZoom(Bitmap bmp, int _maxCarreauWidth, int _maxCarreauHeight, int _epaisseurCarreau):
        base(bmp)
    {
        epaisseurCarreau=_epaisseurCarreau;
        carreauX=0;
        carreauY=0;
        maxCarreauWidth=_maxCarreauWidth;
        maxCarreauHeight=_maxCarreauHeight;
        // The number of cells shown is the smaller of the limit and the bitmap size: a
        // 50-pixel-wide bitmap with a limit of 32 shows 32 columns.
        if(maxCarreauWidth<=bmp.Width)
            topCarreauX=_maxCarreauWidth;//calcul des éléments à afficher en X
        else
            topCarreauX=bmp.Width;

        if(_maxCarreauHeight<=bmp.Height)
            topCarreauY=_maxCarreauHeight;//calcul des éléments à afficher en Y
        else
            topCarreauY=bmp.Height;//calcul des éléments à afficher en Y

        // Each cell takes epaisseurCarreau pixels plus one grid line, and one extra line closes
        // the far edge. Ten cells of 5 pixels give 10 × 6 + 1 = 61 pixels, with lines at 0, 6, …,
        // 60.
        usfFond=new UnsafeBitmap(topCarreauX*(epaisseurCarreau+1)+1, topCarreauY*(epaisseurCarreau+1)+1);
        drawFrame();
        drawGrid();
    }
    
    void drawFrame()
    {
        for(int i=1; i<=topCarreauX ; i++ ){
            usfFond.drawVLigne(i*(epaisseurCarreau+1),Color.Black);
        }
        usfFond.drawVLigne(0, Color.Black);
        

        for(int i=1; i<=topCarreauY ; i++ ){
            usfFond.drawHLigne(i*(epaisseurCarreau+1),Color.Black);
        }
        usfFond.drawHLigne(0,Color.Black);
    }


    public int maxX
    {
        get
        {
            return topCarreauX;
        }
    }
    public int maxY
    {
        get
        {
            return topCarreauY;
        }
    }

    /// <summary>
    /// True when the bitmap has at least as many columns as the grid limit allows.
    /// </summary>
    public bool scrollX
    {
        get
        {
            return (maxCarreauWidth <= bitmap.Width);
        }
    }
    public bool scrollY
    {
        get
        {
            return (maxCarreauHeight <= bitmap.Height);
        }
    }

    public void SetPixel(int x, int y)
    {
        // The bitmap is unlocked again before drawGrid is called, because drawGrid locks it
        // itself.
        LockBitmap();
        PixelData pix=GetPixel(x, y);
        // correlationNb accepts any searched pixel whose alpha is not 255, so a pixel toggled to
        // alpha 1 matches anything there.
        if (pix.alpha == 1)
        {
            pix.alpha = 255;
            SetPixel(x, y, pix);
        }
        else
        {
            pix.alpha = 1;
            SetPixel(x, y, pix);
        }
        UnlockBitmap();
        drawGrid();
    }

    /// <summary>
    /// Fills cell (xGrid, yGrid) from source pixel (x, y). The cell starts one pixel past its left
    /// and top grid lines, at xGrid × (epaisseurCarreau + 1) + 1.
    /// </summary>
    void drawPixelGrid(int xGrid,int yGrid,int x, int y)
    {
        PixelData pix=GetPixel(x, y);
        PixelData pix2= new PixelData();
        pix2.alpha=255;
        pix2.red=90;
        pix2.green=90;
        pix2.blue=90;

        PixelData pix3= new PixelData();
        pix3.alpha=255;
        pix3.red=255;
        pix3.green=0;
        pix3.blue=0;
        for (int i = 0; i < epaisseurCarreau; i++)
        {
            for (int j = 0; j < epaisseurCarreau; j++)
            {
                if (pix.alpha == 1)
                {
                    if ((i + j) % 2 == 0)
                        usfFond.SetPixel(xGrid * (epaisseurCarreau + 1) + 1 + i, yGrid * (epaisseurCarreau + 1) + 1 + j, pix2);
                    else
                        usfFond.SetPixel(xGrid * (epaisseurCarreau + 1) + 1 + i, yGrid * (epaisseurCarreau + 1) + 1 + j, pix3);
                }
                else
                {
                    usfFond.SetPixel(xGrid * (epaisseurCarreau + 1) + 1 + i, yGrid * (epaisseurCarreau + 1) + 1 + j, pix);
                }
            }
        }
    }
    void drawGrid()
    {
        LockBitmap();
        usfFond.LockBitmap();
        // Reads source pixels carreauX to carreauX + maxX - 1, so a scroll value needs carreauX +
        // maxX to stay within the bitmap width, and the same holds for Y.
        for(int i=carreauX;i<topCarreauX+carreauX;i++){
            for(int j=carreauY;j<topCarreauY+carreauY;j++)
            {
                drawPixelGrid(i-carreauX,j-carreauY,i,j);
            }
        }
        usfFond.UnlockBitmap();
        UnlockBitmap();
    }

    /// <summary>
    /// Sets the first shown column and redraws the grid at once.
    /// </summary>
    public void scrollingX(int scrolling)
    {
        carreauX = scrolling;
        drawGrid();
    }
    public void scrollingY(int scrolling)
    {
        carreauY = scrolling;
        drawGrid();
    }
    public Bitmap donneBmpGrid()
    {
        return usfFond.Bitmap;
    }

    public int width
    {
        get
        {
            return topCarreauX * (epaisseurCarreau + 1) + 1;
        }
    }
    public int height
    {
        get
        {
            return topCarreauY * (epaisseurCarreau + 1) + 1;
        }
    }
}
