/*
 * Checks that Series exposes its header texts, widths and alignments through the abstract
 * ListViewDown property, and that User.agentServicer maps a role code to its name.
 */
using System.Linq;
using System.Windows.Forms;
using batch.App_Code;
using Xunit;

namespace batch.Tests
{
    /// <summary>
    /// The series list columns and the role names.
    /// </summary>
    public class ListAndRoleTests
    {
        [Fact]
        public void SeriesGivesItsColumnsThroughListViewDown()
        {
            ListViewDown list = new Series();
            var columns = list.listviewColumn;

            Assert.Equal(new[] { "序号", "查找的集合", "集合名", "集合编号", "系列号" }, columns.Keys.Select(x => x.text));
            Assert.Equal(new[] { 30, 60, 120, 70, 100 }, columns.Keys.Select(x => x.width));
            // Only the first and last alignments are checked: the first column is centred and the
            // last is left-aligned.
            Assert.Equal(HorizontalAlignment.Center, columns.Values.First());
            Assert.Equal(HorizontalAlignment.Left, columns.Values.Last());
        }

        [Fact]
        public void RoleCodeGivesItsName()
        {
            Assert.Equal("外部采编员", User.agentServicer[262144]);
        }
    }
}
