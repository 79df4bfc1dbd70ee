/*
 * Runs each record check on records parsed from JSON: baoIsNull, FormatIsRight, standardizing
 * through WordsStandard.txt, and conversion by parseBWS. Parallel test runs are turned off for the
 * assembly, and these tests set shared statics such as Vars.user.
 */
using batch.App_Code;
using Newtonsoft.Json;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace batch.Tests
{
    /// <summary>
    /// The rules that a record runs before it is saved.
    /// </summary>
    public class RecordRulesTests
    {
        static BatchAllObject Record(string json)
        {
            return JsonConvert.DeserializeObject<BatchAllObject>(json);
        }

        [Fact]
        public void RecordPassesTheRulesAndConvertsToTheUploadRecord()
        {
            // parseBWS stamps the record with Vars.user, so it must be set first.
            Vars.user = new User { shortName = "Ab" };
            var bao = Record("{\"title\":\"  A title \",\"location\":\"USA\",\"publish_json\":{\"year\":2020,\"month\":\"7\"}}");

            Assert.False(bao.baoIsNull(bao));
            Assert.Equal("", bao.FormatIsRight(bao));
            bao.GetWordStandardBatchAllObject(ref bao);
            var bws = bao.parseBWS(bao);

            Assert.Equal("A title", bws.title);
            // USA is a listed variant, so standardizing gives United States; the title is only
            // trimmed.
            Assert.Equal("United States", bws.location);
            Assert.Equal(2020, bws.publish_json.year);
            // A month given as the string "7" ends up as the number 7.
            Assert.Equal(7, bws.publish_json.month);
        }

        /// <summary>
        /// Each case breaks one field and gives the start of the expected report, and StartsWith
        /// allows more text after it. The 0999 case reports 999, so the year is read as a number
        /// before its four digits are counted.
        /// </summary>
        [Theory]
        [InlineData("{\"publish_json\":{\"year\":\"20x0\"}}", "publish_json的year必须为数字，此时为：20x0")]
        [InlineData("{\"publish_json\":{\"year\":\"0999\"}}", "publish_json的year必须为四位数字，此时为：999")]
        [InlineData("{\"publish_json\":{\"year\":9999}}", "publish_json的year超出范围")]
        [InlineData("{\"publish_json\":{\"month\":13}}", "publish_json的month超出范围(1-12)，此时为：13")]
        [InlineData("{\"publish_json\":{\"month\":\"May\"}}", "publish_json的month必须为数字，此时为：May")]
        [InlineData("{\"series_json\":{\"vol\":-1}}", "series_json的vol超出范围(大于0)，此时为：-1")]
        [InlineData("{\"series_json\":{\"vol\":\"x\"}}", "series_json的vol必须为数字，此时为：x")]
        [InlineData("{\"series_json\":{\"meeting_id\":\"m1\"}}", "没有填写series_json的meeting_name字段")]
        [InlineData("{\"series_json\":{\"meeting_name\":\"Meet\",\"meeting_id\":\" \"}}", "没有填写series_json的meeting_id字段")]
        [InlineData("{\"evaluation_json\":{\"mirror_quality\":10}}", "evaluation_json的mirror_quality超出范围(0-9)，此时为：10")]
        [InlineData("{\"evaluation_json\":{\"mirror_quality\":\"high\"}}", "evaluation_json的mirror_quality必须为数字，此时为：high")]
        [InlineData("{\"author_json\":[{\"email\":\"a@b.cn\"},{\"email\":\"no-at-sign\"}]}", "author_json中的第2个的email格式不正确！此时为no-at-sign")]
        public void FormatIsRightReportsEachMalformedField(string json, string line)
        {
            var bao = Record(json);
            Assert.StartsWith(line, bao.FormatIsRight(bao));
        }

        [Fact]
        public void FormatIsRightAcceptsWellFormedAndMissingValues()
        {
            // An empty year, a padded month, a vol and mirror_quality of 0, and a plain email all
            // pass.
            var bao = Record("{\"publish_json\":{\"year\":\"\",\"month\":\" 7 \"},\"series_json\":{\"vol\":0,\"meeting_name\":\"M\",\"meeting_id\":\"1\"},"
                + "\"evaluation_json\":{\"mirror_quality\":0},\"author_json\":[{\"email\":\"a.b@c.org\"}]}");
            Assert.Equal("", bao.FormatIsRight(bao));
        }

        /// <summary>
        /// Blank strings, empty arrays and a source alone still leave a record empty; one db entry
        /// or a mirror_quality of 0 is enough to make it non-empty.
        /// </summary>
        [Theory]
        [InlineData("{}", true)]
        [InlineData("{\"title\":\"   \",\"db_json\":[],\"publish_json\":{\"year\":\"\"}}", true)]
        [InlineData("{\"source_json\":{\"source\":\"http://a/1.pdf\"}}", true)]
        [InlineData("{\"db_json\":[{\"db_name\":\"CNKI\"}]}", false)]
        [InlineData("{\"evaluation_json\":{\"mirror_quality\":0}}", false)]
        public void BaoIsNullLooksThroughNestedParts(string json, bool empty)
        {
            var bao = Record(json);
            Assert.Equal(empty, bao.baoIsNull(bao));
        }

        [Fact]
        public void StandardizationUsesTheShippedTable()
        {
            // Chemistry is not in the table and stays as it is, while PhD, Ph.D., UK and U.S.A.
            // are replaced; the author name is left alone.
            var bao = Record("{\"title\":\"PhD\",\"subject\":\"Chemistry\",\"dissertation_json\":{\"degree\":\"Ph.D.\",\"major\":\"UK\"},"
                + "\"author_json\":[{\"organ\":\"U.S.A.\",\"author\":\"Li\"}]}");
            bao.GetWordStandardBatchAllObject(ref bao);

            Assert.Equal("博士", bao.title);
            Assert.Equal("Chemistry", bao.subject);
            Assert.Equal("博士", bao.dissertation_json.degree);
            Assert.Equal("United Kingdom", bao.dissertation_json.major);
            Assert.Equal("United States", bao.author_json[0].organ);
            Assert.Equal("Li", bao.author_json[0].author.ToString());
        }

        [Fact]
        public void ParseBWSTrimsDropsEmptyPartsAndStampsTheUser()
        {
            Vars.user = new User { shortName = "Ab" };
            // Blank authors are dropped, and a db_json whose only entry has an empty name becomes
            // null. School alone leaves dissertation_json null, and the organization moves into
            // source_Json.
            var bao = Record("{\"cb_comment\":\" note \",\"author_json\":[{\"author\":\" Li \"},{\"author\":\"  \"}],\"db_json\":[{\"db_name\":\"\"}],"
                + "\"school\":[{\"school_name\":\"X\"}],\"organization\":\" Org \"}");
            var bws = bao.parseBWS(bao);

            Assert.Equal("Li", Assert.Single(bws.author_json).author);
            Assert.Null(bws.db_json);
            Assert.Null(bws.dissertation_json);
            Assert.Equal("Org", bws.source_Json.organization);
            // file_type comes out as pdf although the record gives none.
            Assert.Equal("pdf", bws.source_Json.file_type);
            Assert.Equal("note", bws.process_json.cb_comment);
            Assert.Equal("Ab", bws.process_json.cb_user);
            // process_json and the single elog entry carry the signed-in user along with fixed
            // tool and operation values.
            Assert.Equal("seeker7", bws.process_json.from_tool);
            var elog = Assert.Single(bws.elog_json);
            Assert.Equal("Ab", elog.user);
            Assert.Equal("cb", elog.op);
        }
    }
}
