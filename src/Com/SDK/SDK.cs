namespace Com.SDK
{
    /// <summary>
    /// Separators of the platform's messages: fields are split by SDK_SPLIT, list items by
    /// SPLIT_TAG, and "id=flag" pairs by EQUAL_TAG.
    /// </summary>
    public class SDK
    {
        public const char SDK_SPLIT = '|';
        public const char EQUAL_TAG = '=';
        public const char SPLIT_TAG = ',';
    }
}
