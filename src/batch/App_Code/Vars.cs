/*
 * Collects static application state: paths to text and XML files in the executable's folder, one
 * Reminder per text file, a password file name, the current User and a row index.
 */
using System.Windows.Forms;

namespace batch.App_Code
{
    public class Vars
    {
        /// <summary>
        /// Static initializers run in declaration order, so these path fields are set before the
        /// Reminder fields below read them. Moving a Reminder above its path would pass null.
        /// </summary>
        public static string tbdeleteBackTxtPath = Application.StartupPath + "\\tbdeleteBack.txt";
        public static string tbdeleteTxtPath = Application.StartupPath + "\\tbdelet.txt";
        public static string tbreplace1_1TxtPath = Application.StartupPath + "\\tbreplace1_1.txt";
        public static string tbreplace1_2TxtPath = Application.StartupPath + "\\tbreplace1_2.txt";
        public static string tbreplace2_1TxtPath = Application.StartupPath + "\\tbreplace2_1.txt";
        public static string tbreplace2_2TxtPath = Application.StartupPath + "\\tbreplace2_2.txt";
        public static string tbaddTxtPath = Application.StartupPath + "\\tbadd.txt";
        public static string tbformatTxtPath = Application.StartupPath + "\\tbformat.txt";

        public static string lastValuePath = Application.StartupPath + "\\lastValue.xml";

        public static Reminder rTbdeleteBack = new Reminder(tbdeleteBackTxtPath, "");
        public static Reminder rTbdelete = new Reminder(tbdeleteTxtPath, "");
        public static Reminder rTbreplace1_1 = new Reminder(tbreplace1_1TxtPath, "");
        public static Reminder rTbreplace1_2 = new Reminder(tbreplace1_2TxtPath, "");
        public static Reminder rTbreplace2_1 = new Reminder(tbreplace2_1TxtPath, "");
        public static Reminder rTbreplace2_2 = new Reminder(tbreplace2_2TxtPath, "");
        public static Reminder rTbaddT = new Reminder(tbaddTxtPath, "");
        public static Reminder rTbformat = new Reminder(tbformatTxtPath, "");

        /// <summary>
        /// Unlike the paths above, this name has no folder, so it resolves against the process's
        /// current working directory.
        /// </summary>
        public static string pwdPath = "pwd.xml";

        public static User user = null;

        /// <summary>
        /// Starts at -1, which lies outside any zero-based row index.
        /// </summary>
        public static int rowIndexOnMouse = -1;
    }
}
