namespace batch.App_Code
{
    /// <summary>
    /// An item of a named list.
    /// </summary>
    public class NameObject<T>
    {
    }
}
