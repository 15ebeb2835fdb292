/// <summary>
/// The texts by key, as Lang holds them.
/// </summary>
public static class StringBag
{
    public static string GetString(string sKey)
    {
        return BraroRa.Lang.Get(sKey);
    }
}
