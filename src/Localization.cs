namespace Localization
{
    /// <summary>
    /// Language codes as DataSave.iLangCode holds them.
    /// </summary>
    public enum Language
    {
        Korean = 2
    }
}
