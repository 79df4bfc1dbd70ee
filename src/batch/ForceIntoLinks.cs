/*
 * Shows the links stored in Links.errorLinksDic as checkable rows and force-uploads the ticked
 * ones. On load it makes sure a user is logged in through F1, then fills the list. Saving fetches
 * one gui per ticked link and rewrites the shared Links.bws object for each link. It converts that
 * object to SeekerInter, serializes it to JSON and posts it with force=true. Accepted links leave
 * the dictionary, while failure reasons gather in textBox1.
 */
using batch.App_Code;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Web;
using System.Windows.Forms;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using Common;

namespace batch
{
    public class ForceIntoLinks : Form
    {
        private ListView listView1;
        private Panel panel1;
        private Button button1;
        private TextBox textBox1;
        /// <summary>
        /// Must be set by the constructor: Load calls F1.LoginUser and FormClosing hands F1 to the
        /// replacement form.
        /// </summary>
        Form1 F1 = null;//Windows Form1，一定要赋值
        private IContainer components = null;
        public ForceIntoLinks(Form1 f1)
        {          
            InitializeComponent();
            this.F1 = f1;
        }
        //onload 
        private void ForceIntoLinks_Load(object sender, EventArgs e)
        {
            if (Vars.user == null || string.IsNullOrEmpty(Vars.user.shortName))
            {
                F1.LoginUser();
            }
            // The login attempt runs before this check, so an empty dictionary still triggers it;
            // the list is then left with no columns.
            if (Links.errorLinksDic.Count == 0)
            {
                MessageBox.Show("没有取得存储错误的链接");
                return;
            }
            else
            {
                if (listView1.Items != null) listView1.Items.Clear();//添加此语句可以修复：保存时添加了项目，再保存时listview中还有了上次item
                //将获取guiid错误的链接生成到ListView中
                listView1.Columns.Add("序号",50);
                listView1.Columns.Add("链接", 400);
                // Row numbers start at 1 and follow the dictionary's enumeration order, not any
                // sort.
                Int32 i = 1;
                foreach (var x in Links.errorLinksDic)
                {
                    ListViewItem lvi = new ListViewItem() { Text = i.ToString() };
                    lvi.SubItems.Add(x.Key);
                    listView1.Items.Add(lvi);
                    i++;
                }
            }
        }
        /// <summary>
        /// Stores a brand-new, unshown instance in the singleton so the next opening gets a freshly
        /// loaded list.
        /// </summary>
        private void ForceIntoLinks_FormClosing(object sender, FormClosingEventArgs e)
        {
            //clear up utils
            App_Code.SingleObject.GetSingle().forceForm = new ForceIntoLinks(F1);
        }
        //设置text
        public void DoState(TextBox tb,string content)
        {
            // Invoke runs the assignment on the form's UI thread, which lets this be called from
            // other threads; it needs the form's handle to exist.
            this.Invoke(new Action(delegate { tb.Text = content; }));
        }
        //按钮事件，将选择的项目保存到系统中
        private void button1_Click(object sender, EventArgs e)
        {
            // Links.bws acts as a template that is overwritten once per link in the loop below.
            if (Links.bws == null)
            {
                DoState(textBox1, "将要保存的对象（bs）传递失败");
                return;
            }
            var selectedLinks = new List<string>();
            //1.将所选择的url加入内存
            foreach (ListViewItem item in listView1.CheckedItems)
            {
                // Every ticked row is uploaded, whether or not it is also selected.
                if (item.Checked)//是否checked
                {
                    // SubItems[1] is the link column; index 0 holds the row number.
                    selectedLinks.Add(item.SubItems[1].Text);
                }
            }
            if (selectedLinks.Count == 0)
            {
                DoState(textBox1, "没选链接");
                return;
            }
            //2.得到相应的链接的guid
            var guis = GetGuis(selectedLinks.Count);
            //3.上传数据(将数据保存到相应的后台)
            JsonSerializerSettings jsetting = new JsonSerializerSettings();
            jsetting.NullValueHandling = NullValueHandling.Ignore;
            jsetting.DefaultValueHandling = DefaultValueHandling.Ignore;
            // Produces "rec_cb_", the lower-cased shortName, "_", then a two-digit year and
            // two-digit month, so the target changes each month.
            var post_ptnerName = "rec_cb_" + Vars.user.shortName.ToLower() + "_" + DateTime.Now.ToString("yyMM");
            var strBuilder = new StringBuilder();
            for (int i = 0; i < selectedLinks.Count; i++)
            {
                // guis has exactly selectedLinks.Count entries, so index i pairs each link with
                // its own gui.
                Links.bws.gui = guis[i];
                Links.bws.source_Json.source = selectedLinks[i];
                // Links come from the dictionary's keys, so a match is expected; any link no
                // longer present gets a null md5.
                Links.bws.source_Json.source_md5 = Links.errorLinksDic.Keys.Contains(selectedLinks[i]) ? Links.errorLinksDic[selectedLinks[i]] : null;//获取md5值
                Links.bws.source_Json.file_name = GetFileName(guis[i], Links.bws.source_Json.file_type);
                SeekerInter si = BatchWithSource.BatchWithSourceIntoSeekerInter(Links.bws);
                string jsonString = JsonConvert.SerializeObject(si, Formatting.None, jsetting);//json序列化,忽略null
                //调用上传api////////*********************************************
                var insert_link = Urls.saveServer + post_ptnerName+"?force=true";//数据上传
                var insert_result = Form1.Post(jsonString, insert_link);
                // A response is treated as success only when it has exactly the same length as the
                // JSON that was sent.
                if ((jsonString.Length == insert_result.Length))
                {
                    Links.errorLinksDic.Remove(selectedLinks[i]);//若上传成功就除去
                }
                else
                {
                    if (insert_result == "{}")
                    {
                        strBuilder.AppendLine(selectedLinks[i] + "上传失败，因为：json格式不对");
                    }
                    else
                    {
                        // If the response parses but has no message, nothing is appended, so this
                        // link's failure is silent and can still end in "成功".
                        var saveResu = JsonConvert.DeserializeObject<SaveResponseError>(insert_result);
                        if (saveResu != null && saveResu.message != null) strBuilder.AppendLine(selectedLinks[i] + "上传失败，因为：" + saveResu.message);
                    }
                }
            }
            // Only the dictionary shrinks; uploaded rows stay in listView1 until the form is
            // reloaded.
            if (!string.IsNullOrEmpty(strBuilder.ToString())) textBox1.Text = strBuilder.ToString();
            else { textBox1.Text = "成功"; guis.Clear();}
        }
        //得到filename
        public static string GetFileName(string gui,string postfix)
        {
            // For example, gui "g1" with postfix "jpg" gives "g1.jpg".
            return gui + "." + postfix;
        }
        //取得指定的链接的guid
        public List<string> GetGuis(int num)
        {
            var result = new List<string>();
            for (int i = 0; i < num; i++)
            {
                // Makes one request per link, one after another on the caller's thread, so many
                // ticked links mean many round trips.
                result.Add(Form1.GetResult(Urls.guiLink));
            }
            return result;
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
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ForceIntoLinks));
            this.listView1 = new ListView();
            this.panel1 = new Panel();
            this.textBox1 = new TextBox();
            this.button1 = new Button();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // listView1
            // 
            this.listView1.CheckBoxes = true;
            this.listView1.Dock = DockStyle.Top;
            this.listView1.FullRowSelect = true;
            this.listView1.GridLines = true;
            this.listView1.Location = new Point(0, 0);
            this.listView1.Name = "listView1";
            this.listView1.Size = new Size(493, 194);
            this.listView1.TabIndex = 0;
            this.listView1.UseCompatibleStateImageBehavior = false;
            this.listView1.View = View.Details;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.button1);
            this.panel1.Controls.Add(this.textBox1);
            this.panel1.Controls.Add(this.listView1);
            this.panel1.Dock = DockStyle.Top;
            this.panel1.Location = new Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new Size(493, 309);
            this.panel1.TabIndex = 1;
            // 
            // textBox1
            // 
            this.textBox1.Dock = DockStyle.Top;
            this.textBox1.Location = new Point(0, 194);
            this.textBox1.Multiline = true;
            this.textBox1.Name = "textBox1";
            this.textBox1.ScrollBars = ScrollBars.Vertical;
            this.textBox1.Size = new Size(493, 74);
            this.textBox1.TabIndex = 1;
            // 
            // button1
            // 
            this.button1.Dock = DockStyle.Left;
            this.button1.Location = new Point(0, 268);
            this.button1.Name = "button1";
            this.button1.Size = new Size(79, 41);
            this.button1.TabIndex = 1;
            this.button1.Text = "保存";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new EventHandler(this.button1_Click);
            // 
            // ForceIntoLinks
            // 
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(493, 311);
            this.Controls.Add(this.panel1);
            this.Icon = ((Icon)(resources.GetObject("$this.Icon")));
            this.Name = "ForceIntoLinks";
            this.Text = "强制插入";
            this.FormClosing += new FormClosingEventHandler(this.ForceIntoLinks_FormClosing);
            this.Load += new EventHandler(this.ForceIntoLinks_Load);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
