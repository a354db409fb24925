using System;
using System.Collections.Generic;
using System.Drawing;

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

    public delegate void ToucheParametreeHandler();
    public event ToucheParametreeHandler ToucheParametreeHooked;
    public delegate void MouseMoveHandler(object sender, MouseArgs hsa);
    public event MouseMoveHandler mouseMoveHooked;
    public delegate void MouseLeftClickUpHandler(object sender, MouseArgs hsa);
    public event MouseLeftClickUpHandler mouseLeftClickUpHooked;

    public Hook(modeHook mode)
    {
    }

    public List<EvenementHook> sequence { get { throw new NotImplementedException(); } }

    public void start() { throw new NotImplementedException(); }
    public void stop() { throw new NotImplementedException(); }
    public void pause() { throw new NotImplementedException(); }
    public void reStart() { throw new NotImplementedException(); }
    public void dispose() { throw new NotImplementedException(); }
    public void setModeArretTouche(List<CodeClavier> listeTouche) { throw new NotImplementedException(); }
    public void enleveDernierClickGauche() { throw new NotImplementedException(); }
}
