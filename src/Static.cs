/*
 * Holds shared state and helpers used through static access: component fill colours and fonts,
 * licence text, legend icon bitmaps, keyboard scan-code labels, template file lists, and geometry,
 * duration-formatting, tag-scanning, XPath and image-serialisation utilities. Every member is
 * static, so a value set here is seen by every caller. initTabTouche must run before
 * dicoCodeTouche, its two reverse dictionaries, dicoInfoCheck, the template lists or the colour
 * mode of NextColor are used, and genereDicoBitmapIcone must run before dicoIconeBitmap is read.
 * The icon builder draws with point helpers from Alternative, Declencheur and GardaVel.Action,
 * which is aliased as Action so that it does not resolve to System.Action. Images go to XML as
 * base64 PNG through saveImage and saveListImage and come back through bitmapFromString, and
 * points go out through savePoint and come back through pointFromXml.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Xml.XPath;
using System.Xml;
using System.Windows.Forms;
using System.IO;
using System.Drawing.Imaging;
using System.Management;
using Action = GardaVel.Action;

/// <summary>
/// The class itself is not marked static, but it only has static members, so no caller needs an
/// instance.
/// </summary>
class Static
{
    #region Echelle

    /// <summary>
    /// Fill colours for the legend icons drawn in genereDicoBitmapIcone. fondTerminalExterieur
    /// fills the outer disc of the Terminal icon and fondTerminalIntern fills the inner disc.
    /// </summary>
    public static Color fondAlternative = Color.LightSalmon;
    public static Color fondDeclencheur = Color.Beige;
    public static Color fondTerminalExterieur = Color.DarkGray;
    public static Color fondTerminalIntern = Color.DarkViolet;
    public static Color fondAction = Color.Wheat;

    #endregion

    #region Licence

    /// <summary>
    /// Read once, when description is built during static field initialisation, so changing it
    /// later at run time does not change the text already stored in description.
    /// </summary>
    public static float nbMinutesFree = 10;

    #endregion

    #region BOUH La grosse base de légendes

    /// <summary>
    /// Keys are "Alternative", "Declencheur", "Terminal" and "Action". The field stays null until
    /// genereDicoBitmapIcone runs, and each call to that method replaces it with a new dictionary.
    /// </summary>
    public static Dictionary<string, Bitmap> dicoIconeBitmap;

    /// <summary>
    /// Builds one bitmap per component kind. Each one follows the same steps: create the bitmap,
    /// get a Graphics on it, fill the background, fill the shape's polygon in its colour, draw a
    /// black outline over it, and store the bitmap under its key. Because the dictionary is
    /// recreated at the start, calling the method again does not hit duplicate-key errors from Add.
    /// </summary>
    public static void genereDicoBitmapIcone()
    {
        dicoIconeBitmap = new Dictionary<string, Bitmap>();

        Point[] tabPointBrut;
       
        #region Alternative
        
        // These sizes are shared by the Alternative, Declencheur and Terminal icons, which are all
        // 22 by 22 pixels. pixelBordure is also reused as the inset of the Terminal ellipse and is
        // passed to the Action contour helper.
        int pixelBordure = 1;
        int largeur = 22;
        int hauteur = 22;
        int penteCote = 2;
        Bitmap bmpAlternative = new Bitmap(largeur, hauteur);
        // The raw points are kept for the outline drawn with DrawLines. The polygon that is filled
        // comes from Alternative.donneTabPointContour, which derives it from these same points.
        tabPointBrut = Alternative.donneTabPoint(pixelBordure, largeur, hauteur, penteCote);
        
        Graphics g = Graphics.FromImage(bmpAlternative);

        SolidBrush brushFondTransparent = new SolidBrush(Color.Transparent);
        g.FillRectangle(brushFondTransparent, new Rectangle(0, 0, hauteur - 1, largeur - 1));
        Point[] tabPoints = Alternative.donneTabPointContour(tabPointBrut);
        SolidBrush brushFondAlternative = new SolidBrush(fondAlternative);
        // The fill is drawn before the outline so that the black border stays on top. DrawLines
        // only joins consecutive points, so the outline closes only if the point array repeats its
        // first point at the end.
        g.FillPolygon(brushFondAlternative, tabPoints);

        // This one pen is reused for the Declencheur and Action outlines further down.
        Pen penBorder = new Pen(Color.Black);
        g.DrawLines(penBorder, tabPointBrut);

        dicoIconeBitmap.Add("Alternative", bmpAlternative);

        #endregion
 
        #region Déclencheur

        int areteHori = 5;
        int penteCoteDeclencheur = 10;
        Bitmap bmpDeclencheur = new Bitmap(largeur, hauteur);
        // Unlike the Alternative icon, the same point array is used both for the fill and for the
        // outline. The literal 0 is passed where the other shapes pass pixelBordure.
        tabPointBrut = Declencheur.donneTabPointContour(areteHori, 0, largeur, hauteur, penteCoteDeclencheur);
        g = Graphics.FromImage(bmpDeclencheur);
        brushFondTransparent = new SolidBrush(Color.Transparent);
        g.FillRectangle(brushFondTransparent, new Rectangle(0, 0, hauteur - 1, largeur - 1));
        brushFondAlternative = new SolidBrush(fondDeclencheur);
        g.FillPolygon(brushFondAlternative, tabPointBrut);
        g.DrawLines(penBorder, tabPointBrut);

        dicoIconeBitmap.Add("Declencheur", bmpDeclencheur);

        #endregion

        #region Terminal

        Bitmap bmpTerminal = new Bitmap(largeur, hauteur);
        // With the 22 by 22 size, minCoté is 11, the centre of the bitmap. minCotéInterne is 11 *
        // 3 / 7, which integer division makes 4.
        int minCoté = Math.Min(largeur, hauteur)/2;
        int minCotéInterne = minCoté*3 / 7;
        g = Graphics.FromImage(bmpTerminal);
        SolidBrush brushCarreExt = new SolidBrush(fondTerminalExterieur);
        // The outer disc is inset by one pixel on each side and is 22 - 3 = 19 pixels wide, so it
        // spans pixels 1 to 20.
        g.FillEllipse(brushCarreExt, new Rectangle(pixelBordure, pixelBordure, bmpTerminal.Width - pixelBordure * 3, bmpTerminal.Height - pixelBordure * 3));
        g.DrawEllipse(new Pen(Color.Black), new Rectangle(pixelBordure, pixelBordure, bmpTerminal.Width - pixelBordure * 3, bmpTerminal.Height - pixelBordure * 3));
        SolidBrush brushCarreInt = new SolidBrush(fondTerminalIntern);
        // The inner disc is the square (11 - 4, 11 - 4, 8, 8), which is (7, 7, 8, 8). This centres
        // it on pixel 11.
        g.FillEllipse(brushCarreInt, new Rectangle(minCoté-minCotéInterne, minCoté-minCotéInterne, minCotéInterne*2, minCotéInterne*2));
        g.DrawEllipse(new Pen(Color.Black), new Rectangle(minCoté - minCotéInterne, minCoté - minCotéInterne, minCotéInterne * 2, minCotéInterne * 2));

        dicoIconeBitmap.Add("Terminal", bmpTerminal);

        #endregion

        #region Action

        // The Action icon is wider than the others, 46 by 22. The literal 34 and
        // taillePointeAction are passed through to Action.generePointContours unchanged.
        int largeurAction = 46;
        int hauteurAction = 22;
        int taillePointeAction = 4;
        Bitmap bmpAction = new Bitmap(largeurAction, hauteurAction);
        tabPoints = Action.generePointContours(largeurAction, hauteurAction, pixelBordure, 34, taillePointeAction);
        g = Graphics.FromImage(bmpAction);
        brushFondTransparent = new SolidBrush(Color.Transparent);
        g.FillRectangle(brushFondTransparent, new Rectangle(0, 0, largeurAction - 1, hauteurAction - 1));
        brushFondAlternative = new SolidBrush(fondAction);
        g.FillPolygon(brushFondAlternative, tabPoints);
        // The same contour array fills and outlines the shape, and the border pen is drawn last so
        // that it stays visible.
        g.DrawLines(penBorder, tabPoints);

        dicoIconeBitmap.Add("Action", bmpAction);
        #endregion
    }

    /// <summary>
    /// The first command-line argument is taken as the program path. rep, its directory, is the
    /// base that initTabTouche prepends to the "/Ressources/..." template paths.
    /// </summary>
    public static string exePath = System.Environment.GetCommandLineArgs()[0];
    public static string rep = System.IO.Path.GetDirectoryName(exePath);

    /// <summary>
    /// These fonts are created once during static initialisation and shared by every user. A caller
    /// that disposes one would leave every other holder with a disposed font. policeMenu2 and
    /// policeMenu3 are built with the same family and size.
    /// </summary>
    public static Font policeTitre1 = new Font("Microsoft Sans Serif", 12, FontStyle.Bold, GraphicsUnit.Point);
    public static Font policeTitre2 = new Font("Microsoft Sans Serif", 10, FontStyle.Underline, GraphicsUnit.Point);
    public static Font policeTitre2Saisie = new Font("Microsoft Sans Serif", 10, GraphicsUnit.Point);
    public static Font policeTexte = new Font("Microsoft Sans Serif", 8, GraphicsUnit.Point);
    
    public static Font policeErreur = new Font("Microsoft Sans Serif", 8, FontStyle.Italic, GraphicsUnit.Point);
    public static Font policeLégende = new Font("Microsoft Sans Serif", 6.5F, FontStyle.Italic, GraphicsUnit.Point);

    public static Font policeMenu1 = new Font("Comic sans ms", 14);
    public static Font policeMenu2 = new Font("Comic sans ms", 12);
    public static Font policeMenu3 = new Font("Comic sans ms", 12);
    

    /// <summary>
    /// Envoie vrai si un segment croise l'autre segment ou s'il a le même ptV1
    /// </summary>
    ///                   |U2
    ///                   |
    ///       V1 _________|U1      __ V2
    /// 
    public static bool intersectionVecteur(Point ptV1, Point ptV2, Point ptU1, Point ptU2)
    {
        // Works on the direction vector of each segment (end minus start). Segments whose vector
        // has X = 0 count as vertical, and this includes zero-length segments. When neither
        // segment is vertical, both are treated as lines y = m x + b and the crossing x is tested
        // against the overlap of the two x-ranges. Example: V (0,0)-(4,4) and U (0,4)-(4,0) give
        // slopes 1 and -1 and intercepts 0 and 4, so x = (4 - 0) / (1 + 1) = 2, which lies in [0,
        // 4] and returns true.
        Point vecV = donneVecteur(ptV1, ptV2);

        Point vecU = donneVecteur(ptU1, ptU2);

        if (vecV.X != 0 && vecU.X != 0)
        {
            float pentV = (float)vecV.Y / vecV.X;
            float pentU = (float)vecU.Y / vecU.X;

            float b1 = ptV1.Y - pentV * ptV1.X;
            float b2 = ptU1.Y - pentU * ptU1.X;
            // Parallel case. The segments intersect only if they lie on the same line (equal
            // intercepts) and their x-ranges touch. The slopes and intercepts are floats compared
            // with ==, so only exactly equal values count as parallel.
            if (pentV == pentU)
                return b1 == b2 && Math.Max(ptV1.X, ptV2.X) >= Math.Min(ptU1.X, ptU2.X) && Math.Min(ptV1.X, ptV2.X) <= Math.Max(ptU1.X, ptU2.X);
            float x = (b2 - b1) / (pentV - pentU);
            // Because neither segment is vertical, a crossing x that lies inside both x-ranges is
            // enough to put the point on both segments, so y is not checked.
            return x >= Math.Max(Math.Min(ptV1.X, ptV2.X), Math.Min(ptU1.X, ptU2.X)) && x <= Math.Min(Math.Max(ptV1.X, ptV2.X), Math.Max(ptU1.X, ptU2.X));
        }
        else
        {
            if (vecV.X == 0 && vecU.X == 0)
            {
                // Both segments are vertical. They can only meet on a shared X, and then the test
                // is whether their Y intervals overlap.
                if (ptU1.X != ptV1.X)
                {
                    return false;
                }
                else
                {
                    // The three tests cover the two ways the Y intervals can overlap: one of V's
                    // ends lies inside U, or V strictly encloses U.
                    if (ptV1.Y >= Math.Min(ptU1.Y, ptU2.Y) && ptV1.Y <= Math.Max(ptU1.Y, ptU2.Y))
                        return true;
                    else
                        if (ptV2.Y >= Math.Min(ptU1.Y, ptU2.Y) && ptV2.Y <= Math.Max(ptU1.Y, ptU2.Y))
                            return true;
                        else
                            if (Math.Min(ptV1.Y, ptV2.Y) < Math.Min(ptU1.Y, ptU2.Y) && Math.Max(ptV1.Y, ptV2.Y) > Math.Max(ptU1.Y, ptU2.Y))
                                return true;
                            else
                                return false;
                }
            }
            else
                if (vecV.X == 0)
                {
                    // Only V is vertical. yU is the height of U's line at V's X. The segments meet
                    // when that X is inside U's x-range and yU is inside V's y-range.
                    float yU = ptU1.Y + (float)vecU.Y * (ptV1.X - ptU1.X) / vecU.X;
                    if (ptV1.X >= Math.Min(ptU1.X, ptU2.X) && ptV1.X <= Math.Max(ptU1.X, ptU2.X) && yU >= Math.Min(ptV1.Y, ptV2.Y) && yU <= Math.Max(ptV1.Y, ptV2.Y))
                        return true;
                    else
                        return false;
                }
                else
                    return intersectionVecteur(ptU1, ptU2, ptV1, ptV2);
        }
        return false;
    }

    /// <summary>
    /// Returns B minus A, the vector that goes from ptA to ptB.
    /// </summary>
    public static Point donneVecteur(Point ptA, Point ptB) { return new Point(ptB.X - ptA.X, ptB.Y - ptA.Y); }

    /// <summary>
    /// Formats a duration in milliseconds as [H:]MM:SS.s. Hours appear only from one hour up and
    /// are not padded. Minutes and seconds are padded to two digits. Seconds are rounded to one
    /// decimal and printed with the current culture's decimal separator. Example: 3725400 gives 1
    /// hour with 125400 left, then 2 minutes with 5400 left, then 5.4 s, so the result is
    /// "1:02:05.4".
    /// </summary>
    public static string donneTexteDureeHMS(decimal valeur)
    {
        string temps = "";
        if (valeur >= 3600000)
        {
            int heures = (int)Math.Truncate(valeur / 3600000);
            temps += heures + ":";
            valeur -= heures * 60 * 1000 * 60;
        }
        else
            temps += "";

        // When fewer than 60000 ms remain, "00:" is still written, so the minutes field is always
        // present. For example, 5000 ms gives "00:05".
        if (valeur >= 60000)
        {
            int minutes = (int)Math.Truncate(valeur / 60000);
            if (minutes < 10) temps += "0";
            temps += minutes + ":";
            valeur -= minutes * 1000 * 60;
        }
        else
            temps += "00:";

        // Math.Round is applied to a decimal value before the cast, so the rounding to one tenth
        // happens in decimal and the result is then held as a float.
        float secondes = (float)Math.Round(valeur / 1000, 1);
        if (secondes < 10) temps += "0";
        temps += secondes;

        return temps;
    }

    /// <summary>
    /// Grows rect in place, through ref because Rectangle is a struct, until it reaches pt. When pt
    /// is left of or above the rectangle, the origin moves and the size grows by the same amount,
    /// so the right and bottom edges stay where they were. When pt is past the right or bottom
    /// edge, only the size changes, and pt ends up exactly on that edge. Example: (10,10,5,5) with
    /// pt (3,20) becomes X = 3, Width = 12, then Height = 20 - 10 = 10, giving (3,10,12,10).
    /// </summary>
    public static void etendreRectangleToPoint(ref Rectangle rect, Point pt)
    {
        if (pt.X < rect.X)
        {
            int decalageX = rect.X - pt.X;
            rect.X = pt.X;
            rect.Width += decalageX;
        }
        if (pt.Y < rect.Y)
        {
            int decalageY = rect.Y - pt.Y;
            rect.Y = pt.Y;
            rect.Height += decalageY;
        }
        // This check runs after a possible left-side move and uses the updated rect.X, so both
        // adjustments on one axis cannot both apply.
        if (pt.X > rect.X + rect.Width)
        {
            rect.Width = pt.X - rect.X;
        }
        if (pt.Y > rect.Y + rect.Height)
        {
            rect.Height = pt.Y - rect.Y;
        }
    }

    /// <summary>
    /// Compact "Hh MMm SSs" form of a millisecond duration. Hours and minutes are left out while
    /// they are zero. Minutes are padded only when hours are shown. Seconds are padded whenever
    /// some part comes before them. Examples: 45000 gives "45s", 65000 gives "1m 05s", and 3725400
    /// gives "1h 02m 05.4s", with the decimal separator taken from the current culture.
    /// </summary>
    public static string donneTexteDuree(decimal valeur)
    {
        int heures = (int)Math.Truncate(valeur / 3600000);
        int minutes = (int)Math.Truncate((valeur - heures * 3600000) / 60000);
        float secondes = (float)Math.Round((valeur - heures * 3600000 - minutes * 60000) / 1000, 1);
        string texte = "";
        if (heures > 0)
            texte = heures + "h ";
        if (minutes > 0 || heures > 0)
        {
            if (heures > 0 && minutes <= 9)
                texte = texte + "0" + minutes + "m ";
            else
                texte = texte + minutes + "m ";
        }
        if (secondes < 10 && texte != "")
            texte = texte + "0" + secondes + "s";
        else
            texte = texte + secondes + "s";
        return texte;
    }

    /// <summary>
    /// Long French wording with plural words above 1: "heures", "minutes", "secondes". Seconds are
    /// left out when they are exactly 0 and another part is present, but a zero duration still
    /// gives "0 seconde ". Every part ends with a space, so the text always has a trailing space.
    /// Examples: 61000 gives "1 minute 1 seconde " and 120000 gives "2 minutes ".
    /// </summary>
    public static string donneTexteDureeLong(decimal valeur)
    {
        int heures = (int)Math.Truncate(valeur / 3600000);
        int minutes = (int)Math.Truncate((valeur - heures * 3600000) / 60000);
        float secondes = (float)Math.Round((valeur - heures * 3600000 - minutes * 60000) / 1000, 1);
        string texte = "";
        if (heures > 1)
            texte = heures + " heures ";
        else if (heures > 0)
            texte = heures + " heure ";
        if (minutes > 1)
            texte = texte + minutes + " minutes ";
        else if (minutes == 1)
            texte = texte + minutes + " minute ";
        // The test is secondes > 1, so 1.5 s is written in the plural and exactly 1 s in the
        // singular.
        if (secondes > 1)
            texte = texte + secondes + " secondes ";
        else if (secondes > 0 || texte == "")
            texte = texte + secondes + " seconde ";
        return texte;
    }

    public static string addressServeur = "www.alletor.example";
    public static string typelicence = "SimulMe1";
    public static string version = "1.3";
    public static string nomLogiciel = "Simul'Me";
    public static string societe = "AlleTor, Martin Paul";
    /// <summary>
    /// This is captured when the class's static fields are initialised. Without a static
    /// constructor, that happens no later than the first use of a static field, not necessarily at
    /// program start.
    /// </summary>
    public static DateTime depart = DateTime.Now;
    /// <summary>
    /// This is built once from nbMinutesFree and addressServeur. Static field initialisers run in
    /// textual order, so both fields must stay declared above this one: moved below, they would
    /// still be 0 and null when the text is built.
    /// </summary>
    public static string description = "Logiciel de scénarisation d'actions utilisateur.\n" +
        "Un usage non attibué  à une licence est limité à des scénarios de " + nbMinutesFree + " minutes. " + 
        "Pour acquérir une licence d'usage complète, rendez vous sur '"+addressServeur+"'.\n" +
        "Tout dommage (logique, physique, perte de données, financier,...) pouvant résulter de l'utilisation " +
        "de ce logiciel, est à la responsabilité exclusive de l'utilisateur.";

    #endregion

    /// <summary>
    /// Maps each check code to its display label. It is filled by initTabTouche and is null before
    /// that.
    /// </summary>
    public static Dictionary<InfoCheck.CodeCheck, string> dicoInfoCheck;
    public static ParametreApplication Parametre;

    #region Gestion des couleurs des composants selon l'enregistrement
    /// <summary>
    /// Must equal the length of tabColor, because NextColor wraps indices with % nbColor.
    /// </summary>
    static int nbColor = 15;
    private static Color[] tabColor;

    /// <summary>
    /// While false, NextColor returns black and never touches tabColor. Switching it on before
    /// initTabTouche has allocated tabColor would make NextColor dereference null.
    /// </summary>
    private static bool modeColor = false;

    public static void setModeColor(bool mode)
    {
        modeColor = mode;
    }
    
    
    /// <summary>
    /// Cycles through the 15 colours by index. For example, indice 17 gives 17 % 15 = 2, which is
    /// blue. The index must be non-negative, because C# % keeps the sign: -1 % 15 is -1, which is
    /// outside the array.
    /// </summary>
    public static Color NextColor(int indice)
    {
        if (modeColor)
        {
            return tabColor[indice % nbColor];
        }
        else
        {
            return Color.Black;
        }
    } 
    #endregion

    #region dico et liste

    /// <summary>
    /// Keyed by the CodeClavier value (scanCodes plus flag). The same label is stored under two
    /// flag values per key, and some scan codes carry two different labels depending on the flag.
    /// </summary>
    public static Dictionary<CodeClavier, string> dicoCodeTouche;
    /// <summary>
    /// Label-to-code reverse lookups. The "Paire" dictionary receives the codes at even positions
    /// of dicoCodeTouche's key order and the "Impaire" dictionary the codes at odd positions. With
    /// entries added in pairs, they hold the first and the second code of each pair.
    /// </summary>
    public static Dictionary<string, CodeClavier> dicoCodeToucheInversePaire;
    
    public static Dictionary<string, CodeClavier> dicoCodeToucheInverseImpaire;

    /// <summary>
    /// Initialise les dictionnaires pour les codes clavier et leurs libellés
    /// </summary>
    public static void initTabTouche()
    {
        // Besides key labels, this method also builds the template lists, the colour table and
        // dicoInfoCheck. Every collection is created anew, so calling it again does not raise
        // duplicate-key errors. The five paths here line up by index with the five descriptions
        // that follow, so the two lists must keep the same order and length.
        listeNomDeFichierPreconçu = new List<string>();
        listeNomDeFichierPreconçu.Add(rep + "/Ressources/vierge.scn");
        listeNomDeFichierPreconçu.Add(rep + "/Ressources/defaut.scn");
        listeNomDeFichierPreconçu.Add(rep + "/Ressources/compteur.scn");
        listeNomDeFichierPreconçu.Add(rep + "/Ressources/ScenarY.scn");
        listeNomDeFichierPreconçu.Add(rep + "/Ressources/attenteImage.scn");


        // Entry i describes the template at listeNomDeFichierPreconçu[i].
        listeCommentairesFichiersPreConçu = new List<string>();
        listeCommentairesFichiersPreConçu.Add("Fichier vierge : des tutoriaux à partir de ce modèle sur WWW.ALLETOR.EXAMPLE\n\n" +
            "Véritable bac à sable pour réaliser n'importe quel scénario.");
        listeCommentairesFichiersPreConçu.Add("Scénario minimal : des tutoriaux à partir de ce modèle sur WWW.ALLETOR.EXAMPLE\n" +
            " Scénario idéal pour tester les fonctionnalités d'enregistrement et de répétitions.\n\nIl ne reste plus pas qu'à ajouter " +
            "une ou des tâche(s) dans l'action centrale et à exécuter votre scénario.");
        listeCommentairesFichiersPreConçu.Add("Scénario de répétition : des tutoriaux à partir de ce modèle sur WWW.ALLETOR.EXAMPLE\n\n" +
            "Avec ce modèle vous répéterez un nombre de fois fini une action.\n\n" +
            "Asutce : \n" +
            "\tPositionnez le comtpeur de l'alternative sur le nombre de répétitions souhaitées.\n"+
            "\tParamètrez les tâches à répéter dans l'action.\n"+
            "\tExécutez votre scénario !");
        listeCommentairesFichiersPreConçu.Add("Scénario d'alternative en Y.\n" +
            "Avec ce modèle, exécutez des tâches en fonction de la présence (ou non) d'une portion d'image à l'écran.\n\n"+
            "Astuce :\n"+
            "\tParamétrez l'alternative avec l'image à rechercher.\n"+
            "\tParamétrez les tâches de chaque côté de la condition.\n"+
            "\tExécutez votre scénario !");
        listeCommentairesFichiersPreConçu.Add("Scénario d'alternative d'attente d'une image : des tutoriaux à partir de ce modèle sur WWW.ALLETOR.EXAMPLE\n" +
            ".\nIci ce scénario attend qu'une image soit présente à l'écran pour éxécuter une action..\n\n" +
            "Astuce :\n" +
            "\tParamétrez l'alternative avec l'image à attendre.\n" +
            "\tParamétrez la transition sortant du  'non' de l'alternative, du temps à attendre avant chaque nouvelle recherche de l'image.\n" +
            "\tParamétrez l'alternative compteur du nombre de fois où l'on souhaite tester la présence de cette image.\n" +
            "\tEnregistrez les tâches à répéter");
  


        // These fifteen entries fill exactly nbColor slots. Slot 0 is black, the same colour
        // NextColor returns when colour mode is off.
        tabColor = new Color[nbColor];
        tabColor[0] = Color.Black;
        tabColor[1] = Color.Red;
        tabColor[2] = Color.Blue;
        tabColor[3] = Color.Yellow;
        tabColor[4] = Color.Green;
        tabColor[5] = Color.Orange;
        tabColor[6] = Color.Silver;
        tabColor[7] = Color.Violet;
        tabColor[8] = Color.SpringGreen;
        tabColor[9] = Color.Khaki;
        tabColor[10] = Color.Indigo;
        tabColor[11] = Color.IndianRed;
        tabColor[12] = Color.Goldenrod;
        tabColor[13] = Color.Gainsboro;
        tabColor[14] = Color.DeepSkyBlue;
        
        // Each Add throws on a repeated code, so every check code can appear only once here.
        dicoInfoCheck = new Dictionary<InfoCheck.CodeCheck, string>();
        dicoInfoCheck.Add(InfoCheck.CodeCheck.ok, "Ok");
        dicoInfoCheck.Add(InfoCheck.CodeCheck.pasEntrant, "Pas de déclencheur");
        dicoInfoCheck.Add(InfoCheck.CodeCheck.pasSortant, "Pas de sortie");
        dicoInfoCheck.Add(InfoCheck.CodeCheck.pasSortantNon, "Pas de sortant en \"Non\"");
        dicoInfoCheck.Add(InfoCheck.CodeCheck.pasSortantOui, "Pas de sortant en \"Oui\"");
        dicoInfoCheck.Add(InfoCheck.CodeCheck.pasDeTache, "Pas de tâche");
        dicoInfoCheck.Add(InfoCheck.CodeCheck.pasDImagePourCondition, "Pas d'image pour la condition");
        dicoInfoCheck.Add(InfoCheck.CodeCheck.pasDeComposantDansLeScenario, "Scénario vide");
        dicoInfoCheck.Add(InfoCheck.CodeCheck.pasDeDeclencheur, "Votre scénario doir avoir au moins un déclencheur.");
        dicoInfoCheck.Add(InfoCheck.CodeCheck.pasDeTerminal, "Votre scénario doit avoir au moins un terminal.");
        
        dicoCodeTouche = new Dictionary<CodeClavier, string>();
        // The local is never created with new. Both fields are set before every Add, and because
        // CodeClavier is a value type, each Add stores its own copy, which lets one variable be
        // reused for the whole table.
        CodeClavier codeClavierActuel;
        #region liste de raccourcis dico
        // Each label is added on two consecutive lines that share a scan code and differ in flag.
        // The reverse-dictionary split below depends on this exact pairing.
        codeClavierActuel.scanCodes = 1;    codeClavierActuel.flag = 0;     dicoCodeTouche.Add(codeClavierActuel, "Echape");
        codeClavierActuel.scanCodes = 1;    codeClavierActuel.flag = 128;   dicoCodeTouche.Add(codeClavierActuel, "Echape");
        codeClavierActuel.scanCodes = 2;    codeClavierActuel.flag = 0;     dicoCodeTouche.Add(codeClavierActuel, "&");
        codeClavierActuel.scanCodes = 2;    codeClavierActuel.flag = 128;   dicoCodeTouche.Add(codeClavierActuel, "&");
        codeClavierActuel.scanCodes = 3;    codeClavierActuel.flag = 0;     dicoCodeTouche.Add(codeClavierActuel, "é");
        codeClavierActuel.scanCodes = 3;    codeClavierActuel.flag = 128;   dicoCodeTouche.Add(codeClavierActuel, "é");
        codeClavierActuel.scanCodes = 4;    codeClavierActuel.flag = 0;     dicoCodeTouche.Add(codeClavierActuel, "\"");
        codeClavierActuel.scanCodes = 4;    codeClavierActuel.flag = 128;   dicoCodeTouche.Add(codeClavierActuel, "\"");
        codeClavierActuel.scanCodes = 5;    codeClavierActuel.flag = 0;     dicoCodeTouche.Add(codeClavierActuel, "'");
        codeClavierActuel.scanCodes = 5;    codeClavierActuel.flag = 128;   dicoCodeTouche.Add(codeClavierActuel, "'");
        codeClavierActuel.scanCodes = 6;    codeClavierActuel.flag = 0;     dicoCodeTouche.Add(codeClavierActuel, "(");
        codeClavierActuel.scanCodes = 6;    codeClavierActuel.flag = 128;   dicoCodeTouche.Add(codeClavierActuel, "(");
        codeClavierActuel.scanCodes = 7;    codeClavierActuel.flag = 0;     dicoCodeTouche.Add(codeClavierActuel, "-");
        codeClavierActuel.scanCodes = 7;    codeClavierActuel.flag = 128;   dicoCodeTouche.Add(codeClavierActuel, "-");
        codeClavierActuel.scanCodes = 8;    codeClavierActuel.flag = 0;     dicoCodeTouche.Add(codeClavierActuel, "è");
        codeClavierActuel.scanCodes = 8;    codeClavierActuel.flag = 128;   dicoCodeTouche.Add(codeClavierActuel, "è");
        codeClavierActuel.scanCodes = 9;    codeClavierActuel.flag = 0;     dicoCodeTouche.Add(codeClavierActuel, "_");
        codeClavierActuel.scanCodes = 9;    codeClavierActuel.flag = 128;   dicoCodeTouche.Add(codeClavierActuel, "_");
        codeClavierActuel.scanCodes = 10;   codeClavierActuel.flag = 0;     dicoCodeTouche.Add(codeClavierActuel, "ç");
        codeClavierActuel.scanCodes = 10;   codeClavierActuel.flag = 128;   dicoCodeTouche.Add(codeClavierActuel, "ç");
        codeClavierActuel.scanCodes = 11;   codeClavierActuel.flag = 0;     dicoCodeTouche.Add(codeClavierActuel, "à");
        codeClavierActuel.scanCodes = 11;   codeClavierActuel.flag = 128;   dicoCodeTouche.Add(codeClavierActuel, "à");
        codeClavierActuel.scanCodes = 12;   codeClavierActuel.flag = 0;     dicoCodeTouche.Add(codeClavierActuel, ")");
        codeClavierActuel.scanCodes = 12;   codeClavierActuel.flag = 128;   dicoCodeTouche.Add(codeClavierActuel, ")");
        codeClavierActuel.scanCodes = 13;   codeClavierActuel.flag = 0;     dicoCodeTouche.Add(codeClavierActuel, "=");
        codeClavierActuel.scanCodes = 13;   codeClavierActuel.flag = 128;   dicoCodeTouche.Add(codeClavierActuel, "=");
        codeClavierActuel.scanCodes = 14;   codeClavierActuel.flag = 0;     dicoCodeTouche.Add(codeClavierActuel, "Back Space");
        codeClavierActuel.scanCodes = 14;   codeClavierActuel.flag = 128;   dicoCodeTouche.Add(codeClavierActuel, "Back Space");
        codeClavierActuel.scanCodes = 15;   codeClavierActuel.flag = 0;     dicoCodeTouche.Add(codeClavierActuel, "Tab");
        codeClavierActuel.scanCodes = 15;   codeClavierActuel.flag = 128;   dicoCodeTouche.Add(codeClavierActuel, "Tab");
        codeClavierActuel.scanCodes = 16;   codeClavierActuel.flag = 0;     dicoCodeTouche.Add(codeClavierActuel, "a");
        codeClavierActuel.scanCodes = 16;   codeClavierActuel.flag = 128;   dicoCodeTouche.Add(codeClavierActuel, "a");
        codeClavierActuel.scanCodes = 17;   codeClavierActuel.flag = 0;     dicoCodeTouche.Add(codeClavierActuel, "z");
        codeClavierActuel.scanCodes = 17;   codeClavierActuel.flag = 128;   dicoCodeTouche.Add(codeClavierActuel, "z");
        codeClavierActuel.scanCodes = 18;   codeClavierActuel.flag = 0;     dicoCodeTouche.Add(codeClavierActuel, "e");
        codeClavierActuel.scanCodes = 18;   codeClavierActuel.flag = 128;   dicoCodeTouche.Add(codeClavierActuel, "e");
        codeClavierActuel.scanCodes = 19;   codeClavierActuel.flag = 0;     dicoCodeTouche.Add(codeClavierActuel, "r");
        codeClavierActuel.scanCodes = 19;   codeClavierActuel.flag = 128;   dicoCodeTouche.Add(codeClavierActuel, "r");
        codeClavierActuel.scanCodes = 20;   codeClavierActuel.flag = 0;     dicoCodeTouche.Add(codeClavierActuel, "t");
        codeClavierActuel.scanCodes = 20;   codeClavierActuel.flag = 128;   dicoCodeTouche.Add(codeClavierActuel, "t");
        codeClavierActuel.scanCodes = 21;   codeClavierActuel.flag = 0;     dicoCodeTouche.Add(codeClavierActuel, "y");
        codeClavierActuel.scanCodes = 21;   codeClavierActuel.flag = 128;   dicoCodeTouche.Add(codeClavierActuel, "y");
        codeClavierActuel.scanCodes = 22;   codeClavierActuel.flag = 0;     dicoCodeTouche.Add(codeClavierActuel, "u");
        codeClavierActuel.scanCodes = 22;   codeClavierActuel.flag = 128;   dicoCodeTouche.Add(codeClavierActuel, "u");
        codeClavierActuel.scanCodes = 23;   codeClavierActuel.flag = 0;     dicoCodeTouche.Add(codeClavierActuel, "i");
        codeClavierActuel.scanCodes = 23;   codeClavierActuel.flag = 128;   dicoCodeTouche.Add(codeClavierActuel, "i");
        codeClavierActuel.scanCodes = 24;   codeClavierActuel.flag = 0;     dicoCodeTouche.Add(codeClavierActuel, "o");
        codeClavierActuel.scanCodes = 24;   codeClavierActuel.flag = 128;   dicoCodeTouche.Add(codeClavierActuel, "o");
        codeClavierActuel.scanCodes = 25;   codeClavierActuel.flag = 0;     dicoCodeTouche.Add(codeClavierActuel, "p");
        codeClavierActuel.scanCodes = 25;   codeClavierActuel.flag = 128;   dicoCodeTouche.Add(codeClavierActuel, "p");
        codeClavierActuel.scanCodes = 26;   codeClavierActuel.flag = 0;     dicoCodeTouche.Add(codeClavierActuel, "^");
        codeClavierActuel.scanCodes = 26;   codeClavierActuel.flag = 128;   dicoCodeTouche.Add(codeClavierActuel, "^");
        codeClavierActuel.scanCodes = 27;   codeClavierActuel.flag = 0;     dicoCodeTouche.Add(codeClavierActuel, "$");
        codeClavierActuel.scanCodes = 27;   codeClavierActuel.flag = 128;   dicoCodeTouche.Add(codeClavierActuel, "$");
        codeClavierActuel.scanCodes = 28;   codeClavierActuel.flag = 0;     dicoCodeTouche.Add(codeClavierActuel, "Entrer");
        codeClavierActuel.scanCodes = 28;   codeClavierActuel.flag = 128;   dicoCodeTouche.Add(codeClavierActuel, "Entrer");
        // The same scan code with a different flag is a separate key, which is how "Entrer" and
        // "Entrer (Num)" can both exist for scan code 28.
        codeClavierActuel.scanCodes = 28;   codeClavierActuel.flag = 1;     dicoCodeTouche.Add(codeClavierActuel, "Entrer (Num)");
        codeClavierActuel.scanCodes = 28;   codeClavierActuel.flag = 129;   dicoCodeTouche.Add(codeClavierActuel, "Entrer (Num)");
        codeClavierActuel.scanCodes = 29;   codeClavierActuel.flag = 0;     dicoCodeTouche.Add(codeClavierActuel, "Ctrl Gauche");
        codeClavierActuel.scanCodes = 29;   codeClavierActuel.flag = 128;   dicoCodeTouche.Add(codeClavierActuel, "Ctrl Gauche");
        codeClavierActuel.scanCodes = 29 ;  codeClavierActuel.flag = 1 ;    dicoCodeTouche.Add(codeClavierActuel, "Ctrl Droite" );
        codeClavierActuel.scanCodes = 29 ;  codeClavierActuel.flag = 129  ;  dicoCodeTouche.Add(codeClavierActuel, "Ctrl Droite" );
        codeClavierActuel.scanCodes = 30;   codeClavierActuel.flag = 0;     dicoCodeTouche.Add(codeClavierActuel, "q");
        codeClavierActuel.scanCodes = 30;   codeClavierActuel.flag = 128;   dicoCodeTouche.Add(codeClavierActuel, "q");
        codeClavierActuel.scanCodes = 31;   codeClavierActuel.flag = 0;     dicoCodeTouche.Add(codeClavierActuel, "s");
        codeClavierActuel.scanCodes = 31;   codeClavierActuel.flag = 128;   dicoCodeTouche.Add(codeClavierActuel, "s");
        codeClavierActuel.scanCodes = 32;   codeClavierActuel.flag = 0;     dicoCodeTouche.Add(codeClavierActuel, "d");
        codeClavierActuel.scanCodes = 32;   codeClavierActuel.flag = 128;   dicoCodeTouche.Add(codeClavierActuel, "d");
        codeClavierActuel.scanCodes = 33;   codeClavierActuel.flag = 0;     dicoCodeTouche.Add(codeClavierActuel, "f");
        codeClavierActuel.scanCodes = 33;   codeClavierActuel.flag = 128;   dicoCodeTouche.Add(codeClavierActuel, "f");
        codeClavierActuel.scanCodes = 34;   codeClavierActuel.flag = 0;     dicoCodeTouche.Add(codeClavierActuel, "g");
        codeClavierActuel.scanCodes = 34;   codeClavierActuel.flag = 128;   dicoCodeTouche.Add(codeClavierActuel, "g");
        codeClavierActuel.scanCodes = 35;   codeClavierActuel.flag = 0;     dicoCodeTouche.Add(codeClavierActuel, "h");
        codeClavierActuel.scanCodes = 35;   codeClavierActuel.flag = 128;   dicoCodeTouche.Add(codeClavierActuel, "h");
        codeClavierActuel.scanCodes = 36;   codeClavierActuel.flag = 0;     dicoCodeTouche.Add(codeClavierActuel, "j");
        codeClavierActuel.scanCodes = 36;   codeClavierActuel.flag = 128;   dicoCodeTouche.Add(codeClavierActuel, "j");
        codeClavierActuel.scanCodes = 37;   codeClavierActuel.flag = 0;     dicoCodeTouche.Add(codeClavierActuel, "k");
        codeClavierActuel.scanCodes = 37;   codeClavierActuel.flag = 128;   dicoCodeTouche.Add(codeClavierActuel, "k");
        codeClavierActuel.scanCodes = 38;   codeClavierActuel.flag = 0;     dicoCodeTouche.Add(codeClavierActuel, "l");
        codeClavierActuel.scanCodes = 38;   codeClavierActuel.flag = 128;   dicoCodeTouche.Add(codeClavierActuel, "l");
        codeClavierActuel.scanCodes = 39;   codeClavierActuel.flag = 0;     dicoCodeTouche.Add(codeClavierActuel, "m");
        codeClavierActuel.scanCodes = 39;   codeClavierActuel.flag = 128;   dicoCodeTouche.Add(codeClavierActuel, "m");
        codeClavierActuel.scanCodes = 40;   codeClavierActuel.flag = 0;     dicoCodeTouche.Add(codeClavierActuel, "ù");
        codeClavierActuel.scanCodes = 40;   codeClavierActuel.flag = 128;   dicoCodeTouche.Add(codeClavierActuel, "ù");
        codeClavierActuel.scanCodes = 41;   codeClavierActuel.flag = 0;     dicoCodeTouche.Add(codeClavierActuel, "²");
        codeClavierActuel.scanCodes = 41;   codeClavierActuel.flag = 128;   dicoCodeTouche.Add(codeClavierActuel, "²");
        codeClavierActuel.scanCodes = 42;   codeClavierActuel.flag = 0;     dicoCodeTouche.Add(codeClavierActuel, "Shift Gauche");
        codeClavierActuel.scanCodes = 42;   codeClavierActuel.flag = 128;   dicoCodeTouche.Add(codeClavierActuel, "Shift Gauche");
        codeClavierActuel.scanCodes = 43;   codeClavierActuel.flag = 0;     dicoCodeTouche.Add(codeClavierActuel, "*");
        codeClavierActuel.scanCodes = 43;   codeClavierActuel.flag = 128;   dicoCodeTouche.Add(codeClavierActuel, "*");
        codeClavierActuel.scanCodes = 44;   codeClavierActuel.flag = 0;     dicoCodeTouche.Add(codeClavierActuel, "w");
        codeClavierActuel.scanCodes = 44;   codeClavierActuel.flag = 128;   dicoCodeTouche.Add(codeClavierActuel, "w");
        codeClavierActuel.scanCodes = 45;   codeClavierActuel.flag = 0;     dicoCodeTouche.Add(codeClavierActuel, "x");
        codeClavierActuel.scanCodes = 45;   codeClavierActuel.flag = 128;   dicoCodeTouche.Add(codeClavierActuel, "x");
        codeClavierActuel.scanCodes = 46;   codeClavierActuel.flag = 0;     dicoCodeTouche.Add(codeClavierActuel, "c");
        codeClavierActuel.scanCodes = 46;   codeClavierActuel.flag = 128;   dicoCodeTouche.Add(codeClavierActuel, "c");
        codeClavierActuel.scanCodes = 47;   codeClavierActuel.flag = 0;     dicoCodeTouche.Add(codeClavierActuel, "v");
        codeClavierActuel.scanCodes = 47;   codeClavierActuel.flag = 128;   dicoCodeTouche.Add(codeClavierActuel, "v");
        codeClavierActuel.scanCodes = 48;   codeClavierActuel.flag = 0;     dicoCodeTouche.Add(codeClavierActuel, "b");
        codeClavierActuel.scanCodes = 48;   codeClavierActuel.flag = 128;   dicoCodeTouche.Add(codeClavierActuel, "b");
        codeClavierActuel.scanCodes = 49;   codeClavierActuel.flag = 0;     dicoCodeTouche.Add(codeClavierActuel, "n");
        codeClavierActuel.scanCodes = 49;   codeClavierActuel.flag = 128;   dicoCodeTouche.Add(codeClavierActuel, "n");
        codeClavierActuel.scanCodes = 50;   codeClavierActuel.flag = 0;     dicoCodeTouche.Add(codeClavierActuel, ",");
        codeClavierActuel.scanCodes = 50;   codeClavierActuel.flag = 128;   dicoCodeTouche.Add(codeClavierActuel, ",");
        codeClavierActuel.scanCodes = 51;   codeClavierActuel.flag = 0;     dicoCodeTouche.Add(codeClavierActuel, ";");
        codeClavierActuel.scanCodes = 51;   codeClavierActuel.flag = 128;   dicoCodeTouche.Add(codeClavierActuel, ";");
        codeClavierActuel.scanCodes = 52;   codeClavierActuel.flag = 0;     dicoCodeTouche.Add(codeClavierActuel, "/");
        codeClavierActuel.scanCodes = 52;   codeClavierActuel.flag = 128;   dicoCodeTouche.Add(codeClavierActuel, "/");
        // Scan code 53 carries two labels: the flag 1/129 pair and the flag 0/128 pair are
        // different keys and map to different texts.
        codeClavierActuel.scanCodes = 53;   codeClavierActuel.flag = 1;     dicoCodeTouche.Add(codeClavierActuel, "/ (P. Num)");
        codeClavierActuel.scanCodes = 53;   codeClavierActuel.flag = 129;   dicoCodeTouche.Add(codeClavierActuel, "/ (P. Num)");
        codeClavierActuel.scanCodes = 53;   codeClavierActuel.flag = 0;     dicoCodeTouche.Add(codeClavierActuel, "§");
        codeClavierActuel.scanCodes = 53;   codeClavierActuel.flag = 128;   dicoCodeTouche.Add(codeClavierActuel, "§");
        codeClavierActuel.scanCodes = 54;   codeClavierActuel.flag = 1;     dicoCodeTouche.Add(codeClavierActuel, "Shift Droite");
        codeClavierActuel.scanCodes = 54;   codeClavierActuel.flag = 129;   dicoCodeTouche.Add(codeClavierActuel, "Shift Droite");
        codeClavierActuel.scanCodes = 55;   codeClavierActuel.flag = 0;     dicoCodeTouche.Add(codeClavierActuel, "* (Num)");
        codeClavierActuel.scanCodes = 55;   codeClavierActuel.flag = 128;   dicoCodeTouche.Add(codeClavierActuel, "* (Num)");
        codeClavierActuel.scanCodes = 55;   codeClavierActuel.flag = 1;     dicoCodeTouche.Add(codeClavierActuel, "Imp. Ecran");
        codeClavierActuel.scanCodes = 55;   codeClavierActuel.flag = 129;   dicoCodeTouche.Add(codeClavierActuel, "Imp. Ecran");
        // This pair, and the "Alt Gr" pair after it, use flags 32/128 and 33/129 instead of 0/128
        // and 1/129. Each pair is still added consecutively, so the even/odd split keeps working.
        codeClavierActuel.scanCodes = 56;   codeClavierActuel.flag = 32;    dicoCodeTouche.Add(codeClavierActuel, "Alt Gauche");
        codeClavierActuel.scanCodes = 56;   codeClavierActuel.flag = 128;   dicoCodeTouche.Add(codeClavierActuel, "Alt Gauche");
        codeClavierActuel.scanCodes = 56;   codeClavierActuel.flag = 33;    dicoCodeTouche.Add(codeClavierActuel, "Alt Gr");
        codeClavierActuel.scanCodes = 56;   codeClavierActuel.flag = 129;   dicoCodeTouche.Add(codeClavierActuel, "Alt Gr");
        // 541 is stored as given, as its own scan-code key with its own label.
        codeClavierActuel.scanCodes = 541;  codeClavierActuel.flag = 32;    dicoCodeTouche.Add(codeClavierActuel, "Alt Gr(2)");
        codeClavierActuel.scanCodes = 541;  codeClavierActuel.flag = 128;   dicoCodeTouche.Add(codeClavierActuel, "Alt Gr(2)");
        codeClavierActuel.scanCodes = 57;   codeClavierActuel.flag = 0;     dicoCodeTouche.Add(codeClavierActuel, "Espace");
        codeClavierActuel.scanCodes = 57;   codeClavierActuel.flag = 128;   dicoCodeTouche.Add(codeClavierActuel, "Espace");
        codeClavierActuel.scanCodes = 58;   codeClavierActuel.flag = 0;     dicoCodeTouche.Add(codeClavierActuel, "Verrou Maj");
        codeClavierActuel.scanCodes = 58;   codeClavierActuel.flag = 128;   dicoCodeTouche.Add(codeClavierActuel, "Verrou Maj");
        codeClavierActuel.scanCodes = 59;   codeClavierActuel.flag = 0;     dicoCodeTouche.Add(codeClavierActuel, "F1");
        codeClavierActuel.scanCodes = 59;   codeClavierActuel.flag = 128;   dicoCodeTouche.Add(codeClavierActuel, "F1");
        codeClavierActuel.scanCodes = 60;   codeClavierActuel.flag = 0;     dicoCodeTouche.Add(codeClavierActuel, "F2");
        codeClavierActuel.scanCodes = 60;   codeClavierActuel.flag = 128;   dicoCodeTouche.Add(codeClavierActuel, "F2");
        codeClavierActuel.scanCodes = 61;   codeClavierActuel.flag = 0;     dicoCodeTouche.Add(codeClavierActuel, "F3");
        codeClavierActuel.scanCodes = 61;   codeClavierActuel.flag = 128;   dicoCodeTouche.Add(codeClavierActuel, "F3");
        codeClavierActuel.scanCodes = 62;   codeClavierActuel.flag = 0;     dicoCodeTouche.Add(codeClavierActuel, "F4");
        codeClavierActuel.scanCodes = 62;   codeClavierActuel.flag = 128;   dicoCodeTouche.Add(codeClavierActuel, "F4");
        codeClavierActuel.scanCodes = 63;   codeClavierActuel.flag = 0;     dicoCodeTouche.Add(codeClavierActuel, "F5");
        codeClavierActuel.scanCodes = 63;   codeClavierActuel.flag = 128;   dicoCodeTouche.Add(codeClavierActuel, "F5");
        codeClavierActuel.scanCodes = 64;   codeClavierActuel.flag = 0;     dicoCodeTouche.Add(codeClavierActuel, "F6");
        codeClavierActuel.scanCodes = 64;   codeClavierActuel.flag = 128;   dicoCodeTouche.Add(codeClavierActuel, "F6");
        codeClavierActuel.scanCodes = 65;   codeClavierActuel.flag = 0;     dicoCodeTouche.Add(codeClavierActuel, "F7");
        codeClavierActuel.scanCodes = 65;   codeClavierActuel.flag = 128;   dicoCodeTouche.Add(codeClavierActuel, "F7");
        codeClavierActuel.scanCodes = 66;   codeClavierActuel.flag = 0;     dicoCodeTouche.Add(codeClavierActuel, "F8");
        codeClavierActuel.scanCodes = 66;   codeClavierActuel.flag = 128;   dicoCodeTouche.Add(codeClavierActuel, "F8");
        codeClavierActuel.scanCodes = 67;   codeClavierActuel.flag = 0;     dicoCodeTouche.Add(codeClavierActuel, "F9");
        codeClavierActuel.scanCodes = 67;   codeClavierActuel.flag = 128;   dicoCodeTouche.Add(codeClavierActuel, "F9");
        codeClavierActuel.scanCodes = 68;   codeClavierActuel.flag = 0;     dicoCodeTouche.Add(codeClavierActuel, "F10");
        codeClavierActuel.scanCodes = 68;   codeClavierActuel.flag = 128;   dicoCodeTouche.Add(codeClavierActuel, "F10");
        codeClavierActuel.scanCodes = 69;   codeClavierActuel.flag = 0;     dicoCodeTouche.Add(codeClavierActuel, "Pause");
        codeClavierActuel.scanCodes = 69;   codeClavierActuel.flag = 128;   dicoCodeTouche.Add(codeClavierActuel, "Pause");
        codeClavierActuel.scanCodes = 69;   codeClavierActuel.flag = 1;     dicoCodeTouche.Add(codeClavierActuel, "Verrou Num");
        codeClavierActuel.scanCodes = 69;   codeClavierActuel.flag = 129;   dicoCodeTouche.Add(codeClavierActuel, "Verrou Num");
        codeClavierActuel.scanCodes = 70;   codeClavierActuel.flag = 0;     dicoCodeTouche.Add(codeClavierActuel, "Arret. Defil");
        codeClavierActuel.scanCodes = 70;   codeClavierActuel.flag = 128;   dicoCodeTouche.Add(codeClavierActuel, "Arret. Defil");
        codeClavierActuel.scanCodes = 71;   codeClavierActuel.flag = 0;     dicoCodeTouche.Add(codeClavierActuel, "7 (Num)");
        codeClavierActuel.scanCodes = 71;   codeClavierActuel.flag = 128;   dicoCodeTouche.Add(codeClavierActuel, "7 (Num)");
        codeClavierActuel.scanCodes = 71;   codeClavierActuel.flag = 1;     dicoCodeTouche.Add(codeClavierActuel, "Home");
        codeClavierActuel.scanCodes = 71;   codeClavierActuel.flag = 129;   dicoCodeTouche.Add(codeClavierActuel, "Home");
        codeClavierActuel.scanCodes = 72;   codeClavierActuel.flag = 0;     dicoCodeTouche.Add(codeClavierActuel, "8 (Num)");
        codeClavierActuel.scanCodes = 72;   codeClavierActuel.flag = 128;   dicoCodeTouche.Add(codeClavierActuel, "8 (Num)");
        codeClavierActuel.scanCodes = 72;   codeClavierActuel.flag = 1;     dicoCodeTouche.Add(codeClavierActuel, "Haut");
        codeClavierActuel.scanCodes = 72;   codeClavierActuel.flag = 129;   dicoCodeTouche.Add(codeClavierActuel, "Haut");
        codeClavierActuel.scanCodes = 73;   codeClavierActuel.flag = 0;     dicoCodeTouche.Add(codeClavierActuel, "9 (Num)");
        codeClavierActuel.scanCodes = 73;   codeClavierActuel.flag = 128;   dicoCodeTouche.Add(codeClavierActuel, "9 (Num)");
        codeClavierActuel.scanCodes = 73;   codeClavierActuel.flag = 1;     dicoCodeTouche.Add(codeClavierActuel, "Page Haut");
        codeClavierActuel.scanCodes = 73;   codeClavierActuel.flag = 129;   dicoCodeTouche.Add(codeClavierActuel, "Page Haut");
        codeClavierActuel.scanCodes = 74;   codeClavierActuel.flag = 0;     dicoCodeTouche.Add(codeClavierActuel, "- (Num)");
        codeClavierActuel.scanCodes = 74;   codeClavierActuel.flag = 128;   dicoCodeTouche.Add(codeClavierActuel, "- (Num)");
        codeClavierActuel.scanCodes = 75;   codeClavierActuel.flag = 0;     dicoCodeTouche.Add(codeClavierActuel, "4 (Num)");
        codeClavierActuel.scanCodes = 75;   codeClavierActuel.flag = 128;   dicoCodeTouche.Add(codeClavierActuel, "4 (Num)");
        codeClavierActuel.scanCodes = 75;   codeClavierActuel.flag = 1;     dicoCodeTouche.Add(codeClavierActuel, "Flèche Gauche");
        codeClavierActuel.scanCodes = 75;   codeClavierActuel.flag = 129;   dicoCodeTouche.Add(codeClavierActuel, "Flèche Gauche");
        codeClavierActuel.scanCodes = 76;   codeClavierActuel.flag = 0;     dicoCodeTouche.Add(codeClavierActuel, "5 (Num)");
        codeClavierActuel.scanCodes = 76;   codeClavierActuel.flag = 128;   dicoCodeTouche.Add(codeClavierActuel, "5 (Num)");
        codeClavierActuel.scanCodes = 77;   codeClavierActuel.flag = 0;     dicoCodeTouche.Add(codeClavierActuel, "6");
        codeClavierActuel.scanCodes = 77;   codeClavierActuel.flag = 128;   dicoCodeTouche.Add(codeClavierActuel, "6");
        codeClavierActuel.scanCodes = 77;   codeClavierActuel.flag = 1;     dicoCodeTouche.Add(codeClavierActuel, "Droite");
        codeClavierActuel.scanCodes = 77;   codeClavierActuel.flag = 129;   dicoCodeTouche.Add(codeClavierActuel, "Droite");
        codeClavierActuel.scanCodes = 78;   codeClavierActuel.flag = 0;     dicoCodeTouche.Add(codeClavierActuel, "+ (Num)");
        codeClavierActuel.scanCodes = 78;   codeClavierActuel.flag = 128;   dicoCodeTouche.Add(codeClavierActuel, "+ (Num)");
        codeClavierActuel.scanCodes = 79;   codeClavierActuel.flag = 0;     dicoCodeTouche.Add(codeClavierActuel, "1 (Num)");
        codeClavierActuel.scanCodes = 79;   codeClavierActuel.flag = 128;   dicoCodeTouche.Add(codeClavierActuel, "1 (Num)");
        codeClavierActuel.scanCodes = 79;   codeClavierActuel.flag = 1;     dicoCodeTouche.Add(codeClavierActuel, "Fin");
        codeClavierActuel.scanCodes = 79;   codeClavierActuel.flag = 129;   dicoCodeTouche.Add(codeClavierActuel, "Fin");
        codeClavierActuel.scanCodes = 80;   codeClavierActuel.flag = 0;     dicoCodeTouche.Add(codeClavierActuel, "2 (Num)");
        codeClavierActuel.scanCodes = 80;   codeClavierActuel.flag = 128;   dicoCodeTouche.Add(codeClavierActuel, "2 (Num)");
        codeClavierActuel.scanCodes = 80;   codeClavierActuel.flag = 1;     dicoCodeTouche.Add(codeClavierActuel, "Bas");
        codeClavierActuel.scanCodes = 80;   codeClavierActuel.flag = 129;   dicoCodeTouche.Add(codeClavierActuel, "Bas");
        codeClavierActuel.scanCodes = 81;   codeClavierActuel.flag = 0;     dicoCodeTouche.Add(codeClavierActuel, "3 (Num)");
        codeClavierActuel.scanCodes = 81;   codeClavierActuel.flag = 128;   dicoCodeTouche.Add(codeClavierActuel, "3 (Num)");
        codeClavierActuel.scanCodes = 81;   codeClavierActuel.flag = 1;     dicoCodeTouche.Add(codeClavierActuel, "Page Bas");
        codeClavierActuel.scanCodes = 81;   codeClavierActuel.flag = 129;   dicoCodeTouche.Add(codeClavierActuel, "Page Bas");
        codeClavierActuel.scanCodes = 82;   codeClavierActuel.flag = 0;     dicoCodeTouche.Add(codeClavierActuel, "0 (Num)");
        codeClavierActuel.scanCodes = 82;   codeClavierActuel.flag = 128;   dicoCodeTouche.Add(codeClavierActuel, "0 (Num)");
        codeClavierActuel.scanCodes = 82;   codeClavierActuel.flag = 1;     dicoCodeTouche.Add(codeClavierActuel, "Insertion");
        codeClavierActuel.scanCodes = 82;   codeClavierActuel.flag = 129;   dicoCodeTouche.Add(codeClavierActuel, "Insertion");
        codeClavierActuel.scanCodes = 83;   codeClavierActuel.flag = 0;     dicoCodeTouche.Add(codeClavierActuel, ". (Num)");
        codeClavierActuel.scanCodes = 83;   codeClavierActuel.flag = 128;   dicoCodeTouche.Add(codeClavierActuel, ". (Num)");
        codeClavierActuel.scanCodes = 83;   codeClavierActuel.flag = 1;     dicoCodeTouche.Add(codeClavierActuel, "Supprimer");
        codeClavierActuel.scanCodes = 83;   codeClavierActuel.flag = 129;   dicoCodeTouche.Add(codeClavierActuel, "Supprimer");
        codeClavierActuel.scanCodes = 86;   codeClavierActuel.flag = 0;     dicoCodeTouche.Add(codeClavierActuel, "<");
        codeClavierActuel.scanCodes = 86;   codeClavierActuel.flag = 128;   dicoCodeTouche.Add(codeClavierActuel, "<");
        codeClavierActuel.scanCodes = 87;   codeClavierActuel.flag = 0;     dicoCodeTouche.Add(codeClavierActuel, "F11");
        codeClavierActuel.scanCodes = 87;   codeClavierActuel.flag = 128;   dicoCodeTouche.Add(codeClavierActuel, "F11");
        codeClavierActuel.scanCodes = 88;   codeClavierActuel.flag = 0;     dicoCodeTouche.Add(codeClavierActuel, "F12");
        codeClavierActuel.scanCodes = 88;   codeClavierActuel.flag = 128;   dicoCodeTouche.Add(codeClavierActuel, "F12");
        codeClavierActuel.scanCodes = 91;   codeClavierActuel.flag = 1;     dicoCodeTouche.Add(codeClavierActuel, "Wind. Gauche");
        codeClavierActuel.scanCodes = 91;   codeClavierActuel.flag = 129;   dicoCodeTouche.Add(codeClavierActuel, "Wind. Gauche");
        codeClavierActuel.scanCodes = 92;   codeClavierActuel.flag = 1;     dicoCodeTouche.Add(codeClavierActuel, "Wind. Droite");
        codeClavierActuel.scanCodes = 92;   codeClavierActuel.flag = 129;   dicoCodeTouche.Add(codeClavierActuel, "Wind. Droite");
        codeClavierActuel.scanCodes = 93;   codeClavierActuel.flag = 1;     dicoCodeTouche.Add(codeClavierActuel, "Contexte");
        codeClavierActuel.scanCodes = 93;   codeClavierActuel.flag = 129;   dicoCodeTouche.Add(codeClavierActuel, "Contexte");
        
        #endregion

        // Both reverse dictionaries are rebuilt from scratch on each call.
        dicoCodeToucheInverseImpaire = new Dictionary<string, CodeClavier>();
        dicoCodeToucheInversePaire = new Dictionary<string, CodeClavier>();
        try
        {
        // The split depends on Keys being enumerated in the order of the Add calls, so that even
        // positions are the first entry of each pair and odd positions the second.
        CodeClavier[] tabCodeClavier = Enumerable.ToArray(dicoCodeTouche.Keys);
            for (int j = 0; j < tabCodeClavier.Length; j++)
            {
                CodeClavier b = tabCodeClavier[j];
                if (j % 2 == 0  )
                {
                    // A label appearing at two even (or two odd) positions would make Add throw.
                    // That would happen if the same label were used by two different pairs or if a
                    // pair were split.
                    dicoCodeToucheInversePaire.Add(dicoCodeTouche[b], b);
                }
                else
                {

                    dicoCodeToucheInverseImpaire.Add(dicoCodeTouche[b], b);
                }
            }
        }
        catch
        {
            // Any failure during the split is replaced by a plain Exception with this message and
            // no inner exception.
            throw new Exception("Pbm majeure !");
        }
    }
    
    /// <summary>
    /// The result is the smaller of the straight-line and the |dx| + |dy| distances. For (0,0) and
    /// (3,4) these are sqrt(9 + 16) = 5 and 3 + 4 = 7, so 5 is returned.
    /// </summary>
    public static double distanceEntrePoint(Point pt1, Point pt2)
    {
        Point v = new Point(pt1.X - pt2.X, pt1.Y - pt2.Y);
        double distanceD = Math.Sqrt(v.X*v.X + v.Y * v.Y);
        return Math.Min(distanceD, Math.Abs(v.X) + Math.Abs(v.Y));
    }
    #endregion

    public static bool pointDansTableau(Point[] polygone, Point p)
    {
        //http://fr.wikipedia.org/wiki/Algorithme_du_lancer_de_rayon#R.C3.A9cup.C3.A9rer_le_code_sur_Internet
        int i, j, c = 0;
        double a;
        // Ray casting to the right: count how many polygon edges a horizontal ray from p crosses,
        // and an odd count means p is inside. The array must have at least one point, because
        // polygone[0] is read first.
        Point a1 = polygone[0];
        // The loop runs Length + 1 times with i % Length. The first pass pairs point 0 with itself
        // and is skipped as horizontal, and the last pass pairs the final point back with point 0,
        // which closes the polygon.
        for (i = 0; i <= polygone.Length; i++)
        {
            Point pt2 = polygone[i % polygone.Length];
            // The half-open Y test (strictly above the lower end, at or below the upper end)
            // counts a vertex shared by two edges only once. Horizontal edges are skipped by the
            // a1.Y != pt2.Y test.
            if (p.Y > Math.Min(a1.Y, pt2.Y))
                if (p.Y <= Math.Max(a1.Y, pt2.Y))
                    if (p.X <= Math.Max(a1.X, pt2.X))
                        if (a1.Y != pt2.Y)
                        {
                            // a is the x where the edge crosses the horizontal line through p. The
                            // edge counts when p is at or left of that x. A vertical edge counts
                            // directly, once the X test above has passed. Example with square
                            // (0,0),(10,0),(10,10),(0,10) and p (5,5): only the edge from (10,0)
                            // to (10,10) counts, so c = 1 and the method returns true.
                            a = ((double)(p.Y - a1.Y) * (pt2.X - a1.X)) / (pt2.Y - a1.Y) + a1.X;
                            if ((a1.X == pt2.X) || (p.X <= a))
                            {
                                c++;
                            }
                        }
            a1 = pt2;
        }

        if (c % 2 == 0)
            return false;
        else
            return true;
    }

    /// <summary>
    /// Filled by initTabTouche with template paths and their matching descriptions, paired by
    /// index.
    /// </summary>
    public static List<String> listeNomDeFichierPreconçu;
    public static List<String> listeCommentairesFichiersPreConçu;
    public static ListeOrdre listeOrdre;

    /// <summary>
    /// One tag found in a string. debut is where "&lt;balise" starts, longueur runs from there to
    /// the start of the matching closing tag, and valeur is the tag's value="..." text.
    /// </summary>
    public struct coupleBalise
    {
        public int debut;
        public int longueur;
        public String valeur;
    }

    /// <summary>
    /// Finds every "&lt;balise" and "&lt;/balise&gt;" position with plain substring search, pairs
    /// each opening with its matching closing through donneAssociationIndice, and reads each
    /// opening's value attribute. Example: in &lt;a value="x"&gt;&lt;/a&gt; the opening is at 0 and
    /// the closing at 13, so longueur is 13, which excludes the closing tag itself. If the opening
    /// and closing counts differ, the pairing list is empty and no tags are returned.
    /// </summary>
    public static List<coupleBalise> donneListeCoupleBalise(String chaineMaitre, String balise, out List<int> lIndiceConcaténé)
    {
        String chaine1 = "<" + balise;
        String chaine2 = "</" + balise + ">";
        List<int> l1 = donneListeIndice(chaineMaitre, chaine1);
        List<int> l2 = donneListeIndice(chaineMaitre, chaine2);
        List<int> l3 = donneAssociationIndice(l1, l2);
        List<Static.coupleBalise> l4 = new List<coupleBalise>();
        for (var i = 0; i < l3.Count; i++)
        {
            Static.coupleBalise coupleBaliseCourante;
            coupleBaliseCourante.debut = l1[i];
            coupleBaliseCourante.longueur = l2[l3[i]] - l1[i];
            coupleBaliseCourante.valeur = donneValeurParametre(chaineMaitre, chaine1, l1[i]);
            l4.Add(coupleBaliseCourante);
        }
        // The out list is the l1 list itself, extended with the closing positions and sorted. This
        // must happen after the loop, which still reads l1[i] by index.
        lIndiceConcaténé = l1;
        lIndiceConcaténé.AddRange(l2);
        lIndiceConcaténé.Sort();
        return l4;
    }

    /// <summary>
    /// Returns, for each opening in order, the index in listeFermant of its matching closing,
    /// respecting nesting. Both lists must be sorted ascending and have the same non-zero length.
    /// Otherwise the result is empty.
    /// </summary>
    public static List<int> donneAssociationIndice(List<int> listeOuvrant, List<int> listeFermant)
    {
        List<int> listeIndice = new List<int>();
        if (listeFermant.Count > 0 && listeFermant.Count == listeOuvrant.Count)
        {
            // Merges the two position lists into one sequence where true marks an opening and
            // false a closing, in string order. Example: openings [0,10] and closings [20,30] give
            // T T F F.
            Boolean[] tab = new Boolean[listeOuvrant.Count + listeFermant.Count];
            int a = 0;
            int b = 0;
            for (var i = 0; i < tab.Length; i++)
            {
                if (a < listeOuvrant.Count)
                {
                    if (b < listeFermant.Count)
                    {
                        if (listeOuvrant[a] < listeFermant[b])
                        {
                            tab[i] = true;
                            a++;
                        }
                        else
                        {
                            tab[i] = false;
                            b++;
                        }
                    }
                    else
                    {
                        // Openings remain after every closing has been used, meaning an opening
                        // comes after the last closing. That input is rejected here with an
                        // exception.
                        tab[i] = true;
                        a++;
                        throw new Exception("Erreur situation impossible");
                    }
                }
                else
                {
                    tab[i] = false;
                    b++;
                }

            }
            for (var c = 0; c < listeOuvrant.Count; c++)
            {
                int b1 = 0;
                int c1 = 0;
                // Moves b1 just past the (c+1)-th opening.
                while (c1 < c + 1)
                {
                    if (tab[b1]) { c1++; }
                    b1++;
                }
                int d1 = 1;
                int e1 = 0;
                // Tracks depth from that opening: d1 counts openings, including this one, and e1
                // counts closings. When they are equal, b1 is just past the matching closing. If a
                // closing comes before its own opening, this walk can run past the end of tab and
                // throw.
                while (d1 != e1)
                {
                    if (tab[b1]) { d1++; }
                    else
                        e1++;
                    b1++;
                }
                int f1 = 0;
                // Counting the closings before b1 gives the matching closing's position in
                // listeFermant. For T T F F, opening 0 matches closing index 1 and opening 1
                // matches closing index 0, so the result is [1,0].
                for (int i = 0; i < b1; i++)
                {
                    if (!tab[i]) f1++;
                }
                listeIndice.Add(f1 - 1);
            }

        }
        return listeIndice;
    }
    /// <summary>
    /// Returns the trimmed text between the first value=" after the tag name and the next double
    /// quote. The search is not limited to the tag itself, so it takes the first such attribute
    /// found anywhere later in the string.
    /// </summary>
    public static string donneValeurParametre(String chaineMaitre, String chaineRecherchée, int indiceDebutChaineRecherchée)
    {
        String chaineIndiciaire = "value=\"";
        int indice1 = chaineMaitre.IndexOf(chaineIndiciaire, indiceDebutChaineRecherchée + chaineRecherchée.Length);
        int indice2 = chaineMaitre.IndexOf("\"", indice1 + chaineIndiciaire.Length);
        string valeur = chaineMaitre.Substring(indice1 + chaineIndiciaire.Length, indice2 - (indice1 + chaineIndiciaire.Length));
        return valeur.Trim();
    }
    /// <summary>
    /// Returns the start index of every occurrence of chaineRecherchée. Searching resumes one
    /// character after each hit, so overlapping occurrences are all reported.
    /// </summary>
    public static List<int> donneListeIndice(String chaineMaitre, String chaineRecherchée)
    {
        List<int> listeIndice = new List<int>();
        int a = chaineMaitre.IndexOf(chaineRecherchée, 0);
        while (a >= 0)
        {
            listeIndice.Add(a);
            a = chaineMaitre.IndexOf(chaineRecherchée, a + 1);
        }

        return listeIndice;
    }
    #region Xml

    /// <summary>
    /// Reads the X and Y child nodes under requete, the layout written by savePoint. If either node
    /// is missing, interrogeXml returns null and int.Parse throws.
    /// </summary>
    public static Point pointFromXml(XPathNavigator xmlNav, String requete)
    {
        int a = int.Parse(interrogeXml(xmlNav, requete + "/X"));
        int b = int.Parse(interrogeXml(xmlNav, requete + "/Y"));
        return new Point(a, b);
    }
    /// <summary>
    /// Cette méthode chiante permet de gèrer les clauses de test if(monNode[i].nom).
    /// - Elle vérifie l'existence d'un noeud à l'indice i d'un noeud (d'où la nécessité d'itérer).
    /// </summary>
    /// <param name="requete"></param>
    /// <param name="indiceDebut"></param>
    /// <returns></returns>
    public static List<int> iteratorXml(XPathNavigator xmlNav, string requete)
    {
        // Same as the three-argument overload, starting the index at 0.
        return iteratorXml(xmlNav, requete, 0);
    }
    /// <summary>
    /// Returns the number of nodes the query selects, or 0 when it selects none.
    /// </summary>
    public static int indiceMaxXmlNav(XPathNavigator xmlNav, string requete)
    {
        XPathNodeIterator i = xmlNav.Select(requete);
        if (i.MoveNext())
            return i.Count;
        else return 0;
    }
    /// <summary>
    /// Finds the largest index that, substituted for ITERATOR, still selects a node. It assumes
    /// matches are contiguous from 0 upward. It first steps by 500 until a probe fails, then
    /// bisects between the last hit and that miss. Example: if 0 to 1234 match, probes 0, 500 and
    /// 1000 hit, 1500 misses, and bisection narrows the range to 1234/1235, so 1234 is returned. If
    /// index 0 matches nothing, the bisection runs over -500 to 0 and returns -500 when none of
    /// those indices match.
    /// </summary>
    public static int indiceMaxXmlDico(XPathNavigator xmlNav, string requete)
    {
        int increment = 500;
        int i = 0;
        XPathNodeIterator noeud;
        string req = requete.Replace("ITERATOR", (i) + "");
        noeud = xmlNav.Select(req);

        while (noeud.MoveNext())
        {
            i = i + increment;
            req = requete.Replace("ITERATOR", (i) + "");
            noeud = xmlNav.Select(req);
        }

        int minIterateur = i - increment;
        int maxIterateur = i;
        i = (minIterateur + maxIterateur) / 2;
        while (maxIterateur - minIterateur > 1)
        {
            req = requete.Replace("ITERATOR", (i) + "");
            noeud = xmlNav.Select(req);

            if (noeud.MoveNext())
            {
                minIterateur = i;
                i = (minIterateur + maxIterateur) / 2;
            }
            else
            {
                maxIterateur = i;
                i = (minIterateur + maxIterateur) / 2;
            }
        }

        // When the loop ends, maxIterateur is either the miss found by stepping or an index that
        // has not been probed yet, so it is checked once more before choosing between the two
        // bounds.
        req = requete.Replace("ITERATOR", (maxIterateur) + "");
        noeud = xmlNav.Select(req);

        if (noeud.MoveNext())
        {
            return maxIterateur;
        }
        else
        {
            return minIterateur;
        }
    }

    /// <summary>
    /// Permet de parcourir un ensemble de noeud (ex:'dico/terminal[ITERATOR]', le mot ITERATOR est remplacé)
    /// </summary>
    /// <param name="xmlNav"></param>
    /// <param name="requete"></param>
    /// <param name="debut"></param>
    /// <returns></returns>
    public static List<int> iteratorXml(XPathNavigator xmlNav, string requete, int indiceDebut)
    {
        // Collects consecutive indices, starting at indiceDebut, for which the query with ITERATOR
        // replaced still selects a node, and stops at the first index that selects nothing. XPath
        // positional predicates start at 1, so when ITERATOR is a position, [0] selects nothing.
        List<int> list = new List<int>();
        int i = indiceDebut;
        XPathNodeIterator iterateur;
        string req = requete.Replace("ITERATOR", (i) + "");
        iterateur = xmlNav.Select(req);
        while (iterateur.MoveNext())
        {
            list.Add(i);
            i++;
            req = requete.Replace("ITERATOR", (i) + "");
            iterateur = xmlNav.Select(req);
        }
        return list;
    }
    /// <summary>
    /// Permet de vérifier l'existence d'un noeud, marche avec les clauses de la fonction SELECT de XPathnavigator (ex:"//*[Presence='Oui']"
    /// </summary>
    /// <param name="xmlNav"></param>
    /// <param name="requete"></param>
    /// <returns></returns>
    public static Boolean existeNoeudXml(XPathNavigator xmlNav, String requete)
    {
        // Returns true when the query selects at least one node.
        XPathNodeIterator iterateur = xmlNav.Select(requete);
        return iterateur.MoveNext();
    }
    /// <summary>
    /// Permet de récupérer le contenu d'un noeud + les éventuelles sous-balises. ex:"este/text/Hello" + "world!"
    /// </summary>
    /// <param name="xmlNav"></param>
    /// <param name="requete"></param>
    /// <returns></returns>
    public static string interrogeXmlBrut(XPathNavigator xmlNav, String requete)
    {
        // Returns the inner markup of the first selected node, child tags included. interrogeXml
        // returns the trimmed text value instead. The MoveNext result is not checked here.
        XPathNodeIterator iterateur = xmlNav.Select(requete);
        iterateur.MoveNext();
        return iterateur.Current.InnerXml;
    }
    /// <summary>
    /// Permet de récupérer sous forme de string le contenu du premier noeud retrounué par la requête. 
    /// </summary>
    /// <param name="xmlNav"></param>
    /// <param name="requete"></param>
    /// <returns></returns>
    public static string interrogeXml(XPathNavigator xmlNav, String requete)
    {
        // Returns the trimmed text of the first selected node, which includes the text of its
        // descendants, or null when nothing matches. Callers that parse the result must handle
        // null.
        XPathNodeIterator iterateur = xmlNav.Select(requete);
        if (iterateur.MoveNext())
        {
            return iterateur.Current.Value.Trim();
        }
        else
            return null;
    }

    #endregion



    #region sauvegarde d'images en string

    /// <summary>
    /// Decodes base64 text back into an image, the reverse of saveImage and saveListImage. A Bitmap
    /// built from a stream needs that stream to stay open, so the image is copied into a new Bitmap
    /// and the stream-bound one is disposed before the stream closes. Text that is not valid base64
    /// makes Convert throw.
    /// </summary>
    public static Bitmap bitmapFromString(String str)
    {
        byte[] data = Convert.FromBase64String(str);
        Bitmap bitmap = null;

        using (MemoryStream ms = new MemoryStream(data))
        {
            Bitmap b = new Bitmap(ms);
            bitmap = new Bitmap(b);
            b.Dispose();
            ms.Close();

        }
        return bitmap;
    }

    /// <summary>
    /// Enregistre un point en XML
    /// </summary>
    /// <param name="file"></param>
    /// <param name="point"></param>
    public static void savePoint(StreamWriter sw, Point point, string label)
    {
        // Writes the <label><X/><Y/></label> layout that pointFromXml reads back with requete set
        // to the label path. The label is written unescaped.
        sw.WriteLine("<" + label + ">");
        sw.WriteLine("      <X>" + point.X + "</X>");
        sw.WriteLine("      <Y>" + point.Y + "</Y>");
        sw.WriteLine("</" + label + ">");
    }
    /// <summary>
    /// Enregistre en XML une liste d'images
    /// </summary>
    /// <param name="file"></param>
    /// <param name="point"></param>
    public static void saveListImage(StreamWriter sw, List<Bitmap> listImage, String label)
    {
        // Writes one <label> element per image, each holding its list index and the PNG bytes as
        // base64. An empty list writes nothing.
        for (int i = 0; i < listImage.Count; i++)
        {
            sw.WriteLine("<" + label + ">");
            sw.WriteLine("<indice>" + i + "</indice>");
            String resultString = "";
            using (MemoryStream memoryStream = new MemoryStream())
            {
                listImage[i].Save(memoryStream, ImageFormat.Png);
                resultString = Convert.ToBase64String(memoryStream.ToArray());
                memoryStream.Close();
            }
            sw.WriteLine("<image>" + resultString + "</image>");
            sw.WriteLine("</" + label + ">");
        }
    }
    /// <summary>
    /// Enregistre en XML une image
    /// </summary>
    /// <param name="file"></param>
    /// <param name="point"></param>
    public static void saveImage(StreamWriter sw, Bitmap image, String label)
    {
        // Same PNG-and-base64 encoding as saveListImage, written as a single element on one line.
        String resultString = "";
        using (MemoryStream memoryStream = new MemoryStream())
        {
            image.Save(memoryStream, ImageFormat.Png);
            resultString = Convert.ToBase64String(memoryStream.ToArray());
            memoryStream.Close();
        }
        sw.WriteLine("<" + label + ">" + resultString + "</" + label + ">");

    }



    #endregion

    #region Outils graphiques
    public static Point addPoint(Point pt1, Point pt2)
    {
        return new Point(pt1.X + pt2.X, pt1.Y + pt2.Y);
    }

    public static Point diffPoint(Point pt1, Point pt2)
    {
        return new Point(pt1.X - pt2.X, pt1.Y - pt2.Y);
    }

    public static Point multPoint(Point pt1, double valeur)
    {
        // Each component is truncated toward zero by the int cast. For example, (3,-3) times 0.5
        // gives (1,-1).
        return new Point((int)(pt1.X * valeur), (int)(pt1.Y * valeur));
    }

    /// <summary>
    /// </summary>
    /// <param name="dist"> le point distant pour lequel on souhaite calculer la rotation
    /// </param>
    /// <param name="angle">l'angle de rotation en radians
    /// </param>
    /// <returns></returns>
    public static Point rotation(Point pt, double angle)
    {
        // Rotates about the origin with the standard rotation matrix. On a screen where Y grows
        // downward, a positive angle turns the point clockwise. Example: (10,0) with angle pi/2
        // gives X of about 6e-16, truncated to 0, and Y = 10, so the result is (0,10).
        double normeInit = Math.Sqrt(pt.X * pt.X + pt.Y * pt.Y);
        Point pt2 = new Point();
        pt2.X = (int)(pt.X * Math.Cos(angle) - pt.Y * Math.Sin(angle));
        pt2.Y = (int)(pt.X * Math.Sin(angle) + pt.Y * Math.Cos(angle));

        // Each component is truncated and then clamped to the original length, so neither
        // coordinate can exceed it in absolute value.
        pt2.X = Math.Max((int)-normeInit, pt2.X);
        pt2.X = Math.Min((int)normeInit, pt2.X);
        pt2.Y = Math.Max((int)-normeInit, pt2.Y);
        pt2.Y = Math.Min((int)normeInit, pt2.Y);
        return pt2;
    }

    #endregion
}
