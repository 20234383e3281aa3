/*
 * Integration tests run on the shared database from DataSet. The static constructor creates a
 * T_Shop table and registers it with id 100 and its four fields in Sys_Table and Sys_Field before
 * TableData.Initialize is called, so tests can build Table objects by name or id. Parallel runs
 * are disabled for the assembly because every test shares one connection and the same files. The
 * tests cover add, read, update and delete, transaction mode, value conversion, field lookup, the
 * error log and time ordering.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SEC.Tests
{
    public class DataTests
    {
        /// <summary>
        /// Runs once before the first test; CREATE TABLE IF NOT EXISTS and INSERT OR REPLACE with
        /// fixed ids let it run again against a database kept from earlier runs.
        /// </summary>
        static DataTests()
        {
            DataSet ds = DataSet.GetInstance();
            ds.ExecuteSQL("CREATE TABLE IF NOT EXISTS T_Shop (S_ID INTEGER PRIMARY KEY AUTOINCREMENT, S_Name TEXT, S_Count INTEGER, S_Date TEXT)");
            ds.ExecuteSQL("INSERT OR REPLACE INTO Sys_Table (T_ID, T_Name) VALUES (100, 'T_Shop')");
            ds.ExecuteSQL("INSERT OR REPLACE INTO Sys_Field (F_ID, F_TID, F_Name, F_Type) VALUES (101, 100, 'S_ID', 0), (102, 100, 'S_Name', 1), (103, 100, 'S_Count', 4), (104, 100, 'S_Date', 2)");
            TableData.GetInstance().Initialize();
        }

        /// <summary>
        /// AddRead is set so that after Add the new row is read back, which fills IdField with the
        /// generated id the callers use.
        /// </summary>
        private static Table AddShop(string s_name)
        {
            Table t = new Table("T_Shop");
            t.AddRead = true;
            t["S_Name"] = s_name;
            t["S_Count"] = "3";
            t.Add();
            return t;
        }

        [Fact]
        public void Table_AddsReadsUpdatesAndDeletesARecord()
        {
            Table t = AddShop("shoes");
            string s_id = t.IdField.Value;
            Assert.True(Function.GetNumber(s_id) > 0);

            Table read = new Table("T_Shop", s_id);
            Assert.True(read.IsExist());
            // The value set as "S_Name" is read as "s_name", so field names in the indexer ignore
            // case.
            Assert.Equal("shoes", read["s_name"]);
            // An untouched record read from the table is updated once without error before the
            // real change is made.
            new Table("T_Shop", s_id).Update();
            read["S_Count"] = "5";
            read.Update();
            Assert.Equal("5", new Table("T_Shop", s_id)["S_Count"]);

            read["S_Name"] = "boots";
            // With an id already set AddOrUpdate updates the row; at 268, with no id, it inserts
            // and returns a new id.
            read.AddOrUpdate();
            Assert.Equal("boots", new Table("T_Shop", s_id)["S_Name"]);
            Table added = new Table("T_Shop");
            added.AddRead = true;
            added["S_Name"] = "hats";
            added.AddOrUpdate();
            Assert.Equal("hats", new Table("T_Shop", added.IdField.Value)["S_Name"]);
            Assert.NotEqual(s_id, added.IdField.Value);

            read.Delete();
            Assert.False(new Table("T_Shop", s_id).IsExist());
        }

        [Fact]
        public void Table_InTransactionOnlyHoldsTheSql()
        {
            Table t = AddShop("bags");
            string s_id = t.IdField.Value;
            // In transaction mode Update, Delete and Add only build lowercase SQL in t.SQL; the
            // asserts at 290 and 291 show the row kept its name and no new row was added.
            t.IsTransaction = true;
            t["S_Name"] = "caps";
            t.Update();
            Assert.StartsWith("update t_shop set s_name='caps'", t.SQL);
            t.Delete();
            Assert.StartsWith("delete from t_shop where s_id=" + s_id, t.SQL);
            t.Add();
            Assert.StartsWith("insert into t_shop(", t.SQL);
            Table read = new Table("T_Shop", s_id);
            Assert.Equal("bags", read["S_Name"]);
            Assert.Equal(s_id, new Table("T_Shop").MaxId());
        }

        [Fact]
        public void Table_KeepsQuotesAndTurnsBadNumbersAndDatesIntoDefaults()
        {
            Table t = new Table("T_Shop");
            t.AddRead = true;
            t["S_Name"] = "O'Brien's";
            // A number field given non-numeric text is stored as 0, and S_Date, never set, is
            // filled with the insert time.
            t["S_Count"] = "many";
            t.Add();
            Assert.Equal("O'Brien's", t["S_Name"]);
            Assert.Equal("0", t["S_Count"]);
            Assert.True((DateTime.Now - DateTime.Parse(t["S_Date"])).TotalMinutes < 1);

            // A loosely written date is stored back in zero-padded year-month-day
            // hour:minute:second form.
            t["S_Date"] = "2026-1-2 3:04:05";
            t.Update();
            Assert.Equal("2026-01-02 03:04:05", new Table("T_Shop", t.IdField.Value)["S_Date"]);
        }

        [Fact]
        public void TableData_KnowsATablesFieldsByNameAndId()
        {
            Table t = new Table(100);
            // Looking a table up by its Sys_Table id gives lowercase names, and fields come back
            // in the order they were registered.
            Assert.Equal("t_shop", t.Name);
            Assert.Equal(new List<string> { "s_id", "s_name", "s_count", "s_date" }, t.GetFields());
            Assert.True(t.isField("S_Count"));
            Assert.False(t.isField("S_Price"));
            Assert.Equal("s_id", t.IdField.Name);
            // Unknown names and ids both throw a plain Exception, and the message carries the
            // lowercased name.
            Exception e = Assert.Throws<Exception>(() => new Table("T_None"));
            Assert.Contains("t_none", e.Message);
            Assert.Throws<Exception>(() => new Table(999));
            // Each indexer call returns a separate dictionary, so a value changed in one does not
            // show up in the next.
            Dictionary<string, FieldValue> dir_first = TableData.GetInstance()["T_Shop"];
            dir_first["s_name"].Value = "shoes";
            Assert.Empty(TableData.GetInstance()["T_Shop"]["s_name"].Value);
            Assert.Equal("shoes", dir_first["s_name"].Value);
        }

        [Fact]
        public void TempLog_WritesAnErrorRowAndADebugLine()
        {
            // The Guid makes the message unique, so the checks cannot match rows or log lines from
            // earlier runs.
            string s_message = "disk full " + Guid.NewGuid();
            TempLog.GetLogger("test").WriteLog(s_message);

            Table error = new Table("Sys_Error");
            // MaxId gives the newest id and, as the next assert shows, loads that row's fields
            // into the Table.
            string s_first = error.MaxId();
            Assert.Equal(s_message, error["E_Content"]);
            TempLog.GetLogger("test").WriteLog(s_message);
            Assert.NotEqual(s_first, error.MaxId());
            // After the second write the first row is gone, so only the latest error row is kept.
            Assert.False(new Table("Sys_Error", s_first).IsExist());
            string s_log = Function.BaseDirectory() + "debug.txt";
            // The debug line may appear after WriteLog returns, so the file is polled up to 50
            // times, 100 ms apart, for about 5 seconds.
            for (int i = 0; i < 50 && !(File.Exists(s_log) && File.ReadAllText(s_log).Contains(s_message)); i++)
            {
                Thread.Sleep(100);
            }
            // The line holds the message after two spaces and ends with a full-width full stop.
            Assert.Contains("  " + s_message + "。", File.ReadAllText(s_log));
        }

        [Fact]
        public void KeyDataSorted_OrdersByTime()
        {
            KeyData a = new KeyData { d_time = new DateTime(2026, 3, 1) };
            KeyData b = new KeyData { d_time = new DateTime(2026, 1, 1) };
            KeyData c = new KeyData { d_time = new DateTime(2026, 2, 1) };
            List<KeyData> lst = new List<KeyData> { a, b, c };
            // Sorting puts the earliest time first.
            lst.Sort(new KeyDataSorted());
            Assert.Equal(new List<KeyData> { b, c, a }, lst);
        }
    }
}
