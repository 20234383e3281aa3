/*
 * Reads a keyword list from a UTF-8 text file beside the executable and queries a search engine's
 * advanced-search page for each keyword. It records the 1-based position of the first result whose
 * shown address contains a fixed site name, or -1 when no result matches. button2_Click runs the
 * batch: it deletes the old results file, then puts each "keyword,position" line at the top of the
 * text box and appends it to the results file. get_Baidu does the same lookup for one keyword, and
 * first runs a helper executable whose output goes before the position. Both loops run on the UI
 * thread and call Application.DoEvents so the window keeps handling messages.
 */
namespace SEC
{
    using System;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Drawing;
    using System.IO;
    using System.Runtime.InteropServices;
    using System.Text;
    using System.Text.RegularExpressions;
    using System.Threading;
    using System.Web;
    using System.Windows.Forms;

    public class frmsoldalia : Form
    {
        private Button button1;
        private IContainer components = null;
        private TextBox textBox1;
        private int queryCount = 0;
        private PictureBox pb1;
        private bool isClosing = false;
        private System.Windows.Forms.Button button3;
        private System.Windows.Forms.Timer timer1;
        private System.Windows.Forms.Timer timer2;
        private WebBrowser wb;
        private Button button2;

        public frmsoldalia()
        {
            this.InitializeComponent();
        }

        [DllImport("user32.dll", EntryPoint="GetCursorPos")]
        private static extern bool GetCursorPos(ref Point lpPoint);
        [DllImport("user32.dll", EntryPoint="SetCursorPos")]
        private static extern int SetCursorPos(int x, int y);

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void button1_Click(object sender, EventArgs e)
        {
            while (!this.isClosing)
            {
                Application.DoEvents();
                Thread.Sleep(1000);
            }
        }

        /// <summary>
        /// Returns "helperOutput,position", or an empty string when the page fetch returns nothing,
        /// even though the helper has already run. The keyword reaches the helper as Base64 of its
        /// UTF-8 bytes, so spaces and non-ASCII text pass through the command line intact.
        /// </summary>
        private string get_Baidu(string s_keys)
        {
            this.queryCount++;
            Process process = new Process();
            byte[] bytes = Encoding.UTF8.GetBytes(s_keys);
            process.StartInfo.FileName = Application.StartupPath + @"\BaiduIndex.exe";
            process.StartInfo.Arguments = Convert.ToBase64String(bytes);
            process.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
            process.StartInfo.RedirectStandardOutput = true;
            process.StartInfo.CreateNoWindow = true;
            process.StartInfo.UseShellExecute = false;
            process.Start();
            // Blocks until the helper exits. Its whole standard output becomes the first field of
            // the result.
            process.WaitForExit();
            string s_helperOutput = process.StandardOutput.ReadToEnd();
            process.Dispose();
            // The host switches on the parity of queryCount: the first call (count 1) uses www1,
            // the second uses www, and so on. rn=30 requests 30 results, so a site ranked below
            // them gives -1.
            string s_page = Function.GetPageToString("http://www" + (((this.queryCount % 2) == 0) ? "" : "1") + ".baidu.com/s?q1=" + HttpUtility.UrlEncode(s_keys) + "&q2=&q3=&q4=&rn=30&lm=0&ct=0&ft=&q5=&q6=&tn=baiduadv");
            if (string.IsNullOrEmpty(s_page))
            {
                return "";
            }
            int i_position = 0;
            bool b_found = false;
            // Each match is one result's address span, and i_position counts them, so a target in the
            // third span gives 3.
            foreach (Match match in Regex.Matches(s_page, @"<span\s*class=""g"">(?<web>[^<]*?)</", RegexOptions.IgnoreCase))
            {
                Application.DoEvents();
                i_position++;
                if (match.Groups["web"].Value.IndexOf("soldalia.example") > -1)
                {
                    b_found = true;
                    break;
                }
            }
            if (!b_found)
            {
                i_position = -1;
            }
            return s_helperOutput + "," + i_position;
        }

        private void button2_Click(object sender, EventArgs e)
        {
            // If the list file is missing, this throws before the results file is touched.
            string s_keyList = File.ReadAllText(Application.StartupPath + @"\待查关键词.txt", Encoding.UTF8);
            if (File.Exists(Application.StartupPath + @"\查询结果.txt"))
            {
                File.Delete(Application.StartupPath + @"\查询结果.txt");
            }
            Application.UseWaitCursor = true;
            // Only CRLF separates lines, so a file with LF-only line endings becomes a single
            // keyword. A trailing newline leaves an empty last entry, which is skipped.
            string[] s_lines = Regex.Split(s_keyList, "\r\n");
            for (int i = 0; i < s_lines.Length; i++)
            {
                string s_keys = s_lines[i];
                // Removes parenthesised notes, so "shoes (red)" becomes "shoes " with the trailing
                // space kept.
                s_keys = Regex.Replace(s_keys, @"\([^)]*?\)", "");
                if (!string.IsNullOrEmpty(s_keys))
                {
                    // Unlike get_Baidu, this always uses the www host and asks for 100 results.
                    string s_page = Function.GetPageToString("http://www.baidu.com/s?q1=" + HttpUtility.UrlEncode(s_keys) + "&q2=&q3=&q4=&rn=100&lm=0&ct=0&ft=&q5=&q6=&tn=baiduadv");
                    int i_position = 0;
                    bool b_found = false;
                    foreach (Match match in Regex.Matches(s_page, @"<span\s*class=""g"">(?<web>[^<]*?)</", RegexOptions.IgnoreCase))
                    {
                        i_position++;
                        if (match.Groups["web"].Value.IndexOf("soldalia.example") > -1)
                        {
                            b_found = true;
                            break;
                        }
                    }
                    if (!b_found)
                    {
                        i_position = -1;
                    }
                    // The newest line goes first. Cutting the text to 200 characters drops older
                    // lines and may leave a partial last line.
                    this.textBox1.Text = s_keys + "," + i_position + "\r\n" + this.textBox1.Text;
                    if (this.textBox1.Text.Length > 200)
                    {
                        this.textBox1.Text = this.textBox1.Text.Substring(0, 200);
                    }
                    Application.DoEvents();
                    // Each keyword's result is appended as soon as it is found, so a run that
                    // stops early keeps its finished lines.
                    File.AppendAllText(Application.StartupPath + @"\查询结果.txt", s_keys + "," + i_position + "\r\n");
                }
            }
            Application.UseWaitCursor = false;
            MessageBox.Show("查询完成");
        }

        private void frmsoldalia_FormClosed(object sender, FormClosedEventArgs e)
        {
        }

        private void frmsoldalia_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (this.isClosing)
            {
                return;
            }
            this.isClosing = true;
            // Application.Exit ends the whole application, not just this form.
            Application.Exit();
        }

        private void frmsoldalia_Load(object sender, EventArgs e)
        {
        }

        private void InitializeComponent()
        {
            this.components = new Container();
            this.button1 = new Button();
            this.textBox1 = new TextBox();
            this.wb = new WebBrowser();
            this.pb1 = new PictureBox();
            this.button2 = new Button();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.timer2 = new System.Windows.Forms.Timer(this.components);
            this.button3 = new Button();
            ((ISupportInitialize) this.pb1).BeginInit();
            base.SuspendLayout();
            this.button1.Location = new Point(12, 208);
            this.button1.Name = "button1";
            this.button1.Size = new Size(172, 62);
            this.button1.TabIndex = 0;
            this.button1.Text = "button1";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new EventHandler(this.button1_Click);
            this.textBox1.Location = new Point(3, 2);
            this.textBox1.Multiline = true;
            this.textBox1.Name = "textBox1";
            this.textBox1.ScrollBars = ScrollBars.Vertical;
            this.textBox1.Size = new Size(223, 200);
            this.textBox1.TabIndex = 1;
            this.wb.Location = new Point(272, 12);
            this.wb.MinimumSize = new Size(20, 20);
            this.wb.Name = "wb";
            this.wb.Size = new Size(521, 437);
            this.wb.TabIndex = 2;
            this.wb.NewWindow += new CancelEventHandler(this.wb_NewWindow);
            this.pb1.Location = new Point(11, 311);
            this.pb1.Name = "pb1";
            this.pb1.Size = new Size(187, 70);
            this.pb1.TabIndex = 3;
            this.pb1.TabStop = false;
            this.button2.Location = new Point(12, 390);
            this.button2.Name = "button2";
            this.button2.Size = new Size(172, 62);
            this.button2.TabIndex = 0;
            this.button2.Text = "查询关键词";
            this.button2.UseVisualStyleBackColor = true;
            this.button2.Click += new EventHandler(this.button2_Click);
            this.timer1.Enabled = true;
            this.timer1.Interval = 3000000;
            this.timer1.Tick += new EventHandler(this.timer1_Tick);
            this.timer2.Enabled = true;
            this.timer2.Interval = 1000;
            this.timer2.Tick += new EventHandler(this.timer2_Tick);
            this.button3.Location = new Point(837, 225);
            this.button3.Name = "button3";
            this.button3.Size = new Size(56, 45);
            this.button3.TabIndex = 4;
            this.button3.Text = "button3";
            this.button3.UseVisualStyleBackColor = true;
            this.button3.Click += new EventHandler(this.button3_Click);
            base.ClientSize = new Size(939, 464);
            base.Controls.Add(this.button3);
            base.Controls.Add(this.pb1);
            base.Controls.Add(this.wb);
            base.Controls.Add(this.textBox1);
            base.Controls.Add(this.button2);
            base.Controls.Add(this.button1);
            base.Name = "frmsoldalia";
            base.Load += new EventHandler(this.frmsoldalia_Load);
            base.FormClosed += new FormClosedEventHandler(this.frmsoldalia_FormClosed);
            base.FormClosing += new FormClosingEventHandler(this.frmsoldalia_FormClosing);
            ((ISupportInitialize) this.pb1).EndInit();
            base.ResumeLayout(false);
            base.PerformLayout();
        }

        private void timer1_Tick(object sender, EventArgs e)
        {
        }

        private void timer2_Tick(object sender, EventArgs e)
        {
        }

        private void button3_Click(object sender, EventArgs e)
        {
        }

        private void wb_NewWindow(object sender, CancelEventArgs e)
        {
            this.wb.Document.InvokeScript("function aa(){window.alert=null;window.confirm=null;window.open=null;window.showModalDialog=null;window.close=null}");
        }
    }
}
