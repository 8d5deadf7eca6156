public static class BackendManager
{
    private const string DEFAULT_LANGUAGE = "en";

    /// <summary>
    /// The texts come as language and text pairs, as the server sends them: ["en","Hello","fr","Salut"].
    /// Gives the current language's text, else the English one, else the first.
    /// </summary>
    public static string LocaliseFromArray(string[] texts)
    {
        string english = null;
        for (int i = 0; i + 1 < texts.Length; i += 2)
        {
            if (texts[i] == StringTable.Language)
            {
                return texts[i + 1];
            }
            if (texts[i] == DEFAULT_LANGUAGE)
            {
                english = texts[i + 1];
            }
        }
        return english ?? texts[1];
    }
}
