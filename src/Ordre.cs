/*
 * Ordre bundles a CodeOrdre value with an optional payload of any type. The one-argument
 * constructor leaves the payload null, so a receiver has to test objOrdre before casting it. The
 * static echo method does not use any instance; it only prints a label for a code.
 */
using System;

/// <summary>
/// Contient les échanges de structures entre la classe de paintsurface et la classe fprincipale.
/// Échange d'un test à réaliser. Echange d'une nouvelle action à inclure dans la liste des actions
/// </summary>
public class Ordre
{
    public CodeOrdre numeroOrdre;
    public object objOrdre;

    public Ordre(CodeOrdre _numeroOrdre, object _objOrdre)
    {
        numeroOrdre = _numeroOrdre;
        objOrdre = _objOrdre;
    }

    public Ordre(CodeOrdre _numeroOrdre)
    {
        numeroOrdre = _numeroOrdre;
        objOrdre = null;
    }

    /// <summary>
    /// echo turns the code into a label through the switch and prints prefixe followed by that
    /// label. Codes mapped to an empty string print nothing: sourisBouge, vide and any code not
    /// listed. For example, echo(CodeOrdre.stop, "&gt; ") writes "&gt; stop".
    /// </summary>
    public static void echo(CodeOrdre numeroOrdre, string prefixe)
    {
        string chaine = "";

        switch (numeroOrdre)
        {
            case CodeOrdre.click: chaine = "click"; break;
            case CodeOrdre.debutMoving: chaine = "debut moving"; break;
            case CodeOrdre.deplacement: chaine = "deplacement"; break;
            case CodeOrdre.deselection: chaine = "deselection"; break;
            case CodeOrdre.deselectionCheck: chaine = "deselection check"; break;
            case CodeOrdre.deselectionModeTransition: chaine = "deselectionmodetransition"; break;
            case CodeOrdre.finMoving: chaine = "fin moving"; break;
            case CodeOrdre.selection: chaine = "selection"; break;
            case CodeOrdre.selectionCheck: chaine = "selection check"; break;
            case CodeOrdre.selectionModeTransition: chaine = "seleciton mode transition"; break;
            case CodeOrdre.sourisBouge: chaine = ""; break;
            case CodeOrdre.sourisMovingZone: chaine = "souris moving zone"; break;
            case CodeOrdre.stop: chaine = "stop"; break;
            case CodeOrdre.supprimerActuel: chaine = "supprimer actuel"; break;
            case CodeOrdre.vide: chaine = ""; break;
            case CodeOrdre.contexteDrawn: chaine = "ContexteDrawn"; break;
            case CodeOrdre.memoScroll: chaine = "memoScroll"; break;
            case CodeOrdre.scollToBottom: chaine = "scollToBottom"; break;
            default: chaine = ""; break;
        }
        
        if (chaine != "") System.Console.WriteLine(prefixe + chaine);
    }
}
