/// <summary>
/// Un pixel dans l'ordre mémoire du format Format32bppArgb.
/// </summary>
public struct PixelData
{
    public byte blue;
    public byte green;
    public byte red;
    public byte alpha;
}
