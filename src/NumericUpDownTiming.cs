using System;
using System.Windows.Forms;

/// <summary>
/// Saisie d'une durée en millisecondes, avec son libellé lisible (secondes, minutes, heures).
/// </summary>
public class NumericUpDownTiming : NumericUpDown
{
    public enum modeTiming { seconde }

    private modeTiming mode;

    public NumericUpDownTiming(modeTiming _mode)
    {
        mode = _mode;
    }

    /// <summary> Une valeur hors des bornes y est ramenée. </summary>
    public new decimal Value
    {
        get { return base.Value; }
        set { base.Value = Math.Max(Minimum, Math.Min(Maximum, value)); }
    }

    public void setTiming(decimal millisecondes)
    {
        Value = millisecondes;
    }

    public int donneMillisecond()
    {
        return (int)Value;
    }

    public string donneLibelleLong()
    {
        return "ms (" + Static.donneTexteDuree(Value) + ")";
    }

    /// <summary> La valeur affichée sur les dessins, dans l'unité de donneLibelleAffichage. </summary>
    public static decimal donneValeurAffichage(decimal millisecondes)
    {
        if (millisecondes >= 3600000)
            return Math.Round(millisecondes / 3600000, 1);
        if (millisecondes >= 60000)
            return Math.Round(millisecondes / 60000, 1);
        if (millisecondes >= 1000)
            return Math.Round(millisecondes / 1000, 1);
        return millisecondes;
    }

    public static string donneLibelleAffichage(decimal millisecondes)
    {
        if (millisecondes >= 3600000)
            return "h";
        if (millisecondes >= 60000)
            return "min";
        if (millisecondes >= 1000)
            return "s";
        return "ms";
    }
}
