using System;
using System.Windows.Forms;

namespace SEC
{
    /// <summary>
    /// 程序入口
    /// </summary>
    static class Program
    {
        /// <summary>
        /// 运行主窗口
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.Run(new frmsoldalia());
        }
    }
}
