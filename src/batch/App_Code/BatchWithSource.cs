/*
 * Defines the JSON shape of a batch record and its nested parts, and turns one record into a
 * SeekerInter whose object and list members are stored as compact JSON strings. Newtonsoft maps
 * each property to the key named in its JsonProperty attribute. ChinaDateTimeConverter controls
 * how process and log timestamps are written and read. BatchWithSourceIntoSeekerInter walks the
 * record's properties by reflection. DeepClone builds a copy that shares no nested object or list
 * with the original, and school.ParseIntoSchool maps a schoolUrl lookup entry onto the school
 * shape used inside dissertation_json.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Reflection;

namespace batch.App_Code
{
    /// <summary>
    /// Each JsonProperty key is spelled the same as its property name, so renaming a C# property
    /// leaves its JSON key unchanged.
    /// </summary>
    public class BatchWithSource
    {
        [JsonProperty("doc_type")]
        public string doc_type { get; set; }
        [JsonProperty("location")]
        public string location { get; set; }
        [JsonProperty("db_json")]
        public List<db_json> db_json { get; set; }
        [JsonProperty("author_json")]
        public List<author_json> author_json { get; set; }
        [JsonProperty("publish_json")]
        public publish_json publish_json { get; set; }
        [JsonProperty("series_json")]
        public series_json series_json { get; set; }
        [JsonProperty("process_json")]
        public process_Json process_json { get; set; }
        [JsonProperty("gui")]
        public string gui { get; set; }
        [JsonProperty("dissertation_json")]
        public dissertation_json dissertation_json { get; set; }
        /// <summary>
        /// The key keeps the capital J of the property name. BatchWithSourceIntoSeekerInter matches
        /// this C# name in its switch and writes the value to SeekerInter.source_json.
        /// </summary>
        [JsonProperty("source_Json")]
        public source_json source_Json { get; set; }
        [JsonProperty("elog_json")]
        public List<elog> elog_json { get; set; }
        [JsonProperty("description")]
        public string description { get; set; }
        [JsonProperty("title")]
        public string title { get; set; }
        [JsonProperty("subject")]
        public string subject { get; set; }
        [JsonProperty("evaluation_json")]
        public evaluation_json evaluation_json { get; set; }
        [JsonProperty("fulltext_json")]
        public fulltext_json fulltext_json { get; set; }

        /// <summary>
        /// Copies the record into a new SeekerInter. Text fields pass through, with empty text
        /// turned into null. Each object or list field becomes one compact JSON string, or null
        /// when the source is null. batNo must not be null, because GetType() is called on it
        /// before anything else.
        /// </summary>
        public static SeekerInter BatchWithSourceIntoSeekerInter(BatchWithSource batNo)
        {
            // Used for every object field except process_json: members holding null or their
            // type's default (0 for ints, DateTime.MinValue, '\0' for char) are left out. Example:
            // a publish_json with only publisher_name set gives {"publisher_name":"..."}, because
            // year and month are 0. An evaluation_json with mirror_quality 0 gives {}, and an
            // empty db_json list still gives [].
            JsonSerializerSettings js = new JsonSerializerSettings
            {   //空值处理  
                DefaultValueHandling = DefaultValueHandling.Ignore,
                NullValueHandling = NullValueHandling.Ignore,
            };
            var sr = new SeekerInter();

            // The switch keys on the C# property name, not on the JSON key, so each case label
            // must match a property exactly. No case depends on another, so the order in which
            // GetProperties returns them does not matter.
            foreach (PropertyInfo pro in batNo.GetType().GetProperties())
            {
                var pname = pro.Name;
                switch (pname)
                {
                    case "gui":
                        // IsNullOrEmpty turns "" into null, so these six text fields never hold an
                        // empty string in the result. Whitespace such as " " is kept as it is.
                        sr.gui = string.IsNullOrEmpty(batNo.gui) ? null : batNo.gui;
                        break;
                    case "doc_type":
                        sr.doc_type = string.IsNullOrEmpty(batNo.doc_type) ? null : batNo.doc_type;
                        break;
                    case "location":
                        sr.location = string.IsNullOrEmpty(batNo.location) ? null : batNo.location;
                        break;
                    case "title":
                        sr.title = string.IsNullOrEmpty(batNo.title) ? null : batNo.title;
                        break;
                    case "description":
                        sr.description = string.IsNullOrEmpty(batNo.description) ? null : batNo.description;
                        break;
                    case "subject":
                        sr.subject = string.IsNullOrEmpty(batNo.subject) ? null : batNo.subject;
                        break;
                    case "db_json":
                        // Example: a list holding one db_json with db_name set and category null
                        // becomes [{"db_name":"..."}].
                        sr.db_json = batNo.db_json == null ? null : JsonConvert.SerializeObject(batNo.db_json, Newtonsoft.Json.Formatting.None, js);
                        break;
                    case "author_json":
                        sr.author_json = batNo.author_json == null ? null : JsonConvert.SerializeObject(batNo.author_json, Newtonsoft.Json.Formatting.None, js);
                        break;
                    case "publish_json":
                        sr.publish_json = batNo.publish_json == null ? null : JsonConvert.SerializeObject(batNo.publish_json, Newtonsoft.Json.Formatting.None, js);
                        break;
                    case "series_json":
                        sr.series_json = batNo.series_json == null ? null : JsonConvert.SerializeObject(batNo.series_json, Newtonsoft.Json.Formatting.None, js);
                        break;
                    case "process_json":
                        // A null process_json skips the assignment entirely, so sr.process_json
                        // keeps whatever the new SeekerInter holds.
                        if (batNo.process_json == null) break;
                        // A null comment becomes "", so the key is written with an empty string
                        // rather than null. The change is made on batNo.process_json itself.
                        batNo.process_json.cb_comment = string.IsNullOrEmpty(batNo.process_json.cb_comment) ? "" : batNo.process_json.cb_comment;
                        // Serialized without js, so js's rule of dropping nulls and defaults does
                        // not apply to this field. Zero statuses and an unset cb_time go to the
                        // serializer like any other value.
                        sr.process_json = JsonConvert.SerializeObject(batNo.process_json);
                        break;
                    case "dissertation_json":
                        sr.dissertation_json = batNo.dissertation_json == null ? null : JsonConvert.SerializeObject(batNo.dissertation_json, Newtonsoft.Json.Formatting.None, js);
                        break;
                    case "source_Json":
                        sr.source_json = batNo.source_Json == null ? null : JsonConvert.SerializeObject(batNo.source_Json, Newtonsoft.Json.Formatting.None, js);
                        break;
                    case "elog_json":
                        // An elog whose time and batch were never set loses both keys here,
                        // because DateTime.MinValue and '\0' count as defaults under js.
                        sr.elog_json = batNo.elog_json == null ? null : JsonConvert.SerializeObject(batNo.elog_json, Newtonsoft.Json.Formatting.None, js);
                        break;
                    case "evaluation_json":
                        sr.evaluation_json = batNo.evaluation_json == null ? null : JsonConvert.SerializeObject(batNo.evaluation_json, Newtonsoft.Json.Formatting.None, js);
                        break;
                    case "fulltext_json":
                        sr.fulltext_json = batNo.fulltext_json == null ? null : JsonConvert.SerializeObject(batNo.fulltext_json, Newtonsoft.Json.Formatting.None, js);
                        break;

                    // Reached only by a property that has no case. Such a property is left out of
                    // the result, so any new property needs its own case above.
                    default:
                        break;
                }
            }
            return sr;
        }

        /// <summary>
        /// Rebuilds each list item by item and recreates each nested object member by member, so
        /// the copy shares no mutable part with this instance. BatchWithSourceIntoSeekerInter
        /// writes to process_json.cb_comment, so converting a clone leaves this instance unchanged.
        /// A member added to any nested type is not carried over until it is also copied here.
        /// </summary>
        public  BatchWithSource DeepClone()
        {
            var batchWithSource = new BatchWithSource();
            if (batchWithSource != null)
            {
                // A null list stays null in the clone, and an empty list becomes a new empty list.
                if (author_json != null)
                {
                    batchWithSource.author_json = new List<author_json>();
                    this.author_json.ForEach((x =>
                        batchWithSource.author_json.
                        Add(new author_json
                        {
                            author = x.author,
                            email = x.email,
                            organ = x.organ,
                            organ_id = x.organ_id,
                            organ_name = x.organ_name,
                        })));
                }
                if (db_json != null)
                {
                    batchWithSource.db_json = new List<db_json>();
                    this.db_json.ForEach(x =>
                    {
                        batchWithSource.db_json.
                        Add(new db_json
                        {
                            db_name = x.db_name,
                            category = x.category,
                        });
                    }); ;
                }
                // Text fields are copied only when they hold text. description and gui skip only
                // "", while doc_type, location, subject and title also skip whitespace, so a title
                // of "  " becomes null in the clone.
                if (!string.IsNullOrEmpty(description)) batchWithSource.description = this.description;
                if (dissertation_json != null)
                {
                    // The ?. keeps a null school list null. Otherwise ConvertAll builds a new list
                    // of new school objects with all seven members copied.
                    batchWithSource.dissertation_json = new dissertation_json
                    {
                        degree = this.dissertation_json.degree,
                        major = this.dissertation_json.major,
                        school = this.dissertation_json.school?.ConvertAll(x => new school
                        {
                            school_name = x.school_name,
                            school_id = x.school_id,
                            department = x.department,
                            country_name = x.country_name,
                            country_code = x.country_code,
                            state_name = x.state_name,
                            state_code = x.state_code,
                        }),
                        tutor = this.dissertation_json.tutor,
                        xk_cn = this.dissertation_json.xk_cn,
                        xk_en = this.dissertation_json.xk_en

                    };
                }
                if (!string.IsNullOrWhiteSpace(this.doc_type)) batchWithSource.doc_type = this.doc_type;
                if (elog_json != null)
                {
                    batchWithSource.elog_json = new List<elog>();
                    elog_json.ForEach(x =>
                    {
                        batchWithSource.elog_json.Add(new elog
                        {
                            batch = x.batch,
                            field = x.field,
                            op = x.op,
                            time = x.time,
                            user = x.user
                        });
                    });
                }
                // Ints, DateTime values and strings are assigned directly. Strings are immutable,
                // so sharing them does not link the two records.
                if (evaluation_json != null) batchWithSource.evaluation_json = new evaluation_json
                {
                    mirror_quality = this.evaluation_json.mirror_quality
                };
                if (fulltext_json != null) batchWithSource.fulltext_json = new fulltext_json
                {
                    reference = this.fulltext_json.reference
                };
                if (!string.IsNullOrEmpty(gui)) batchWithSource.gui = this.gui;
                if (!string.IsNullOrWhiteSpace(location)) batchWithSource.location = this.location;
                if (process_json != null) batchWithSource.process_json = new process_Json
                {
                    cb_comment = process_json.cb_comment,
                    cb_status = process_json.cb_status,
                    cb_time = this.process_json.cb_time,
                    cb_user = this.process_json.cb_user,
                    dl_status = this.process_json.dl_status,
                    from_tool = this.process_json.from_tool
                };
                if (publish_json != null) batchWithSource.publish_json = new publish_json
                {
                    identifier = this.publish_json.identifier,
                    month = this.publish_json.month,
                    publisher_name = this.publish_json.publisher_name,
                    publish_time = this.publish_json.publish_time,
                    year = this.publish_json.year,

                };
                if (series_json != null) batchWithSource.series_json = new series_json
                {
                    issue = series_json.issue,
                    meeting_id = series_json.meeting_id,
                    meeting_name = series_json.meeting_name,
                    series_id = series_json.series_id,
                    series_name = series_json.series_name,
                    special_no = series_json.special_no,
                    sponsor = series_json.sponsor,
                    vol = series_json.vol
                };
                if (source_Json != null) batchWithSource.source_Json = new source_json
                {
                    file_name = source_Json.file_name,
                    file_type = source_Json.file_type,
                    organization = source_Json.organization,
                    ref_domain = source_Json.ref_domain,
                    ref_page = source_Json.ref_page,
                    source = source_Json.source,
                    source_md5 = source_Json.source_md5
                };
                if (!string.IsNullOrWhiteSpace(subject)) batchWithSource.subject = this.subject;
                if (!string.IsNullOrWhiteSpace(title)) batchWithSource.title = this.title;


            }
            return batchWithSource;
        }

    }

    public class evaluation_json
    {
        public int mirror_quality { get; set; }
    }

    /// <summary>
    /// Processing state of a record. BatchWithSourceIntoSeekerInter serializes it without the
    /// null-and-default filter that it uses for the other nested types.
    /// </summary>
    public class process_Json
    {
        public string cb_user { get; set; }
        /// <summary>
        /// cb_time is written in the form yyyy-MM-dd HH:mm:ss through ChinaDateTimeConverter.
        /// </summary>
        [Newtonsoft.Json.JsonConverter(typeof(ChinaDateTimeConverter))]
        public System.DateTime cb_time { get; set; }
        public int cb_status { get; set; }
        public int dl_status { get; set; }
        public string from_tool { get; set; }

        public string cb_comment { get; set; }
    }

    /// <summary>
    /// Wraps one shared IsoDateTimeConverter fixed to yyyy-MM-dd HH:mm:ss so that it can be named
    /// in a JsonConverter attribute. Both directions delegate to that instance, so written times
    /// have no fractional seconds and no time zone part.
    /// </summary>
    public class ChinaDateTimeConverter : Newtonsoft.Json.Converters.DateTimeConverterBase
    {
        //添加一个提供时间格式化的定义
        private static Newtonsoft.Json.Converters.IsoDateTimeConverter dtConverter =
            new Newtonsoft.Json.Converters.IsoDateTimeConverter() { DateTimeFormat = "yyyy-MM-dd HH:mm:ss" };

        public override object ReadJson(Newtonsoft.Json.JsonReader reader, System.Type objectType, object existingValue, Newtonsoft.Json.JsonSerializer serializer)
        {
            //在转换对象的时候需要执行的方法
            return dtConverter.ReadJson(reader, objectType, existingValue, serializer);
        }

        public override void WriteJson(Newtonsoft.Json.JsonWriter writer, object value, Newtonsoft.Json.JsonSerializer serializer)
        {
            //在转换对象为json字符串时的处理方法
            dtConverter.WriteJson(writer, value, serializer);
        }
    }
    /// <summary>
    /// One change log entry. batch is a char, which Newtonsoft writes as a one-character string,
    /// and time uses ChinaDateTimeConverter.
    /// </summary>
    public class elog
    {
        public string user { get; set; }
        [Newtonsoft.Json.JsonConverter(typeof(ChinaDateTimeConverter))]
        public System.DateTime time { get; set; }
        public string op { get; set; }
        public string field { get; set; }
        public char batch { get; set; }
    }

    /// <summary>
    /// Every member is a string, so in BatchWithSourceIntoSeekerInter only the non-null members
    /// reach the JSON.
    /// </summary>
    public class source_json
    {
        /// <summary>
        /// 链接地址
        /// </summary>
        public string source { get; set; }
        /// <summary>
        /// 链接地址 md5
        /// </summary>
        public string source_md5 { get; set; }
        public string ref_page { get; set; }
        public string ref_domain { get; set; }
        public string organization { get; set; }
        public string file_name { get; set; }
        public string file_type { get; set; }
    }
    /// <summary>
    /// school may be null. DeepClone keeps it null, and js drops it during conversion.
    /// </summary>
    public class dissertation_json
    {
        public string xk_cn { get; set; }
        public string xk_en { get; set; }
        public string degree { get; set; }
        /// <summary>
        /// 导师
        /// </summary>
        public string tutor { get; set; }
        /// <summary>
        /// 导师专业
        /// </summary>
        public string major { get; set; }
        public List<school> school { get; set; }
    }
    public class school
    {
        public string school_name { get; set; }
        public string school_id { get; set; }
        /// <summary>
        /// 学校后台-二级机构
        /// </summary>
        public string department { get; set; }
        public string country_name { get; set; }
        public string country_code { get; set; }
        public string state_name { get; set; }
        public string state_code { get; set; }

        /// <summary>
        /// Carries the name, id, country and province fields of a schoolUrl over one to one.
        /// department is never set here, so it stays null. su must not be null.
        /// </summary>
        public static school ParseIntoSchool(schoolUrl su)
        {
            var sl = new school();
            sl.school_name = su.nameEn;
            sl.school_id = su.uuid;
            sl.country_name = su.countryEn;
            sl.country_code = su.countryCode;
            sl.state_name = su.province;
            sl.state_code = su.provinceCode;
            return sl;
        }
    }

    /// <summary>
    /// Lookup shape for schools. It is also the value type of StaticCommon.schoolUrlDic.
    /// </summary>
    public class schoolUrl
    {
        public string nameEn { get; set; }
        public string uuid { get; set; }
        public string countryEn { get; set; }
        public string countryCode { get; set; }
        public string province { get; set; }
        public string provinceCode { get; set; }
    }
    public class db_json
    {
        public string db_name { get; set; }
        public string category { get; set; }
    }
    public class author_json
    {
        public string author { get; set; }
        public string organ { get; set; }
        public string organ_name { get; set; }
        public string organ_id { get; set; }
        public string email { get; set; }
    }
    /// <summary>
    /// year and month are ints, so 0 marks them as unset and js drops them during conversion.
    /// publish_time is kept as text.
    /// </summary>
    public class publish_json
    {
        public string publisher_name { get; set; }
        public string publish_time { get; set; }
        public int year { get; set; }
        public int month { get; set; }
        public string identifier { get; set; }
    }
    /// <summary>
    /// vol is an int, so a 0 is dropped by js during conversion, while issue is text and is dropped
    /// only when null.
    /// </summary>
    public class series_json
    {
        public string series_name { get; set; }
        public string series_id { get; set; }
        public string special_no { get; set; }
        /// <summary>
        /// 卷号
        /// </summary>
        public int vol { get; set; }
        /// <summary>
        /// 期号
        /// </summary>
        public string issue { get; set; }
        public string sponsor { get; set; }
        public string meeting_name { get; set; }
        public string meeting_id { get; set; }
    }
}
