namespace batch.App_Code
{
    /// <summary>
    /// The upload record sent to the save server. Nested parts are compact JSON strings, written
    /// by BatchWithSource.BatchWithSourceIntoSeekerInter.
    /// </summary>
    public class SeekerInter
    {
        public string gui { get; set; }
        public string doc_type { get; set; }
        public string location { get; set; }
        public string title { get; set; }
        public string description { get; set; }
        public string subject { get; set; }
        public string db_json { get; set; }
        public string author_json { get; set; }
        public string publish_json { get; set; }
        public string series_json { get; set; }
        public string process_json { get; set; }
        public string dissertation_json { get; set; }
        public string source_json { get; set; }
        public string elog_json { get; set; }
        public string evaluation_json { get; set; }
        public string fulltext_json { get; set; }
    }
}
