/*
 * Alternative is a two-way branch node in a scenario diagram. Its play method returns either the
 * "Oui" or the "Non" outgoing Transition, according to one of six modes: a repetition counter, one
 * image found on screen, any of several images found, a daily time window, the total run time of
 * the scenario, or a minimum interval since the last Oui exit. The figure's geometry lives in
 * static point arrays that generateTab builds once from the 100x100 size, and reDraw, hit-testing,
 * link attachment and output anchors all read those same arrays. drawContexte builds an editor
 * panel whose controls are registered by key in colParam, and the event handlers look them up
 * again by those keys, update the fields, and then call reDraw or reloadContexteCrt. save writes
 * the mode and only that mode's settings, while reset clears the runtime state (pass counter and
 * last Oui time) that play keeps between passes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;

/// <summary>
/// Composant de type Alternative (conditionnement)
/// </summary>
class Alternative : ZoneGraphique
{
    #region attributs
    /// <summary>
    /// numéro Alternative pour lui donner le nom si vide
    /// </summary>
    static int nbAlternative = 0;
    /// <summary>
    /// Marge minimale du dessin
    /// </summary>
    private static int min = 1;
    /// <summary>
    /// Largeur de la figure
    /// </summary>
    private static int largeur = 100;
    /// <summary>
    /// Hauteur de la figure
    /// </summary>
    private static int hauteur = 100;
    /// <summary>
    /// Décrochage de la zone de réception
    /// </summary>
    private static int decrochageTop = 10;
    /// <summary>
    /// Décalage vertical des libellés Oui / Non
    /// </summary>
    private static int decalageHaut = 15;
    /// <summary>
    /// Zone de réception des transitions entrantes
    /// </summary>
    private static Point[] tabPointReception = new Point[5];
    /// <summary>
    /// Zone de la sortie oui
    /// </summary>
    private static Point[] tabPointOui = new Point[4];
    /// <summary>
    /// Zone de la sortie non
    /// </summary>
    private static Point[] tabPointNon = new Point[4];
    /// <summary>
    /// Points du tracé de la figure
    /// </summary>
    private static Point[] tabPoint = new Point[11];
    /// <summary>
    /// Contour de la figure
    /// </summary>
    private static Point[] tabPointContours = new Point[10];
    /// <summary>
    /// Mode d'action de l'Alternative
    /// </summary>
    private modeAlternative mode;
    /// <summary>
    /// Nombre de répétition maxi de l'Alternative pour les compteurs de répétition
    /// </summary>
    private int nbMaxRepetition;
    /// <summary>
    /// Image dont on va rechercher la présence à l'écran (pour le mode imagePresente)
    /// </summary>
    private Bitmap bmpARechercher;
    /// <summary>
    /// indique si l'image est définie
    /// </summary>
    private bool _ImageDefinie;
    /// <summary>
    /// Indique si l'horaire de début de passage
    /// </summary>
    private DateTime _horaireDebut = new DateTime(1000000, DateTimeKind.Unspecified);
    /// <summary>
    /// Indique si l'horaire de fin de passage
    /// </summary>
    private DateTime _horaireFin = new DateTime(1500000, DateTimeKind.Unspecified);
    /// <summary>
    /// Durée avant de passer par sortie oui, en fonction du mode 
    /// </summary>
    private long _dureeMillisecond = 10000;
    /// <summary>
    /// Indicaions sur le mode analyse exact ou non de l'image
    /// </summary>
    private bool _analyseFormeExact;
    /// <summary>
    /// Indication pour une image multiple : click sur l'image trouvée ou non
    /// </summary>
    private bool _clickImage;
    /// <summary>
    /// Liste des images à rechercher
    /// </summary>
    private List<Bitmap> listeImageARechercher;
    /// <summary>
    /// Image doublée (flag pour le zoom)
    /// </summary>
    private bool imageZoomee = false;
    /// <summary>
    /// Transition de sortie oui
    /// </summary>
    private Transition _lienSortantOui = null;
    /// <summary>
    /// Transition de sortie non
    /// </summary>
    private Transition _lienSortantNon = null;
    /// <summary>
    /// Horaire du dernier passage par la sortie oui (mode dureeDernierPassage)
    /// </summary>
    private DateTime dernierPassageOui = new DateTime(1, 1, 1, 0, 0, 0);
    /// <summary>
    /// Nombre de passages effectués (mode compteur)
    /// </summary>
    private int etatCompteur = 0;
    #endregion attributs
    #region construction
    /// <summary>
    /// Définit le tableau des points d'implantation de la figure
    /// </summary>
    /// <returns>Le tableau des points d'implantation de la figure</returns>
    public static Point[] donneTabPointContour(Point[] _tabContour)
    {
        // Builds the closed outline used for filling and as the contour. It copies tabPoint[0..5]
        // and [7..9], skips [6] (a repeat of [0]) and [10], and closes on the first point. With
        // the default size this gives
        // (1,50),(40,11),(40,1),(60,1),(60,11),(99,50),(50,99),(50,50),(50,99),(1,50). The input
        // must hold at least 10 points.
        Point[] pts = new Point[10];
        pts[0] = _tabContour[0];
        pts[1] = _tabContour[1];
        pts[2] = _tabContour[2];
        pts[3] = _tabContour[3];
        pts[4] = _tabContour[4];
        pts[5] = _tabContour[5];
        pts[6] = _tabContour[7];
        pts[7] = _tabContour[8];
        pts[8] = _tabContour[9];
        pts[9] = pts[0];
        return pts;
    }
    /// <summary>
    /// Définit le tableau des points du tracé de la figure
    /// </summary>
    /// <param name="_min"></param>
    /// <param name="_hauteur"></param>
    /// <param name="_largeur"></param>
    /// <param name="_decrochageTop"></param>
    /// <returns></returns>
    public static Point[] donneTabPoint(int _min, int _hauteur, int _largeur, int _decrochageTop)
    {
        // Produces the open polyline that reDraw traces with DrawLines. With margin 1, a 100x100
        // size and decrochageTop 10, the path starts at (1,50), climbs the top tab
        // (40,11),(40,1),(60,1),(60,11), goes down to (99,50), runs straight back across to
        // (1,50), drops to the bottom tip (50,99), goes up the centre divider to (50,50), returns
        // to (50,99) and ends at (99,50).
        Point[] pts = new Point[11];
        pts[0] = new Point(min, _hauteur / 2);
        pts[1] = new Point(_largeur / 2 - _decrochageTop, _decrochageTop + 1);
        pts[2] = new Point(_largeur / 2 - _decrochageTop, _min);
        pts[3] = new Point(_largeur / 2 + _decrochageTop, _min);
        pts[4] = new Point(_largeur / 2 + _decrochageTop, _decrochageTop + 1);
        pts[5] = new Point(_largeur - _min, _hauteur / 2);
        pts[6] = new Point(_min, _hauteur / 2);
        pts[7] = new Point(_largeur / 2, _hauteur - _min);
        pts[8] = new Point(_largeur / 2, _hauteur / 2);
        pts[9] = new Point(_largeur / 2, _hauteur - min);
        pts[10] = new Point(_largeur - _min, _hauteur / 2);
        return pts;
    }
    /// <summary>
    /// définit le tableau des points d'implantation de la figure
    /// </summary>
    public static void generateTab()
    {
        // The Oui exit zone is the lower-left triangle (1,50),(50,99),(50,50). It is closed on its
        // first point so that FillPolygon, DrawPolygon and Static.pointDansTableau can all share
        // one array.
        tabPointOui[0] = new Point(min, hauteur / 2);
        tabPointOui[1] = new Point(largeur / 2, hauteur - min);
        tabPointOui[2] = new Point(largeur / 2, hauteur / 2);
        tabPointOui[3] = tabPointOui[0];

        // The Non exit zone mirrors it on the right: (99,50),(50,99),(50,50), closed on (99,50).
        // The two triangles share the centre divider from (50,50) to (50,99).
        tabPointNon[0] = new Point(largeur - min, hauteur / 2);
        tabPointNon[1] = new Point(largeur / 2, hauteur - min);
        tabPointNon[2] = new Point(largeur / 2, hauteur / 2);
        tabPointNon[3] = tabPointNon[0];

        // Replaces the whole static array. The constructor and reDraw therefore see real points
        // only after generateTab has run; before that, tabPoint holds eleven default (0,0) points.
        tabPoint = donneTabPoint(min, hauteur, largeur, decrochageTop);

        // The reception zone for incoming links is the small tab on top of the figure,
        // (40,11),(40,1),(60,1),(60,11) with the default size, closed back on its first corner.
        tabPointReception[0] = tabPoint[1];
        tabPointReception[1] = tabPoint[2];
        tabPointReception[2] = tabPoint[3];
        tabPointReception[3] = tabPoint[4];
        tabPointReception[4] = tabPoint[1];

        // Built last because it reads the freshly generated tabPoint; all instances share this one
        // array.
        tabPointContours = donneTabPointContour(tabPoint);
    }
    /// <summary>
    /// Contour de la figure
    /// </summary>
    public override Point[] pointContours
    {
        // Returns the static array, so every Alternative hands out the same Point[] instance.
        get { return tabPointContours; }
    }
    /// <summary>
    /// Donne le nom suivant d'une Alternative
    /// </summary>
    /// <returns></returns>
    private static string nextNom()
    {
        // The counter is static and shared by every Alternative, so generated names keep
        // increasing across instances. After razCompteur, the next name is "Alternative 1".
        nbAlternative++;
        return "Alternative " + nbAlternative;
    }
    /// <summary>
    /// Remet à zéro la numérotation des Alternatives
    /// </summary>
    public static void razCompteur()
    {
        // Only the numbering restarts; names already given to existing Alternatives stay as they
        // are.
        nbAlternative = 0;
    }
    /// <summary>
    /// Constructeur de l'Alternative
    /// </summary>
    /// <param name="_coordonnee">Point d'accroche de l'Alternative</param>
    /// <param name="nbMax">Nombre de fois max de repetition</param>
    /// <param name="bmp">Image à identifier pour emprunter la transition de sortie oui</param>
    /// <param name="_colParam">Collection pour le contexte</param>
    /// <param name="tp">Tooltip à utiliser pour le composant du contexte</param>
    /// <param name="_colPb">Composants utilisés par l'Alternative en cours d'inscpection</param>
    /// <param name="form">formulaire à afficher</param>
    /// <param name="_scenar">Référence au scénario</param>
    public Alternative(Point _coordonnee, int nbMax, Bitmap bmp, Control.ControlCollection _colParam, ControlContainer _colPb, ToolTip tp, FPrincipale form, Scenario _scenar) : base(nextNom(), new Point(_coordonnee.X - largeur / 2, _coordonnee.Y), _colParam, _colPb, tp, form, _scenar)
    {
        // The base constructor receives a position shifted left by half the width, so _coordonnee
        // ends up at the figure's horizontal centre. For example, (300,200) places the picture box
        // at (250,200).
        listeImageARechercher = new List<Bitmap>();
        bmpARechercher = bmp;
        nbMaxRepetition = nbMax;
        // A null bitmap selects counter mode and stores a 1x1 bitmap, so later code can read
        // imageATrouver.Size without a null check. The image checks in reDraw, check and play
        // treat any image not larger than 1x1 as no image.
        if (bmp == null)
        {
            mode = modeAlternative.compteur;
            bmpARechercher = new Bitmap(1, 1);
            _ImageDefinie = false;
        }
        else
        {
            mode = modeAlternative.imagePresente;
            _ImageDefinie = true;
        }
        _analyseFormeExact = false;
        // The extreme points are the top corners of the tab, (40,1) and (60,1) with the default
        // size. They come from the static tabPoint, so generateTab must have run before the first
        // construction.
        ptExtremeGauche = tabPoint[2];
        ptExtremeDroite = tabPoint[3];
        // Renders right away, so the picture box gets its size and an image from the start.
        reDraw();
    }
    #endregion construction
    /// <summary>
    /// Redonne l'attribut ou settle l'attribut
    /// </summary>
    public int repetitionMax
    {
        get { return nbMaxRepetition; }
        set
        {
            // Only stores the count; the figure shows it after the next reDraw, and play compares
            // etatCompteur against it on each pass.
            nbMaxRepetition = value;
        }
    }
    /// <summary>
    /// Redonne l'attribut ou settle l'attribut
    /// </summary>
    public Bitmap imageATrouver
    {
        get
        {
            return bmpARechercher;
        }
        set
        {
            // Any assignment marks the image as defined, without changing the mode or redrawing.
            _ImageDefinie = true;
            bmpARechercher = value;
        }
    }
    /// <summary>
    /// Redonne vrai si on est en mode heure de passage.
    /// </summary>
    public bool estPassageHoraire
    {
        get { return mode == modeAlternative.passageHoraire; }
    }
    /// <summary>
    /// Redonne vrai si on est en mode durée de passage.
    /// </summary>
    public bool estPassageDuréeExécution
    {
        get
        {
            return mode == modeAlternative.passageDuréeExécution;
        }
    }
    /// <summary>
    /// Redonne vrai si on est en mode image multipleà rechercher.
    /// </summary>
    public bool estImagesMultiples
    {
        get
        {
            return mode == modeAlternative.imagesMultiples;
        }
    }
    /// <summary>
    /// Redonne vrai si on est en mode durée de passage.
    /// </summary>
    public bool estDureeDernierPassage
    {
        get { return mode == modeAlternative.dureeDernierPassage; }
    }
    /// <summary>
    /// Redonne vrai si on est en mode compteur.
    /// </summary>
    public bool estCompteur
    {
        get
        {
            return mode == modeAlternative.compteur;
        }
    }
    /// <summary>
    /// Redonne vrai si on est en mode image présente.
    /// </summary>
    public bool estImagePresente
    {
        get
        {
            return mode == modeAlternative.imagePresente;
        }
    }
    /// <summary>
    /// Redonne vrai si l'image est définie
    /// </summary>
    public bool bImageDefinie
    {
        get { return _ImageDefinie; }
    }
    /// <summary>
    /// Définit le mode d'action de l'Alternative comme mode passage horaire.
    /// </summary>
    /// <param name="horaireDebut">Heure de début</param>
    /// <param name="horaireFin">Heure de de fin</param>
    public void setPassageHoraire(DateTime horaireDebut, DateTime horaireFin)
    {
        // Both bounds are stored as given. play compares them with the current time moved onto the
        // same fixed day the pickers use, so both values are expected to lie on that day.
        mode = modeAlternative.passageHoraire;
        _horaireDebut = horaireDebut;
        _horaireFin = horaireFin;
    }
    /// <summary>
    ///  Définit le mode d'action de l'Alternative comme mode durée d'exécution.
    /// </summary>
    /// <param name="dureeMillisecond">Durée en seconde avant de sortir par Oui</param>
    public void setPassageDuréeExécution(long dureeMillisecond)
    {
        // play compares this value with elapsed TotalMilliseconds, so it is in milliseconds. For
        // example, 90000 keeps the node on Non for the first 90 s of run time.
        mode = modeAlternative.passageDuréeExécution;
        _dureeMillisecond = dureeMillisecond;
    }
    /// <summary>
    ///  Définit la liste des images à tester
    /// </summary>
    /// <param name="lstBmp"></param>
    public void setListeImages(List<Bitmap> lstBmp, bool analyseFormeExact, bool clickImage)
    {
        // Keeps the caller's list reference, so the later Add and RemoveAt calls from the editor
        // buttons act on that same list.
        mode = modeAlternative.imagesMultiples;
        listeImageARechercher = lstBmp;
        _analyseFormeExact = analyseFormeExact;
        _clickImage = clickImage;
    }
    /// <summary>
    /// Définit le mode d'action de l'Alternative comme mode compteur.
    /// </summary>
    /// <param name="value"></param>
    public void setCompteur(int value)
    {
        // Only switches mode and stores the maximum; etatCompteur is kept, so passes already
        // counted still count until reset().
        mode = modeAlternative.compteur;
        nbMaxRepetition = value;
    }
    /// <summary>
    /// Définit le mode d'action de l'Alternative comme mode image présente.
    /// </summary>
    /// <param name="value">Image à identifier</param>
    /// <param name="analyseFormeExact">Image à rechercher doit être analysée sous forme exacte</param>
    public void setImagePresente(Bitmap value, bool analyseFormeExact)
    {
        // The flag is set first. The parameterless overload then switches the mode, clears
        // resetTransition on the inputs and redraws, and only after that are the image and the
        // exactness flag stored.
        _ImageDefinie = true;
        setImagePresente();
        imageATrouver = value;
        _analyseFormeExact = analyseFormeExact;
    }
    /// <summary>
    /// Définit le mode d'action de l'Alternative comme mode image présente.
    /// </summary>
    public void setImagePresente()
    {
        mode = modeAlternative.imagePresente;
        // Every incoming transition gets resetTransition cleared each time this mode is chosen.
        foreach (Transition tr in listInput)
            tr.resetTransition = false;
        reDraw();
    }
    /// <summary>
    /// Définit le temps de passage par la transition non de manière à s'en servir dans la mode dureeDernierPassage
    /// </summary>
    /// <param name="dureeMillisecond"></param>
    public void setDureeDernierPassage(long dureeMillisecond)
    {
        // Reuses _dureeMillisecond as the waiting interval between two Oui exits, in milliseconds.
        mode = modeAlternative.dureeDernierPassage;
        _dureeMillisecond = dureeMillisecond;
    }
    /// <summary>
    /// Redraw de la figure
    /// </summary>
    public override void reDraw()
    {
        // Each call paints a fresh 100x100 ARGB bitmap and assigns it to pb.Image at the end.
        // Anything drawn directly on the previous image, such as drawLinkability highlights, is
        // therefore discarded.
        Bitmap bmp = new Bitmap(largeur, hauteur, PixelFormat.Format32bppArgb);
        pb.Size = bmp.Size;

        Graphics g = Graphics.FromImage(bmp);

        SolidBrush b = new SolidBrush(Color.Transparent);
        g.FillRectangle(b, new Rectangle(0, 0, largeur - 1, hauteur - 1));

        //filling
        SolidBrush s = new SolidBrush(Static.fondAlternative);
        // The fill uses the closed tabPointContours, while the outline is drawn later from the
        // open tabPoint. Both come from the same geometry.
        g.FillPolygon(s, tabPointContours);

        //dessin de condition
        Font font = new Font("Arial", 10);
        s = new SolidBrush(Color.Black);
        Bitmap bmpIcone;
        switch (mode)
        {
            //dessin du critère de compteur
            case modeAlternative.compteur:
                // The repetition icon comes from the Ressources folder under Static.rep, and its
                // top-left pixel colour is made transparent. The icon sits left of centre, and the
                // count is written to its right at (55,27) with the default size (Width/2+5,
                // Height/4+2).
                bmpIcone = new Bitmap(Static.rep + "/Ressources/Repetition.bmp");
                bmpIcone.MakeTransparent(bmpIcone.GetPixel(0, 0));
                g.DrawImage(bmpIcone, bmp.Size.Width / 2 - bmpIcone.Size.Width + 5, bmp.Size.Height / 4 - bmpIcone.Size.Height / 2 + 10);
                string nombrepetition = nbMaxRepetition.ToString();
                g.DrawString(nombrepetition, font, s, bmp.Size.Width / 2 + 5, bmp.Size.Height / 4 + 2);
                break;
            //dessin du critère de comparaison d'images multiples
            case modeAlternative.imagesMultiples:
                // The count of images is drawn only when both imageATrouver and the list are
                // non-null. It goes at the same (55,27) spot as the counter.
                Size tailleMax = new Size(25, 25);
                if (imageATrouver != null)
                {
                    if (listeImageARechercher != null)
                    {
                        // The bitmap drawn here is a new, empty one the size of the figure, so in
                        // this mode only the count text is visible.
                        bmpIcone = new Bitmap(bmp.Width, bmp.Height);
                        bmpIcone.MakeTransparent(bmpIcone.GetPixel(0, 0));
                        g.DrawImage(bmpIcone, bmp.Size.Width / 2 - bmpIcone.Size.Width + 5, bmp.Size.Height / 4 - bmpIcone.Size.Height / 2 + 10);
                        nombrepetition = listeImageARechercher.Count.ToString();
                        g.DrawString(nombrepetition, font, s, bmp.Size.Width / 2 + 5, bmp.Size.Height / 4 + 2);
                    }
                }
                break;
            //dessin du critère de comparaison d'images
            case modeAlternative.imagePresente:
                // A real image (both sides above 1 pixel) is scaled into a framed 25x25 box at
                // (38,18) with the default size: 50-12 and 25-12+5. Otherwise, the camera icon is
                // centred at about that place.
                tailleMax = new Size(25, 25);
                if (imageATrouver != null)
                {
                    if ((imageATrouver.Width > 1) && (imageATrouver.Height > 1))
                    {
                        bmpIcone = imageATrouver;
                        Point posImage = new Point(bmp.Size.Width / 2 - tailleMax.Width / 2, bmp.Size.Height / 4 - tailleMax.Height / 2 + 5);
                        g.DrawImage(bmpIcone, posImage.X, posImage.Y, tailleMax.Width, tailleMax.Height);
                        g.DrawRectangle(new Pen(s), posImage.X, posImage.Y, tailleMax.Width, tailleMax.Height);
                    }
                    else
                    {
                        bmpIcone = new Bitmap(Static.rep + "/Ressources/AppareilPhoto.bmp");
                        bmpIcone.MakeTransparent(bmpIcone.GetPixel(0, 0));
                        g.DrawImage(bmpIcone, bmp.Size.Width / 2 - bmpIcone.Size.Width / 2, bmp.Size.Height / 4 - bmpIcone.Size.Height / 2 + 5);
                    }
                }
                break;
            //dessin du critère de chronos
            case modeAlternative.passageDuréeExécution:
                // The chrono icon is centred horizontally in the upper quarter, 2 pixels above the
                // quarter line.
                bmpIcone = new Bitmap(Static.rep + "/Ressources/Chrono.bmp");
                bmpIcone.MakeTransparent(bmpIcone.GetPixel(0, 0));
                g.DrawImage(bmpIcone, bmp.Size.Width / 2 - bmpIcone.Size.Width / 2, bmp.Size.Height / 4 - bmpIcone.Size.Height / 2 - 2);
                // A null duration text becomes "". The text is centred with x = (100 - text
                // width)/2 + 1 and sits just above the middle line, at y = 50 - text height.
                string texte = Static.donneTexteDureeHMS(_dureeMillisecond) ?? "";
                Size tailleTexte = TextRenderer.MeasureText(texte, font);
                g.DrawString(texte, font, s, (largeur - tailleTexte.Width) / 2 + min, hauteur / 2 - tailleTexte.Height);
                break;
            //dessin du critère de durée entre deux passages
            case modeAlternative.passageHoraire:
                Font fontTimeFrame = new Font("Arial", 6);
                bmpIcone = new Bitmap(Static.rep + "/Ressources/Creneau.bmp");
                bmpIcone.MakeTransparent(bmpIcone.GetPixel(0, 0));
                g.DrawImage(bmpIcone, bmp.Size.Width / 2 - bmpIcone.Size.Width / 2, bmp.Size.Height / 4 - bmpIcone.Size.Height / 2 - 2);
                // Builds "De … à …". ToShortTimeString gives hours and minutes in the current
                // culture, and the seconds are appended padded to two digits, so 7 seconds becomes
                // ":07". The smaller 6-point font keeps both times inside the figure.
                texte = "De " + _horaireDebut.ToShortTimeString() + ":" + _horaireDebut.Second.ToString().PadLeft(2, '0');
                texte += " à ";
                texte += _horaireFin.ToShortTimeString() + ":" + _horaireFin.Second.ToString().PadLeft(2, '0');
                tailleTexte = TextRenderer.MeasureText(texte, fontTimeFrame);
                g.DrawString(texte, fontTimeFrame, s, (largeur - tailleTexte.Width) / 2 + min + 3, hauteur / 2 - tailleTexte.Height);
                break;
            //dessin du critère de durée de dernier passage par non
            case modeAlternative.dureeDernierPassage:
                bmpIcone = new Bitmap(Static.rep + "/Ressources/Chrono.bmp");
                bmpIcone.MakeTransparent(bmpIcone.GetPixel(0, 0));
                g.DrawImage(bmpIcone, bmp.Size.Width / 2 - bmpIcone.Size.Width / 2, bmp.Size.Height / 4 - bmpIcone.Size.Height / 2 - 2);
                // The same layout as the run-time mode, with a "W:" prefix in front of the
                // interval, so the two duration modes can be told apart on the diagram.
                texte = "W:" + Static.donneTexteDureeHMS(_dureeMillisecond);
                tailleTexte = TextRenderer.MeasureText(texte, font);
                g.DrawString(texte, font, s, (largeur - tailleTexte.Width) / 2 + min, hauteur / 2 - tailleTexte.Height);
                break;
        }
        // With the default size, the labels sit at (23,60) and (52,60): largeur/4-2, largeur/4*2+2
        // and hauteur/4*3 - decalageHaut. Integer division keeps 100/4*3 at 75.
        g.DrawString("Oui", font, s, largeur / 4 - 2, hauteur / 4 * 3 - decalageHaut);
        g.DrawString("Non", font, s, largeur / 4 * 2 + 2, hauteur / 4 * 3 - decalageHaut);

        Pen p = new Pen(Color.Black);
        // The open polyline draws the outer edges plus the horizontal middle line and the centre
        // divider that separate the Oui and Non triangles.
        g.DrawLines(p, tabPoint);
        //then draw if connection error
        if (montreZoneErreur)
        {
            // When error display is on, each unconnected part is painted red: the reception tab
            // when there is no input, and each exit triangle whose transition is null. The label
            // is written again on top because the red fill covers it.
            if (listInput.Count == 0)
            {
                s = new SolidBrush(Color.Red);
                g.FillPolygon(s, tabPointReception);
                Pen pe = new Pen(Color.Black);
                g.DrawPolygon(pe, tabPointReception);
            }
            if (_lienSortantOui == null)
            {
                s = new SolidBrush(Color.Red);
                g.FillPolygon(s, tabPointOui);
                Pen pe = new Pen(Color.Black);
                g.DrawPolygon(pe, tabPointOui);
                font = new Font("Arial", 10);
                SolidBrush bb = new SolidBrush(Color.Black);
                g.DrawString("Oui", font, bb, largeur / 4 - 2, hauteur / 4 * 3 - decalageHaut);
            }
            if (_lienSortantNon == null)
            {
                s = new SolidBrush(Color.Red);
                g.FillPolygon(s, tabPointNon);
                Pen pe = new Pen(Color.Black);
                g.DrawPolygon(pe, tabPointNon);
                font = new Font("Arial", 10);
                SolidBrush bb = new SolidBrush(Color.Black);
                g.DrawString("Non", font, bb, largeur / 4 * 2 + 2, hauteur / 4 * 3 - decalageHaut);
            }
            // In image mode without a usable image, the camera icon is loaded again only for its
            // size. A half-transparent red rectangle (alpha 125) then covers the place where
            // reDraw drew that icon.
            if (mode == modeAlternative.imagePresente)
                if ((imageATrouver.Size.Width <= 1) || (!(imageATrouver.Size.Height > 1)))
                {
                    bmpIcone = new Bitmap(Static.rep + "/Ressources/AppareilPhoto.bmp");
                    s = new SolidBrush(Color.FromArgb(125, Color.Red));
                    g.FillRectangle(s, new Rectangle(bmp.Size.Width / 2 - bmpIcone.Size.Width / 2, bmp.Size.Height / 4 - bmpIcone.Size.Height / 2 + 5, bmpIcone.Width, bmpIcone.Height));
                }

        }
        // While a link is being started, the still-free exit zones are shown as possible sources.
        // While a link is being ended, the reception tab is shown as a possible target.
        switch (compSouris)
        {
            case ComportementSouris.drawLinkabilityDeclencheur:
                if (_lienSortantOui == null)
                {
                    drawZone(g, tabPointOui, colorBorderPotentialLinkability, colorFillPotentialLinkability);
                    font = new Font("Arial", 10);
                    SolidBrush bb = new SolidBrush(Color.Black);
                    g.DrawString("Oui", font, bb, largeur / 4 - 2, hauteur / 4 * 3 - decalageHaut);
                }
                if (_lienSortantNon == null)
                {
                    drawZone(g, tabPointNon, colorBorderPotentialLinkability, colorFillPotentialLinkability);
                    font = new Font("Arial", 10);
                    SolidBrush bb = new SolidBrush(Color.Black);
                    g.DrawString("Non", font, bb, largeur / 4 * 2 + 2, hauteur / 4 * 3 - decalageHaut);
                }
                break;
            case ComportementSouris.drawLinkabilityReceveur:
                drawZone(g, tabPointReception, colorBorderPotentialLinkability, colorFillPotentialLinkability);
                break;
        }

        // The base reDraw runs after pb.Image has been replaced, so it works with the new figure.
        pb.Image = bmp;
        base.reDraw();
    }
    /// <summary>
    /// Donne la légende de la picture box
    /// </summary>
    /// <param name="pb"></param>
    /// <returns></returns>
    public string donneLegende(PictureBox pb)
    {
        // Builds the caption from the zoom flag rather than from the picture box mode. Without an
        // image, it asks for one.
        if (!bImageDefinie)
            return "Il faut indiquer une image à rechercher.";
        else
        {
            if (imageZoomee)
            {
                // The float cast keeps the ratio fractional before the multiplication by 100, and
                // the result is truncated. A 150x150 box and a 300x100 image give 50 and 150, so
                // the caption reads "Zoom : 50 %".
                int wzoom = (int)((float)pb.Size.Width / bmpARechercher.Size.Width * 100);
                int hzoom = (int)((float)pb.Size.Height / bmpARechercher.Size.Height * 100);
                int zoom = Math.Min(wzoom, hzoom);
                return "Zoom : " + zoom + " %";
            }
            else
                return "Pas de zoom";
        }
    }
    /// <summary>
    /// Mode défini pour l'alternative
    /// </summary>
    public modeAlternative Mode
    {
        get { return mode; }
    }
    /// <summary>
    /// Génère le dessin du contexte
    /// </summary>
    public override void drawContexte()
    {
        // The guard makes repeated calls do nothing while the panel is shown; changementBr clears
        // it before asking for a rebuild.
        if (contexteDrawn)
            return;
        contexteDrawn = true;
        int posTmp = drawContexteCheck();
        Label lbNomT1 = addLabel(0, posTmp + espaceEntreLigne, "Nom : ", Static.policeTitre1);
        Panel pnlTmp = addPanel(lbNomT1.Left + 5, lbNomT1.Top, "pnlTmp");
        // Typing in the name box updates nom straight away through tbNom_TextChanged.
        TextBox tbNomTexte = addInputBox(lbNomT1.Right + 5, posTmp + espaceEntreLigne, nom, colParam, "nomAlternative", Static.policeTitre1, widthName);
        tbNomTexte.TextChanged += tbNom_TextChanged;

        Label lbModeT1 = addLabel(0, lbNomT1.Location.Y + lbNomT1.Size.Height + espaceEntreLigne * 2, "L'alternative prendra la sortie \"OUI\" si :", Static.policeTitre2);

        // Six radio buttons go in pnlMode, one per mode. Each is checked from the matching est…
        // property, and all are wired to changementBr, which later reads their Checked state by
        // key.
        Panel pnlMode = addPanel(tbNomTexte.Location.X, lbModeT1.Location.Y + lbModeT1.Size.Height, "pnlMode");
        RadioButton rbCompteur = addRadioButton(0, 0, "on n'est pas passé plus d'un certains nombre de fois.", estCompteur, pnlMode.Controls, "rbCompteur", Static.policeTexte);
        rbCompteur.Click += changementBr;

        RadioButton rbImagePresente = addRadioButton(0, rbCompteur.Location.Y + rbCompteur.Size.Height, "l'image indiquée est présente", estImagePresente, pnlMode.Controls, "rbImageTrouvee", Static.policeTexte);
        rbImagePresente.Click += changementBr;

        RadioButton rbPassageHoraire = addRadioButton(0, rbImagePresente.Location.Y + rbImagePresente.Size.Height, "on est pendant le créneau horaire indiqué", estPassageHoraire, pnlMode.Controls, "rbPassageHoraire", Static.policeTexte);
        rbPassageHoraire.Click += changementBr;

        RadioButton rbPassageDuréeExecution = addRadioButton(0, rbPassageHoraire.Location.Y + rbPassageHoraire.Size.Height, "après une durée d'éxucution du scénario", estPassageDuréeExécution, pnlMode.Controls, "rbPassageDuréeExecution", Static.policeTexte);
        rbPassageDuréeExecution.Click += changementBr;

        RadioButton rbDureeDernierPassage = addRadioButton(0, rbPassageDuréeExecution.Location.Y + rbPassageDuréeExecution.Size.Height, "tous les certains temps", estDureeDernierPassage, pnlMode.Controls, "rbDureeDernierPassage", Static.policeTexte);
        rbDureeDernierPassage.Click += changementBr;
        RadioButton rbListeImageMultiple = addRadioButton(0, rbDureeDernierPassage.Location.Y + rbDureeDernierPassage.Size.Height, "présent dans la liste", estImagesMultiples, pnlMode.Controls, "rbListeImage", Static.policeTexte);
        rbListeImageMultiple.Click += changementBr;
        switch (mode)
        {
            case modeAlternative.compteur:
                Label lbRepetitionT2 = addLabel(0, pnlMode.Bottom + espaceEntreLigne, "Nombre de passages :", Static.policeTitre2);
                // The counter accepts 0 to 999 in steps of 1. A value of 0 makes play take Non on
                // every pass.
                NumericUpDown nupCompteur = addNumericUpDown(lbRepetitionT2.Location.X + lbRepetitionT2.Size.Width + 5, lbRepetitionT2.Location.Y, 0, 999, 1, repetitionMax, colParam, "nupCompteur", Static.policeTitre2Saisie);
                nupCompteur.Width = 80;
                setToolTip(nupCompteur, "Nombre de fois où le passage par cette alternative est autorisé");
                nupCompteur.ValueChanged += Alternative_nupCompteur_ValueChanged;
                // A hidden picture box of size 0 keeps the "pbImageATrouver" key present in
                // colParam in this mode as well.
                PictureBox pbImageATrouver = addPictureBox(0, 0, new Size(0, 0), imageATrouver, colParam, "pbImageATrouver");
                fInvoke.Invoke(new MethodInvoker(delegate { //thread graphique
                    pbImageATrouver.Visible = false;
                }));
                break;
            case modeAlternative.imagesMultiples:

                Label lbListImages = addLabel(0, pnlMode.Bottom + espaceEntreLigne, "Images à rechercher :", Static.policeTitre2);
                pbImageATrouver = addPictureBox(0, 0, new Size(0, 0), imageATrouver, colParam, "pbImageATrouver");
                fInvoke.Invoke(new MethodInvoker(delegate { //thread graphique
                    pbImageATrouver.Visible = false;
                }));

                // The thumbnail list is configured on the UI thread through fInvoke, and only then
                // filled by ListeImagesARechercherReload, which reads it back by the "lvListe"
                // key.
                ListView lvListe = addListView(espaceEntreLigne, lbListImages.Location.Y + espaceEntreLigne * 2, colParam, "lvListe");
                setToolTip(lvListe, "Liste des images");
                lvListe.LargeImageList = Tache.donneImgList();
                lvListe.View = View.Tile;
                lvListe.Sorting = SortOrder.None;
                lvListe.AutoArrange = false;
                lvListe.Click += LvListe_Click;
                lvListe.SelectedIndexChanged += LvListe_SelectedIndexChanged;
                fInvoke.Invoke(new MethodInvoker(delegate { //thread graphique
                    lvListe.TabIndex = 0;
                    lvListe.UseCompatibleStateImageBehavior = false;
                    lvListe.MultiSelect = false;
                    lvListe.HideSelection = false;
                }));
                ListeImagesARechercherReload();
                // "+" captures a new image. "-" stays hidden until a list item is selected,
                // because it removes the selected index.
                Button bPlus = addButton(lvListe.Location.X + lvListe.Width + 4, lvListe.Location.Y, "+", colParam, "btPlus");
                bPlus.Click += BtPlus_Click;
                Button bBtMoins = addButton(bPlus.Location.X, bPlus.Location.Y + bPlus.Height + 5, "-", colParam, "btMoins");
                bBtMoins.Click += BtMoins_Click;
                bBtMoins.Hide();

                Label lbrbMulImageEgal = addLabel(0, lvListe.Location.Y + lvListe.Size.Height + espaceEntreLigne, "Correspondance : ", Static.policeTitre2);
                Panel pnlCorresp = addPanel(indente, lbrbMulImageEgal.Bottom, "pnlImageExacte");
                // The exact/approximate pair uses the same panel key "pnlImageExacte" as the
                // single-image mode, so rbImageExacteOui_Click serves both modes.
                RadioButton rbCorrespExacteOui = addRadioButton(0, 0, "Exacte ", _analyseFormeExact, pnlCorresp.Controls, "rbImageExacteOui", Static.policeTexte);
                RadioButton rbCorrespExacteNon = addRadioButton(0, rbCorrespExacteOui.Bottom, "Approximative", !_analyseFormeExact, pnlCorresp.Controls, "rbImageExacteNon", Static.policeTexte);
                rbCorrespExacteOui.Click += rbImageExacteOui_Click;
                rbCorrespExacteNon.Click += rbImageExacteOui_Click;

                Label lbMulImageClick = addLabel(0, pnlCorresp.Location.Y + pnlCorresp.Size.Height + espaceEntreLigne, "Clicker : ", Static.policeTitre2);
                Panel pnlClickImage = addPanel(indente, lbMulImageClick.Bottom, "pnlImageClick");
                // Both "Clicker" radios call RbClickImageOui_Click, which reads only the Oui
                // button to set _clickImage.
                RadioButton rbMulImageClickOui = addRadioButton(0, 0, "Oui", _clickImage, pnlClickImage.Controls, "rbClickImageOui", Static.policeTexte);
                RadioButton rbMulImageClickNon = addRadioButton(0, rbMulImageClickOui.Bottom, "Non", !_clickImage, pnlClickImage.Controls, "rbClickImageNon", Static.policeTexte);
                rbMulImageClickOui.Click += RbClickImageOui_Click;
                rbMulImageClickNon.Click += RbClickImageOui_Click;
                break;
            case modeAlternative.imagePresente:
                Label lbImageATrouver = addLabel(0, pnlMode.Bottom + espaceEntreLigne, "Image à rechercher :", Static.policeTitre2);
                // A 150x150 preview of the image; clicking it toggles the zoom.
                pbImageATrouver = addPictureBox(indente, lbImageATrouver.Bottom + 2, new Size(150, 150), imageATrouver, colParam, "pbImageATrouver");
                Button bEditer = addButton(pbImageATrouver.Right + 5, pbImageATrouver.Top, "Editer", colParam, "bEditer");
                bEditer.Click += bEditer_Click;
                // Editer stays hidden while there is no real image. Alternative_bCapturer_Click
                // shows it once a capture succeeds.
                if ((imageATrouver.Size.Width <= 1) || (!(imageATrouver.Size.Height > 1)))
                {
                    fInvoke.Invoke(new MethodInvoker(delegate { //thread graphique
                        bEditer.Visible = false;
                    }));
                }

                fInvoke.Invoke(new MethodInvoker(delegate { //thread graphique
                    pbImageATrouver.BorderStyle = BorderStyle.FixedSingle;
                    // The tooltip differs depending on whether a real image (both sides above 1
                    // pixel) is already set.
                    if (imageATrouver.Size.Width > 1 && imageATrouver.Size.Height > 1)
                        setToolTip(pbImageATrouver, "Image à trouver pour l'alternative");
                    else
                        setToolTip(pbImageATrouver, "Capturez ou ajoutez une image pour l'alternative");
                }));
                // Applies the current zoom flag to the preview; the caption added next is built
                // from the same flag.
                gereZoomImage();
                Label lbLegendeImage = addLabel(pbImageATrouver.Location.X, pbImageATrouver.Location.Y + pbImageATrouver.Size.Height + 2, donneLegende(pbImageATrouver), "lbLegendePictureBox");
                lbLegendeImage.Font = new Font("Microsoft Sans Serif", 7.25f, FontStyle.Italic, GraphicsUnit.Point);
                pbImageATrouver.Click += pbImageATrouver_Click;
                Button bCapturer = addButton(lbLegendeImage.Location.X, lbLegendeImage.Location.Y + lbLegendeImage.Height + 2, "Capture d'écran", colParam, "bCapturer");
                bCapturer.Click += Alternative_bCapturer_Click;
                Button bOuvrir = addButton(bCapturer.Location.X + bCapturer.Width + 5, bCapturer.Location.Y, "Fichier", colParam, "bOuvrir");
                bOuvrir.Click += Alternative_bOuvrir_Click;
                // A hidden counter control is registered under "nupCompteur" without the
                // ValueChanged handler, so the counter value is kept in this mode.
                nupCompteur = addNumericUpDown(0, 0, 0, 10000, 1, repetitionMax, colParam, "nupCompteur");
                fInvoke.Invoke(new MethodInvoker(delegate { //thread graphique
                    nupCompteur.Visible = false;
                }));
                Label lbrbCorrespondance = addLabel(0, bCapturer.Location.Y + bCapturer.Size.Height + espaceEntreLigne, "Correspondance : ", Static.policeTitre2);
                Panel pnlImageExacte = addPanel(indente, lbrbCorrespondance.Bottom, "pnlImageExacte");
                RadioButton rbImageExacteOui = addRadioButton(0, 0, "Exacte ", _analyseFormeExact, pnlImageExacte.Controls, "rbImageExacteOui", Static.policeTexte);
                RadioButton rbImageExacteNon = addRadioButton(0, rbImageExacteOui.Bottom, "Approximative", !_analyseFormeExact, pnlImageExacte.Controls, "rbImageExacteNon", Static.policeTexte);
                rbImageExacteOui.Click += rbImageExacteOui_Click;
                rbImageExacteNon.Click += rbImageExacteOui_Click;

                break;
            case modeAlternative.passageDuréeExécution:
                // Both duration modes register their controls under "nupTiming" and
                // "lbTimingDuree". nupTiming_ValueChanged and generelbTiming therefore serve both
                // modes.
                Label lbDuréeEcouléeT2 = addLabel(0, pnlMode.Bottom + espaceEntreLigne, "Durée :", "lbTiming", Static.policeTitre2);
                NumericUpDownTiming nupDurée = addNumericUpDownTiming(lbDuréeEcouléeT2.Location.X + lbDuréeEcouléeT2.Size.Width + 5, lbDuréeEcouléeT2.Location.Y, 100, 1000000, 100, 1, colParam, "nupTiming", Static.policeTitre2Saisie);
                nupDurée.Size = new Size(60, nupDurée.Size.Height);
                // Loads the stored millisecond value into the control before its handler is
                // attached, so this initial load does not write it back.
                nupDurée.setTiming(_dureeMillisecond);
                Label lbConvertRes = addLabel(nupDurée.Left + nupDurée.Width + 5, nupDurée.Top, "s", "lbTimingDuree", Static.policeTitre2);
                // Called only after both the "nupTiming" control and the "lbTimingDuree" label
                // exist, because generelbTiming looks up both keys.
                generelbTiming();
                setToolTip(nupDurée, "Si oui : le processus est démarré depuis cette durée");
                nupDurée.ValueChanged += nupTiming_ValueChanged;
                break;
            case modeAlternative.dureeDernierPassage:
                Label lbDuréeEcouléeT3 = addLabel(0, pnlMode.Bottom + espaceEntreLigne, "Durée d'attente :", "lbTiming", Static.policeTitre2);
                NumericUpDownTiming nupDurée1 = addNumericUpDownTiming(lbDuréeEcouléeT3.Location.X + lbDuréeEcouléeT3.Size.Width + 5, lbDuréeEcouléeT3.Location.Y, 100, 1000000, 100, 1, colParam, "nupTiming", Static.policeTitre2Saisie);
                nupDurée1.Size = new Size(60, nupDurée1.Size.Height);
                nupDurée1.setTiming(_dureeMillisecond);
                Label lbConvertRes1 = addLabel(nupDurée1.Left + nupDurée1.Width + 5, nupDurée1.Top, "s", "lbTimingDuree", Static.policeTitre2);
                generelbTiming();
                setToolTip(nupDurée1, "Si oui : le temps à attendre pour sortir par Oui, prochain passage par non, jusqu'au nouveau temps");
                nupDurée1.ValueChanged += nupTiming_ValueChanged;
                break;
            case modeAlternative.passageHoraire:
                Label lbPassageHoraireT2 = addLabel(0, pnlMode.Bottom + espaceEntreLigne, "Créneau horaire :", Static.policeTitre2);
                Label lblHdebut = addLabel(indente, lbPassageHoraireT2.Bottom + 4, "Debut :", Static.policeTexte);
                DateTimePicker dtpHoraireDebut = addDateTimePicker(lblHdebut.Location.X + lblHdebut.Size.Width + espaceEntreLigne, lblHdebut.Location.Y, colParam, true, "dtpHoraireDebut", Static.policeTexte);
                // The picker is limited to one fixed day, from 00:00:00 to 23:59:59, so only the
                // time of day matters.
                dtpHoraireDebut.MinDate = new DateTime(1753, 1, 1, 0, 0, 0);
                dtpHoraireDebut.MaxDate = new DateTime(1753, 1, 1, 23, 59, 59);
                // A stored start outside that day is moved onto it, keeping its hour, minute and
                // second. Assigning a DateTimePicker Value outside MinDate/MaxDate throws
                // ArgumentOutOfRangeException.
                if ((_horaireDebut < dtpHoraireDebut.MinDate) || (_horaireDebut > dtpHoraireDebut.MaxDate))
                    _horaireDebut = new DateTime(1753, 1, 1, _horaireDebut.Hour, _horaireDebut.Minute, _horaireDebut.Second);
                fInvoke.Invoke(new MethodInvoker(delegate { //thread graphique
                    dtpHoraireDebut.Size = new Size(80, dtpHoraireDebut.Size.Height);
                    dtpHoraireDebut.Value = _horaireDebut;
                }));
                dtpHoraireDebut.ValueChanged += dtpHoraireDebut_ValueChanged;
                Label lblHfin = addLabel(indente, lblHdebut.Bottom + 4, "Fin :", Static.policeTexte);
                // The end picker is placed on the x of the start label, so both pickers line up.
                DateTimePicker dtpHoraireFin = addDateTimePicker(lblHdebut.Location.X + lblHdebut.Size.Width + espaceEntreLigne, lblHfin.Location.Y, colParam, true, "dtpHoraireFin", Static.policeTexte);
                dtpHoraireFin.MinDate = new DateTime(1753, 1, 1, 0, 0, 0);
                dtpHoraireFin.MaxDate = new DateTime(1753, 1, 1, 23, 59, 59);
                // The same move onto the fixed day as for the start. play builds the current time
                // on this day too, so the comparisons line up.
                if ((_horaireFin < dtpHoraireFin.MinDate) || (_horaireFin > dtpHoraireFin.MaxDate))
                    _horaireFin = new DateTime(1753, 1, 1, _horaireFin.Hour, _horaireFin.Minute, _horaireFin.Second);
                fInvoke.Invoke(new MethodInvoker(delegate { //thread graphique
                    dtpHoraireFin.Size = new Size(80, dtpHoraireFin.Size.Height);
                    dtpHoraireFin.Value = _horaireFin;
                }));
                dtpHoraireFin.ValueChanged += dtpHoraireFin_ValueChanged;
                break;
        }
        // The base class drawing runs after all mode-specific controls have been added.
        base.drawContexte();
    }

    private void Alternative_nupCompteur_ValueChanged(object sender, EventArgs e)
    {
        // The key check skips the update when no counter control is registered. The value is then
        // read as an int, and the figure is redrawn with the new count.
        if (colParam.ContainsKey("nupCompteur"))
        {
            repetitionMax = (int)((NumericUpDown)colParam["nupCompteur"]).Value;
            reDraw();
            base.drawContexte();
        }
    }

    private void Alternative_bOuvrir_Click(object sender, EventArgs e)
    {
        // Offers .bmp, .jpg and .jpeg files. The loaded file is shown in FormAfficheBitmap, where
        // a region is picked.
        OpenFileDialog fd = new OpenFileDialog();
        fd.Filter = "Image (*.bmp;*.jpg;*.jpeg)|*.bmp;*.jpg;*.jpeg";
        if (fd.ShowDialog() == DialogResult.OK)
        {
            Bitmap bmpFichier = new Bitmap(fd.FileName);
            FormAfficheBitmap fab = new FormAfficheBitmap(bmpFichier);
            bmpFichier.Dispose();
            if (fab.ShowDialog() == DialogResult.OK)
            {
                // On OK, the picked bitmap becomes the image. The mode switches to image presence,
                // keeping the current exactness, and the whole panel is rebuilt.
                imageATrouver = fab.bitmapSelectionnee;
                ((PictureBox)colParam["pbImageATrouver"]).Image = imageATrouver;
                setImagePresente(fab.bitmapSelectionnee, _analyseFormeExact);
                ((PictureBox)colParam["pbImageATrouver"]).BorderStyle = BorderStyle.FixedSingle;
                reloadContexteCrt();
            }
        }
    }

    private void Alternative_bCapturer_Click(object sender, EventArgs e)
    {
        // The main form is hidden while FormCapture is open and shown again afterwards, whatever
        // the result.
        fInvoke.Hide();
        FormCapture f = new FormCapture();
        if (f.ShowDialog() == DialogResult.OK)
        {
            ((PictureBox)colParam["pbImageATrouver"]).Image = f.bitmapSelectionnee;
            // On OK, the preview, mode and caption are updated, and Editer is shown because an
            // image now exists. Only the figure is redrawn; the panel is not rebuilt.
            setImagePresente(f.bitmapSelectionnee, _analyseFormeExact);
            ((PictureBox)colParam["pbImageATrouver"]).BorderStyle = BorderStyle.FixedSingle;
            ((Label)colParam["lbLegendePictureBox"]).Text = donneLegende(((PictureBox)colParam["pbImageATrouver"]));
            ((Button)colParam["bEditer"]).Visible = true;
            reDraw();
        }
        fInvoke.Show();
    }
    private void RbClickImageOui_Click(object sender, EventArgs e)
    {
        // Shared by the Oui and Non radios: the Oui button's Checked state decides _clickImage. If
        // that button is missing from "pnlImageClick", an exception is thrown.
        RadioButton rbv = (RadioButton)((Panel)colParam["pnlImageClick"]).Controls["rbClickImageOui"];
        if (rbv != null)
        {
            if (rbv.Checked)
            {
                _clickImage = true;
            }
            else
            {
                _clickImage = false;
            }
        }
        else throw new Exception("Erreur !");
    }

    private void BtMoins_Click(object sender, EventArgs e)
    {
        ListView lv = (ListView)colParam["lvListe"];
        // The selected index matches the index in listeImageARechercher, because the list view is
        // filled in list order with sorting off. With no selection, nothing happens.
        if (lv.SelectedIndices.Count > 0)
        {
            int i = lv.SelectedIndices[0];
            listeImageARechercher.RemoveAt(i);
            reloadContexteCrt();
            reDraw();
        }
    }

    private void BtPlus_Click(object sender, EventArgs e)
    {
        fInvoke.Hide();

        // A debutCapture order is posted to Static.listeOrdre before the capture dialog opens.
        Static.listeOrdre.ajouter(new Ordre(CodeOrdre.debutCapture));
        FormCapture f = new FormCapture();
        if (f.ShowDialog() == DialogResult.OK)
        {
            Bitmap bmp = f.bitmapSelectionnee;
            // A null capture is stored as a 1x1 bitmap. play only searches images larger than 1x1,
            // so that entry never matches.
            if (bmp == null)
                bmp = new Bitmap(1, 1);
            listeImageARechercher.Add(bmp);
        }
        fInvoke.Show();
        // The panel and the figure are refreshed even when the dialog was cancelled.
        reloadContexteCrt();
        reDraw();
    }

    /// <summary>
    /// Reveals the "-" button on the first selection change; nothing here hides it again.
    /// </summary>
    private void LvListe_SelectedIndexChanged(object sender, EventArgs e)
    {
        ((Button)colParam["btMoins"]).Show();
    }

    private void LvListe_Click(object sender, EventArgs e)
    {
    }
    /// <summary>
    /// Recharge les images à rechercher dans la liste images
    /// </summary>
    private void ListeImagesARechercherReload()
    {
        // A new 32x32, 32-bit ImageList is built from the list on each call. Item i uses image
        // index i.
        ListView lv = (ListView)colParam["lvListe"];
        int i = 0;
        ImageList img = new ImageList();
        img.ColorDepth = ColorDepth.Depth32Bit;
        img.ImageSize = new Size(32, 32);
        for (i = 0; i < listeImageARechercher.Count; i++)
        {
            img.Images.Add(listeImageARechercher[i]);
        }
        lv.LargeImageList = img;
        //fill list
        for (i = 0; i < listeImageARechercher.Count; i++)
        {
            // Invoke runs synchronously on the form's UI thread, so the delegate reads i before
            // the loop increments it. The third item is therefore "Image 2" with image index 2.
            fInvoke.Invoke(new MethodInvoker(delegate { //thread graphique
                ListViewItem li = new ListViewItem("Image " + i, i);
                lv.Items.Add(li);
            }));
        }
    }

    private void bEditer_Click(object sender, EventArgs e)
    {
        fInvoke.Hide();
        // The current image is opened in FormEditBitmapcs. Whatever imageEditee holds after
        // ShowDialog becomes the new image, and the mode is set to image presence.
        FormEditBitmapcs f = new FormEditBitmapcs(bmpARechercher);
        f.ShowDialog();
        Bitmap b = f.imageEditee;
        ((PictureBox)colParam["pbImageATrouver"]).Image = b;
        setImagePresente(b, _analyseFormeExact);
        ((PictureBox)colParam["pbImageATrouver"]).BorderStyle = BorderStyle.FixedSingle;
        ((Label)colParam["lbLegendePictureBox"]).Text = donneLegende(((PictureBox)colParam["pbImageATrouver"]));
        this.reDraw();
        fInvoke.Show();
    }

    private void tbNom_TextChanged(object sender, EventArgs e)
    {
        // The name is read back by its key on every keystroke, and a contexteDrawn order is posted
        // to Static.listeOrdre.
        nom = colParam["nomAlternative"].Text;
        Static.listeOrdre.ajouter(new Ordre(CodeOrdre.contexteDrawn));
    }
    private void dtpHoraireFin_ValueChanged(object sender, EventArgs e)
    {
        // The picker value lies on the fixed day set by MinDate/MaxDate, so play can compare it
        // directly. The figure is redrawn to show the new window.
        _horaireFin = ((DateTimePicker)colParam["dtpHoraireFin"]).Value;
        reDraw();
        base.drawContexte();
    }

    private void dtpHoraireDebut_ValueChanged(object sender, EventArgs e)
    {
        // Same handling as for the end time: store, redraw the "De … à …" text, and let the base
        // class refresh.
        _horaireDebut = ((DateTimePicker)colParam["dtpHoraireDebut"]).Value;
        reDraw();
        base.drawContexte();
    }

    private void nupTiming_ValueChanged(object sender, EventArgs e)
    {
        // The key check skips the read when no timing control is registered. donneMillisecond
        // gives the value in milliseconds, which the caption and the figure then show.
        if (colParam.ContainsKey("nupTiming"))
        {
            _dureeMillisecond = ((NumericUpDownTiming)colParam["nupTiming"]).donneMillisecond();
            generelbTiming();
            reDraw();
        }
        base.drawContexte();
    }

    private void generelbTiming()
    {
        ((Label)colParam["lbTimingDuree"]).Text = ((NumericUpDownTiming)colParam["nupTiming"]).donneLibelleLong();
    }

    private void rbImageExacteOui_Click(object sender, EventArgs e)
    {
        // One handler for both radios: the Oui button's Checked state sets _analyseFormeExact. It
        // reads "pnlImageExacte", which both image modes register.
        RadioButton rbv = (RadioButton)((Panel)colParam["pnlImageExacte"]).Controls["rbImageExacteOui"];
        if (rbv.Checked)
        {
            _analyseFormeExact = true;
        }
        else
        {
            _analyseFormeExact = false;
        }
        base.drawContexte();
    }
    /// <summary>
    /// Changement du zoom de l'image
    /// </summary>
    private void gereZoomImage()
    {
        PictureBox pb = (PictureBox)colParam["pbImageATrouver"];
        // With a real image, the flag switches between Zoom (fit to box) and Normal (actual pixel
        // size). With no real image, the box always uses Zoom.
        if (imageATrouver.Size.Width > 1 && imageATrouver.Height > 1)
            if (imageZoomee)
            {
                pb.SizeMode = PictureBoxSizeMode.Zoom;
            }
            else
            {
                pb.SizeMode = PictureBoxSizeMode.Normal;
            }
        else
            pb.SizeMode = PictureBoxSizeMode.Zoom;
    }
    /// <summary>
    /// Reaction zoom image
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    private void pbImageATrouver_Click(object sender, EventArgs e)
    {
        // Toggles the flag, applies it to the preview, and refreshes the caption so it shows the
        // zoom percentage or "Pas de zoom".
        if (imageZoomee)
        {
            imageZoomee = false;
        }
        else
        {
            imageZoomee = true;
        }
        gereZoomImage();
        ((Label)colParam["lbLegendePictureBox"]).Text = donneLegende(((PictureBox)colParam["pbImageATrouver"]));
    }
    /// <summary>
    /// Reaction sur le changement de bouton radio pour changer le mode de l'alternative
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected override void changementBr(object sender, EventArgs e)
    {
        // Clicks that arrive while the panel is not drawn are ignored. Clearing the flag lets the
        // drawContexte inside reloadContexteCrt rebuild the panel for the new mode.
        if (contexteDrawn)
        {
            contexteDrawn = false;
            // The radios are tested in a fixed order: list, counter, image, time window, interval.
            // If none of these is checked, the run-time duration mode is chosen. Each branch also
            // posts its own order code.
            if (((RadioButton)colParam["pnlMode"].Controls["rbListeImage"]).Checked)
            {
                Static.listeOrdre.ajouter(new Ordre(CodeOrdre.alternative_ListeImages));
                // Reuses the existing list and flags, so switching away and back keeps the images.
                setListeImages(listeImageARechercher, _analyseFormeExact, _clickImage);
            }
            else
            {
                if (((RadioButton)colParam["pnlMode"].Controls["rbCompteur"]).Checked)
                {
                    Static.listeOrdre.ajouter(new Ordre(CodeOrdre.alternative_Compteur));
                    setCompteur(nbMaxRepetition);
                }
                else
                {
                    if (((RadioButton)colParam["pnlMode"].Controls["rbImageTrouvee"]).Checked)
                    {
                        Static.listeOrdre.ajouter(new Ordre(CodeOrdre.alternative_Image));

                        // A previously defined image is kept, together with its exactness.
                        // Otherwise only the mode changes.
                        if (bImageDefinie)
                            setImagePresente(imageATrouver, _analyseFormeExact);
                        else
                            setImagePresente();
                    }
                    else
                        if (((RadioButton)colParam["pnlMode"].Controls["rbPassageHoraire"]).Checked)
                    {
                        // Reapplies the stored bounds, so earlier settings survive mode switches.
                        setPassageHoraire(_horaireDebut, _horaireFin);
                        Static.listeOrdre.ajouter(new Ordre(CodeOrdre.alternative_Horaire));
                    }
                    else
                    {
                        if (((RadioButton)colParam["pnlMode"].Controls["rbDureeDernierPassage"]).Checked)
                        {
                            // Both duration modes reuse the same _dureeMillisecond, so switching
                            // between them carries the value over.
                            setDureeDernierPassage(_dureeMillisecond);
                            Static.listeOrdre.ajouter(new Ordre(CodeOrdre.alternative_Duree));
                        }
                        else
                        {
                            setPassageDuréeExécution(_dureeMillisecond);
                            Static.listeOrdre.ajouter(new Ordre(CodeOrdre.alternative_Timing));
                        }
                    }
                }
            }
            reloadContexteCrt();
            reDraw();
        }
    }

    public override void reloadContexteCrt()
    {
        // Remembers the scroll position and tears the panel down, lets pending messages run,
        // resets the scroll, rebuilds, and finally scrolls to the bottom. drawContexte returns
        // immediately while contexteDrawn is true.
        Static.listeOrdre.ajouter(new Ordre(CodeOrdre.memoScroll));
        this.leaveContexte();
        Application.DoEvents();
        Static.listeOrdre.ajouter(new Ordre(CodeOrdre.unScroll));
        Application.DoEvents();
        this.drawContexte();
        Static.listeOrdre.ajouter(new Ordre(CodeOrdre.scollToBottom));
    }
    /// <summary>
    /// Modes d'action de l'alternative
    /// </summary>
    public enum modeAlternative
    {
        /// <summary>
        /// save writes these integer values as &lt;mode&gt;, so changing them changes the meaning
        /// of numbers already written.
        /// </summary>
        compteur = 1, imagePresente = 2, passageHoraire = 3, passageDuréeExécution = 4, dureeDernierPassage = 5, imagesMultiples = 6
    }
    #region Interface
    /// <summary>
    /// Lien sortant oui
    /// </summary>
    public bool lienSortantUtiliseOui
    {
        // True once a transition is attached to the Oui exit; estLinkableDeclencheurOui then
        // refuses further links there.
        get { return _lienSortantOui != null; }
    }
    /// <summary>
    /// Lien sortant oui
    /// </summary>
    public Transition lienSortantOui
    {
        get { return _lienSortantOui; }
    }
    /// <summary>
    /// Lien sortant non
    /// </summary>
    public bool lienSortantUtiliseNon
    {
        get { return _lienSortantNon != null; }
    }
    /// <summary>
    /// Lien sortant non
    /// </summary>
    public Transition lienSortantNon
    {
        get { return _lienSortantNon; }
    }
    /// <summary>
    /// Donne les coordonnées du point d'ouput de la transition 1 dans des coordonnées absolues
    /// </summary>
    private Point donnePointOutputOui()
    {
        // The output anchor is the midpoint of the Oui triangle's outer edge (1,50)-(50,99), which
        // is (25,74) with the default size, offset by the picture box location.
        return new Point(pb.Location.X + (tabPointOui[1].X + tabPointOui[0].X) / 2, pb.Location.Y + (tabPointOui[1].Y + tabPointOui[0].Y) / 2);
    }
    /// <summary>
    /// Donne les coordonnées du point d'ouput de la transition 2 dans des coordonnées absolues
    /// </summary>
    private Point donnePointOutputNon()
    {
        // The mirrored anchor for Non: the midpoint of (99,50)-(50,99) is (74,74), offset by the
        // picture box location.
        return new Point(pb.Location.X + (tabPointNon[1].X + tabPointNon[0].X) / 2, pb.Location.Y + (tabPointNon[1].Y + tabPointNon[0].Y) / 2);
    }
    /// <summary>
    /// Attache la sortie de la transition si le click est dans la zone declencheur
    /// </summary>
    /// <param name="tr">Lien à attacher</param>
    /// <param name="click">Position de la souris</param>
    /// <returns></returns>
    public override Point attacherOutput(Transition tr, Point click)
    {
        // The Oui zone is tested before the Non zone, and an occupied zone never matches. A click
        // on no free exit returns (-1,-1) and attaches nothing.
        if (estLinkableDeclencheur(click))
        {
            if (estLinkableDeclencheurOui(click))
            {
                _lienSortantOui = tr;
                return donnePointOutputOui();
            }
            if (estLinkableDeclencheurNon(click))
            {
                _lienSortantNon = tr;
                return donnePointOutputNon();
            }
        }
        return new Point(-1, -1);
    }
    /// <summary>
    /// Zone propice à des comportements graphiques
    /// </summary>
    /// <returns></returns>
    public override void makeOutputRedrawLinkability()
    {
        // Forwards the request to each connected outgoing transition; a missing exit is skipped.
        if (_lienSortantOui != null)
            _lienSortantOui.makeOutputRedrawLinkability();
        if (_lienSortantNon != null)
            _lienSortantNon.makeOutputRedrawLinkability();
    }
    /// <summary>
    /// Attache une transition entrante à la zone (si possible redonnne le point à attacher, sinon (-1,-1)
    /// </summary>
    /// <param name="transition">Transition entrante</param>
    /// <param name="click">Position de la souris</param>
    /// <returns></returns>
    public override Point attacherInput(Transition tr, Point click)
    {
        // The click position is ignored: the transition is always added. Its entry point comes
        // from its index after redrawPositionTransitionEntrant has spread the inputs out.
        listInput.Add(tr);
        redrawPositionTransitionEntrant();
        return donneEntree(listInput.IndexOf(tr));
    }
    /// <summary>
    /// Vrai si la zone est sensible au click de la souris en mode reception
    /// </summary>
    /// <returns></returns>
    public override bool estLinkableReception(Point pt)
    {
        // The tab accepts at most 20 incoming transitions; from the twentieth on, it no longer
        // counts as a target.
        if (listInput.Count >= 20)
            return false;
        return Static.pointDansTableau(tabPointReception, pt);
    }
    /// <summary>
    /// Detruis la zone
    /// </summary>
    public override void remove(Scenario scenar)
    {
        // The loop ends only if each Transition.remove takes itself out of listInput, because the
        // loop always removes element 0.
        while (listInput.Count > 0)
            listInput[0].remove(scenar);
        if (lienSortantUtiliseOui)
            lienSortantOui.remove(scenar);
        if (lienSortantUtiliseNon)
            lienSortantNon.remove(scenar);
        base.remove(scenar);
    }
    /// <summary>
    /// Vrai si la zone est sensible au click de la souris en mode emission
    /// </summary>
    /// <returns></returns>
    private bool estLinkableDeclencheurOui(Point pt)
    {
        // An exit that already has a link is never linkable, whatever the point.
        if (lienSortantUtiliseOui)
            return false;
        return Static.pointDansTableau(tabPointOui, pt);
    }
    /// <summary>
    /// Vrai si la zone est sensible au click de la souris en mode emission
    /// </summary>
    /// <returns></returns>
    private bool estLinkableDeclencheurNon(Point pt)
    {
        if (lienSortantUtiliseNon)
            return false;
        return Static.pointDansTableau(tabPointNon, pt);
    }
    /// <summary>
    /// Vrai si la zone est sensible au click de la souris en mode emission
    /// </summary>
    /// <returns></returns>
    public override bool estLinkableDeclencheur(Point pt)
    {
        // True if the point is in either free exit triangle.
        return estLinkableDeclencheurOui(pt) || estLinkableDeclencheurNon(pt);
    }
    /// <summary>
    /// Déplace les entrées sorties au mieux
    /// </summary>
    protected override void moveLinkability()
    {
        // After a move, each connected output is re-anchored at the midpoint of its exit before
        // the base class moves the inputs.
        if (lienSortantUtiliseOui)
            lienSortantOui.setPositionInitiale(donnePointOutputOui());
        if (lienSortantUtiliseNon)
            lienSortantNon.setPositionInitiale(donnePointOutputNon());
        base.moveLinkability();
    }
    /// <summary>
    /// Donne la figure de la zone
    /// </summary>
    /// <returns></returns>
    protected override Point[] tabPointContour()
    {
        // The same shared static contour that pointContours returns.
        return tabPointContours;
    }

    /// <summary>
    /// Déconnecte une transition sortante
    /// </summary>
    /// <param name="tr"></param>
    public override void unsetTransitionSortant(Transition tr)
    {
        // Both fields are checked, so the matching exit is cleared. A transition attached to
        // neither exit leaves both unchanged.
        if (tr == _lienSortantOui) _lienSortantOui = null;
        if (tr == _lienSortantNon) _lienSortantNon = null;
    }

    /// <summary>
    /// These flags record which exit drawLinkability has highlighted, so repeated mouse moves over
    /// the same zone do not repaint it.
    /// </summary>
    private bool drawedOui = false;
    private bool drawedNon = false;
    /// <summary>
    /// Methode pour gérer les liens potentiels
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="e"></param>
    protected override void pb_MouseMove(object sender, MouseEventArgs e)
    {
        Point pt = new Point(e.X, e.Y);
        // Leaving both exit zones clears the flags, so the next entry into a zone paints its
        // highlight again.
        if (!estLinkableDeclencheur(pt))
        {
            drawedOui = false;
            drawedNon = false;
        }
        base.pb_MouseMove(sender, e);
    }

    protected override void pb_MouseLeave(object sender, EventArgs e)
    {
        drawedOui = false;
        drawedNon = false;
        base.pb_MouseLeave(sender, e);
    }

    public override void drawLinkability(Point pt)
    {
        if (estLinkableDeclencheur(pt))
        {
            // The highlight is painted directly on the current pb.Image. When moving from Non to
            // Oui, reDraw first restores a clean figure to wipe the other highlight, and the label
            // is rewritten in pale turquoise.
            if ((estLinkableDeclencheurOui(pt)) && (!drawedOui))
            {
                if (drawedNon)
                {
                    this.reDraw();
                    drawedNon = false;
                }
                Bitmap bmp = this.pb.Image;
                Graphics g = Graphics.FromImage(bmp);
                SolidBrush crtBrush = new SolidBrush(colorFillLinkability);
                g.FillPolygon(crtBrush, tabPointOui);
                Pen p = new Pen(colorBorderLinkability);
                g.DrawPolygon(p, tabPointOui);
                Font font = new Font("Arial", 10);
                SolidBrush bb = new SolidBrush(Color.PaleTurquoise);
                drawedOui = true;
                g.DrawString("Oui", font, bb, largeur / 4 - 2, hauteur / 4 * 3 - decalageHaut);
                this.pb.Image = bmp;
                base.reDraw();
            }
            if ((estLinkableDeclencheurNon(pt)) && (!drawedNon))
            {
                // The mirror case: coming from Oui, the figure is redrawn before the Non triangle
                // is highlighted.
                if (drawedOui)
                {
                    this.reDraw();
                    drawedOui = false;
                }
                Bitmap bmp = this.pb.Image;
                Graphics g = Graphics.FromImage(bmp);
                SolidBrush crtBrush = new SolidBrush(colorFillLinkability);
                g.FillPolygon(crtBrush, tabPointNon);
                Pen p = new Pen(colorBorderLinkability);
                g.DrawPolygon(p, tabPointNon);

                Font font = new Font("Arial", 10);
                SolidBrush bb = new SolidBrush(Color.PaleTurquoise);
                drawedNon = true;
                g.DrawString("Non", font, bb, largeur / 4 * 2 + 2, hauteur / 4 * 3 - decalageHaut);

                this.pb.Image = bmp;
                base.reDraw();
            }
        }

        if (estLinkableReception(pt))
        {
            // The reception highlight is guarded by the base linkabilityDrawed flag, so it is
            // painted once per hover.
            if (!linkabilityDrawed)
            {
                Bitmap bmp = this.pb.Image;
                Graphics g = Graphics.FromImage(bmp);
                SolidBrush crtBrush = new SolidBrush(colorFillLinkability);
                g.FillPolygon(crtBrush, tabPointReception);
                Pen p = new Pen(colorBorderLinkability);
                g.DrawPolygon(p, tabPointReception);
                linkabilityDrawed = true;
                this.pb.Image = bmp;
                base.reDraw();
            }
        }
    }

    #endregion Interface
    #region Check
    /// <summary>
    /// Verifie le composant
    /// </summary>
    /// <returns></returns>
    public override List<InfoCheck> check()
    {
        // The shared list is cleared and rebuilt on each call. The ok entry is added only when no
        // problem was found: missing input, a missing exit, or image mode without a real image.
        listeTextCheck.Clear();
        if (listInput.Count == 0)
            listeTextCheck.Add(new InfoCheck(this, false, Static.dicoInfoCheck[InfoCheck.CodeCheck.pasEntrant]));
        if (_lienSortantOui == null)
            listeTextCheck.Add(new InfoCheck(this, false, Static.dicoInfoCheck[InfoCheck.CodeCheck.pasSortantOui]));
        if (_lienSortantNon == null)
            listeTextCheck.Add(new InfoCheck(this, false, Static.dicoInfoCheck[InfoCheck.CodeCheck.pasSortantNon]));
        if (mode == modeAlternative.imagePresente)
            if ((imageATrouver.Size.Width <= 1) || (!(imageATrouver.Size.Height > 1)))
                listeTextCheck.Add(new InfoCheck(this, false, Static.dicoInfoCheck[InfoCheck.CodeCheck.pasDImagePourCondition]));
        if (listeTextCheck.Count == 0)
            listeTextCheck.Add(new InfoCheck(this, true, Static.dicoInfoCheck[InfoCheck.CodeCheck.ok]));
        return listeTextCheck;
    }
    #endregion Check
    #region sauvegarde
    /// <summary>
    /// Sauvegarde le composant
    /// </summary>
    /// <param name="sw">Flux d'écriture</param>
    /// <param name="indice">Indice d'écriture</param>
    public override void save(StreamWriter sw, int indice)
    {
        //begin keys
        saveEntete(sw, indice);
        //important
        base.save(sw, indice);
        /**********************/
        /* Zone de sauvegarde */
        /**********************/
        sw.WriteLine("<mode>" + ((int)mode).ToString() + "</mode>");
        // Only the current mode's settings are written. The times use the DateTime's default
        // string form, and the images go through the Static helpers under the "bmpARechercher"
        // tag.
        switch (mode)
        {
            case modeAlternative.compteur:
                // Only the maximum is written; the runtime etatCompteur is not part of the saved
                // state.
                sw.WriteLine("<nbMaxRepetition>" + nbMaxRepetition + "</nbMaxRepetition>");
                break;
            case modeAlternative.imagesMultiples:
                Static.saveListImage(sw, listeImageARechercher, "bmpARechercher");
                sw.WriteLine("<_analyseFormeExact>" + _analyseFormeExact.ToString() + "</_analyseFormeExact>");
                sw.WriteLine("<_clickImage>" + _clickImage.ToString() + "</_clickImage>");
                break;
            case modeAlternative.imagePresente:
                Static.saveImage(sw, bmpARechercher, "bmpARechercher");
                sw.WriteLine("<_analyseFormeExact>" + _analyseFormeExact.ToString() + "</_analyseFormeExact>");
                break;
            case modeAlternative.passageDuréeExécution:
                sw.WriteLine("<_dureeMillisecond>" + _dureeMillisecond.ToString() + "</_dureeMillisecond>");
                break;
            case modeAlternative.passageHoraire:
                sw.WriteLine("<_horaireDebut>" + _horaireDebut + "</_horaireDebut>");
                sw.WriteLine("<_horaireFin>" + _horaireFin + "</_horaireFin>");
                break;
            case modeAlternative.dureeDernierPassage:
                sw.WriteLine("<_dureeMillisecond>" + _dureeMillisecond.ToString() + "</_dureeMillisecond>");
                break;
        }
        //end keys
        saveBasDePage(sw, indice);
    }
    #endregion sauvegarde
    #region play
    /// <summary>
    /// Execute le composant
    /// </summary>
    /// <returns>Le composant suivant éventuel</returns>
    public override ComposantMacro play(Scenario scenar)
    {
        // The node name is shown first, whatever the mode.
        scenar.InfoAfficheTexte(nom);
        switch (mode)
        {
            case modeAlternative.compteur:

                // With nbMaxRepetition 3, passes 1 to 3 take Oui as etatCompteur becomes 1, 2 and
                // 3. Every later pass takes Non until reset() sets the counter back to 0.
                if (etatCompteur < nbMaxRepetition)
                {
                    etatCompteur++;
                    return lienSortantOui;
                }
                else
                {
                    return lienSortantNon;
                }
            case modeAlternative.imagesMultiples:
                //on fait des captures d'écran
                Bitmap bmpScreen = scenar.takeScreenShot();
                for (int j = 0; j < listeImageARechercher.Count; j++)
                {
                    if ((listeImageARechercher[j].Size.Width > 1) && (listeImageARechercher[j].Height > 1))
                    {
                        Point pt = CaptureScreen.rechercheBmp(bmpScreen, listeImageARechercher[j], _analyseFormeExact);
                        // An X of -1 from rechercheBmp means not found.
                        if (pt.X != -1)
                        {
                            // The click point is offset by half the image size: a match at
                            // (200,120) with a 40x20 image gives (220,130). When _clickImage is
                            // set, the cursor moves there and a left down/up pair is sent, with 50
                            // ms pauses.
                            pt.X = pt.X + listeImageARechercher[j].Size.Width / 2;
                            pt.Y = pt.Y + listeImageARechercher[j].Size.Height / 2;
                            if (_clickImage)
                            {
                                Tache.SetCursorPos(pt.X, pt.Y);
                                Thread.Sleep(50);
                                Tache.mouse_event(MouseCommand.MOUSEEVENTF_LEFTDOWN, 0, 0, 0, 0);
                                Thread.Sleep(50);
                                Tache.mouse_event(MouseCommand.MOUSEEVENTF_LEFTUP, 0, 0, 0, 0);
                            }
                            // The screenshot is disposed on both exits, the match and the no-match
                            // path.
                            bmpScreen.Dispose();
                            return lienSortantOui;
                        }
                    }
                }
                bmpScreen.Dispose();
                return lienSortantNon;
            case modeAlternative.imagePresente:
                //si les dimensions de l'image sont < 1 alors sens des x saute !
                if (_ImageDefinie && imageATrouver.Size.Width > 1 && imageATrouver.Size.Height > 1)
                {
                    // A single search on a fresh screenshot, which is disposed before choosing the
                    // exit. Without a defined real image, Non is taken without any search.
                    bmpScreen = scenar.takeScreenShot();
                    bool imageTrouvee = CaptureScreen.rechercheBmp(bmpScreen, imageATrouver, _analyseFormeExact).X != -1;
                    bmpScreen.Dispose();
                    if (imageTrouvee)
                    {
                        return lienSortantOui;
                    }
                    else
                        return lienSortantNon;
                }
                else
                    return lienSortantNon;
            case modeAlternative.dureeDernierPassage:
                // After construction or reset(), dernierPassageOui is at year 1, so the elapsed
                // time exceeds any duration and the first pass takes Oui.
                TimeSpan ts = (DateTime.Now - dernierPassageOui);
                if (ts.TotalMilliseconds <= _dureeMillisecond)
                {
                    // The remaining time is attached to the Non link, rounded to 2 decimals in the
                    // largest fitting unit. With 90000 ms and 30000 elapsed, 60000 is left and
                    // shows "1 m ". With 45000 left, it shows "45 s ".
                    long tempsRestant = _dureeMillisecond - (long)ts.TotalMilliseconds;
                    string temp = "";
                    if (tempsRestant >= 3600000)
                        temp = (Math.Round((double)tempsRestant / 3600000, 2)).ToString() + " h ";
                    else if (tempsRestant >= 60000)
                        temp = (Math.Round((double)tempsRestant / 60000, 2)).ToString() + " m ";
                    else
                        temp = (Math.Round((double)tempsRestant / 1000, 2)).ToString() + " s ";
                    lienSortantNon.setComplementMessage(temp);
                    return lienSortantNon;
                }
                else
                {
                    // Only an Oui pass restarts the waiting window.
                    dernierPassageOui = DateTime.Now;
                    return lienSortantOui;
                }
            case modeAlternative.passageDuréeExécution:
                // Elapsed time is measured from Static.depart. At exactly the duration, the node
                // still takes Non.
                ts = (DateTime.Now - Static.depart);
                if (ts.TotalMilliseconds <= _dureeMillisecond)
                {
                    return lienSortantNon;
                }
                else
                {
                    return lienSortantOui;
                }

            case modeAlternative.passageHoraire:
                DateTime tCrt = DateTime.Now;
                // The current time of day is moved onto the same fixed day as the pickers' values,
                // so only hours, minutes and seconds are compared.
                DateTime tempsCrt = new DateTime(1753, 1, 1, tCrt.Hour, tCrt.Minute, tCrt.Second);
                if (_horaireFin > _horaireDebut)
                {
                    // A normal window with inclusive bounds: from 08:00 to 12:00, 08:00 and 12:00
                    // both take Oui, and 12:01 takes Non.
                    if ((tempsCrt >= _horaireDebut) && (tempsCrt <= _horaireFin))
                        return lienSortantOui;
                    else
                        return lienSortantNon;
                }
                else
                {
                    // When the end is not after the start, the window wraps past midnight: from
                    // 22:00 to 06:00, 23:00 and 03:00 take Oui, and 12:00 takes Non. Equal bounds
                    // make every time take Oui.
                    if ((tempsCrt >= _horaireDebut) || (tempsCrt <= _horaireFin))
                        return lienSortantOui;
                    else
                        return lienSortantNon;
                }
            default:
                // Any other mode value takes Non.
                return lienSortantNon;
        }
    }
    /// <summary>
    /// Draw la légende dans la zone text
    /// </summary>
    /// <param name="lblLegende">Zone de legende</param>
    public override void drawLegende(Label lblLegende)
    {
        switch (mode)
        {
            case modeAlternative.compteur:
                // The counter text depends on the maximum: at 0, it states that Non is always
                // taken.
                if (nbMaxRepetition > 0)
                    lblLegende.Text = "L'alternative '" + nom + "' est un compteur de répétition.\nSi elle n'est pas remise à zéro par une transition had oc, lors de ses " + this.nbMaxRepetition + " première(s) interprétations(s), elle sortira sur le lien 'oui'. Pour toutes les suivantes, elle sortira sur le lien 'non'.";
                else
                    lblLegende.Text = "L'alternative '" + nom + "' est un compteur de répétition.\nSon nombre de répétition étant de 0, systèmatiquement le lien 'non' sera emprunté.";
                break;
            case modeAlternative.imagePresente:
                lblLegende.Text = "L'alternative '" + nom + "' sortira sur le lien 'oui' si elle identifie l'image présentée. Elle sortira sur le lien 'non' si la recherche échoue.";
                break;
            case modeAlternative.passageDuréeExécution:
                lblLegende.Text = "L'alternative '" + nom + "' sortira sur le lien 'oui' après " + Static.donneTexteDureeLong(_dureeMillisecond).Trim() + " d'exécution totale du scénario, sinon elle sortira sur le lien 'non'.";
                break;
            case modeAlternative.dureeDernierPassage:
                // imagesMultiples has no case here, so in that mode the label keeps its previous
                // text.
                lblLegende.Text = "L'alternative '" + nom + "' sortira sur le lien 'oui' tous les " + Static.donneTexteDureeLong(_dureeMillisecond).Trim() + " d'exécution.";
                break;
            case modeAlternative.passageHoraire:
                lblLegende.Text = "L'alternative '" + nom + "' sortira sur le lien 'oui' entre " + _horaireDebut.ToShortTimeString() + " et " + _horaireFin.ToShortTimeString() + ", sinon elle sortira sur le lien 'non'.";
                break;
        }
    }
    #endregion play
    #region récursion
    /// <summary>
    /// Reset l'état de l'Alternative
    /// </summary>    
    public override void reset()
    {
        // Restores the runtime state used by play: the pass counter and the start of the interval
        // window, which makes the next dureeDernierPassage pass take Oui.
        this.etatCompteur = 0;
        dernierPassageOui = new DateTime(1, 1, 1, 0, 0, 0);
    }
    /// <summary>
    /// Donne la largeur de descendance
    /// </summary>
    public override int largeurDescendance()
    {
        // An unused branch counts at least 1 and the two branches add up. Two free leaf branches
        // give 2, one gives 1, and no connected exit gives 0.
        descendanceCalculée = true;
        int max = 0;
        if (_lienSortantOui != null)
        {
            // Branches whose descendance is already used are skipped, so shared or looping paths
            // are not counted twice.
            if (!_lienSortantOui.descendanceUtilisée())
            {
                max = Math.Max(1, _lienSortantOui.largeurDescendance());
            }
        }
        if (_lienSortantNon != null)
        {
            if (!_lienSortantNon.descendanceUtilisée())
            {
                max += Math.Max(1, _lienSortantNon.largeurDescendance());
            }
        }
        return max;
    }
    /// <summary>
    /// Donne la hauteur de l'élément
    /// </summary>
    public override int donneHauteur()
    {
        // Always the static figure height, 100.
        return hauteur;
    }
    /// <summary>
    /// Redonne les descendants dans la liste de descendance
    /// </summary>
    /// <param name="ts"></param>
    public override void inscritDescendance(SimuClickGraph.TabStructure ts)
    {
        if (!descendanceCalculée)
        {
            // The flag is set before recursing, so a cycle that leads back here stops at the check
            // above.
            descendanceCalculée = true;
            List<ComposantMacro> descendance = new List<ComposantMacro>();
            //attention oui : transition de sortie oui
            if (lienSortantUtiliseOui)
            {
                // A destination whose descendance is already computed is not listed again.
                ComposantMacro cmo = _lienSortantOui.donneDestination();
                if (!cmo.estDescendanceCalculée)
                    descendance.Add(cmo);
            }
            //attention non : transition de sortie non
            if (lienSortantUtiliseNon)
            {
                ComposantMacro cmn = _lienSortantNon.donneDestination();
                if (!cmn.estDescendanceCalculée)
                    descendance.Add(cmn);
            }
            // The heirs are recorded first; then each one writes its own descendance in turn.
            ts.ajouteHeritier(this, descendance);
            for (int i = 0; i < descendance.Count; i++)
            {
                descendance[i].inscritDescendance(ts);
            }
        }
    }
    /// <summary>
    /// Définit si les transitions indiquées sont vides
    /// </summary>
    public override bool ManqueTransitionEntrant
    {
        // True when no transition comes in; check() reports the same condition.
        get { return listInput.Count == 0; }
    }
    /// <summary>
    /// Définit si les transitions indiquées sont vides
    /// </summary>
    public override bool ManqueTransitionSortant
    {
        // True when either exit is still unconnected.
        get { return (_lienSortantNon == null || _lienSortantOui == null); }
    }
    #endregion récursion

}
