namespace Localization
{
    /// <summary>
    /// Language codes as DataSave.iLangCode holds them; LeftUI treats 2 as Korean.
    /// </summary>
    public enum Language
    {
        Korean = 2
    }
}
