namespace DataAccessServices
{
    public class DBVar
    {
        public enum Type { DBString }

        /// <summary>A value as an SQL literal of its type: a string gives N'...' with each ' doubled.</summary>
        public static string EscByVarType(string value, Type type)
        {
            return "N'" + value.Replace("'", "''") + "'";
        }
    }
}
