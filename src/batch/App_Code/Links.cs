/*
 * Process-wide static state: errorLinksDic, a string-to-string map that starts empty, and bws, a
 * shared BatchWithSource that starts null.
 */
using System.Collections.Generic;

namespace batch.App_Code
{
    class Links
    {
        public static Dictionary<string, string> errorLinksDic
            = new Dictionary<string, string>();

        public static BatchWithSource bws = null;
    }
}
