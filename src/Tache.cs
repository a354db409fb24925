using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;
using System.Security;
using System.Threading;
using System.Windows.Forms;
using System.Xml.XPath;
using Action = GardaVel.Action;

public enum MouseCommand : uint
{
    MOUSEEVENTF_MOVE = 0x0001,
    MOUSEEVENTF_LEFTDOWN = 0x0002,
    MOUSEEVENTF_LEFTUP = 0x0004,
    MOUSEEVENTF_RIGHTDOWN = 0x0008,
    MOUSEEVENTF_RIGHTUP = 0x0010,
}

class Tache : AZoneParam
{
    [DllImport("user32.dll")]
    public static extern bool SetCursorPos(int X, int Y);
    [DllImport("user32.dll")]
    public static extern void mouse_event(MouseCommand dwFlags, uint dx, uint dy, uint dwData, int dwExtraInfo);
    [DllImport("user32.dll")]
    public static extern void keybd_event(byte bVk, byte bScan, uint dwFlags, int dwExtraInfo);
    [DllImport("user32.dll")]
    public static extern short VkKeyScan(char ch);

    public enum typeTache { clickAbsolu, positionneAbsolu, clickImage, positionneImage, saisiTexte, saisiCompteur, envoiSuiteClavierSouris, envoiSuiteSouris, envoiSuiteTouche }

    private const uint KEYEVENTF_EXTENDEDKEY = 0x1;
    private const uint KEYEVENTF_KEYUP = 0x2;
    private const uint KEYEVENTF_SCANCODE = 0x8;
    private const byte VK_SHIFT = 0x10;
    private const byte VK_CONTROL = 0x11;
    private const byte VK_MENU = 0x12;
    private const int WM_SYSKEYDOWN = 0x104;
    private const int WM_SYSKEYUP = 0x105;
    private static int delaiRechercheImage = 250;
    private static int delaiEntreTouches = 30;

    // les choix du panneau, dont se déduit le type de la tâche
    private bool bSequence = false;
    private bool bClavier = false;
    private bool bImage = false;
    private bool bClick = true;
    private bool bCompteur = false;
    private typeTache typeSequence = typeTache.envoiSuiteClavierSouris;

    private Point coordonnee = new Point(0, 0);
    private Bitmap bmpARechercher = new Bitmap(1, 1);
    private bool analyseFormeExact = true;
    private string texte = "";
    private int compteur = 1;
    private List<Hook.EvenementHook> sequence = new List<Hook.EvenementHook>();
    private int y;
    private Action action;

    public Tache(int _y, Control.ControlCollection _colParam, ToolTip _tp, FPrincipale _fInvoke, Action _action)
        : base("Tâche", _colParam, _fInvoke, _tp)
    {
        y = _y;
        action = _action;
        majNom();
    }

    /// <summary>
    /// Type de la tâche (ses noms sont ceux des messages de l'assistant : Message.msgAction + type)
    /// </summary>
    public typeTache type
    {
        get
        {
            if (bSequence)
                return typeSequence;
            if (bClavier)
                return bCompteur ? typeTache.saisiCompteur : typeTache.saisiTexte;
            if (bImage)
                return bClick ? typeTache.clickImage : typeTache.positionneImage;
            return bClick ? typeTache.clickAbsolu : typeTache.positionneAbsolu;
        }
    }

    private void setType(typeTache t)
    {
        bSequence = t == typeTache.envoiSuiteClavierSouris || t == typeTache.envoiSuiteSouris || t == typeTache.envoiSuiteTouche;
        if (bSequence)
            typeSequence = t;
        bClavier = t == typeTache.saisiTexte || t == typeTache.saisiCompteur;
        bCompteur = t == typeTache.saisiCompteur;
        bImage = t == typeTache.clickImage || t == typeTache.positionneImage;
        bClick = t == typeTache.clickAbsolu || t == typeTache.clickImage;
    }

    internal bool sequenceEnregistrée
    {
        get { return bSequence && sequence.Count > 0; }
    }

    private bool imageDefinie
    {
        get { return bmpARechercher.Width > 1 && bmpARechercher.Height > 1; }
    }

    private void majNom()
    {
        switch (type)
        {
            case typeTache.clickAbsolu: nom = "Clic (" + coordonnee.X + ", " + coordonnee.Y + ")"; break;
            case typeTache.positionneAbsolu: nom = "Souris (" + coordonnee.X + ", " + coordonnee.Y + ")"; break;
            case typeTache.clickImage: nom = "Clic sur image"; break;
            case typeTache.positionneImage: nom = "Souris sur image"; break;
            case typeTache.saisiTexte: nom = "Texte : " + texte; break;
            case typeTache.saisiCompteur: nom = "Compteur"; break;
            case typeTache.envoiSuiteClavierSouris: nom = "Séquence clavier+souris"; break;
            case typeTache.envoiSuiteSouris: nom = "Séquence souris"; break;
            case typeTache.envoiSuiteTouche: nom = "Séquence clavier"; break;
        }
    }

    #region sauvegarde

    public static Tache loadXmlTache(XPathNavigator xmlNav, int indiceComposant, int indiceTache, int y, Control.ControlCollection _colParam, ControlContainer _colPb, FPrincipale _fInvoke, ToolTip _tp, Action _action)
    {
        string requete = "/Scenario/composantMacro[indice=" + indiceComposant + "]/tache[indice=" + indiceTache + "]";
        Tache tch = new Tache(y, _colParam, _tp, _fInvoke, _action);
        tch.setType((typeTache)Enum.Parse(typeof(typeTache), Static.interrogeXml(xmlNav, requete + "/type")));
        tch.coordonnee = Static.pointFromXml(xmlNav, requete + "/coordonnee");
        tch.bmpARechercher = Static.bitmapFromString(Static.interrogeXml(xmlNav, requete + "/bmpARechercher"));
        tch.analyseFormeExact = bool.Parse(Static.interrogeXml(xmlNav, requete + "/analyseFormeExact"));
        tch.texte = xmlNav.SelectSingleNode(requete + "/texte").Value;
        XPathNodeIterator iterateur = xmlNav.Select(requete + "/sequence/evenement");
        while (iterateur.MoveNext())
        {
            XPathNavigator ev = iterateur.Current;
            Hook.EvenementHook evt = new Hook.EvenementHook();
            evt.message = int.Parse(ev.SelectSingleNode("message").Value);
            evt.pt = new Point(int.Parse(ev.SelectSingleNode("X").Value), int.Parse(ev.SelectSingleNode("Y").Value));
            evt.touche.scanCodes = int.Parse(ev.SelectSingleNode("scanCodes").Value);
            evt.touche.flag = int.Parse(ev.SelectSingleNode("flag").Value);
            evt.delai = int.Parse(ev.SelectSingleNode("delai").Value);
            tch.sequence.Add(evt);
        }
        tch.majNom();
        return tch;
    }

    public void save(StreamWriter sw, int indice)
    {
        sw.WriteLine("<tache>");
        sw.WriteLine("  <indice>" + indice + "</indice>");
        sw.WriteLine("  <nom>" + SecurityElement.Escape(nom) + "</nom>");
        sw.WriteLine("  <type>" + type + "</type>");
        Static.savePoint(sw, coordonnee, "coordonnee");
        Static.saveImage(sw, bmpARechercher, "bmpARechercher");
        sw.WriteLine("  <analyseFormeExact>" + analyseFormeExact + "</analyseFormeExact>");
        sw.WriteLine("  <texte>" + SecurityElement.Escape(texte) + "</texte>");
        sw.WriteLine("  <sequence>");
        foreach (Hook.EvenementHook ev in sequence)
        {
            sw.WriteLine("    <evenement><message>" + ev.message + "</message><X>" + ev.pt.X + "</X><Y>" + ev.pt.Y + "</Y><scanCodes>" + ev.touche.scanCodes + "</scanCodes><flag>" + ev.touche.flag + "</flag><delai>" + ev.delai + "</delai></evenement>");
        }
        sw.WriteLine("  </sequence>");
        sw.WriteLine("</tache>");
    }

    #endregion

    #region icônes

    public Bitmap donneImage()
    {
        return dessineIcone(type, 10);
    }

    public static ImageList donneImgList()
    {
        ImageList img = new ImageList();
        img.ColorDepth = ColorDepth.Depth32Bit;
        img.ImageSize = new Size(32, 32);
        foreach (typeTache t in Enum.GetValues(typeof(typeTache)))
            img.Images.Add(dessineIcone(t, 32));
        return img;
    }

    public ListViewItem donneListViewItem()
    {
        return new ListViewItem(nom, (int)type);
    }

    /// <summary>
    /// Dessine l'icône d'un type de tâche, sur une grille de 10 x 10 mise à l'échelle
    /// </summary>
    private static Bitmap dessineIcone(typeTache t, int taille)
    {
        Bitmap bmp = new Bitmap(taille, taille, PixelFormat.Format32bppArgb);
        Graphics g = Graphics.FromImage(bmp);
        g.SmoothingMode = SmoothingMode.AntiAlias;
        g.ScaleTransform(taille / 10f, taille / 10f);
        Pen p = new Pen(Color.Black, 0.8f);
        switch (t)
        {
            case typeTache.clickAbsolu:
            case typeTache.positionneAbsolu:
                g.DrawEllipse(p, 2, 2, 6, 6);
                g.DrawLine(p, 5, 0, 5, 10);
                g.DrawLine(p, 0, 5, 10, 5);
                break;
            case typeTache.clickImage:
            case typeTache.positionneImage:
                g.FillRectangle(Brushes.LightSkyBlue, 1, 1, 8, 8);
                g.FillPolygon(Brushes.ForestGreen, new PointF[] { new PointF(1, 9), new PointF(4, 4), new PointF(7, 9) });
                g.DrawRectangle(p, 1, 1, 8, 8);
                break;
            case typeTache.saisiTexte:
                g.DrawRectangle(p, 0.5f, 1.5f, 9, 7);
                g.DrawLine(p, 3, 3.5f, 7, 3.5f);
                g.DrawLine(p, 5, 3.5f, 5, 7);
                break;
            case typeTache.saisiCompteur:
                g.DrawRectangle(p, 0.5f, 1.5f, 9, 7);
                g.DrawLine(p, 5.5f, 3, 5.5f, 7);
                g.DrawLine(p, 4, 4.5f, 5.5f, 3);
                break;
            case typeTache.envoiSuiteTouche:
                dessineClavier(g, p, 0.5f, 2.5f, 9, 5);
                break;
            case typeTache.envoiSuiteSouris:
                dessineSouris(g, p, 2.5f, 0.5f, 5, 9);
                break;
            case typeTache.envoiSuiteClavierSouris:
                dessineClavier(g, p, 0.5f, 5, 6, 4);
                dessineSouris(g, p, 6.5f, 0.5f, 3, 5);
                break;
        }
        if (t == typeTache.clickAbsolu || t == typeTache.clickImage)
            g.FillEllipse(Brushes.Red, 3.5f, 3.5f, 3, 3);
        p.Dispose();
        g.Dispose();
        return bmp;
    }

    private static void dessineClavier(Graphics g, Pen p, float x, float y, float l, float h)
    {
        g.FillRectangle(Brushes.LightGray, x, y, l, h);
        g.DrawRectangle(p, x, y, l, h);
        g.DrawLine(p, x + l / 4, y + h / 2, x + l * 3 / 4, y + h / 2);
    }

    private static void dessineSouris(Graphics g, Pen p, float x, float y, float l, float h)
    {
        g.FillEllipse(Brushes.White, x, y, l, h);
        g.DrawEllipse(p, x, y, l, h);
        g.DrawLine(p, x + l / 2, y, x + l / 2, y + h / 3);
    }

    #endregion

    #region panneau de paramètres

    public override void drawContexte()
    {
        if (contexteDrawn) return;
        contexteDrawn = true;
        if (colParam.ContainsKey("lvListe"))
            y = colParam["lvListe"].Bottom + espaceEntreLigne;
        Label lbTypeTache = addLabel(0, y, "Tâche :", "lbTypeTache", Static.policeTitre2);
        Panel pnlMode = addPanel(indente, lbTypeTache.Bottom + 2, "pnlMode");
        RadioButton rbUnique = addRadioButton(0, 0, "Action unique", !bSequence, pnlMode.Controls, "rbUnique", Static.policeTexte);
        RadioButton rbSequence = addRadioButton(0, rbUnique.Bottom, "Séquence enregistrée", bSequence, pnlMode.Controls, "rbSequence", Static.policeTexte);
        setToolTip(pnlMode, "Une action unique sur le clavier ou la souris, ou une séquence enregistrée à répéter");
        rbUnique.CheckedChanged += changementChoix;
        rbSequence.CheckedChanged += changementChoix;
        int crtY = pnlMode.Top + rbSequence.Bottom + espaceEntreLigne;
        if (bSequence)
            crtY = drawContexteSequence(crtY);
        else
        {
            Label lbPeriph = addLabel(0, crtY, "Périphérique :", Static.policeTitre2);
            Panel pnlTypePériphérique = addPanel(indente, lbPeriph.Bottom + 2, "pnlTypePériphérique");
            RadioButton rbSouris = addRadioButton(0, 0, "Souris", !bClavier, pnlTypePériphérique.Controls, "rbSouris", Static.policeTexte);
            RadioButton rbClavier = addRadioButton(0, rbSouris.Bottom, "Clavier", bClavier, pnlTypePériphérique.Controls, "rbClavier", Static.policeTexte);
            rbSouris.CheckedChanged += changementChoix;
            rbClavier.CheckedChanged += changementChoix;
            crtY = pnlTypePériphérique.Top + rbClavier.Bottom + espaceEntreLigne;
            if (bClavier)
                crtY = drawContexteClavier(crtY);
            else
                crtY = drawContexteSouris(crtY);
        }
        base.drawContexte();
    }

    private int drawContexteSouris(int crtY)
    {
        Label lbOption = addLabel(0, crtY, "Options de la souris :", "OptionSouris", Static.policeTitre2);
        Panel pnlChoix = addPanel(indente, lbOption.Bottom + 2, "pnlChoix");
        RadioButton rbCoordonnees = addRadioButton(0, 0, "Sur des coordonnées fixes", !bImage, pnlChoix.Controls, "rbCoordonnees", Static.policeTexte);
        RadioButton rbImage = addRadioButton(0, rbCoordonnees.Bottom, "Au centre d'une image", bImage, pnlChoix.Controls, "rbImage", Static.policeTexte);
        rbCoordonnees.CheckedChanged += changementChoix;
        rbImage.CheckedChanged += changementChoix;
        Panel pnlClick = addPanel(indente, pnlChoix.Top + rbImage.Bottom + 4, "pnlClick");
        RadioButton rbClickOui = addRadioButton(0, 0, "Déplacer et cliquer", bClick, pnlClick.Controls, "rbClickOui", Static.policeTexte);
        RadioButton rbClickNon = addRadioButton(0, rbClickOui.Bottom, "Déplacer seulement", !bClick, pnlClick.Controls, "rbClickNon", Static.policeTexte);
        rbClickOui.CheckedChanged += changementChoix;
        rbClickNon.CheckedChanged += changementChoix;
        crtY = pnlClick.Top + rbClickNon.Bottom + espaceEntreLigne;
        if (!bImage)
        {
            Label lCoordonnee = addLabel(indente, crtY, "X : " + coordonnee.X + "   Y : " + coordonnee.Y, "lCoordonnee", Static.policeTitre2Saisie);
            Button btEnregistrementClick = addButton(indente, lCoordonnee.Bottom + 5, "Enregistrer un clic", colParam, "btEnregistrementClick");
            Button btCapture = addButton(btEnregistrementClick.Right + 5, btEnregistrementClick.Top + 1, "Capture d'écran", colParam, "btCapture");
            setToolTip(btEnregistrementClick, "Enregistrer les coordonnées d'un clic");
            setToolTip(btCapture, "Choisir les coordonnées sur une capture d'écran");
            btEnregistrementClick.Click += btEnregistrementClick_Click;
            btCapture.Click += btCapture_Click;
            return btCapture.Bottom + espaceEntreLigne;
        }
        Label lbImageATrouver = addLabel(0, crtY, "Image à rechercher :", Static.policeTitre2);
        PictureBox pbImageATrouver = addPictureBox(indente, lbImageATrouver.Bottom + 2, new Size(150, 150), bmpARechercher, colParam, "pbImageATrouver");
        fInvoke.Invoke(new MethodInvoker(delegate
        {
            pbImageATrouver.BorderStyle = BorderStyle.FixedSingle;
        }));
        Button bEditer = addButton(pbImageATrouver.Right + 5, pbImageATrouver.Top, "Editer", colParam, "bEditer");
        bEditer.Click += bEditer_Click;
        if (!imageDefinie)
        {
            fInvoke.Invoke(new MethodInvoker(delegate
            {
                bEditer.Visible = false;
            }));
        }
        Button bCapturer = addButton(indente, pbImageATrouver.Bottom + 5, "Capture d'écran", colParam, "bCapturer");
        bCapturer.Click += bCapturer_Click;
        Button bOuvrir = addButton(bCapturer.Right + 5, bCapturer.Top + 1, "Fichier", colParam, "bOuvrir");
        bOuvrir.Click += bOuvrir_Click;
        Label lbCorrespondance = addLabel(0, bCapturer.Bottom + espaceEntreLigne, "Correspondance : ", Static.policeTitre2);
        Panel pnlImageExacte = addPanel(indente, lbCorrespondance.Bottom + 2, "pnlImageExacte");
        RadioButton rbImageExacteOui = addRadioButton(0, 0, "Exacte ", analyseFormeExact, pnlImageExacte.Controls, "rbImageExacteOui", Static.policeTexte);
        RadioButton rbImageExacteNon = addRadioButton(0, rbImageExacteOui.Bottom, "Approximative", !analyseFormeExact, pnlImageExacte.Controls, "rbImageExacteNon", Static.policeTexte);
        rbImageExacteOui.CheckedChanged += changementChoix;
        rbImageExacteNon.CheckedChanged += changementChoix;
        return pnlImageExacte.Top + rbImageExacteNon.Bottom + espaceEntreLigne;
    }

    private int drawContexteClavier(int crtY)
    {
        Label lbSaisie = addLabel(0, crtY, "Saisie :", Static.policeTitre2);
        Panel pnlSourceSaisie = addPanel(indente, lbSaisie.Bottom + 2, "pnlSourceSaisie");
        RadioButton rbTexte = addRadioButton(0, 0, "Un texte", !bCompteur, pnlSourceSaisie.Controls, "rbTexte", Static.policeTexte);
        RadioButton rbCompteur = addRadioButton(0, rbTexte.Bottom, "Un compteur (1, 2, 3...)", bCompteur, pnlSourceSaisie.Controls, "rbCompteur", Static.policeTexte);
        rbTexte.CheckedChanged += changementChoix;
        rbCompteur.CheckedChanged += changementChoix;
        crtY = pnlSourceSaisie.Top + rbCompteur.Bottom + espaceEntreLigne;
        if (!bCompteur)
        {
            TextBox tbChoix = addInputBox(indente, crtY, texte, colParam, "tbChoix", Static.policeTitre2Saisie, widthName + 50);
            setToolTip(tbChoix, "Texte à saisir");
            tbChoix.TextChanged += tbChoix_TextChanged;
            crtY = tbChoix.Bottom + espaceEntreLigne;
        }
        return crtY;
    }

    private int drawContexteSequence(int crtY)
    {
        Label lbEnregistrement = addLabel(0, crtY, "Périphériques à enregistrer :", Static.policeTitre2);
        Panel pnlTypeEnregistrement = addPanel(indente, lbEnregistrement.Bottom + 2, "pnlTypeEnregistrement");
        RadioButton rbSeqClavierSouris = addRadioButton(0, 0, "Clavier et souris", typeSequence == typeTache.envoiSuiteClavierSouris, pnlTypeEnregistrement.Controls, "rbSeqClavierSouris", Static.policeTexte);
        RadioButton rbSeqSouris = addRadioButton(0, rbSeqClavierSouris.Bottom, "Souris", typeSequence == typeTache.envoiSuiteSouris, pnlTypeEnregistrement.Controls, "rbSeqSouris", Static.policeTexte);
        RadioButton rbSeqClavier = addRadioButton(0, rbSeqSouris.Bottom, "Clavier", typeSequence == typeTache.envoiSuiteTouche, pnlTypeEnregistrement.Controls, "rbSeqClavier", Static.policeTexte);
        rbSeqClavierSouris.CheckedChanged += changementChoix;
        rbSeqSouris.CheckedChanged += changementChoix;
        rbSeqClavier.CheckedChanged += changementChoix;
        crtY = pnlTypeEnregistrement.Top + rbSeqClavier.Bottom + espaceEntreLigne;
        Button bAjouterS = addButton(indente, crtY, "Enregistrer", colParam, "bAjouterS");
        setToolTip(bAjouterS, "Enregistrer une nouvelle séquence");
        bAjouterS.Click += bAjouterS_Click;
        Label lbSequence = addLabel(0, bAjouterS.Bottom + espaceEntreLigne, "Séquence enregistrée : " + sequence.Count + " événement(s)", "lbSequence", Static.policeTitre2);
        ComboBox cbListeSéquence = addComboBox(indente, lbSequence.Bottom + 2, colParam, "cbListeSéquence", Static.policeTexte);
        fInvoke.Invoke(new MethodInvoker(delegate
        {
            cbListeSéquence.DropDownStyle = ComboBoxStyle.DropDownList;
            cbListeSéquence.Width = widthName + 50;
            foreach (Hook.EvenementHook ev in sequence)
                if (ev.message != Hook.WM_MOUSEMOVE)
                    cbListeSéquence.Items.Add(donneLibelle(ev));
            if (cbListeSéquence.Items.Count > 0)
                cbListeSéquence.SelectedIndex = 0;
        }));
        setToolTip(cbListeSéquence, "Clics et touches de la séquence enregistrée");
        return cbListeSéquence.Bottom + espaceEntreLigne;
    }

    private static string donneLibelle(Hook.EvenementHook ev)
    {
        switch (ev.message)
        {
            case Hook.WM_LBUTTONDOWN: return "Clic gauche appuyé (" + ev.pt.X + ", " + ev.pt.Y + ")";
            case Hook.WM_LBUTTONUP: return "Clic gauche relâché (" + ev.pt.X + ", " + ev.pt.Y + ")";
            case Hook.WM_RBUTTONDOWN: return "Clic droit appuyé (" + ev.pt.X + ", " + ev.pt.Y + ")";
            case Hook.WM_RBUTTONUP: return "Clic droit relâché (" + ev.pt.X + ", " + ev.pt.Y + ")";
        }
        string touche;
        if (!Static.dicoCodeTouche.TryGetValue(ev.touche, out touche))
            touche = ev.touche.scanCodes.ToString();
        return "Touche " + touche + ((ev.touche.flag & Hook.LLKHF_UP) != 0 ? " relâchée" : " appuyée");
    }

    /// <summary>
    /// Un choix du panneau a changé : on redessine le panneau et l'élément de la liste de l'action
    /// </summary>
    private void changementChoix(object sender, EventArgs e)
    {
        RadioButton rb = (RadioButton)sender;
        if (!rb.Checked || !contexteDrawn) return;
        switch (rb.Name)
        {
            case "rbUnique": bSequence = false; break;
            case "rbSequence": bSequence = true; break;
            case "rbSouris": bClavier = false; break;
            case "rbClavier": bClavier = true; break;
            case "rbCoordonnees": bImage = false; break;
            case "rbImage": bImage = true; break;
            case "rbClickOui": bClick = true; break;
            case "rbClickNon": bClick = false; break;
            case "rbTexte": bCompteur = false; break;
            case "rbCompteur": bCompteur = true; break;
            case "rbSeqClavierSouris": typeSequence = typeTache.envoiSuiteClavierSouris; break;
            case "rbSeqSouris": typeSequence = typeTache.envoiSuiteSouris; break;
            case "rbSeqClavier": typeSequence = typeTache.envoiSuiteTouche; break;
            case "rbImageExacteOui": analyseFormeExact = true; break;
            case "rbImageExacteNon": analyseFormeExact = false; break;
        }
        majTache();
        Static.listeOrdre.ajouter(new Ordre(CodeOrdre.choixTache, rb.Name));
    }

    private void majTache()
    {
        majNom();
        reloadContexteCrt();
        action.rewriteItemActuel();
        Static.listeOrdre.ajouter(new Ordre(CodeOrdre.changementTacheAction, action));
    }

    private void tbChoix_TextChanged(object sender, EventArgs e)
    {
        texte = ((TextBox)sender).Text;
        majNom();
        action.rewriteItemActuel();
        Static.listeOrdre.ajouter(new Ordre(CodeOrdre.contexteDrawn));
    }

    private void btEnregistrementClick_Click(object sender, EventArgs e)
    {
        fInvoke.Hide();
        SimuClickGraph.FormRecording1Click f = new SimuClickGraph.FormRecording1Click();
        if (f.ShowDialog() == DialogResult.OK)
            coordonnee = f.coordonneeClick;
        fInvoke.Show();
        majTache();
    }

    private void btCapture_Click(object sender, EventArgs e)
    {
        FormCapture f = capture();
        if (f.DialogResult == DialogResult.OK)
            coordonnee = f.pointSelectionne;
        majTache();
    }

    private void bCapturer_Click(object sender, EventArgs e)
    {
        FormCapture f = capture();
        if (f.DialogResult == DialogResult.OK && f.bitmapSelectionnee.Width > 1 && f.bitmapSelectionnee.Height > 1)
            bmpARechercher = f.bitmapSelectionnee;
        majTache();
    }

    private FormCapture capture()
    {
        fInvoke.Hide();
        Static.listeOrdre.ajouter(new Ordre(CodeOrdre.debutCapture));
        FormCapture f = new FormCapture();
        f.ShowDialog();
        fInvoke.Show();
        return f;
    }

    private void bOuvrir_Click(object sender, EventArgs e)
    {
        OpenFileDialog fd = new OpenFileDialog();
        fd.Filter = "Image (*.bmp;*.jpg;*.jpeg;*.png)|*.bmp;*.jpg;*.jpeg;*.png";
        if (fd.ShowDialog() == DialogResult.OK)
        {
            Bitmap bmpFichier = new Bitmap(fd.FileName);
            FormAfficheBitmap fab = new FormAfficheBitmap(bmpFichier);
            bmpFichier.Dispose();
            if (fab.ShowDialog() == DialogResult.OK)
            {
                bmpARechercher = fab.bitmapSelectionnee;
                majTache();
            }
        }
    }

    private void bEditer_Click(object sender, EventArgs e)
    {
        fInvoke.Hide();
        FormEditBitmapcs f = new FormEditBitmapcs(bmpARechercher);
        f.ShowDialog();
        bmpARechercher = f.imageEditee;
        fInvoke.Show();
        majTache();
    }

    private void bAjouterS_Click(object sender, EventArgs e)
    {
        Hook.modeHook mode = Hook.modeHook.sequenceClavierSouris;
        if (typeSequence == typeTache.envoiSuiteSouris)
            mode = Hook.modeHook.sequenceSouris;
        if (typeSequence == typeTache.envoiSuiteTouche)
            mode = Hook.modeHook.sequenceClavier;
        fInvoke.Hide();
        Hook hook = new Hook(mode);
        FormStopRecording f = new FormStopRecording();
        f.hook = hook;
        Static.listeOrdre.ajouter(new Ordre(CodeOrdre.choixTache, "bAjouterS"));
        if (f.ShowDialog() == DialogResult.OK)
            sequence = new List<Hook.EvenementHook>(hook.sequence);
        hook.dispose();
        fInvoke.Show();
        majTache();
    }

    public override void drawLegende(Label lblLegende)
    {
        string texteTache = "\nLa tâche sélectionnée ";
        switch (type)
        {
            case typeTache.clickAbsolu:
                texteTache += "clique sur les coordonnées (" + coordonnee.X + ", " + coordonnee.Y + ").";
                break;
            case typeTache.positionneAbsolu:
                texteTache += "positionne la souris sur les coordonnées (" + coordonnee.X + ", " + coordonnee.Y + ").";
                break;
            case typeTache.clickImage:
            case typeTache.positionneImage:
                texteTache += (bClick ? "clique au" : "positionne la souris au") + " centre de l'image dès qu'elle est trouvée à l'écran (recherche " + (analyseFormeExact ? "exacte" : "approximative") + ").";
                if (!imageDefinie)
                    texteTache += "\nIl faut indiquer une image à rechercher.";
                break;
            case typeTache.saisiTexte:
                texteTache += "saisit le texte \"" + texte + "\".";
                break;
            case typeTache.saisiCompteur:
                texteTache += "saisit un compteur : 1 au premier passage, puis 2, 3...";
                break;
            case typeTache.envoiSuiteClavierSouris:
            case typeTache.envoiSuiteSouris:
            case typeTache.envoiSuiteTouche:
                texteTache += "rejoue la séquence enregistrée (" + sequence.Count + " événement(s)).";
                break;
        }
        lblLegende.Text += texteTache;
    }

    #endregion

    #region exécution

    public void play(Scenario scenar, int timingMs)
    {
        joue(scenar, true);
    }

    /// <summary>
    /// Exécute la tâche une fois (bouton rejouer de l'action) : l'image n'est recherchée qu'une fois
    /// </summary>
    public void playOnce(Scenario scenar, int timingMs)
    {
        joue(scenar, false);
    }

    private void joue(Scenario scenar, bool attendreImage)
    {
        switch (type)
        {
            case typeTache.clickAbsolu:
                clique(coordonnee);
                break;
            case typeTache.positionneAbsolu:
                SetCursorPos(coordonnee.X, coordonnee.Y);
                break;
            case typeTache.clickImage:
            case typeTache.positionneImage:
                Point pt = chercheImage(scenar, attendreImage);
                if (pt.X != -1)
                {
                    if (bClick)
                        clique(pt);
                    else
                        SetCursorPos(pt.X, pt.Y);
                }
                break;
            case typeTache.saisiTexte:
                saisit(texte);
                break;
            case typeTache.saisiCompteur:
                saisit(compteur.ToString());
                compteur++;
                break;
            default:
                joueSequence(scenar);
                break;
        }
    }

    /// <summary>
    /// Centre de l'image à l'écran ; recherchée de nouveau jusqu'à ce qu'elle soit trouvée tant que le scénario tourne
    /// </summary>
    private Point chercheImage(Scenario scenar, bool attendre)
    {
        if (!imageDefinie) return new Point(-1, -1);
        Bitmap ecran = scenar.takeScreenShot();
        Point pt = CaptureScreen.rechercheBmp(ecran, bmpARechercher, analyseFormeExact);
        ecran.Dispose();
        while (pt.X == -1 && attendre && Scenario.globalWaiting)
        {
            scenar.attendreDuree(delaiRechercheImage);
            ecran = scenar.takeScreenShot();
            pt = CaptureScreen.rechercheBmp(ecran, bmpARechercher, analyseFormeExact);
            ecran.Dispose();
        }
        if (pt.X == -1) return pt;
        return new Point(pt.X + bmpARechercher.Width / 2, pt.Y + bmpARechercher.Height / 2);
    }

    private static void clique(Point pt)
    {
        SetCursorPos(pt.X, pt.Y);
        mouse_event(MouseCommand.MOUSEEVENTF_LEFTDOWN, 0, 0, 0, 0);
        mouse_event(MouseCommand.MOUSEEVENTF_LEFTUP, 0, 0, 0, 0);
    }

    private static void saisit(string s)
    {
        byte[] modificateurs = { VK_SHIFT, VK_CONTROL, VK_MENU };
        foreach (char c in s)
        {
            short vk = VkKeyScan(c);
            if (vk == -1) continue;
            int etats = (vk >> 8) & 0xFF;
            for (int i = 0; i < modificateurs.Length; i++)
                if ((etats & (1 << i)) != 0)
                    keybd_event(modificateurs[i], 0, 0, 0);
            keybd_event((byte)(vk & 0xFF), 0, 0, 0);
            keybd_event((byte)(vk & 0xFF), 0, KEYEVENTF_KEYUP, 0);
            Thread.Sleep(delaiEntreTouches); // l'application lit l'état des touches Maj/Ctrl/Alt en traitant la touche
            for (int i = modificateurs.Length - 1; i >= 0; i--)
                if ((etats & (1 << i)) != 0)
                    keybd_event(modificateurs[i], 0, KEYEVENTF_KEYUP, 0);
        }
    }

    private void joueSequence(Scenario scenar)
    {
        for (int i = 0; i < sequence.Count && Scenario.globalWaiting; i++)
        {
            Hook.EvenementHook ev = sequence[i];
            if (ev.delai > 0)
                scenar.attendreDuree(ev.delai);
            bool estTouche = ev.message == Hook.WM_KEYDOWN || ev.message == Hook.WM_KEYUP || ev.message == WM_SYSKEYDOWN || ev.message == WM_SYSKEYUP;
            if ((estTouche && type == typeTache.envoiSuiteSouris) || (!estTouche && type == typeTache.envoiSuiteTouche))
                continue;
            if (estTouche)
            {
                uint flags = KEYEVENTF_SCANCODE;
                if ((ev.touche.flag & Hook.LLKHF_UP) != 0) flags |= KEYEVENTF_KEYUP;
                if ((ev.touche.flag & Hook.LLKHF_EXTENDED) != 0) flags |= KEYEVENTF_EXTENDEDKEY;
                keybd_event(0, (byte)ev.touche.scanCodes, flags, 0);
                continue;
            }
            SetCursorPos(ev.pt.X, ev.pt.Y);
            switch (ev.message)
            {
                case Hook.WM_LBUTTONDOWN: mouse_event(MouseCommand.MOUSEEVENTF_LEFTDOWN, 0, 0, 0, 0); break;
                case Hook.WM_LBUTTONUP: mouse_event(MouseCommand.MOUSEEVENTF_LEFTUP, 0, 0, 0, 0); break;
                case Hook.WM_RBUTTONDOWN: mouse_event(MouseCommand.MOUSEEVENTF_RIGHTDOWN, 0, 0, 0, 0); break;
                case Hook.WM_RBUTTONUP: mouse_event(MouseCommand.MOUSEEVENTF_RIGHTUP, 0, 0, 0, 0); break;
            }
        }
    }

    public void reset()
    {
        compteur = 1;
    }

    public void remove()
    {
        leaveContexte();
    }

    #endregion
}
