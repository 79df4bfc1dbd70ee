/*
 * Signs a user in, takes one JSON record and a list of links, and uploads one copy of the record
 * per link to the save server. The constructor builds every endpoint in the static Urls from
 * saveInServer, or from saveOutServer when that is empty, so these must be set before the form is
 * built. Saving checks and standardizes the record and converts it into Links.bws. It then asks
 * the md5 endpoint about each link, and links already stored go into Links.errorLinksDic. Post and
 * GetResult return the reply body even for error statuses.
 */
using batch.App_Code;
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Windows.Forms;
using Newtonsoft.Json;
using Common;

namespace batch
{
    public class Form1 : Form
    {
        private Label label1;
        private Label label2;
        private Label label3;
        private Label label4;
        private TextBox tbUser;
        private TextBox tbPwd;
        private TextBox tbRecord;
        private TextBox tbLinks;
        private TextBox tbResult;
        private Button btnLogin;
        private Button btnSave;
        private Button btnForce;
        private IContainer components = null;

        public Form1()
        {
            InitializeComponent();
            //服务器地址取saveInServer，为空时取saveOutServer
            Urls.server = string.IsNullOrEmpty(Urls.saveInServer) ? Urls.saveOutServer : Urls.saveInServer;
            Urls.saveServer = Urls.server + "save/";
            Urls.guiLink = Urls.server + "guid";
            Urls.sourcemd5Url = Urls.server + "md5/";
            SingleObject.GetSingle().forceForm = new ForceIntoLinks(this);
        }

        //登录，把返回的用户放入Vars.user
        public void LoginUser()
        {
            var json = JsonConvert.SerializeObject(new { username = tbUser.Text, password = tbPwd.Text });
            // The reply is read as a User whatever its status, since Post returns error bodies
            // too; a refusal gives success false and a message.
            Vars.user = JsonConvert.DeserializeObject<User>(Post(json, Urls.server + "login"));
            tbResult.Text = Vars.user.success ? "登录成功：" + Vars.user.shortName : Vars.user.message;
        }

        private void btnLogin_Click(object sender, EventArgs e)
        {
            LoginUser();
        }

        //保存记录和它的链接，已存在的链接放入Links.errorLinksDic
        private void btnSave_Click(object sender, EventArgs e)
        {
            // A user who is not signed in is signed in with the fields as they stand; if that
            // still yields no shortName, the save stops and the sign-in message stays shown.
            if (Vars.user == null || string.IsNullOrEmpty(Vars.user.shortName))
            {
                LoginUser();
                if (string.IsNullOrEmpty(Vars.user.shortName)) return;
            }
            BatchAllObject bao;
            try
            {
                bao = JsonConvert.DeserializeObject<BatchAllObject>(tbRecord.Text);
            }
            catch (JsonException ex)
            {
                tbResult.Text = ex.Message;
                return;
            }
            if (bao == null || bao.baoIsNull(bao))
            {
                tbResult.Text = "记录为空";
                return;
            }
            // FormatIsRight returns an empty string when every field passes, and otherwise the
            // text to show.
            var format = bao.FormatIsRight(bao);
            if (!string.IsNullOrEmpty(format))
            {
                tbResult.Text = format;
                return;
            }
            bao.GetWordStandardBatchAllObject(ref bao);
            // Links.bws holds the converted record for this save, and the loop below overwrites
            // its per-link fields in place.
            Links.bws = bao.parseBWS(bao);
            Links.errorLinksDic.Clear();
            JsonSerializerSettings jsetting = new JsonSerializerSettings();
            jsetting.NullValueHandling = NullValueHandling.Ignore;
            // Null and default-valued members are left out of the uploaded JSON.
            jsetting.DefaultValueHandling = DefaultValueHandling.Ignore;
            // For example, user Ab gives rec_cb_ab_ followed by the two-digit year and month.
            var post_ptnerName = "rec_cb_" + Vars.user.shortName.ToLower() + "_" + DateTime.Now.ToString("yyMM");
            var strBuilder = new StringBuilder();
            foreach (var line in tbLinks.Lines)
            {
                var link = line.Trim();
                if (link == "") continue;
                var md5 = GetMd5(link);
                var check = JsonConvert.DeserializeObject<CheckMd5>(GetResult(Urls.sourcemd5Url + md5));
                // A link whose md5 is already stored is not uploaded but is kept with its md5 in
                // errorLinksDic, which the force-insert form works from.
                if (check.Exist)
                {
                    Links.errorLinksDic[link] = md5;
                    strBuilder.AppendLine(link + "未保存，因为：链接已存在");
                    continue;
                }
                // Each new link gets a fresh guid from the server, and the guid also names its
                // file.
                Links.bws.gui = GetResult(Urls.guiLink);
                Links.bws.source_Json.source = link;
                Links.bws.source_Json.source_md5 = md5;
                Links.bws.source_Json.file_name = ForceIntoLinks.GetFileName(Links.bws.gui, Links.bws.source_Json.file_type);
                string jsonString = JsonConvert.SerializeObject(BatchWithSource.BatchWithSourceIntoSeekerInter(Links.bws), Formatting.None, jsetting);
                var insert_result = Post(jsonString, Urls.saveServer + post_ptnerName);
                // The save endpoint answers a stored record with the same JSON, so a reply of
                // equal length counts as success; any other reply is shown as its message field,
                // or as it stands when that field is absent.
                if (jsonString.Length == insert_result.Length)
                    strBuilder.AppendLine(link + "保存成功");
                else
                    strBuilder.AppendLine(link + "上传失败，因为：" + (JsonConvert.DeserializeObject<SaveResponseError>(insert_result).message ?? insert_result));
            }
            tbResult.Text = strBuilder.ToString();
        }

        private void btnForce_Click(object sender, EventArgs e)
        {
            SingleObject.GetSingle().forceForm.Show();
        }

        //链接的md5
        private static string GetMd5(string text)
        {
            using (var md5 = MD5.Create())
            {
                // Hex of the 16-byte hash with the dashes removed, in lower case: 32 characters.
                return BitConverter.ToString(md5.ComputeHash(Encoding.UTF8.GetBytes(text))).Replace("-", "").ToLower();
            }
        }

        //POST json，返回服务器的应答（出错的状态也返回应答）
        public static string Post(string json, string url)
        {
            return Request(client =>
            {
                client.Headers[HttpRequestHeader.ContentType] = "application/json; charset=utf-8";
                return client.UploadString(url, json);
            });
        }

        //GET，返回服务器的应答（出错的状态也返回应答）
        public static string GetResult(string url)
        {
            return Request(client => client.DownloadString(url));
        }

        private static string Request(Func<WebClient, string> send)
        {
            using (var client = new WebClient() { Encoding = Encoding.UTF8 })
            {
                try
                {
                    return send(client);
                }
                catch (WebException ex) when (ex.Response != null)
                {
                    // An HTTP error status that carries a reply yields that reply body; failures
                    // with no reply, such as a refused connection, still throw.
                    using (var reader = new StreamReader(ex.Response.GetResponseStream(), Encoding.UTF8))
                    {
                        return reader.ReadToEnd();
                    }
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.label1 = new Label();
            this.label2 = new Label();
            this.label3 = new Label();
            this.label4 = new Label();
            this.tbUser = new TextBox();
            this.tbPwd = new TextBox();
            this.tbRecord = new TextBox();
            this.tbLinks = new TextBox();
            this.tbResult = new TextBox();
            this.btnLogin = new Button();
            this.btnSave = new Button();
            this.btnForce = new Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.Location = new Point(12, 15);
            this.label1.Name = "label1";
            this.label1.Size = new Size(60, 20);
            this.label1.Text = "用户名";
            // 
            // tbUser
            // 
            this.tbUser.Location = new Point(78, 12);
            this.tbUser.Name = "tbUser";
            this.tbUser.Size = new Size(120, 21);
            this.tbUser.TabIndex = 0;
            // 
            // label2
            // 
            this.label2.Location = new Point(210, 15);
            this.label2.Name = "label2";
            this.label2.Size = new Size(40, 20);
            this.label2.Text = "密码";
            // 
            // tbPwd
            // 
            this.tbPwd.Location = new Point(256, 12);
            this.tbPwd.Name = "tbPwd";
            this.tbPwd.PasswordChar = '*';
            this.tbPwd.Size = new Size(120, 21);
            this.tbPwd.TabIndex = 1;
            // 
            // btnLogin
            // 
            this.btnLogin.Location = new Point(388, 10);
            this.btnLogin.Name = "btnLogin";
            this.btnLogin.Size = new Size(79, 25);
            this.btnLogin.TabIndex = 2;
            this.btnLogin.Text = "登录";
            this.btnLogin.UseVisualStyleBackColor = true;
            this.btnLogin.Click += new EventHandler(this.btnLogin_Click);
            // 
            // label3
            // 
            this.label3.Location = new Point(12, 45);
            this.label3.Name = "label3";
            this.label3.Size = new Size(200, 20);
            this.label3.Text = "记录（JSON）";
            // 
            // tbRecord
            // 
            this.tbRecord.Location = new Point(12, 65);
            this.tbRecord.Multiline = true;
            this.tbRecord.Name = "tbRecord";
            this.tbRecord.ScrollBars = ScrollBars.Vertical;
            this.tbRecord.Size = new Size(455, 150);
            this.tbRecord.TabIndex = 3;
            // 
            // label4
            // 
            this.label4.Location = new Point(12, 222);
            this.label4.Name = "label4";
            this.label4.Size = new Size(200, 20);
            this.label4.Text = "链接（每行一个）";
            // 
            // tbLinks
            // 
            this.tbLinks.Location = new Point(12, 242);
            this.tbLinks.Multiline = true;
            this.tbLinks.Name = "tbLinks";
            this.tbLinks.ScrollBars = ScrollBars.Both;
            this.tbLinks.Size = new Size(455, 100);
            this.tbLinks.TabIndex = 4;
            this.tbLinks.WordWrap = false;
            // 
            // btnSave
            // 
            this.btnSave.Location = new Point(12, 350);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new Size(79, 30);
            this.btnSave.TabIndex = 5;
            this.btnSave.Text = "保存";
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Click += new EventHandler(this.btnSave_Click);
            // 
            // btnForce
            // 
            this.btnForce.Location = new Point(100, 350);
            this.btnForce.Name = "btnForce";
            this.btnForce.Size = new Size(79, 30);
            this.btnForce.TabIndex = 6;
            this.btnForce.Text = "强制插入";
            this.btnForce.UseVisualStyleBackColor = true;
            this.btnForce.Click += new EventHandler(this.btnForce_Click);
            // 
            // tbResult
            // 
            this.tbResult.Location = new Point(12, 388);
            this.tbResult.Multiline = true;
            this.tbResult.Name = "tbResult";
            this.tbResult.ReadOnly = true;
            this.tbResult.ScrollBars = ScrollBars.Vertical;
            this.tbResult.Size = new Size(455, 100);
            this.tbResult.TabIndex = 7;
            // 
            // Form1
            // 
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(479, 500);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.tbUser);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.tbPwd);
            this.Controls.Add(this.btnLogin);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.tbRecord);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.tbLinks);
            this.Controls.Add(this.btnSave);
            this.Controls.Add(this.btnForce);
            this.Controls.Add(this.tbResult);
            this.Name = "Form1";
            this.Text = "批量著录";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
