/*
 * Builds and tears down groups of parameter controls on a shared control collection of the main
 * form. Subclasses draw their context through the add* helpers, which create WinForms controls,
 * record them in a private list and add them to a collection through the form's Invoke.
 * leaveContexte removes and disposes the recorded controls on the UI thread, so redrawing means
 * leaving and then drawing again, as reloadContexteCrt does between two orders queued on
 * Static.listeOrdre. A check section keeps InfoCheck results: estOk reports whether all pass, and
 * drawContexteCheck lays out a validation heading and red error labels.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;

public class AZoneParam
{
    /// <summary>
    /// Holds every control created through addControl, whichever collection it went to; only
    /// controls registered here are removed and disposed by leaveContexte.
    /// </summary>
    private List<Control> listCtrl;
    protected Control.ControlCollection colParam;
    protected FPrincipale fInvoke;
    protected ToolTip tp;
    protected string name;
    public delegate void nomChangeHandler();
    public nomChangeHandler nomChangeEvent;

    public string nom
    {
        get
        {
            return name;
        }

        set
        {
            // Fires nomChangeEvent on every assignment, even when the value is unchanged; the
            // constructor writes the field directly, so no event fires at construction.
            name = value;
            if (nomChangeEvent != null)
                nomChangeEvent();
        }
    }

    /// <summary>
    /// Layout spacing in pixels; drawContexteCheck halves it with integer division, so 10 gives a 5
    /// px gap.
    /// </summary>
    protected int espaceEntreLigne = 10;
    protected int indente = 45;
    protected int widthName = 125;
    private bool _contexteDrawn = false;
    /// <summary>
    /// True only while leaveContexte is running.
    /// </summary>
    protected bool leavingContexte = false;
    /// <summary>
    /// Returned as is by the base check and read by estOk and drawContexteCheck.
    /// </summary>
    protected List<InfoCheck> listeTextCheck = new List<InfoCheck>();
    protected bool montreZoneErreur = false;
    /// <summary>
    /// Static, so it is shared by all instances and counts every call of the base drawContexte.
    /// </summary>
    private static int countDrawn = 0;

    public AZoneParam(string _nom, Control.ControlCollection _colParam, FPrincipale _fInvoke, ToolTip _tp)
    {
        name = _nom;
        fInvoke = _fInvoke;
        colParam = _colParam;
        tp = _tp;
        listCtrl = new List<Control>();
    }

    public virtual void reloadContexteCrt() { 
        // memoScroll is queued before the old controls are removed and scollToBottom after the new
        // ones are drawn, so the two orders bracket the rebuild in the queue.
        Static.listeOrdre.ajouter(new Ordre(CodeOrdre.memoScroll));
        leaveContexte();
        drawContexte();
        Static.listeOrdre.ajouter(new Ordre(CodeOrdre.scollToBottom));
    }

    public bool contexteDrawn
    {
        get { return _contexteDrawn; }
        set { _contexteDrawn = value; }
    }

    /// <summary>
    /// The base version only counts the draw and queues a contexteDrawn order; it does not set the
    /// contexteDrawn property itself.
    /// </summary>
    public virtual void drawContexte() {
        countDrawn++;
        Static.listeOrdre.ajouter(new Ordre(CodeOrdre.contexteDrawn));
    }

    public virtual void drawLegende(Label lblLegende) {
        lblLegende.Text = "";
    }

    public virtual void leaveContexte() {
        leavingContexte = true;
        // Invoke runs the removal on the UI thread and blocks until it finishes, so
        // leavingContexte stays true for the whole teardown.
        fInvoke.Invoke(new MethodInvoker(delegate
        {
            contexteDrawn = false;
            while (listCtrl.Count > 0)
            {
                // addControl accepts any collection, so a control may not be in colParam; it is
                // removed from colParam only if present there, but it is disposed either way.
                if (colParam.Contains(listCtrl[0]))
                    colParam.Remove(listCtrl[0]);
                if (listCtrl.Count > 0)
                {
                    listCtrl[0].Dispose();
                    listCtrl.RemoveAt(0);
                }
            }
            listCtrl.Clear();
        }));
        
        leavingContexte = false;
    }

    /// <summary>
    /// The addLabel overloads chain: each one sets a single extra property on a label that the
    /// simpler overload has already created and added.
    /// </summary>
    protected Label addLabel(int x, int y, string text, Font police, Color couleurTexte)
    {
        Label lb = addLabel(x, y, text, police);
        lb.ForeColor = couleurTexte;
        return lb;
    }

    protected Label addLabel(int x, int y, string text, Font police)
    {
        Label lb = addLabel(x, y, text);
        lb.Font = police;
        return lb;
    }

    /// <summary>
    /// Labels always go to colParam, unlike the other helpers, which take a target collection.
    /// </summary>
    protected Label addLabel(int x, int y, string text) {
        Label lb = new Label();
        lb.AutoSize = true;
        lb.Text = text;
        lb.Margin = new System.Windows.Forms.Padding(0);
        lb.Location = new System.Drawing.Point(x, y);
        addControl(lb, colParam);
        return lb;
    }

    protected Label addLabel(int x, int y, string text, String name, System.Drawing.Font police)
    {
        Label lb = addLabel(x, y, text, name);
        lb.Font = police;
        return lb;
    }

    protected Label addLabel(int x, int y, string text, String name) {
        
        Label lb = addLabel(x, y, text);
        lb.Name = name;
        return lb;
    }

    protected Panel addPanel(int x, int y, String name)
    {
        Panel pn = new Panel();
        // Starts with zero width and a height of 13; AutoSize lets the panel grow to fit its
        // content.
        pn.Size = new Size(0, 13);
        pn.AutoSize = true;
        pn.Name = name;
        pn.Margin = new System.Windows.Forms.Padding(0);
        pn.Location = new System.Drawing.Point(x, y);
        addControl(pn, colParam);
        return pn;
    }

    protected void addControl(Control ctrl, Control.ControlCollection cCol)
    {
        // Registered before the Invoke so leaveContexte can find it; Invoke waits until the
        // control has been added to cCol.
        listCtrl.Add(ctrl);
        fInvoke.Invoke(new MethodInvoker(delegate
        {
            cCol.Add(ctrl);
        }));
    }

    protected RadioButton addRadioButton(int x, int y, string text, bool value, Control.ControlCollection coll, String name, System.Drawing.Font police)
    {
        RadioButton rb = addRadioButton(x, y, text, value, coll, name);
        rb.Font = police;
        return rb;
    }

    protected RadioButton addRadioButton(int x, int y, string text, bool value, Control.ControlCollection coll, String name)
    {
        RadioButton rb = new RadioButton();
        rb.AutoSize = true;
        rb.Text = text;
        rb.Margin = new System.Windows.Forms.Padding(0);
        // Height 15 and a one-pixel upward shift are the same offsets used for buttons, picture
        // boxes and date pickers.
        rb.Size = new System.Drawing.Size(rb.Size.Width, 15);
        rb.Location = new System.Drawing.Point(x, y - 1);
        rb.Checked = value;
        rb.Name = name;
        addControl(rb, coll);
        return rb;
    }

    protected Button addButton(int x, int y, string text, Control.ControlCollection coll, String name)
    {
        Button button = new Button();
        button.AutoSize = true;
        button.Text = text;
        button.Margin = new System.Windows.Forms.Padding(0);
        button.Size = new System.Drawing.Size(button.Size.Width, 15);
        button.Location = new System.Drawing.Point(x, y - 1);
        button.Name = name;
        addControl(button, coll);
        return button;
    }


    protected PictureBox addPictureBox(int x, int y, Size taille, Bitmap bmp, Control.ControlCollection coll, String name)
    {
        PictureBox lbRet = new PictureBox();
        // A null bitmap, or one whose width or height is 1 px or less, is replaced by
        // ImageVide.bmp, loaded from the Ressources folder under Static.rep on each call.
        if (bmp != null)
            if (bmp.Size.Width > 1 && bmp.Size.Height > 1)
                lbRet.Image = bmp;
            else
                lbRet.Image = new Bitmap(Static.rep + "/Ressources/ImageVide.bmp");
        else
            lbRet.Image = new Bitmap(Static.rep + "/Ressources/ImageVide.bmp");
        lbRet.Margin = new System.Windows.Forms.Padding(0);
        lbRet.Size = new System.Drawing.Size(lbRet.Size.Width, 15);
        lbRet.Location = new System.Drawing.Point(x, y - 1);
        lbRet.Name = name;
        lbRet.SizeMode = PictureBoxSizeMode.Zoom;
        addControl(lbRet, coll);
        // The requested size is applied on the UI thread after the control has been added,
        // replacing the temporary height of 15.
        fInvoke.Invoke(new MethodInvoker(delegate
        {
            lbRet.Size = taille;
        }));
        return lbRet;
    }

    protected DateTimePicker addDateTimePicker(int x, int y, Control.ControlCollection coll, bool modeHeure, String name, System.Drawing.Font police)
    {
        DateTimePicker dtp = addDateTimePicker(x, y, coll, modeHeure, name);
        dtp.Font = police;
        return dtp;
    }

    protected DateTimePicker addDateTimePicker(int x, int y, Control.ControlCollection coll, bool modeHeure, String name)
    {
        DateTimePicker dtp = new DateTimePicker();
        dtp.AutoSize = true;
        dtp.Margin = new System.Windows.Forms.Padding(0);
        dtp.Size = new System.Drawing.Size(dtp.Size.Width, 15);
        dtp.Location = new System.Drawing.Point(x, y - 1);
        dtp.Value = DateTime.Now;
        dtp.Name = name;
        // Both modes use an up-down spinner instead of a drop-down calendar; the time mode shows
        // only the time.
        if (modeHeure)
        {
            dtp.Format = DateTimePickerFormat.Time;//pour le format, si c'est que de l'heure il est vide
            dtp.ShowUpDown = true;
        }
        else
        {
            // Two-digit day and month, four-digit year and 24-hour time with seconds.
            dtp.CustomFormat = "dd/MM/yyyy HH:mm:ss";
            dtp.ShowUpDown = true;
            dtp.Format = DateTimePickerFormat.Custom;//pour le format, si c'est que de l'heure il est vide
        }
        addControl(dtp, coll);
        return dtp;
    }

    /// <summary>
    /// add an input box with value text
    /// </summary>
    protected TextBox addInputBox(int x, int y, string text, Control.ControlCollection coll, String name, System.Drawing.Font police, int width, System.Drawing.Color couleurTexte)
    {
        // The addInputBox overloads chain down to the basic one; width, font and colour are set
        // after the box has been added.
        TextBox tb = addInputBox(x, y, text, coll, name, police, width);
        tb.ForeColor = couleurTexte;
        return tb;
    }

    protected TextBox addInputBox(int x, int y, string text, Control.ControlCollection coll, String name, System.Drawing.Font police, int width)
    {
        TextBox tb = addInputBox(x, y, text, coll, name, police);
        tb.Width = width;
        return tb;
    }

    protected TextBox addInputBox(int x, int y, string text, Control.ControlCollection coll, String name, System.Drawing.Font police)
    {
        TextBox tb = addInputBox(x, y, text, coll, name);
        tb.Font = police;
        return tb;
    }

    protected TextBox addInputBox(int x, int y, string text, Control.ControlCollection coll, String name)
    {
        TextBox tb = new TextBox();
        tb.Name = name;
        tb.Text = text;
        tb.Margin = new System.Windows.Forms.Padding(0);
        tb.Location = new System.Drawing.Point(x, y);
        addControl(tb, coll);
        return tb;
    }

    protected NumericUpDownTiming addNumericUpDownTiming(int x, int y, int min, int max, int pas, int value, Control.ControlCollection coll, String name, System.Drawing.Font police)
    {
        NumericUpDownTiming nud = addNumericUpDownTiming(x, y, min, max, pas, value, coll, name);
        nud.Font = police;
        return nud;
    }

    protected NumericUpDownTiming addNumericUpDownTiming(int x, int y, int min, int max, int pas, int value, Control.ControlCollection coll, String name)
    {
        // Always built in seconde mode; min, max and increment are set as for addNumericUpDown.
        NumericUpDownTiming nud = new NumericUpDownTiming(NumericUpDownTiming.modeTiming.seconde);
        nud.Name = name;
        nud.Minimum = min;
        nud.Maximum = max;
        nud.Increment = pas;
        nud.Value = value;
        nud.Margin = new System.Windows.Forms.Padding(0);
        nud.Location = new System.Drawing.Point(x, y);
        addControl(nud, coll);
        return nud;
    }

    protected NumericUpDown addNumericUpDown(int x, int y, int min, int max, int pas, int value, Control.ControlCollection coll, String name, System.Drawing.Font police)
    {
        NumericUpDown nud = addNumericUpDown(x, y, min, max, pas, value, coll, name);
        nud.Font = police;
        return nud;
    }

    protected NumericUpDown addNumericUpDown(int x, int y, int min, int max, int pas, int value, Control.ControlCollection coll, String name)
    {
        NumericUpDown nud = new NumericUpDown();
        nud.Name = name;
        nud.Minimum = min;
        nud.Maximum = max;
        nud.Increment = pas;
        // Value must lie between min and max or NumericUpDown throws ArgumentOutOfRangeException.
        // Minimum is set first: with min 200 and max 500, Minimum 200 lifts the default Maximum of
        // 100 to 200, then Maximum becomes 500.
        nud.Value = value;
        nud.Margin = new System.Windows.Forms.Padding(0);
        nud.Location = new System.Drawing.Point(x, y);
        addControl(nud, coll);
        return nud;
    }

    protected ComboBox addComboBox(int x, int y, Control.ControlCollection coll, String name, System.Drawing.Font police)
    {
        ComboBox cb = addComboBox(x, y, coll, name);
        cb.Font = police;
        return cb;
    }

    protected ComboBox addComboBox(int x, int y, Control.ControlCollection coll, String name)
    {
        ComboBox cb = new ComboBox();
        cb.Name = name;
        cb.Margin = new System.Windows.Forms.Padding(0);
        cb.Location = new System.Drawing.Point(x, y);
        addControl(cb, coll);
        return cb;
    }

    protected ListView addListView(int x, int y, Control.ControlCollection coll, String name)
    {
        ListView lv = new ListView();
        lv.Name = name;
        lv.Margin = new System.Windows.Forms.Padding(0);
        lv.Location = new System.Drawing.Point(x, y);
        addControl(lv, coll);
        return lv;
    }

    /// <summary>
    /// Runs on the UI thread, and any exception from SetToolTip is swallowed.
    /// </summary>
    protected void setToolTip(Control ctrl, String text) {
        fInvoke.Invoke(new MethodInvoker(delegate
        {
            try
            {
                tp.SetToolTip(ctrl, text);
            }
            catch { }
        }));
    }

    /// <summary>
    /// Has the event-handler signature, so it can be attached to control events to rebuild the
    /// whole context.
    /// </summary>
    protected virtual void changementBr(object sender, EventArgs e)
    {
        reloadContexteCrt();
    }

    /// <summary>
    /// The base version ignores the scenario and only clears the drawn controls.
    /// </summary>
    public virtual void remove(Scenario scenar)
    {
        leaveContexte();
    }



    //=========================check
    public virtual List<InfoCheck> check() {
        return listeTextCheck;
    }

    public virtual void showCheck(Boolean modeAffichage)
    {
        // Only stores the flag; it takes effect the next time drawContexteCheck runs.
        montreZoneErreur = modeAffichage;
    }

    public virtual Boolean estOk()
    {
        // An empty list counts as OK; the loop stops at the first entry whose VerificationValide
        // is false.
        foreach (InfoCheck ic in listeTextCheck)
        {
            if (ic.VerificationValide == false)
                return false;
        }
        return true;
    }

    /// <summary>
    /// Returns the next free y below what it drew. If montreZoneErreur is false, nothing is drawn
    /// and the result is 0.
    /// </summary>
    protected virtual int drawContexteCheck() {
        check();//on refait la liste des erreurs et le drawValid comme on vient juste de modifier
        int crtY = 0;
        if (montreZoneErreur)
        {
            if (estOk())
            {
                Label lb = addLabel(0, 0, "Validation : OK", Static.policeTitre2);
                // With a label 20 px high at y 0, this returns 0 + 20 + 5 = 25.
                return lb.Location.Y + lb.Size.Height + espaceEntreLigne/2;
            }
            else
            {
                Label lb = addLabel(0, 0, "Validation :", Static.policeTitre2);
                crtY = lb.Location.Y + lb.Size.Height + espaceEntreLigne/2;
                // Prints the texte of every entry in listeTextCheck, not only the failed ones,
                // each indented by espaceEntreLigne. After a 20 px heading, crtY starts at 25, and
                // each 15 px error line adds 20.
                for (int i = 0; i < listeTextCheck.Count; i++)
                {
                    Label lbErr = addLabel(espaceEntreLigne, crtY, listeTextCheck[i].texte, Static.policeErreur);
                    lbErr.ForeColor = Color.Red;
                    crtY = lbErr.Location.Y + lbErr.Size.Height + espaceEntreLigne/2;
                }
            }
        }
        return crtY;
    }


}
