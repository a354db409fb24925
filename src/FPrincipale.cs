using System;
using System.Windows.Forms;

public partial class FPrincipale : Form
{
    public enum CodeClignotage
    {
        rien, assistant, declencheur, action, alternative, terminale, transition, supprimer, schlem, couleur, vérifier, exécuter,
        actio_ajouter, actio_ajouterTacheExistante, actio_panelTypeTache, actio_sequenceEnregistrer, actio_sequenceTypePériphériques,
        actio_OuvrirFichierOuCapturerImage, actio_EditerImage,
        action_OptionSouris, action_bAjouterS, action_btCapture, action_btEnregistrementClick, action_cbListeSéquence, action_lCoordonnee,
        action_pnlChoix, action_pnlClick, action_pnlMode, action_pnlSourceSaisie, action_pnlTypeEnregistrement, action_pnlTypePériphérique, action_tbChoix,
        alternative_Compteur, alternative_Horair, alternative_Timing
    }

    public FPrincipale()
    {
    }

    public void playTransition(Transition tr)
    {
        throw new NotImplementedException();
    }
}
