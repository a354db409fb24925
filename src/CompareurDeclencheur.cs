using System;
using System.Collections.Generic;
using System.Drawing;

/// <summary>
/// Trie les déclencheurs suivant leur prochain passage, puis leur priorité.
/// </summary>
public class CompareurDeclencheur : IComparer<Declencheur>
{
    private Scenario scenario;

    public void setScenario(Scenario _scenario)
    {
        scenario = _scenario;
    }

    public int Compare(Declencheur x, Declencheur y)
    {
        int ordre = x.HeureProchainPassage.CompareTo(y.HeureProchainPassage);
        if (ordre != 0)
            return ordre;
        return x.PrioriteInitiale.CompareTo(y.PrioriteInitiale);
    }
}

/// <summary>
/// Trie les transitions entrantes d'un composant suivant l'origine de leur dernier segment, de gauche à droite
/// autour du centre du composant, pour que leurs pointes ne se croisent pas.
/// </summary>
public class ComparerTransitionLastPoint : IComparer<Transition>
{
    private Point centre;

    public void setPointCentre(Point _centre)
    {
        centre = _centre;
    }

    private double angle(Transition tr)
    {
        Point p = tr.donneAvantDernierPoint();
        double a = Math.Atan2(p.Y - centre.Y, p.X - centre.X);
        if (a > Math.PI / 2)
            a -= 2 * Math.PI;
        return a;
    }

    public int Compare(Transition x, Transition y)
    {
        return angle(x).CompareTo(angle(y));
    }
}
