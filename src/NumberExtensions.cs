public static class NumberExtensions
{
    /// <summary>
    /// As Language.FormatNumber, e.g. 12,500.
    /// </summary>
    public static string FormatNumber(this int number)
    {
        return Language.FormatNumber(number);
    }
}
