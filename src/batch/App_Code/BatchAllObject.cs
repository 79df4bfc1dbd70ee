/*
 * Holds one batch record as loosely typed scalar fields, lists and nested groups, and offers
 * checks and conversions over it. baoIsNull and GetValueIsNull use reflection to decide whether
 * the record carries any non-blank value. FormatIsRight collects readable messages about numeric
 * ranges, paired meeting fields and email format. GetWordStandardBatchAllObject rewrites text
 * values in place through WordsStandard. parseBWS builds a BatchWithSource from the record: it
 * turns blank text into null, drops empty groups, and stamps process and log data from Vars.user
 * and the clock. Apart from the static ignoreList read by SetWordStand, the methods keep no state
 * of their own, so parseBWS sees standardized words only if GetWordStandardBatchAllObject ran on
 * the same object first.
 */
using Common.Complex;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using WebDataPort.App_Code;

namespace batch.App_Code
{
    /// <summary>
    /// Every public method takes the record to work on as a parameter instead of reading this, so
    /// any instance, even an empty one, can act as the caller.
    /// </summary>
    public class BatchAllObject
    {
        /// <summary>
        /// //需要过滤的属性名
        /// </summary>
        private static List<String> ignoreList = new List<string>();
        /// <summary>
        /// The scalar fields are typed object so they can hold any value. Every method here treats
        /// a value whose trimmed ToString is empty the same as null.
        /// </summary>
        public object doc_type {get; set;}
        public object location {get; set;}
        public object organization { get; set; }
        /// <summary>
        /// db_json, author_json and school are lists. parseBWS drops entries whose fields are all
        /// blank, and a list left with no entries becomes null.
        /// </summary>
        public List<Db_json> db_json { get; set; }
        public List<Author_json> author_json { get; set; }

        //报刊或会议论文集
        public Publish_json publish_json { get; set; }
        public Series_json series_json { get; set; }

        public object cb_comment { get; set; }

        //学位论文
        public Dissertation_json dissertation_json { get; set; }
        /// <summary>
        /// parseBWS copies school only when dissertation_json is non-null, and it becomes the
        /// school list of the dissertation.
        /// </summary>
        public List<School> school { get; set; }

        public object title { get; set; }
        public object subject { get; set; }
        public object description { get; set; }

        //效益指标
        public Evaluation_json evaluation_json { get; set; }

        //互信息指标
        public Fulltext_json fulltext_json { get; set; }

        //溯源信息
        public Source_Json source_json{get;set;
        }

        /// <summary>
        /// 判断对象中的记录是否为空
        /// </summary>
        /// <param name="bao"></param>
        /// <returns></returns>
        public bool baoIsNull(BatchAllObject bao)
        {
            // Returns true only when no examined value is non-blank. It stops and returns false at
            // the first scalar, list element field or nested field whose trimmed text is
            // non-empty. Properties named in none of the three groups below, such as source_json,
            // are not examined.
            PropertyInfo[] pArray = bao.GetType().GetProperties();
            foreach (PropertyInfo p in pArray)
            {
                string fName = p.Name;
                object value = p.GetValue(bao, null);

                // Scalar fields get a single test each. For example, a title of "  " trims to
                // empty and counts as blank, while a title of "A" makes the method return false at
                // once.
                if (fName == "doc_type" || fName == "location" || fName == "organization" || fName == "cb_comment" || fName == "subject" || fName == "description" || fName == "title")
                {
                    if (!GetValueIsNull(bao, p)) return false;
                }
                else if (fName == "db_json" || fName == "school" || fName == "author_json")
                {
                    // For lists, each element's public properties are tested one by one. A null
                    // list, an empty list, or a list whose elements have only blank fields leaves
                    // the record counted as empty.
                    switch (fName)
                    {
                        case "db_json":
                            List<BatchAllObject.Db_json> dbs = value as List<BatchAllObject.Db_json>;
                            if (dbs == null) break;
                            foreach (BatchAllObject.Db_json db in dbs)
                            {
                                PropertyInfo[] listPArray = db.GetType().GetProperties();
                                foreach (PropertyInfo listP in listPArray)
                                {
                                    if (!GetValueIsNull(db, listP)) return false;
                                }
                            }
                            break;
                        case "school":
                            List<BatchAllObject.School> schools = value as List<BatchAllObject.School>;
                            if (schools == null) break;
                            foreach (BatchAllObject.School school in schools)
                            {
                                PropertyInfo[] schPArray = school.GetType().GetProperties();
                                foreach (PropertyInfo schP in schPArray)
                                {
                                    if (!GetValueIsNull(school, schP))
                                        return false;
                                }
                            }
                            break;
                        case "author_json":
                            List<BatchAllObject.Author_json> authors = value as List<BatchAllObject.Author_json>;
                            if (authors == null) break;
                            foreach (BatchAllObject.Author_json author in authors)
                            {
                                PropertyInfo[] auPArray = author.GetType().GetProperties();
                                foreach (PropertyInfo auP in auPArray)
                                {
                                    if (!GetValueIsNull(author, auP))
                                        return false;
                                }
                            }
                            break;
                        default:
                            break;
                    }
                }
                else if (fName == "publish_json" || fName == "series_json" || fName == "dissertation_json"
                    || fName == "evaluation_json" || fName == "fulltext_json")
                {
                    // Single nested groups are checked the same way: a null group counts as blank,
                    // otherwise each of its public properties is tested.
                    switch (fName)
                    {
                        case "publish_json":
                            BatchAllObject.Publish_json publish = value as BatchAllObject.Publish_json;
                            if (publish == null) break;
                            PropertyInfo[] pubArray = publish.GetType().GetProperties();
                            foreach (PropertyInfo pubP in pubArray)
                            {
                                if (!GetValueIsNull(publish, pubP)) return false;
                            }
                            break;
                        case "series_json":
                            BatchAllObject.Series_json series = value as BatchAllObject.Series_json;
                            if (series == null) break;
                            PropertyInfo[] seArray = series.GetType().GetProperties();
                            foreach (PropertyInfo seP in seArray)
                            {
                                if (!GetValueIsNull(series, seP)) return false;
                            }
                            break;
                        case "dissertation_json":
                            BatchAllObject.Dissertation_json diss = value as BatchAllObject.Dissertation_json;
                            if (diss == null) break;
                            PropertyInfo[] dissArray = diss.GetType().GetProperties();
                            foreach (PropertyInfo dissP in dissArray)
                            {
                                if (!GetValueIsNull(diss, dissP)) return false;
                            }
                            break;
                        case "evaluation_json":
                            BatchAllObject.Evaluation_json eval = value as BatchAllObject.Evaluation_json;
                            if (eval == null) break;
                            PropertyInfo[] evalArray = eval.GetType().GetProperties();
                            foreach (PropertyInfo evalP in evalArray)
                            {
                                if (!GetValueIsNull(eval, evalP)) return false;
                            }
                            break;
                        case "fulltext_json":
                            BatchAllObject.Fulltext_json full = value as BatchAllObject.Fulltext_json;
                            if (full == null) break;
                            PropertyInfo[] fullArray = full.GetType().GetProperties();
                            foreach (PropertyInfo fullP in fullArray)
                            {
                                if (!GetValueIsNull(full, fullP)) return false;
                            }
                            break;
                        default:
                            break;
                    }
                }
            }

            // Reached only when every examined value was null or whitespace.
            return true;
        }

        //判断属性是否为空
        private bool GetValueIsNull(object oo, PropertyInfo p)
        {
            // Reads the property by reflection and calls it blank when it is null or its ToString
            // trims to empty. For example, an int 0 is not blank because its text is "0".
            bool b = true;
            object value = p.GetValue(oo, null);
            if (value != null && !string.IsNullOrEmpty(value.ToString().Trim())) b = false;
            return b;
        }

        /// <summary>
        /// 判断特色字段的format是否正确
        /// </summary>
        /// <returns></returns>
        /// 
        public string FormatIsRight(BatchAllObject bao)
        {
            // Each failed check appends one line to sb, so the result lists every problem found.
            // An empty string means nothing was wrong or bao was null. Only the fields below are
            // validated, and null or empty values are skipped rather than reported.
            StringBuilder sb = new StringBuilder();
            if (bao == null) return sb.ToString();
            if (bao.publish_json != null)
            {
                if (bao.publish_json.year != null)
                {
                    // This emptiness test does not trim. A whitespace-only year therefore reaches
                    // TryParse, fails to parse, and is reported as not a number.
                    if (!string.IsNullOrEmpty(bao.publish_json.year.ToString()))
                    {
                        int y = -1;
                        if (int.TryParse(bao.publish_json.year.ToString(), out y))
                        {
                            // RegexTxt.regyear must accept the parsed number's text before the
                            // range test runs, and a rejected value gets the four-digit message.
                            // Because y is re-rendered from the int, leading zeros are lost:
                            // "0099" parses to 99 and the pattern sees "99".
                            if (RegexTxt.regyear.IsMatch(y.ToString()))
                            {
                                // The upper bound moves with the clock: it is two years past the
                                // current year, read on each call.
                                if (y < 0 || y > (DateTime.Now.Year + 2))
                                    sb.AppendLine(string.Format("publish_json的year超出范围（0--{0}），此时为：{1}", (DateTime.Now.Year + 2), y));
                            }
                            else
                                sb.AppendLine(string.Format("publish_json的year必须为四位数字，此时为：{0}", y));
                        }
                        else
                            sb.AppendLine(string.Format("publish_json的year必须为数字，此时为：{0}", bao.publish_json.year));
                    }
                }
                if (bao.publish_json.month != null)
                {
                    int m = -1;
                    if (!string.IsNullOrEmpty(bao.publish_json.month.ToString()))
                    {
                        if (int.TryParse(bao.publish_json.month.ToString(), out m))
                        {
                            // Month must be 1 to 12. "13" parses but is reported as out of range,
                            // while "May" fails TryParse and is reported as not a number.
                            if (m < 1 || m > 12)
                                sb.AppendLine(string.Format("publish_json的month超出范围(1-12)，此时为：{0}", bao.publish_json.month));
                        }
                        else
                            sb.AppendLine(string.Format("publish_json的month必须为数字，此时为：{0}", bao.publish_json.month));
                    }
                }
            }
            if (bao.series_json != null)
            {
                int vol = -1;
                if (bao.series_json.vol != null)
                {
                    if (!string.IsNullOrEmpty(bao.series_json.vol.ToString()))
                    {
                        if (int.TryParse(bao.series_json.vol.ToString(), out vol))
                        {
                            // Any non-negative whole number is accepted for vol, including 0.
                            if (vol < 0)
                                sb.AppendLine(string.Format("series_json的vol超出范围(大于0)，此时为：{0}", bao.series_json.vol));
                        }
                        else
                            sb.AppendLine(string.Format("series_json的vol必须为数字，此时为：{0}", bao.series_json.vol));
                    }
                }
                // meeting_name and meeting_id must be both filled or both blank. IsNull trims, so
                // whitespace counts as missing. When exactly one is blank, the message names the
                // blank one.
                bool mName = IsNull(bao.series_json.meeting_name);
                bool mId = IsNull(bao.series_json.meeting_id);
                if (mName || mId)
                {
                    if (mName && !mId)
                        sb.AppendLine("没有填写series_json的meeting_name字段");
                    else if (!mName && mId)
                        sb.AppendLine("没有填写series_json的meeting_id字段");
                }
            }
            if (bao.evaluation_json != null)
            {
                if (bao.evaluation_json.mirror_quality != null)
                {
                    if (!string.IsNullOrEmpty(bao.evaluation_json.mirror_quality.ToString()))
                    {
                        int m = -1;
                        if (int.TryParse(bao.evaluation_json.mirror_quality.ToString(), out m))
                        {
                            // mirror_quality must be an integer from 0 to 9 inclusive.
                            if (m < 0 || m > 9)
                                sb.AppendLine(string.Format("evaluation_json的mirror_quality超出范围(0-9)，此时为：{0}", bao.evaluation_json.mirror_quality));
                        }
                        else
                            sb.AppendLine(string.Format("evaluation_json的mirror_quality必须为数字，此时为：{0}", bao.evaluation_json.mirror_quality));
                    }
                }
            }
            if (bao.author_json != null)
            {

                // Each author's email, when non-empty, must match RegexTxt.regemail. The message
                // numbers authors from 1, so the entry at i = 2 is reported as number 3.
                for (int i = 0; i < bao.author_json.Count; i++)
                {
                    if (bao.author_json[i].email != null)
                    {
                        if (!string.IsNullOrEmpty(bao.author_json[i].email.ToString()))
                        {
                            if (!RegexTxt.regemail.IsMatch(bao.author_json[i].email.ToString()))
                                sb.AppendLine(string.Format("author_json中的第{0}个的email格式不正确！此时为{1}", (i + 1), bao.author_json[i].email));
                        }
                    }
                }
            }
            return sb.ToString();
        }
        //判断属性是否为空字符串
        private bool IsNull(object oo)
        {
            // Blank test used by FormatIsRight: true for null, empty, or whitespace-only text.
            return oo == null || string.IsNullOrEmpty(oo.ToString().Trim());
        }

        /// <summary>
        /// The nested types mirror the record's groups. All their members are typed object, which
        /// is what lets SetWordStand store a standardized string into any of them.
        /// </summary>
        public class Db_json
        {
            public object db_name { get; set; }
            public object category { get; set; }
        }
        public class Author_json
        {
            public object author { get; set; }
            public object organ { get; set; }
            public object organ_name { get; set; }
            public object organ_id { get; set; }
            public object email { get; set; }
        }
        public class Publish_json
        {
            public object publisher_name { get; set; }
            public object publisher_id { get; set; }
            public object publish_time { get; set; }
            public object year { get; set; }
            public object month { get; set; }
            public object identifier { get; set; }
        }
        public class Series_json
        {
            public object series_name { get; set; }
            public object series_id { get; set; }
            public object special_no { get; set; }
            public object vol { get; set; }
            public object issue { get; set; }
            public object sponsor { get; set; }
            public object meeting_name { get; set; }
            public object meeting_id { get; set; }
        }
        public class Dissertation_json
        {
            public object xk_cn { get; set; }
            public object xk_en { get; set; }
            public object degree { get; set; }
            public object tutor { get; set; }
            public object major { get; set; }
        }
        public class School
        {
            public object school_name { get; set; }
            public object school_id { get; set; }
            public object department { get; set; }
            public object country_name { get; set; }
            public object country_code { get; set; }
            public object state_name { get; set; }
            public object state_code { get; set; }
        }
        public class Evaluation_json
        {
            public object mirror_quality { get; set; }
        }
        public class Fulltext_json
        {
            public object reference { get; set; }
        }
        /// <summary>
        /// Every getter except cb_comment computes its value on each read. cb_time reads the clock
        /// each time, so two reads can differ, and cb_user reads Vars.user.shortName at that
        /// moment. parseBWS fills a separate process_Json type with the same values instead of this
        /// class.
        /// </summary>
        public class Process_Json
        {
            public object cb_user
            {
                get
                {
                    return Vars.user.shortName;
                }
            }
            public object cb_time
            {
                get
                {
                    return DateTime.Now;
                }
            }
            public object cb_status
            {
                get
                {
                    return 1;
                }
            }
            public object dl_status
            {
                get
                {
                    return 0;
                }
            }
            public object from_tool
            {
                get
                {
                    return "seeker7";
                }
            }
            public object cb_comment { get; set; }
        }
        /// <summary>
        /// Plain holder of source fields; nothing in this class reads or writes them.
        /// </summary>
        public class Source_Json
        {
            public object source { get; set; }
            public object source_md5 { get; set; }
            public object ref_page { get; set; }
            public object ref_domain { get; set; }
            public object organization { get; set; }
            public object file_name { get; set; }
            public object file_size { get; set; }
            public object file_md5 { get; set; }
            public object local_path { get; set; }
            public object remote_path { get; set; }
            public object urlforpublish { get; set; }
            public object file_origin_filename { get; set; }
        }


        /// <summary>
        /// 将对象中的属性转换为BatchWithSource对象
        /// </summary>
        /// <param name="bao"></param>
        /// <returns></returns>
        public BatchWithSource parseBWS(BatchAllObject bao)
        {
            // Returns null for a null record. Otherwise the result always has process_json,
            // source_Json and elog_json set. Each other group is set only when bao has it and it
            // keeps at least one non-blank value.
            if (bao == null) return null;
            BatchWithSource bws = new BatchWithSource();
            if (bao.author_json != null)
            {
                List<author_json> aulist = new List<author_json>();
                bao.author_json.ForEach(x => {
                    author_json au = new author_json();
                    // Each field becomes its trimmed text, or null when missing or blank; this
                    // pattern repeats for every text field below. An author whose five fields are
                    // all blank becomes null and is removed by FindAll, so two authors, one all
                    // blank and one named, give a one-entry list.
                    au.author = x.author == null ? null : string.IsNullOrEmpty(x.author.ToString().Trim()) ? null : x.author.ToString().Trim();
                    au.email = x.email == null ? null : string.IsNullOrEmpty(x.email.ToString().Trim()) ? null : x.email.ToString().Trim();
                    au.organ = x.organ == null ? null : string.IsNullOrEmpty(x.organ.ToString().Trim()) ? null : x.organ.ToString().Trim();
                    au.organ_id = x.organ_id == null ? null : string.IsNullOrEmpty(x.organ_id.ToString().Trim()) ? null : x.organ_id.ToString().Trim();
                    au.organ_name = x.organ_name == null ? null : string.IsNullOrEmpty(x.organ_name.ToString().Trim()) ? null : x.organ_name.ToString().Trim();
                    if (IsAllNull(au)) au = null;
                    aulist.Add(au);
                });
                var newlist = aulist.FindAll(x => { return x != null; });
                // A list with no surviving entries is stored as null, not as an empty list.
                bws.author_json = newlist.Count == 0 ? null : newlist;
            }
            if (bao.db_json != null)
            {
                List<db_json> dblist = new List<db_json>();
                bao.db_json.ForEach(x => {
                    db_json db = new db_json();
                    db.db_name = x.db_name == null ? null : string.IsNullOrEmpty(x.db_name.ToString().Trim()) ? null : x.db_name.ToString().Trim();
                    db.category = x.category == null ? null : string.IsNullOrEmpty(x.category.ToString().Trim()) ? null : x.category.ToString().Trim();
                    if (IsAllNull(db)) db = null;
                    dblist.Add(db);
                });
                var newdblist = dblist.FindAll(x => { return x != null; });
                bws.db_json = newdblist.Count == 0 ? null : newdblist;
            }
            // Process data is stamped on every call from the current user and clock, with
            // cb_status 1, dl_status 0 and the fixed tool name. Only cb_comment comes from the
            // record.
            process_Json pross = new process_Json();
            pross.cb_comment = bao.cb_comment == null ? null : string.IsNullOrEmpty(bao.cb_comment.ToString().Trim()) ? null : bao.cb_comment.ToString().Trim();
            pross.cb_status = 1;
            pross.cb_time = DateTime.Now;
            pross.cb_user = Vars.user.shortName;
            pross.dl_status = 0;
            pross.from_tool = "seeker7";
            bws.process_json = pross;
            // The school list is processed only inside this block, so schools in a record without
            // dissertation_json are not carried over.
            if (bao.dissertation_json != null)
            {
                dissertation_json dis = new dissertation_json();
                dis.degree = bao.dissertation_json.degree == null ? null : string.IsNullOrEmpty(bao.dissertation_json.degree.ToString().Trim()) ? null : bao.dissertation_json.degree.ToString().Trim();
                dis.major = bao.dissertation_json.major == null ? null : string.IsNullOrEmpty(bao.dissertation_json.major.ToString().Trim()) ? null : bao.dissertation_json.major.ToString().Trim();
                dis.tutor = bao.dissertation_json.tutor == null ? null : string.IsNullOrEmpty(bao.dissertation_json.tutor.ToString().Trim()) ? null : bao.dissertation_json.tutor.ToString().Trim();
                dis.xk_cn = bao.dissertation_json.xk_cn == null ? null : string.IsNullOrEmpty(bao.dissertation_json.xk_cn.ToString().Trim()) ? null : bao.dissertation_json.xk_cn.ToString().Trim();
                dis.xk_en = bao.dissertation_json.xk_en == null ? null : string.IsNullOrEmpty(bao.dissertation_json.xk_en.ToString().Trim()) ? null : bao.dissertation_json.xk_en.ToString().Trim();
                List<school> sclist = new List<school>();
                if (bao.school != null)
                {
                    bao.school.ForEach(x => {
                        school sc = new school();
                        sc.country_code = x.country_code == null ? null : string.IsNullOrEmpty(x.country_code.ToString().Trim()) ? null : x.country_code.ToString().Trim();
                        sc.country_name = x.country_name == null ? null : string.IsNullOrEmpty(x.country_name.ToString().Trim()) ? null : x.country_name.ToString().Trim();
                        sc.department = x.department == null ? null : string.IsNullOrEmpty(x.department.ToString().Trim()) ? null : x.department.ToString().Trim();
                        sc.school_id = x.school_id == null ? null : string.IsNullOrEmpty(x.school_id.ToString().Trim()) ? null : x.school_id.ToString().Trim();
                        sc.school_name = x.school_name == null ? null : string.IsNullOrEmpty(x.school_name.ToString().Trim()) ? null : x.school_name.ToString().Trim();
                        sc.state_code = x.state_code == null ? null : string.IsNullOrEmpty(x.state_code.ToString().Trim()) ? null : x.state_code.ToString().Trim();
                        sc.state_name = x.state_name == null ? null : string.IsNullOrEmpty(x.state_name.ToString().Trim()) ? null : x.state_name.ToString().Trim();
                        if (IsAllNull(sc)) sc = null;
                        sclist.Add(sc);
                    });
                }
                var newsclist=sclist.FindAll(x => { return x != null; });
                dis.school = newsclist.Count == 0 ? null : newsclist;
                // The dissertation group is dropped only when all five text fields are blank and
                // no school survived the filter.
                if (dis.degree == null && dis.major == null && dis.tutor == null && dis.xk_cn == null && dis.xk_en == null)
                {
                    if (dis.school == null || dis.school.Count==0) dis = null;
                }
                bws.dissertation_json = dis;
            }
            if (bao.evaluation_json != null)
            {
                // mirror_quality is kept only when it parses to 0 through 9; out-of-range or
                // non-numeric text leaves it unset, and IsAllNull then decides whether the group
                // remains. When mirror_quality is null, evaluation_json is not set at all.
                if(bao.evaluation_json.mirror_quality!=null)
                {
                    evaluation_json ev = new evaluation_json();
                    int mir = -1;
                    if (int.TryParse(bao.evaluation_json.mirror_quality.ToString().Trim(),out mir))
                    {
                        if (mir > -1 && mir < 10) ev.mirror_quality = mir;
                    }
                    if (IsAllNull(ev)) ev = null;
                    bws.evaluation_json = ev;
                }
            }
            if (bao.fulltext_json != null)
            {
                fulltext_json ful = new fulltext_json();
                ful.reference = bao.fulltext_json.reference == null ? null : string.IsNullOrEmpty(bao.fulltext_json.reference.ToString().Trim()) ? null : bao.fulltext_json.reference.ToString().Trim();
                if (IsAllNull(ful)) ful = null;
                bws.fulltext_json = ful;
            }
            // Source data is always created and always gets file type "pdf". Only organization is
            // taken from the record; bao.source_json is not read.
            bws.source_Json = new source_json();
            if (bao.organization != null)
            {
                // A whitespace-only organization is stored as null.
                bws.source_Json.organization = string.IsNullOrEmpty(bao.organization.ToString().Trim()) ? null : bao.organization.ToString().Trim();
            }
            bws.source_Json.file_type = "pdf";
            if (bao.publish_json != null)
            {
                publish_json pj = new publish_json();
                pj.identifier = bao.publish_json.identifier == null ? null : string.IsNullOrEmpty(bao.publish_json.identifier.ToString().Trim()) ? null : bao.publish_json.identifier.ToString().Trim();
                // Month is kept only for 1 to 12, and year only for 1 up to two years past the
                // current year. Unlike FormatIsRight, a year of 0 is not kept here. Anything else
                // leaves the field unset.
                if (bao.publish_json.month != null)
                {
                    int m = -1;
                    if (int.TryParse(bao.publish_json.month.ToString().Trim(), out m))
                    {
                        if (m > 0 && m < 13) pj.month = m;
                    }
                }
                if (bao.publish_json.year != null)
                {
                    int y = -1;
                    if (int.TryParse(bao.publish_json.year.ToString().Trim(), out y))
                    {
                        if (y > 0 && y <= (DateTime.Now.Year + 2))
                            pj.year = y;
                    }
                }
                pj.publisher_name = bao.publish_json.publisher_name == null ? null : string.IsNullOrEmpty(bao.publish_json.publisher_name.ToString().Trim()) ? null : bao.publish_json.publisher_name.ToString().Trim();
                pj.publish_time = bao.publish_json.publish_time == null ? null : string.IsNullOrEmpty(bao.publish_json.publish_time.ToString().Trim()) ? null : bao.publish_json.publish_time.ToString().Trim();
                // The group is dropped when identifier, publisher name and publish time are blank
                // and month and year are still 0, the value this test treats as unset.
                if (string.IsNullOrEmpty(pj.identifier) && pj.month == 0 && pj.year == 0
                    && string.IsNullOrEmpty(pj.publisher_name) && string.IsNullOrEmpty(pj.publish_time)) pj = null;
                bws.publish_json = pj;
            }

            if (bao.series_json != null)
            {
                series_json ser = new series_json();
                ser.issue = bao.series_json.issue == null ? null : string.IsNullOrEmpty(bao.series_json.issue.ToString().Trim()) ? null : bao.series_json.issue.ToString().Trim();
                ser.meeting_id = bao.series_json.meeting_id == null ? null : string.IsNullOrEmpty(bao.series_json.meeting_id.ToString().Trim()) ? null : bao.series_json.meeting_id.ToString().Trim();
                ser.meeting_name = bao.series_json.meeting_name == null ? null : string.IsNullOrEmpty(bao.series_json.meeting_name.ToString().Trim()) ? null : bao.series_json.meeting_name.ToString().Trim();
                ser.series_id = bao.series_json.series_id == null ? null : string.IsNullOrEmpty(bao.series_json.series_id.ToString().Trim()) ? null : bao.series_json.series_id.ToString().Trim();
                ser.series_name = bao.series_json.series_name == null ? null : string.IsNullOrEmpty(bao.series_json.series_name.ToString().Trim()) ? null : bao.series_json.series_name.ToString().Trim();
                ser.special_no = bao.series_json.special_no == null ? null : string.IsNullOrEmpty(bao.series_json.special_no.ToString().Trim()) ? null : bao.series_json.special_no.ToString().Trim();
                ser.sponsor = bao.series_json.sponsor == null ? null : string.IsNullOrEmpty(bao.series_json.sponsor.ToString().Trim()) ? null : bao.series_json.sponsor.ToString().Trim();
                if (bao.series_json.vol != null)
                {
                    int vol = -1;
                    if (int.TryParse(bao.series_json.vol.ToString().Trim(), out vol))
                    {
                        // vol is kept when it is a non-negative integer, the same range
                        // FormatIsRight accepts.
                        if (vol >= 0) ser.vol = vol;
                    }
                }
                // IsAllNull drops the series group when none of its fields received a value.
                if (IsAllNull(ser)) ser = null;
                bws.series_json = ser;
            }
            // Top-level scalars are copied as trimmed text, with blank values turned into null.
            bws.doc_type = bao.doc_type == null ? null : string.IsNullOrEmpty(bao.doc_type.ToString().Trim()) ? null : bao.doc_type.ToString().Trim();
            bws.description = bao.description == null ? null : string.IsNullOrEmpty(bao.description.ToString().Trim()) ? null : bao.description.ToString().Trim();
            bws.location = bao.location == null ? null : string.IsNullOrEmpty(bao.location.ToString().Trim()) ? null : bao.location.ToString().Trim();
            bws.title = bao.title == null ? null : string.IsNullOrEmpty(bao.title.ToString().Trim()) ? null : bao.title.ToString().Trim();
            bws.subject = bao.subject == null ? null : string.IsNullOrEmpty(bao.subject.ToString().Trim()) ? null : bao.subject.ToString().Trim();
            // Each conversion records a single log entry with operation "cb", the current user and
            // the current time.
            bws.elog_json=new List<elog>() { new elog() { user=Vars.user.shortName,time=DateTime.Now,op="cb",batch='1' } };
            return bws;
        }

        /// <summary>
        /// 判断是否全为空值
        /// </summary>
        /// <param name="oo"></param>
        /// <returns></returns>
        private bool IsAllNull(object oo)
        {
            // Unlike GetValueIsNull, this does not trim, so it relies on callers having already
            // turned blank text into null, as parseBWS does. A numeric property is never null and
            // its text is never empty, so such a property makes the object count as non-empty
            // whatever it holds.
            PropertyInfo[] p = oo.GetType().GetProperties();
            foreach (PropertyInfo p1 in p)
            {
                object obj = p1.GetValue(oo, null);
                if (obj != null && !string.IsNullOrEmpty(obj.ToString())) return false;
            }
            return true;
        }

        /// <summary>
        /// 获取word中的标准词语表
        /// </summary>
        public void GetWordStandardBatchAllObject(ref BatchAllObject bao)
        {
            List<string> one = new List<string>() { "doc_type", "location", "organization", "cb_comment", "cb_comment", "title", "subject", "description" };
            // bao is passed by ref but only its properties are changed, so callers see the changes
            // through any reference to the same object.
            Type bType = bao.GetType();
            PropertyInfo[] pArray = bType.GetProperties();
            foreach (PropertyInfo p in pArray)
            {
                string fName = p.Name;
                object value = p.GetValue(bao, null);
                // Null or blank values are left as they are and never passed to WordsStandard.
                if (value == null || string.IsNullOrEmpty(value.ToString().Trim()))
                {
                    continue;
                }
                string oldValue = value.ToString();
                if (one.Contains(fName))
                {
                    // Scalars are always written back as a string, even when the standardized text
                    // equals the original, so a non-string value becomes its string form.
                    string newWord = WordsStandard.GetStandardWords(oldValue);
                    p.SetValue(bao, newWord, null);
                }
                else if (fName == "db_json")
                {
                    // For lists, each element is standardized in place. The elements are class
                    // instances, so SetWordStand changes the objects the list holds; ref only lets
                    // it rebind the local x, which it never does.
                    List<BatchAllObject.Db_json> list = AsInto<BatchAllObject.Db_json>(value);
                    if (list != null) list.ForEach(x => { SetWordStand<BatchAllObject.Db_json>(ref x); });
                }
                else if (fName == "publish_json")
                {
                    // Single nested groups are handled the same way. A value of another type makes
                    // the as cast yield null, and the group is left untouched.
                    BatchAllObject.Publish_json publish = value as BatchAllObject.Publish_json;
                    if (publish != null) SetWordStand<BatchAllObject.Publish_json>(ref publish);
                }
                else if (fName == "series_json")
                {
                    BatchAllObject.Series_json series = value as BatchAllObject.Series_json;
                    if (series != null) SetWordStand<BatchAllObject.Series_json>(ref series);
                }
                else if (fName == "author_json")
                {
                    List<BatchAllObject.Author_json> list = AsInto<BatchAllObject.Author_json>(value);

                    if (list != null) list.ForEach(x => { SetWordStand<BatchAllObject.Author_json>(ref x); });
                }
                else if (fName == "evaluation_json")
                {
                    BatchAllObject.Evaluation_json eval = value as BatchAllObject.Evaluation_json;
                    if (eval != null) SetWordStand<BatchAllObject.Evaluation_json>(ref eval);
                }
                else if (fName == "fulltext_json")
                {
                    BatchAllObject.Fulltext_json full = value as BatchAllObject.Fulltext_json;
                    if (full != null) SetWordStand<BatchAllObject.Fulltext_json>(ref full);
                }
                else if (fName == "dissertation_json")
                {
                    BatchAllObject.Dissertation_json diss = value as BatchAllObject.Dissertation_json;
                    if (diss != null) SetWordStand<BatchAllObject.Dissertation_json>(ref diss);
                }
                else if (fName == "school")
                {
                    List<BatchAllObject.School> list = AsInto<BatchAllObject.School>(value);
                    if (list != null) list.ForEach(x => { SetWordStand<BatchAllObject.School>(ref x); });
                }
            }
        }

        /// <summary>
        /// Returns null when the value is not a List&lt;T&gt;, which callers treat as nothing to
        /// standardize.
        /// </summary>
        private List<T> AsInto<T>(object t)
        {
            return t as List<T>;
        }

        /// <summary>
        /// 替换具体对象里面的符合条件的内容
        /// </summary>
        /// <param name="Tt"></param>
        /// <returns></returns>
        private void SetWordStand<T>(ref T Tt)
        {
            // GetType returns the runtime type, so the properties standardized are those of the
            // actual object. Names in ignoreList are skipped.
            Type bType = Tt.GetType();

            PropertyInfo[] pArray = bType.GetProperties();

            foreach (PropertyInfo p in pArray)
            {
                if (ignoreList.Contains(p.Name))
                {
                    continue;
                }

                object value = p.GetValue(Tt, null);

                // Unlike the top-level pass, blank but non-null values are still sent to
                // WordsStandard here.
                if (value != null)
                {
                    string oldV = value.ToString();

                    string newValue = WordsStandard.GetStandardWords(oldV);

                    //新词与原值不同,替换
                    if (newValue != oldV)
                    {
                        // A property is written only when the standardized text differs from the
                        // original, so unchanged values keep their original type; a changed value
                        // is always stored as a string.
                        p.SetValue(Tt, newValue, null);
                    }
                }

            }
        }

    }

    /// <summary>
    /// Plain result holder with two flags and a message, all set by callers.
    /// </summary>
    class CheckMd5
    {
        public bool Exist { get; set; }

        public bool Success { get; set; }

        public string Message { get; set; }
    }
}
