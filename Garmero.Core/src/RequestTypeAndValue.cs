namespace Garmero.Core
{
    /// <summary>
    /// One entry of a multipart request: a plain value (PARAMETER) or the path of a file (FILE).
    /// </summary>
    public class RequestTypeAndValue
    {
        public ValueTypeEnum Type { get; set; }
        public string Value { get; set; }

        public RequestTypeAndValue(ValueTypeEnum type, string value)
        {
            Type = type;
            Value = value;
        }
    }
}
