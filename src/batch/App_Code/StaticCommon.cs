/*
 * Keeps lookup tables as static dictionaries that start empty and are shared by every caller:
 * organNameIdAll, seriesNameIdAll, journelAll and meetingAll map strings to strings, schoolUrlDic
 * maps strings to schoolUrl entries, and countryAll maps strings to pairs of strings.
 */
using System;
using System.Collections.Generic;

namespace batch.App_Code
{
    class StaticCommon
    {
        public static Dictionary<string, string> organNameIdAll
            = new Dictionary<string, string>();
        public static Dictionary<string, string> seriesNameIdAll
            = new Dictionary<string, string>();
        public static Dictionary<string, string> journelAll
            = new Dictionary<string, string>();
        public static Dictionary<string, string> meetingAll
            = new Dictionary<string, string>();
        public static Dictionary<string, schoolUrl> schoolUrlDic
            = new Dictionary<string, schoolUrl>();
        public static Dictionary<string, Tuple<string, string>> countryAll = new Dictionary<string, Tuple<string, string>>();
    }
}
