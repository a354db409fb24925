using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Threading;

/// <summary>
/// Hook clavier et souris de tout le bureau (hooks bas niveau de Windows).
/// uneTouche : lève ToucheParametreeHooked quand les touches données à setModeArretTouche sont enfoncées ensemble.
/// souris : lève mouseMoveHooked et mouseLeftClickUpHooked.
/// sequence... : enregistre les événements clavier et/ou souris avec leur délai, pour qu'une tâche les rejoue.
/// </summary>
public class Hook
{
    public enum modeHook { uneTouche, souris, sequenceClavierSouris, sequenceSouris, sequenceClavier }

    /// <summary> Un événement enregistré : message Windows (WM_KEYDOWN, WM_LBUTTONUP...), position, touche, délai depuis le précédent. </summary>
    public struct EvenementHook
    {
        public int message;
        public Point pt;
        public CodeClavier touche;
        public int delai;
    }

    public const int WM_KEYDOWN = 0x0100;
    public const int WM_KEYUP = 0x0101;
    public const int WM_MOUSEMOVE = 0x0200;
    public const int WM_LBUTTONDOWN = 0x0201;
    public const int WM_LBUTTONUP = 0x0202;
    public const int WM_RBUTTONDOWN = 0x0204;
    public const int WM_RBUTTONUP = 0x0205;

    private const int WH_KEYBOARD_LL = 13;
    private const int WH_MOUSE_LL = 14;
    public const int LLKHF_EXTENDED = 0x01;
    public const int LLKHF_UP = 0x80;

    [StructLayout(LayoutKind.Sequential)]
    private struct KBDLLHOOKSTRUCT
    {
        public int vkCode;
        public int scanCode;
        public int flags;
        public int time;
        public IntPtr dwExtraInfo;
    }

    [StructLayout(LayoutKind.Sequential)]
    private struct MSLLHOOKSTRUCT
    {
        public POINT pt;
        public int mouseData;
        public int flags;
        public int time;
        public IntPtr dwExtraInfo;
    }

    private delegate IntPtr LowLevelProc(int nCode, IntPtr wParam, IntPtr lParam);

    [DllImport("user32.dll")]
    private static extern IntPtr SetWindowsHookEx(int idHook, LowLevelProc lpfn, IntPtr hMod, uint dwThreadId);
    [DllImport("user32.dll")]
    private static extern bool UnhookWindowsHookEx(IntPtr hhk);
    [DllImport("user32.dll")]
    private static extern IntPtr CallNextHookEx(IntPtr hhk, int nCode, IntPtr wParam, IntPtr lParam);

    public delegate void ToucheParametreeHandler();
    public event ToucheParametreeHandler ToucheParametreeHooked;
    public delegate void MouseMoveHandler(object sender, MouseArgs hsa);
    public event MouseMoveHandler mouseMoveHooked;
    public delegate void MouseLeftClickUpHandler(object sender, MouseArgs hsa);
    public event MouseLeftClickUpHandler mouseLeftClickUpHooked;

    private modeHook mode;
    // les délégués restent vivants tant que le hook est posé
    private LowLevelProc procClavier;
    private LowLevelProc procSouris;
    private IntPtr hookClavier = IntPtr.Zero;
    private IntPtr hookSouris = IntPtr.Zero;
    // les événements sont levés sur le thread qui a posé le hook, comme sous Windows
    private SynchronizationContext contexte;

    private List<EvenementHook> _sequence = new List<EvenementHook>();
    private bool enPause = false;
    private int dernierInstant;

    private List<CodeClavier> listeToucheArret = new List<CodeClavier>();
    private List<CodeClavier> touchesEnfoncees = new List<CodeClavier>();

    public Hook(modeHook _mode)
    {
        mode = _mode;
        procClavier = new LowLevelProc(hookProcClavier);
        procSouris = new LowLevelProc(hookProcSouris);
    }

    public List<EvenementHook> sequence { get { return _sequence; } }

    public void start()
    {
        contexte = SynchronizationContext.Current;
        enPause = false;
        dernierInstant = Environment.TickCount;
        IntPtr hMod = Marshal.GetHINSTANCE(typeof(Hook).Module);
        if (mode == modeHook.uneTouche || mode == modeHook.sequenceClavierSouris || mode == modeHook.sequenceClavier)
            hookClavier = SetWindowsHookEx(WH_KEYBOARD_LL, procClavier, hMod, 0);
        if (mode == modeHook.souris || mode == modeHook.sequenceClavierSouris || mode == modeHook.sequenceSouris)
            hookSouris = SetWindowsHookEx(WH_MOUSE_LL, procSouris, hMod, 0);
    }

    public void stop()
    {
        if (hookClavier != IntPtr.Zero)
            UnhookWindowsHookEx(hookClavier);
        if (hookSouris != IntPtr.Zero)
            UnhookWindowsHookEx(hookSouris);
        hookClavier = IntPtr.Zero;
        hookSouris = IntPtr.Zero;
    }

    public void pause()
    {
        enPause = true;
    }

    public void reStart()
    {
        dernierInstant = Environment.TickCount;
        enPause = false;
    }

    public void dispose()
    {
        stop();
    }

    public void setModeArretTouche(List<CodeClavier> listeTouche)
    {
        lock (touchesEnfoncees)
        {
            listeToucheArret = new List<CodeClavier>(listeTouche);
        }
    }

    /// <summary> Enlève le dernier click gauche (appui et relâche) : le click sur le bouton Stop. </summary>
    public void enleveDernierClickGauche()
    {
        lock (_sequence)
        {
            int iAppui = _sequence.FindLastIndex(e => e.message == WM_LBUTTONDOWN);
            if (iAppui < 0)
                return;
            int iRelache = _sequence.FindIndex(iAppui, e => e.message == WM_LBUTTONUP);
            if (iRelache >= 0)
                _sequence.RemoveAt(iRelache);
            _sequence.RemoveAt(iAppui);
        }
    }

    private IntPtr hookProcClavier(int nCode, IntPtr wParam, IntPtr lParam)
    {
        if (nCode >= 0)
        {
            KBDLLHOOKSTRUCT k = (KBDLLHOOKSTRUCT)Marshal.PtrToStructure(lParam, typeof(KBDLLHOOKSTRUCT));
            CodeClavier touche;
            touche.scanCodes = k.scanCode;
            touche.flag = k.flags & (LLKHF_UP | LLKHF_EXTENDED);
            if (mode == modeHook.uneTouche)
                verifieToucheArret(touche);
            else
                enregistre(wParam.ToInt32(), Point.Empty, touche);
        }
        return CallNextHookEx(hookClavier, nCode, wParam, lParam);
    }

    private IntPtr hookProcSouris(int nCode, IntPtr wParam, IntPtr lParam)
    {
        if (nCode >= 0)
        {
            MSLLHOOKSTRUCT m = (MSLLHOOKSTRUCT)Marshal.PtrToStructure(lParam, typeof(MSLLHOOKSTRUCT));
            Point pt = new Point(m.pt.x, m.pt.y);
            int message = wParam.ToInt32();
            if (mode == modeHook.souris)
            {
                if (message == WM_MOUSEMOVE)
                    leve(delegate { if (mouseMoveHooked != null) mouseMoveHooked(this, new MouseArgs(pt)); });
                else if (message == WM_LBUTTONUP)
                    leve(delegate { if (mouseLeftClickUpHooked != null) mouseLeftClickUpHooked(this, new MouseArgs(pt)); });
            }
            else
                enregistre(message, pt, new CodeClavier());
        }
        return CallNextHookEx(hookSouris, nCode, wParam, lParam);
    }

    /// <summary> Tient la liste des touches enfoncées ; lève ToucheParametreeHooked quand l'appui d'une touche de la liste complète la combinaison. </summary>
    private void verifieToucheArret(CodeClavier touche)
    {
        CodeClavier cle;
        cle.scanCodes = touche.scanCodes;
        cle.flag = touche.flag & LLKHF_EXTENDED;
        bool declenche;
        lock (touchesEnfoncees)
        {
            if ((touche.flag & LLKHF_UP) != 0)
            {
                touchesEnfoncees.Remove(cle);
                return;
            }
            if (touchesEnfoncees.Contains(cle))
                return; // répétition automatique
            touchesEnfoncees.Add(cle);
            declenche = listeToucheArret.Count > 0
                && listeToucheArret.Exists(t => t.scanCodes == cle.scanCodes && (t.flag & LLKHF_EXTENDED) == cle.flag)
                && listeToucheArret.TrueForAll(t => touchesEnfoncees.Exists(e => e.scanCodes == t.scanCodes && e.flag == (t.flag & LLKHF_EXTENDED)));
        }
        if (declenche)
            leve(delegate { if (ToucheParametreeHooked != null) ToucheParametreeHooked(); });
    }

    private void enregistre(int message, Point pt, CodeClavier touche)
    {
        lock (_sequence)
        {
            if (enPause)
                return;
            int maintenant = Environment.TickCount;
            EvenementHook evenement;
            evenement.message = message;
            evenement.pt = pt;
            evenement.touche = touche;
            evenement.delai = maintenant - dernierInstant;
            dernierInstant = maintenant;
            _sequence.Add(evenement);
        }
    }

    private void leve(SendOrPostCallback evenement)
    {
        if (contexte != null)
            contexte.Post(evenement, null);
        else
            evenement(null);
    }
}
