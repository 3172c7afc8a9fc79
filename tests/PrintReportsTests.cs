/*
 * Checks PrintReports jobs against one seeded database by comparing the first table's columns as
 * comma-joined strings. The daily schedule test answers the ad-type dialog through
 * Application.Idle, so the modal form gets its ticks and OK click without a user. The last test
 * calls the entry point and checks the console output and exit codes.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DataAccessServices;
using TVAMS.PresentationServices.Forms.OtherFrms;
using TVAMS.PresentationServices.Forms.Reports;
using Xunit;

// Each job runs as the program joins it: App.config, DBAccess, the SQL Server stand-in, on the rows of
// fixtures.sql put into the freshly made database.
public class PrintReportsTests
{
    static readonly DateTime Day = new DateTime(2026, 12, 13);

    /// <summary>
    /// Runs all of fixtures.sql as one query before any test uses the database; the file is read
    /// from the base directory of the running tests.
    /// </summary>
    static PrintReportsTests()
    {
        DataSet ignored;
        DBAccess.CreateInstance().ExecuteQuery(
            File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "fixtures.sql")), out ignored);
    }

    static string Column(DataSet dataSet, string name)
    {
        // Convert.ToString gives an empty string for DBNull, and an empty table gives an empty
        // string overall.
        return string.Join(",", dataSet.Tables[0].Rows.Cast<DataRow>().Select(row => Convert.ToString(row[name])));
    }

    static DataRow Row(DataSet dataSet, string column, object value)
    {
        // Single throws unless exactly one row matches, and Equals compares boxed values, so the
        // value's type must match the column's.
        return dataSet.Tables[0].Rows.Cast<DataRow>().Single(row => row[column].Equals(value));
    }

    /// <summary>
    /// Each case gives the day of the month, the ad type names to check, the kind argument, and the
    /// expected TapeCode, SubBlockCode and CUTCOUNT columns in row order.
    /// </summary>
    [Theory]
    [InlineData(13, "Quảng cáo,Tự giới thiệu", -1, "QC01,QC01,TGT01,QC01,QC01,QC01", "A,A,A,B,C,D", "3,3,3,1,1,1")]
    [InlineData(13, "Quảng cáo,Tự giới thiệu", 1, "QC01,QC01,QC01,QC01,QC01", "A,A,B,C,D", "2,2,1,1,1")]
    [InlineData(13, "", -1, "", "", "")]
    [InlineData(15, "Quảng cáo", -1, "QC02,QC02,QC02", "E,E,D", "2,2,1")]
    public void DailyScheduleKeepsThePickedStylesAndKindAndCountsRuns(int day, string picked, int kind, string tapes, string subBlocks, string cutCounts)
    {
        // Declared before it is assigned so the lambda can unhook itself.
        EventHandler answer = null;
        answer = (sender, e) =>
        {
            TVCTypesChoosenFrm form = Application.OpenForms.OfType<TVCTypesChoosenFrm>().FirstOrDefault();
            // Idle can fire while no dialog is open; the handler waits until one is.
            if (form == null) return;
            // Unhooked at once so later idle ticks never press OK on another form.
            Application.Idle -= answer;
            CheckedListBox adTypes = form.Controls.OfType<CheckedListBox>().Single();
            foreach (string name in picked.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
                adTypes.SetItemChecked(adTypes.Items.IndexOf(name), true);
            ((Button)form.AcceptButton).PerformClick();
        };
        Application.Idle += answer;

        DataSet schedule = PrintReports.GetLichphatngay(new DateTime(2026, 12, day), kind);

        Assert.Equal(tapes, Column(schedule, "TapeCode"));
        Assert.Equal(subBlocks, Column(schedule, "SubBlockCode"));
        Assert.Equal(cutCounts, Column(schedule, "CUTCOUNT"));
        // Rows whose Time is on the hour expect one CUTHOUR time of day, and all other rows expect
        // a second one.
        Assert.All(schedule.Tables[0].Rows.Cast<DataRow>(), row => Assert.Equal(
            ((DateTime)row["Time"]).Minute == 0 ? new DateTime(1900, 1, 1, 20, 0, 0) : new DateTime(1900, 1, 1, 19, 30, 5),
            row["CUTHOUR"]));
    }

    [Fact]
    public void ProgrammeScheduleKeepsStyleNineOfTheDayAndCountsRuns()
    {
        DataSet schedule = PrintReports.GetLichChuongTrinh(Day);

        Assert.Equal("CT01,CT01,CT01", Column(schedule, "TapeCode"));
        // Compared in row order, so the job's ordering is checked too.
        Assert.Equal("2,3,2", Column(schedule, "SpotOrd"));
        Assert.Equal("2,2,1", Column(schedule, "CUTCOUNT"));
    }

    [Fact]
    public void CancellationSlipNamesTheActiveSpotBefore()
    {
        DataSet slip = PrintReports.GetPhieuHuyLichPhatSong(Day);

        Assert.Equal("QC02,CT01", Column(slip, "MaBang"));
        Assert.Equal("Sau: TGT01,", Column(slip, "Note"));
    }

    [Fact]
    public void CancellationSlipWithContentDescribesEachSpot()
    {
        DataSet slip = PrintReports.GetPhieuHuyLichPhatSong_CYRAVIK(Day);

        Assert.Equal("Trước thời sự-30s-QC02-(Nội dung thay đổi),Giữa thời sự-30s-CT01-(Nội dung thay đổi)",
            Column(slip, "Content"));
    }

    /// <summary>
    /// An empty booking code expects every booking of the day: nine rows under three codes. The
    /// apostrophe case checks that a quote inside the code still finds its row.
    /// </summary>
    [Theory]
    [InlineData("L001 - Sữa tươi", 5, "L001")]
    [InlineData("TG'01 - Giới thiệu kênh", 1, "TG'01")]
    [InlineData("", 9, "L001,LCT,TG'01")]
    public void ScheduleByBookingKeepsThatBookingsRows(string bookCode, int rows, string bookCodes)
    {
        DataSet schedule = PrintReports.GetLichphatngay2(Day, -1, bookCode);

        Assert.Equal(rows, schedule.Tables[0].Rows.Count);
        // Codes are deduplicated and sorted first, so row order and repeats don't matter.
        Assert.Equal(bookCodes, string.Join(",", Column(schedule, "BookCode").Split(',').Distinct().OrderBy(c => c)));
        Assert.All(schedule.Tables[0].Rows.Cast<DataRow>(), row => Assert.Equal("Chủ nhật", row["VNDay"]));
    }

    /// <summary>
    /// With MinValue as the date, the jobs return rows from every day, more than the single-day
    /// counts above.
    /// </summary>
    [Fact]
    public void MinValueDropsTheDateFilter()
    {
        Assert.Equal("QC02,CT01,QC01", Column(PrintReports.GetPhieuHuyLichPhatSong(DateTime.MinValue), "MaBang"));
        Assert.Equal(13, PrintReports.GetLichphatngay2(DateTime.MinValue, -1, "").Tables[0].Rows.Count);
    }

    [Fact]
    public void AdTotalsMultiplyDurationBySpots()
    {
        DataSet totals = PrintReports.GetTongketQC(Day, Day);

        // 7 spots totalling 210 means 30 per spot.
        Assert.Equal(210, Convert.ToInt32(Row(totals, "TapeCode", "QC01")["Duration"]));
        Assert.Equal(7, Convert.ToInt32(Row(totals, "TapeCode", "QC01")["SpotCount"]));
        Assert.Equal(0, Convert.ToInt32(Row(totals, "TapeCode", "TGT01")["Duration"]));
    }

    [Fact]
    public void MonthlyListMarksPolicyPositionAAndTakesTheDiscount()
    {
        DataRow marked = Row(PrintReports.GetLichPhatSongThang(), "SpotPosition", "A!");

        // Assert.Equal on objects uses Equals, so the boxed int and decimal types must match the
        // columns.
        Assert.Equal(64, marked["SP_Policty"]);
        Assert.Equal(850m, marked["NetAmount"]);
    }

    [Fact]
    public void MonthlyCountsCountSpotsPerGroup()
    {
        DataSet counts = PrintReports.GetLichPhatSongThang2();

        Assert.Equal(2, Convert.ToInt32(Row(counts, "SubBlockName1", "E")["SpotCount"]));
        // 17 is the spot count summed over all groups.
        Assert.Equal(17, counts.Tables[0].Rows.Cast<DataRow>().Sum(row => Convert.ToInt32(row["SpotCount"])));
    }

    [Fact]
    public void TapeInfoDescribesAKnownTapeOnly()
    {
        DataSet known = PrintReports.GetInfoTapeByID(new Guid("000000f9-0000-0000-0000-000000000000"));
        DataSet unknown = PrintReports.GetInfoTapeByID(Guid.Empty);

        Assert.Equal("- Thời sự - 30s: CT01(nội dung thay đổi)", Column(known, "Content"));
        // An unknown ID gives a table without a Content column, not an empty one.
        Assert.False(unknown.Tables[0].Columns.Contains("Content"));
    }

    [Fact]
    public void StartPrintsTheRowsOfTheNamedJob()
    {
        TextWriter console = Console.Out;
        StringWriter output = new StringWriter();
        Console.SetOut(output);
        try
        {
            // EntryPoint.Invoke takes the string array wrapped in object[] and returns Main's
            // boxed exit code.
            object printed = typeof(PrintReports).Assembly.EntryPoint.Invoke(null,
                new object[] { new[] { "GetInfoTapeByID", "000000f9-0000-0000-0000-000000000000" } });
            // A name that matches no public static DataSet method prints the usage line and
            // returns 1.
            object refused = typeof(PrintReports).Assembly.EntryPoint.Invoke(null, new object[] { new[] { "GetNothing" } });

            Assert.Equal(0, printed);
            Assert.Equal(1, refused);
        }
        finally
        {
            // Restored in finally so a failing assert doesn't leave later tests writing into this
            // buffer.
            Console.SetOut(console);
        }
        // Expects the known job's header and single row, then the usage line from the refused
        // call.
        Assert.StartsWith("Name\tCode\tDuration\tContent" + Environment.NewLine
            + "Thời sự\tCT01\t30\t- Thời sự - 30s: CT01(nội dung thay đổi)" + Environment.NewLine + "usage: ", output.ToString());
    }
}
