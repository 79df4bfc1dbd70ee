/*
 * Holds service addresses as static strings. saveInServer and saveOutServer are read from
 * appSettings when the type is first used and are null if their key is absent, while the rest
 * start as empty strings.
 */
using System.Configuration;

namespace batch.App_Code
{
    class Urls
    {
        public static string saveInServer = ConfigurationManager.AppSettings["saveInServer"];
        public static string saveOutServer = ConfigurationManager.AppSettings["saveOutServer"];

        public static string server = string.Empty;

        public static string saveServer = string.Empty;

        public static string guiLink = string.Empty;

        public static string sourcemd5Url = string.Empty;

        public static string organUrl = string.Empty;

        public static string school_nameUrl = string.Empty;

        public static string getAllTablesUrl = string.Empty;
    }
}
