/*
 * Data holder for a whole batch record: document type, location, organization, free-text fields,
 * and nested parts that reuse the types declared beside BatchWithSource, plus fulltext_json, which
 * carries one reference string.
 */
using System.Collections.Generic;

namespace batch.App_Code
{
    public class BatchAll
    {
        public  string doc_type { get; set; }
        public  string location { get; set; }
        public  string organization { get; set; }
        public  List<db_json> db_json { get; set; }
        public  List<author_json> author_json { get; set; }
        public  publish_json publish_json { get; set; }
        public  series_json series_json { get; set; }
        public  dissertation_json dissertation_json { get; set; }
        public List<school> school { get; set; }
        public  string cb_comment { get; set; }
        public  string subject { get; set; }
        public string description { get; set; }
        public evaluation_json evaluation_json { get; set; }
        public fulltext_json fulltext_json { get; set; }
        /// <summary>
        /// This property is spelled process_Json, while BatchWithSource spells its property
        /// process_json.
        /// </summary>
        public process_Json process_Json { get; set; }
    }
    public class fulltext_json
    {
        public string reference { get; set; }
    }
}
