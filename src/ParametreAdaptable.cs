/*
 * Defines the parameter kinds (numeric, text, image, coordinates) and a constructor taking
 * question, description, flag, kind and value.
 */
using System.Windows.Forms;

public class ParametreAdaptable
{
    public enum typeParam { numericUpDown = 1, text = 2, image = 3, coordonnees = 4, }
    public ParametreAdaptable(string _question, string _description, bool activé, typeParam _type, object valeur)
    {
    }
}
