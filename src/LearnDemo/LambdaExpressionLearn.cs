/*
 * Joins two in-memory DataTables with LINQ and prints the result to the console. TextLeftJoin
 * builds both tables with the private factory methods and pairs rows whose ID values are equal. It
 * keeps only the row from the first table and projects its Name column.
 */
using System;
using System.Data;
using System.Linq;

namespace SolreTor.PublicCommons.LearnDemo
{
    public class LambdaExpressionLearn
    {


        public static void TextLeftJoin()
        {
            DataTable table1 = CreateTable1();
            DataTable table2 = CreateTable2();

            // 按ID连接两个表
            var joinResult = table1.AsEnumerable()
                .Select(t => t)
                .Join(
                    table2.AsEnumerable(),
                    row => (int)row["ID"],
                    row => (int)row["ID"],
                    (row1, row2) => row1);
            // 创建合并表
            var mergedRows = joinResult.AsQueryable().Select(row => row["Name"]);

            // 遍历并打印合并表的结果
            foreach (var row in mergedRows)
            {
                // Only IDs 1 and 2 appear in both tables, so this prints John and then Jane; Alex
                // (ID 3) and the ID 4 row have no match and are dropped.
                Console.WriteLine(row);
            }
        }

        private static DataTable CreateTable1()
        {
            DataTable table = new DataTable();
            table.Columns.Add("ID", typeof(int));
            table.Columns.Add("Name", typeof(string));
            table.Rows.Add(1, "John");
            table.Rows.Add(2, "Jane");
            table.Rows.Add(3, "Alex");

            return table;
        }

        private static DataTable CreateTable2()
        {
            DataTable table = new DataTable();
            table.Columns.Add("ID", typeof(int));
            table.Columns.Add("Age", typeof(int));

            table.Rows.Add(1, 25);
            table.Rows.Add(2, 30);
            // ID 4 has no partner in the first table, so this row never reaches the output.
            table.Rows.Add(4, 35);

            return table;
        }
    }
}
