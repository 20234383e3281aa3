/*
 * Holds the program's single SQLite connection, opened once when the static field is first
 * initialised, and builds the schema from schema.sql beside the executable when SEC.db did not
 * exist before opening. Other code takes the instance from GetInstance and runs statements on the
 * shared connection through GetDataReader or ExecuteSQL.
 */
using System;
using System.IO;
using System.Data.SQLite;

namespace SEC
{
    /// <summary>
    /// 程序唯一的SQLite数据库，文件SEC.db放在exe同目录下，不存在时按schema.sql创建
    /// </summary>
    public class DataSet
    {
        private static DataSet ds = new DataSet();
        private SQLiteConnection conn;

        private DataSet()
        {
            string s_dir = Function.BaseDirectory();
            string s_file = s_dir + "SEC.db";
            // The existence check has to come before Open, because opening the connection creates
            // the file and the check would then always find it.
            bool b_new = !File.Exists(s_file);
            conn = new SQLiteConnection("Data Source=" + s_file);
            conn.Open();
            if (b_new)
            {
                this.ExecuteSQL(File.ReadAllText(s_dir + "schema.sql"));
            }
        }

        /// <summary>
        /// 取数据库的单一实例
        /// </summary>
        /// <returns></returns>
        public static DataSet GetInstance()
        {
            return ds;
        }

        /// <summary>
        /// 执行查询，返回读取器
        /// </summary>
        /// <param name="s_sql">SQL语句</param>
        /// <returns></returns>
        public SQLiteDataReader GetDataReader(string s_sql)
        {
            SQLiteCommand cmd = new SQLiteCommand(s_sql, conn);
            // The caller owns the returned reader and should close it, since it stays open on the
            // one shared connection.
            return cmd.ExecuteReader();
        }

        /// <summary>
        /// 执行不返回结果的SQL语句
        /// </summary>
        /// <param name="s_sql">SQL语句</param>
        /// <param name="sqlParams">SQL语句中的参数</param>
        /// <returns>影响的行数</returns>
        public int ExecuteSQL(string s_sql, params SQLiteParameter[] sqlParams)
        {
            using (SQLiteCommand cmd = new SQLiteCommand(s_sql, conn))
            {
                // With no parameters an empty array is added, so plain statements such as the
                // schema run as written.
                cmd.Parameters.AddRange(sqlParams);
                return cmd.ExecuteNonQuery();
            }
        }
    }
}
