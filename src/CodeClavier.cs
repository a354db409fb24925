/// <summary>
/// Une touche telle que le hook clavier la reçoit : son scan code et ses drapeaux (0x80 relâchée, 0x01 étendue).
/// </summary>
public struct CodeClavier
{
    public int scanCodes;
    public int flag;
}
