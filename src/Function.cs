/*
 * Stateless helpers shared by the program: doubling quotes for SQL text literals, parsing numbers
 * and dates with fallback values instead of errors, finding the executable's folder, a shortened
 * MD5 hex digest, and fetching a web page as UTF-8 text.
 */
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Globalization;
using System.Security.Cryptography;

namespace SEC
{
    /// <summary>
    /// 公用函数
    /// </summary>
    public static class Function
    {
        /// <summary>
        /// 取可放入SQL单引号中的安全字符串（单引号加倍）
        /// </summary>
        /// <param name="s">原字符串</param>
        /// <returns></returns>
        public static string GetSafeString(string s)
        {
            if (string.IsNullOrEmpty(s))
            {
                // Null and empty input both give an empty string, so callers can concatenate the
                // result without a null check.
                return "";
            }
            // Example: O'Brien becomes O''Brien, which SQLite reads back inside single quotes as
            // O'Brien.
            return s.Replace("'", "''");
        }

        /// <summary>
        /// 取字符串表示的数字，为空或不是数字时返回0
        /// </summary>
        /// <param name="s">字符串</param>
        /// <returns></returns>
        public static double GetNumber(string s)
        {
            double d;
            // Invariant culture makes "1.5" parse as 1.5 on any machine locale; Float allows a
            // sign, decimal point and exponent but no thousands separator, so "1,5" or "many"
            // gives 0.
            if (double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out d))
            {
                return d;
            }
            return 0;
        }

        /// <summary>
        /// 取字符串表示的日期时间，不能识别时返回当前时间
        /// </summary>
        /// <param name="s">字符串</param>
        /// <returns></returns>
        public static DateTime GetDateTime(string s)
        {
            DateTime d;
            if (DateTime.TryParse(s, CultureInfo.InvariantCulture, DateTimeStyles.None, out d))
            {
                return d;
            }
            // Unrecognised or null text silently becomes the current time rather than raising an
            // error.
            return DateTime.Now;
        }

        /// <summary>
        /// 取exe所在目录，以目录分隔符结尾
        /// </summary>
        /// <returns></returns>
        public static string BaseDirectory()
        {
            string s_dir = AppDomain.CurrentDomain.BaseDirectory;
            // Example: a base directory of C:\app becomes C:\app\, while one already ending in the
            // separator is left as is, so file names can be appended directly.
            if (!s_dir.EndsWith(Path.DirectorySeparatorChar.ToString()))
            {
                s_dir = s_dir + Path.DirectorySeparatorChar;
            }
            return s_dir;
        }

        /// <summary>
        /// 取UTF-8字符串MD5的16位十六进制形式（32位中间的16位）
        /// </summary>
        /// <param name="s">字符串</param>
        /// <returns></returns>
        public static string GetMd5(string s)
        {
            StringBuilder sb = new StringBuilder();
            using (MD5 md5 = MD5.Create())
            {
                foreach (byte b in md5.ComputeHash(Encoding.UTF8.GetBytes(s)))
                {
                    sb.Append(b.ToString("x2"));
                }
            }
            // MD5 gives 16 bytes, written as 32 hex characters; Substring(8, 16) keeps characters
            // 8 through 23, which are bytes 4 to 11 of the hash.
            return sb.ToString().Substring(8, 16);
        }

        /// <summary>
        /// 以GET方式取网页内容，失败时返回空字符串
        /// </summary>
        /// <param name="s_url">网址</param>
        /// <returns></returns>
        public static string GetPageToString(string s_url)
        {
            try
            {
                using (WebClient wc = new WebClient())
                {
                    wc.Encoding = Encoding.UTF8;
                    // Only a WebException turns into an empty string; any other exception reaches
                    // the caller.
                    return wc.DownloadString(s_url);
                }
            }
            catch (WebException)
            {
                return "";
            }
        }
    }
}
