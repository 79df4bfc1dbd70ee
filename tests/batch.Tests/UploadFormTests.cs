/*
 * Checks the upload record helpers: turning a BatchWithSource into a SeekerInter with JSON string
 * fields, deep cloning, elog's time format and mapping a schoolUrl into a school. Each test builds
 * its own input inline and shares no state, so the tests can run in any order.
 */
using System;
using System.Collections.Generic;
using batch.App_Code;
using Newtonsoft.Json;
using Xunit;

namespace batch.Tests
{
    /// <summary>
    /// The upload record and its helpers.
    /// </summary>
    public class UploadFormTests
    {
        [Fact]
        public void BatchWithSourceBecomesSeekerInterJson()
        {
            // gui is an empty string here but is expected to come out null. An empty db_json list
            // still becomes "[]" rather than null.
            var bws = new BatchWithSource
            {
                gui = "",
                title = "T",
                publish_json = new publish_json { year = 2020 },
                db_json = new List<db_json>(),
                process_json = new process_Json { cb_user = "ab", cb_time = new DateTime(2024, 3, 5, 6, 7, 8) },
                source_Json = new source_json { source = "http://a/1.pdf", file_type = "pdf" },
            };
            var si = BatchWithSource.BatchWithSourceIntoSeekerInter(bws);

            Assert.Null(si.gui);
            Assert.Equal("T", si.title);
            Assert.Null(si.author_json);
            Assert.Equal("[]", si.db_json);
            Assert.Equal("{\"year\":2020}", si.publish_json);
            Assert.Equal("{\"source\":\"http://a/1.pdf\",\"file_type\":\"pdf\"}", si.source_json);
            // The serialized process_json also carries fields the input never set: cb_status and
            // dl_status 0, from_tool null and cb_comment empty. cb_time is written as
            // year-month-day with 24-hour time to the second.
            Assert.Equal("{\"cb_user\":\"ab\",\"cb_time\":\"2024-03-05 06:07:08\",\"cb_status\":0,\"dl_status\":0,\"from_tool\":null,\"cb_comment\":\"\"}", si.process_json);

            // A null nested object must stay null instead of becoming the JSON text "null".
            bws.process_json = null;
            Assert.Null(BatchWithSource.BatchWithSourceIntoSeekerInter(bws).process_json);
        }

        [Fact]
        public void DeepCloneSharesNoListWithTheOriginal()
        {
            // location is a single space, yet the copy is expected to have a null location.
            var bws = new BatchWithSource
            {
                title = "T",
                location = " ",
                author_json = new List<author_json> { new author_json { author = "Li" } },
                db_json = new List<db_json> { new db_json { db_name = "CNKI" } },
                elog_json = new List<elog> { new elog { user = "ab", batch = '1' } },
                dissertation_json = new dissertation_json { school = new List<school> { new school { school_name = "S" } } },
            };
            // Each change hits an element, a list, or a list nested inside dissertation_json. The
            // original staying unchanged shows that none of these is shared with the copy.
            var copy = bws.DeepClone();
            copy.author_json[0].author = "Wang";
            copy.db_json.Add(new db_json());
            copy.elog_json.Clear();
            copy.dissertation_json.school[0].school_name = "X";
            copy.dissertation_json.school.Add(new school());

            Assert.Equal("T", copy.title);
            Assert.Null(copy.location);
            Assert.Equal("Li", bws.author_json[0].author);
            Assert.Single(bws.db_json);
            Assert.Single(bws.elog_json);
            Assert.Equal("S", Assert.Single(bws.dissertation_json.school).school_name);
        }

        [Fact]
        public void ChinaDateTimeConverterWritesAndReadsItsFormat()
        {
            // The 900 ms are dropped on write because the format stops at seconds. Reading back
            // gives 23:59:58 with zero milliseconds.
            var json = JsonConvert.SerializeObject(new elog { time = new DateTime(2024, 12, 31, 23, 59, 58, 900) });
            Assert.Contains("\"time\":\"2024-12-31 23:59:58\"", json);
            Assert.Equal(new DateTime(2024, 12, 31, 23, 59, 58), JsonConvert.DeserializeObject<elog>(json).time);
        }

        [Fact]
        public void ParseIntoSchoolMapsEachField()
        {
            var sl = school.ParseIntoSchool(new schoolUrl { nameEn = "Tsinghua University", uuid = "s1", countryEn = "China", countryCode = "CN", province = "Beijing", provinceCode = "BJ" });

            Assert.Equal("Tsinghua University", sl.school_name);
            Assert.Equal("s1", sl.school_id);
            Assert.Equal("China", sl.country_name);
            Assert.Equal("CN", sl.country_code);
            Assert.Equal("Beijing", sl.state_name);
            Assert.Equal("BJ", sl.state_code);
            // No schoolUrl field is mapped to department, so it stays null.
            Assert.Null(sl.department);
        }
    }
}
