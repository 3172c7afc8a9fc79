using System;
using System.ComponentModel;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace TVAMS.PresentationServices.Forms.Reports
{
    static class Program
    {
        /// <summary>
        /// Runs the report job that args[0] names with the arguments that follow, in order, and prints
        /// each table: a tab-separated line of column names, then a line per row.
        /// </summary>
        [STAThread]
        static int Main(string[] args)
        {
            MethodInfo job = typeof(PrintReports).GetMethods(BindingFlags.Public | BindingFlags.Static)
                .FirstOrDefault(m => args.Length > 0 && m.Name == args[0] && m.ReturnType == typeof(DataSet));
            if (job == null)
            {
                Console.WriteLine("usage: Reports.exe <job, e.g. GetLichChuongTrinh> [arguments: yyyy-MM-dd, int, Guid or text, in order]");
                return 1;
            }
            object[] values = job.GetParameters().Select((parameter, i) =>
                TypeDescriptor.GetConverter(parameter.ParameterType).ConvertFromInvariantString(args[i + 1])).ToArray();
            foreach (DataTable table in ((DataSet)job.Invoke(null, values)).Tables)
            {
                Console.WriteLine(string.Join("\t", table.Columns.Cast<DataColumn>().Select(c => c.ColumnName)));
                foreach (DataRow row in table.Rows)
                    Console.WriteLine(string.Join("\t", row.ItemArray.Select(v => Convert.ToString(v, CultureInfo.InvariantCulture))));
            }
            return 0;
        }
    }
}
