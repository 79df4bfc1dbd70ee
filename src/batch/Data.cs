/*
 * Holds static settable properties that act as shared state across the program. The port settings
 * window writes the chosen port name, baud rate and frame format here, raises the started flag,
 * and in its reset path clears the thread, work and started flags. These values persist only for
 * the life of the process.
 */
namespace Batch
{
    public static class Data
    {
        #region declare variables

        public static uint k1 { get; set; }
        public static uint k2 { get; set; }
        public static uint k3 { get; set; }
        public static uint k4 { get; set; }
        public static uint k5 { get; set; }
        public static uint k6 { get; set; }
        public static uint k7 { get; set; }
        public static uint k8 { get; set; }

        #endregion

        public static string name1 { get; set; }
        public static string name2 { get; set; }
        public static string name3 { get; set; }
        public static string name4 { get; set; }
        public static string name5 { get; set; }
        public static string name6 { get; set; }
        public static string name7 { get; set; }
        public static string name8 { get; set; }
        public static uint totves { get; set; }

        #region open port
        public static string spname { get; set; }
        public static int spbrate { get; set; }
        /// <summary>
        /// Index of the frame-format choice; the settings window maps values 0 to 3 to parity and
        /// stop-bit pairs.
        /// </summary>
        public static byte spuformat { get; set; }
        /// <summary>
        /// When true, the settings window offers a reset instead of applying settings.
        /// </summary>
        public static bool started { get; set; }
        #endregion
        #region threads
        public static bool inthr { get; set; }
        public static bool outthr { get; set; }
        #endregion

        public static bool work { get; set; }
        /// <summary>
        /// Set to 1 on start only if it is still zero, so a nonzero value is kept.
        /// </summary>
        public static byte psetid { get; set; }
        public static int maxID { get; set; }
        public static string r_name { get; set; }
        public static byte n_k { get; set; }
    }
}
