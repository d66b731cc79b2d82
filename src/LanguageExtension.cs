public static class LanguageExtension
{
    /// <summary>
    /// The CN text of a LanguageConfig ID, or "" when the ID is unknown (Formula.GetLanguage).
    /// </summary>
    public static string GetLanguage(this int id)
    {
        return Formula.GetLanguage(id);
    }
}
