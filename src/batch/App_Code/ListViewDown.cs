using System.Collections.Generic;
using System.Windows.Forms;

namespace batch.App_Code
{
    /// <summary>
    /// A list whose rows are shown in a ListView; each type gives its own columns.
    /// </summary>
    public abstract class ListViewDown
    {
        /// <summary>
        /// Column header and width, with the column's alignment.
        /// </summary>
        public abstract Dictionary<textwidth, HorizontalAlignment> listviewColumn { get; }
    }

    public class textwidth
    {
        public string text { get; set; }

        public int width { get; set; }
    }
}
