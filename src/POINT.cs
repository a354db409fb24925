/// <summary>
/// Le POINT de Windows (x, y) ; sert aussi de position (colonne, ligne) d'un composant dans le tableau de placement.
/// </summary>
public struct POINT
{
    public int x;
    public int y;
}
