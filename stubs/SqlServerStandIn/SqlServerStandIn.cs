// Stands in for Microsoft SQL Server, which can't be had here: a DbProviderFactory whose connections
// and commands are MySqlConnector's, talking to MariaDB in MSSQL mode, and whose data adapter rewrites
// the few T-SQL forms that MariaDB lacks before it fills. Main loads T-SQL scripts as sqlcmd -i would.
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.IO;
using System.Text.RegularExpressions;
using MySqlConnector;

namespace SqlServerStandIn
{
    public sealed class SqlServerStandInFactory : DbProviderFactory
    {
        public static readonly SqlServerStandInFactory Instance = new SqlServerStandInFactory();

        public override DbConnection CreateConnection() { return new MySqlConnection(); }
        public override DbCommand CreateCommand() { return new MySqlCommand(); }
        public override DbDataAdapter CreateDataAdapter() { return new TSqlDataAdapter(); }
    }

    public sealed class TSqlDataAdapter : DbDataAdapter
    {
        public override int Fill(DataSet dataSet)
        {
            SelectCommand.CommandText = TSql.Rewrite(SelectCommand.CommandText);
            return base.Fill(dataSet);
        }
    }

    public static class TSql
    {
        static readonly string[,] Rules =
        {
            { @"DATEDIFF\(\s*d\s*,\s*([^,]+?)\s*,\s*([^)]+?)\s*\)", "DATEDIFF($2, $1)" },
            { @"CONVERT\(\s*varchar\((\d+)\)\s*,\s*([^,]+?)\s*,\s*14\s*\)", "LEFT(DATE_FORMAT($2, '%H:%i:%s'), $1)" },
            { @"\bisnull\(", "IFNULL(" },
            { @"\s*\+\s*(?=\u0001)|(?<=\u0002)\s*\+\s*", " || " },
            { @"\buniqueidentifier\b", "UUID" },
            { @"DATEPART\(\s*dw\s*,", "DAYOFWEEK(" },
        };

        public static string Rewrite(string sql)
        {
            // String literals step aside while the code around them is rewritten; line comments go.
            List<string> literals = new List<string>();
            sql = Regex.Replace(sql, @"'(?:[^']|'')*'|--[^\n]*", m =>
            {
                if (m.Value.StartsWith("--")) return "";
                literals.Add(m.Value);
                return "\u0001" + (literals.Count - 1) + "\u0002";
            });
            for (int i = 0; i < Rules.GetLength(0); i++)
                sql = Regex.Replace(sql, Rules[i, 0], Rules[i, 1], RegexOptions.IgnoreCase);
            if (Regex.IsMatch(sql, @"^\s*CREATE\s+FUNCTION\b", RegexOptions.IgnoreCase))
                sql = Regex.Replace(Regex.Replace(sql, @"@(\w+)", "$1"),
                    @"\bAS\s+BEGIN\s+(RETURN\b.*)\bEND\s*$", "$1", RegexOptions.IgnoreCase | RegexOptions.Singleline);
            return Regex.Replace(sql, "\u0001(\\d+)\u0002", m => literals[int.Parse(m.Groups[1].Value)]);
        }

        // Main(connectionString, scripts...): runs each script's batches, split at lines holding only GO.
        public static void Main(string[] args)
        {
            using (MySqlConnection connection = new MySqlConnection(args[0]))
            {
                connection.Open();
                for (int i = 1; i < args.Length; i++)
                    foreach (string batch in Regex.Split(File.ReadAllText(args[i]), @"^\s*GO\s*$", RegexOptions.Multiline))
                    {
                        string sql = Rewrite(batch);
                        if (sql.Trim().Length == 0) continue;
                        using (MySqlCommand command = new MySqlCommand(sql, connection)) command.ExecuteNonQuery();
                    }
            }
        }
    }
}
