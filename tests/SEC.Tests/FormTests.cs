/*
 * UI tests that drive frmsoldalia directly. The first checks the captions of its controls and that
 * a click on button1 ends once a timer closes the form. The second writes a keyword list, routes
 * HTTP through a local stub on port 18081 acting as a proxy, clicks button2, and compares the text
 * box and the result file. Timers on the UI thread close the windows while the clicks are still
 * running.
 */
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Windows.Forms;
using Xunit;

namespace SEC.Tests
{
    public class FormTests
    {
        [Fact]
        public void Window_ShowsItsControlsAndCloses()
        {
            frmsoldalia frm = new frmsoldalia();
            frm.Show();
            // DoEvents lets the shown form finish creating its controls before their properties
            // are read.
            Application.DoEvents();
            Assert.True(frm.Controls["textBox1"].Visible);
            Assert.Equal("button1", frm.Controls["button1"].Text);
            Assert.Equal("查询关键词", frm.Controls["button2"].Text);
            Assert.Equal("button3", frm.Controls["button3"].Text);
            using (Timer timer = new Timer())
            {
                timer.Interval = 200;
                // The timer fires while the click is still running; Close on a form opened with
                // Show disposes it, which the last assert checks.
                timer.Tick += delegate { timer.Stop(); frm.Close(); };
                timer.Start();
                ((Button)frm.Controls["button1"]).PerformClick();
            }
            Assert.True(frm.IsDisposed);
        }

        [Fact]
        public void KeywordButton_WritesEachKeywordsPosition()
        {
            // The form reads and writes beside Application.StartupPath, the test host's folder here.
            string s_list = Path.Combine(Application.StartupPath, "待查关键词.txt");
            string s_result = Path.Combine(Application.StartupPath, "查询结果.txt");
            // The input has parentheses, a blank line and a Chinese keyword; the asserts show the
            // blank line is skipped and "shoes (leather)" is reported as "shoes ", with the text
            // from the parenthesis on dropped.
            File.WriteAllText(s_list, "shoes (leather)\r\ngarden\r\n\r\n皮鞋\r\nhats\r\n", Encoding.UTF8);
            // The result file starts with a stale line, and the final assert shows it is replaced,
            // not appended to.
            File.WriteAllText(s_result, "old\r\n");
            // The default proxy is saved and restored in the finally block so later tests do not
            // go through the stub.
            IWebProxy proxy = WebRequest.DefaultWebProxy;
            bool b_message = false;
            using (new StubServer("search_engine.py", 18081, ""))
            using (frmsoldalia frm = new frmsoldalia())
            using (Timer timer = new Timer())
            {
                WebRequest.DefaultWebProxy = new WebProxy("http://127.0.0.1:18081");
                timer.Interval = 200;
                timer.Tick += delegate
                {
                    // Any open form other than frm was opened by the click; the timer records that
                    // and closes it so the click can return.
                    foreach (Form box in Application.OpenForms)
                    {
                        if (box != frm)
                        {
                            b_message = true;
                            box.Close();
                            return;
                        }
                    }
                };
                frm.Show();
                timer.Start();
                try
                {
                    ((Button)frm.Controls["button2"]).PerformClick();
                }
                finally
                {
                    WebRequest.DefaultWebProxy = proxy;
                }
                // The text box lists the results in reverse input order, while the file at 433
                // keeps the input order.
                Assert.Equal("hats,3\r\n皮鞋,1\r\ngarden,-1\r\nshoes ,2\r\n", frm.Controls["textBox1"].Text);
            }
            Assert.Equal("shoes ,2\r\ngarden,-1\r\n皮鞋,1\r\nhats,3\r\n", File.ReadAllText(s_result));
            Assert.True(b_message);
            File.Delete(s_list);
            File.Delete(s_result);
        }
    }
}
