/*
 * Each test starts its own StubServer on a free loopback port, points Urls.saveInServer at it and
 * resets the static sign-in and stored-link state before building a new Form1. Tests drive the
 * form by control name with PerformClick and read the outcome from tbResult. Dispose closes the
 * force-insert form, the main form and the server.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Windows.Forms;
using batch.App_Code;
using ServerStub;
using Xunit;

namespace batch.Tests
{
    /// <summary>
    /// Sign-in, save and force insert on Form1 and ForceIntoLinks, against the server stand-in on a
    /// free loopback port.
    /// </summary>
    public class Form1Tests : IDisposable
    {
        // md5 of http://a/1.pdf
        const string md5 = "8f2d721405701d59715ccb6b0575a84c";
        const string record = "{\"title\":\"A title\",\"publish_json\":{\"year\":2020}}";
        StubServer server = new StubServer();
        Form1 form;

        public Form1Tests()
        {
            // Port 0 lets the system pick a free port, which is released at once so the server can
            // bind it.
            var free = new TcpListener(IPAddress.Loopback, 0);
            free.Start();
            var port = ((IPEndPoint)free.LocalEndpoint).Port;
            free.Stop();
            server.Start(port);
            // Set before new Form1, whose constructor derives every endpoint from it.
            Urls.saveInServer = "http://127.0.0.1:" + port + "/";
            // Vars.user and Links.errorLinksDic are static and would otherwise carry over from an
            // earlier test.
            Vars.user = null;
            Links.errorLinksDic.Clear();
            form = new Form1();
            form.Show();
        }

        public void Dispose()
        {
            SingleObject.GetSingle().forceForm.Close();
            form.Close();
            server.Stop();
        }

        static T Find<T>(Form owner, string name) where T : Control
        {
            return (T)owner.Controls.Find(name, true).Single();
        }

        void SignIn(string name)
        {
            Find<TextBox>(form, "tbUser").Text = name;
            Find<Button>(form, "btnLogin").PerformClick();
        }

        string Save(string json, params string[] links)
        {
            Find<TextBox>(form, "tbRecord").Text = json;
            Find<TextBox>(form, "tbLinks").Lines = links;
            Find<Button>(form, "btnSave").PerformClick();
            return Find<TextBox>(form, "tbResult").Text;
        }

        string Table
        {
            // The sign-in name Ab is lowercased into the table name that Form1 posts to.
            get { return "rec_cb_ab_" + DateTime.Now.ToString("yyMM"); }
        }

        [Fact]
        public void SignInSetsTheUserAndRefusesAnEmptyName()
        {
            SignIn("");
            Assert.False(Vars.user.success);
            Assert.Equal("用户名不能为空", Find<TextBox>(form, "tbResult").Text);

            SignIn("Ab");
            Assert.True(Vars.user.success);
            Assert.Equal("Ab", Vars.user.shortName);
        }

        [Fact]
        public void SaveListsTheLinkWhoseMd5IsStored()
        {
            SignIn("Ab");
            Save(record, "http://a/1.pdf");
            var shown = Save(record, "http://a/1.pdf", "http://a/2.pdf");

            Assert.Equal(new[] { "http://a/1.pdf" }, Links.errorLinksDic.Keys);
            Assert.Equal(md5, Links.errorLinksDic["http://a/1.pdf"]);
            Assert.Contains("http://a/2.pdf保存成功", shown);
            Assert.Contains("http://a/1.pdf未保存", shown);
            Assert.Equal(2, server.tables[Table].Count);
            Assert.Contains("\"title\":\"A title\"", server.tables[Table][1]);
            Assert.Contains("http://a/2.pdf", server.tables[Table][1]);
        }

        [Fact]
        public void ForceInsertSavesTheListedLinkAndDropsIt()
        {
            SignIn("Ab");
            Save(record, "http://a/1.pdf", "http://a/2.pdf");
            // The repeat save finds both links stored, so both are listed for the force insert.
            Save(record, "http://a/1.pdf", "http://a/2.pdf");
            Find<Button>(form, "btnForce").PerformClick();
            var force = SingleObject.GetSingle().forceForm;
            var items = Find<ListView>(force, "listView1").Items.Cast<ListViewItem>().ToArray();
            items[0].Checked = true;
            items[0].Selected = true;
            // ticked but not selected
            items[1].Checked = true;
            Find<Button>(force, "button1").PerformClick();

            Assert.Equal("成功", Find<TextBox>(force, "textBox1").Text);
            Assert.Empty(Links.errorLinksDic);
            // Two records from the first save, plus one for each of the two forced links.
            Assert.Equal(4, server.tables[Table].Count);
            // source_json travels as a JSON string inside the record, so its quotes appear escaped
            // in the stored body.
            Assert.Contains("\\\"source_md5\\\":\\\"" + md5, server.tables[Table][2]);
            Assert.Contains("http://a/2.pdf", server.tables[Table][3]);
        }

        [Fact]
        public void MalformedYearStopsTheSave()
        {
            SignIn("Ab");
            var shown = Save("{\"publish_json\":{\"year\":\"20x0\"}}", "http://a/3.pdf");

            Assert.Equal("publish_json的year必须为数字，此时为：20x0", shown.Trim());
            // The format check stops the save before any request reaches the save endpoint.
            Assert.Empty(server.tables);
        }
    }
}
