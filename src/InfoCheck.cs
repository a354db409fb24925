/// <summary>
/// Résultat d'une vérification : l'objet vérifié, si la vérification est valide et le texte de l'erreur.
/// </summary>
public class InfoCheck
{
    public enum CodeCheck { ok, pasEntrant, pasSortant, pasSortantNon, pasSortantOui, pasDeTache, pasDImagePourCondition, pasDeComposantDansLeScenario, pasDeDeclencheur, pasDeTerminal }

    private object objectChecké;
    private bool verificationValide;
    private string _texte;

    public InfoCheck(object _objectChecké, bool _verificationValide, string texteCheck)
    {
        objectChecké = _objectChecké;
        verificationValide = _verificationValide;
        _texte = texteCheck;
    }

    public object ObjectChecké { get { return objectChecké; } }
    public bool VerificationValide { get { return verificationValide; } }
    public string texte { get { return _texte; } }
}
