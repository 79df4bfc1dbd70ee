/*
 * Response shape for a series search that is also a ListViewDown supplying its own column layout.
 * The instance members mirror a search result: a count, an array of Series.List hits, and success
 * and message fields, with several loosely typed members held as object. seriesDic and
 * listviewOrganlist are static, so every instance and caller shares one copy.
 */
using System.Collections.Generic;

namespace batch.App_Code
{
    public class Series : ListViewDown
    {
        public object search { get; set; }

        public int totalCount { get; set; }

        public object totalPage { get; set; }

        public List[] list { get; set; }

        public object indexId { get; set; }

        public string message { get; set; }

        public bool success { get; set; }

        public object searchTime { get; set; }

        public static Dictionary<string, string> seriesDic
            = new Dictionary<string, string>();

        public static List<NameObject<List>> listviewOrganlist
           = new List<NameObject<List>>();

        /// <summary>
        /// Expression-bodied, so each read builds a new dictionary of five columns. Each key is a
        /// textwidth that pairs a header text with a width, and each value is that column's
        /// alignment.
        /// </summary>
        public override Dictionary<textwidth, System.Windows.Forms.HorizontalAlignment> listviewColumn => new Dictionary<textwidth, System.Windows.Forms.HorizontalAlignment>()
        {
            { new textwidth{ text = "序号", width = 30  }, System.Windows.Forms.HorizontalAlignment.Center },
            { new textwidth{ text = "查找的集合", width = 60 }, System.Windows.Forms.HorizontalAlignment.Center},
            { new textwidth{ text = "集合名", width = 120 },   System.Windows.Forms.HorizontalAlignment.Left},
            { new textwidth{ text = "集合编号", width = 70 }, System.Windows.Forms.HorizontalAlignment.Left },
            { new textwidth{ text = "系列号", width = 100},  System.Windows.Forms.HorizontalAlignment.Left }
        };



        /// <summary>
        /// One search hit. Inside Series the bare name List means this nested class, as in the list
        /// array and listviewOrganlist.
        /// </summary>
        public class List
        {
           public string uuid { get; set; }

            public string name { get; set; }

            public int indexOrgan { get; set; }
            /// <summary>
            /// 家馆命中数据数
            /// </summary>
            public int totalCount { get; set; }
            /// <summary>
            /// 标识 是否在OA系统中统计
            /// </summary>
            public int isOa { get; set; }


        }
    }
}
