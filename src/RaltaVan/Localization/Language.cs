namespace RaltaVan.Localization
{
    /// <summary>
    /// COUNT is no language: it marks "none found".
    /// </summary>
    public enum Language { GERMAN, ENGLISH, SPANISH, FRENCH, ITALIAN, RUSSIAN, CHINESE_SIMPLE, CHINESE_TRAD, COUNT }
}
