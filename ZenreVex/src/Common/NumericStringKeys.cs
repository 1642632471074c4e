namespace ZenreVex.Common
{
    /// <summary>
    /// Words whose ending depends on the number they go with (see LanguageHelper.GetNumericSuffix).
    /// </summary>
    public enum NumericStringKeys
    {
        Last,
        Months
    }
}
