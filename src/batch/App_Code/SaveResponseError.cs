namespace Common
{
    /// <summary>
    /// The answer of a refused save, {"message": "..."}.
    /// </summary>
    public class SaveResponseError
    {
        public string message { get; set; }
    }
}
