using System;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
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

    public Tache(int y, Control.ControlCollection _colParam, ToolTip _tp, FPrincipale _fInvoke, Action _action)
        : base("Tâche", _colParam, _fInvoke, _tp)
    {
    }

    public static Tache loadXmlTache(XPathNavigator xmlNav, int indiceComposant, int indiceTache, int y, Control.ControlCollection _colParam, ControlContainer _colPb, FPrincipale _fInvoke, ToolTip _tp, Action _action) { throw new NotImplementedException(); }
    public void save(StreamWriter sw, int indice) { throw new NotImplementedException(); }
    public Bitmap donneImage() { throw new NotImplementedException(); }
    public static ImageList donneImgList() { throw new NotImplementedException(); }
    public ListViewItem donneListViewItem() { throw new NotImplementedException(); }
    public void play(Scenario scenar, int timingMs) { throw new NotImplementedException(); }
    public void playOnce(Scenario scenar, int timingMs) { throw new NotImplementedException(); }
    public void reset() { throw new NotImplementedException(); }
    public void remove() { throw new NotImplementedException(); }
}
