/// <summary>
/// Les ordres échangés entre les composants graphiques et la fenêtre principale.
/// </summary>
public enum CodeOrdre
{
    vide, click, debutMoving, deplacement, deselection, deselectionCheck, deselectionModeTransition, finMoving,
    selection, selectionCheck, selectionModeTransition, sourisBouge, sourisMovingZone, stop, supprimerActuel,
    contexteDrawn, memoScroll, unScroll, scollToBottom, changementTacheAction, choixTache, debutCapture,
    alternative_ListeImages, alternative_Compteur, alternative_Image, alternative_Horaire, alternative_Duree, alternative_Timing
}
