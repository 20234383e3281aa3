/*
 * Records debug messages in two places: each WriteLog call replaces any Sys_Error row that has the
 * same MD5 of request path plus message, then queues a timestamped line that a 100 ms timer
 * appends to debug.txt. GetLogger caches one instance per name in a static dictionary.
 * RemoveLogger stops that instance's timer, flushes its queue and drops the entry. The queue is
 * shared between callers and the timer thread, so each access locks it.
 */
using System;
using System.IO;
using System.Text;
using System.Web;
using System.Timers;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Runtime.CompilerServices;

namespace SEC
{
    /// <summary>
    /// 用于调试时的日志记录，记录的内容存放在exe同目录下的debug.txt文件中
    /// </summary>
    public class TempLog
    {
        [MethodImpl( MethodImplOptions.NoInlining)]
        private TempLog(string filename)
        {
            // 如果debug.txt文件的大小超过300KB，则删除它并重新创建

            string sLogDir = Function.BaseDirectory();
            // The path is built only from the base directory, so loggers of every name append to
            // the same debug.txt.
            this.slogpath = sLogDir + "debug.txt" ;

            // 如果debug.txt所在目录不存在，则创建目录
            DirectoryInfo dinf = Directory.CreateDirectory(sLogDir);
            if ( dinf.Exists == false)
                    dinf.Create();

            FileInfo dbginf = new FileInfo( this.slogpath );
            if ( dbginf.Exists == true ) // debug.txt文件如果存在，则比较其大小
            {
                // The size is checked only when an instance is built. A file over 300000 bytes is
                // deleted, and the next flush recreates it because the writer opens in append
                // mode.
                if ( dbginf.Length > 300000 ) // 如果debug.txt文件的大小超过300KB
                         dbginf.Delete();     // 则删除它并重新创建
            }

            //
            // 初始化定时器
            //
            this.oTimer.Interval = 100;
            // Elapsed fires on a thread-pool thread, so flushes can run alongside WriteLog; both
            // lock the queue.
            this.oTimer.Elapsed += new ElapsedEventHandler( OnTimedEvent );
            this.oTimer.Start();
        }

        [MethodImpl( MethodImplOptions.NoInlining)]
        ~TempLog()
        {
            _FlushLogText();
        }

        #region 消息队列操作
        [MethodImpl( MethodImplOptions.NoInlining)]
        private void OnTimedEvent(Object oSource, ElapsedEventArgs oEvent)
        {
            _FlushLogText();
        }

        // 记录日志文本到文件
        [MethodImpl( MethodImplOptions.NoInlining)]
        private void _FlushLogText()
        {
            // WriteLog callers wait until the file write finishes. The queue is cleared only after
            // every line is written, so an exception leaves all lines queued, including those
            // already written.
            lock (this.oWriteQueue)
            {
                if ( this.oWriteQueue.Count > 0)
                {
                    StreamWriter oTempLogWriter = null;
                    try
                    {
                        oTempLogWriter = new StreamWriter( this.slogpath , true, System.Text.Encoding.UTF8 );
                        foreach (string cell in this.oWriteQueue)
                        {
                            oTempLogWriter.WriteLine(cell );
                        }
                        this.oWriteQueue.Clear();
                    }
                    finally
                    {
                        if (oTempLogWriter != null)
                        {
                        oTempLogWriter.Close();
                        oTempLogWriter.Dispose();
                        }
                    }
                }
            }
        }
        #endregion

        [MethodImpl( MethodImplOptions.NoInlining)]
        public void WriteLog(string logMessage)
        {
            HttpContext cx = HttpContext.Current;
            string sPath = "" ;
            string sMd5 = "" ;
            if ( cx == null )
            {
                sPath = "";
            }
            else
            {
                sPath = System.Web.HttpContext.Current.Request.Url.AbsolutePath ;
            }
            // For example, logging "x" during a request to /a.aspx hashes "/a.aspx|x"; with no
            // HTTP context it hashes "|x". Deleting by this hash first keeps one Sys_Error row per
            // path and message, holding only the latest time.
            sMd5 = Function.GetMd5( sPath + "|" + logMessage ) ;
            DataSet.GetInstance().ExecuteSQL(" delete from Sys_Error where E_md5=@md5 ", new SQLiteParameter("@md5", sMd5));

            Table erTable = new Table("Sys_Error");
            erTable["E_Time"] = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            erTable["E_Path"] = sPath;
            erTable["E_Md5"] = sMd5;
            erTable["E_Content"] = logMessage;
            erTable.Add();

            //
            // 记录日志
            //
            lock (this.oWriteQueue)
            {
                // File lines use a shorter yyMMdd stamp than the yyyy-MM-dd one stored in the
                // table.
                string s = string.Format("[{0}]  {1}。", DateTime.Now.ToString("yyMMdd HH:mm:ss") , logMessage);
                this.oWriteQueue.Add( s );
            }

        }

        #region log的静态方法
        private static IDictionary<string, TempLog> oLoggerDictionary = new Dictionary<string, TempLog>();
        //
        // 通过静态方法取得TempLog对象的实例
        //
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static TempLog GetLogger(string logName)
        {
            lock (oLoggerDictionary)
            {
                // The instance is created under the lock, so concurrent calls with one name share
                // one instance and one timer.
                if (oLoggerDictionary.ContainsKey(logName) == false)
                {
                    TempLog oTempLog = new TempLog(logName);
                    oLoggerDictionary.Add(logName, oTempLog);
                }
                return oLoggerDictionary[logName];
            }
        }


        //
        // 清除TempLog对象
        //
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void RemoveLogger(string logName)
        {
            lock (oLoggerDictionary)
            {
                if ( oLoggerDictionary.ContainsKey(logName) == true)
                {
                    // Disposing the timer first stops further ticks, so the final flush here
                    // writes the remaining lines. A later GetLogger with this name builds a fresh
                    // instance.
                    oLoggerDictionary[logName].oTimer.Dispose();
                    oLoggerDictionary[logName]._FlushLogText();
                    oLoggerDictionary.Remove( logName ) ;
                }
            }
        }
        #endregion

        #region 变量
        private string slogpath = string.Empty;
        private IList<string> oWriteQueue =
            new List<string>();
        private System.Timers.Timer oTimer = new System.Timers.Timer();
        #endregion

    }
}
