using System;
using System.Drawing;
using System.Windows.Forms;

public class FormCapture : Form
{
    public Bitmap bitmapSelectionnee;
    public Point pointSelectionne;
}

public class FormAfficheBitmap : Form
{
    public Bitmap bitmapSelectionnee;
    public FormAfficheBitmap(Bitmap bmp) { }
}

public class FormEditBitmapcs : Form
{
    public Bitmap imageEditee;
    public FormEditBitmapcs(Bitmap bmp) { }
}
