namespace batch.App_Code
{
    /// <summary>
    /// Remembers the text kept in a file, with the text to use while the file has none.
    /// </summary>
    public class Reminder
    {
        private string path;
        private string text;

        public Reminder(string path, string text)
        {
            this.path = path;
            this.text = text;
        }
    }
}
