/*
 * Builds the datasets behind the broadcast schedule and cancellation reports. Each public static
 * method formats a SQL string, runs it through a DBAccess obtained from DBAccess.CreateInstance
 * and ExecuteQuery, and returns the DataSet, sometimes after adding computed columns to its first
 * table. The two private Paramenterized overloads and GetBetweenDateStd produce WHERE fragments.
 * When their input is missing they return an always-true or empty condition, so callers can splice
 * them in unconditionally. GetLichphatngay and GetLichChuongTrinh then walk the sorted rows in
 * runs, tagging each row with the size of its sub-block run (CUTCOUNT) and, in GetLichphatngay,
 * the start time of its time run (CUTHOUR).
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using DataAccessServices;
using TVAMS.PresentationServices.ViewObjects;
using TVAMS.UTIL;
using TVAMS.PresentationServices.Forms.OtherFrms;
namespace TVAMS.PresentationServices.Forms.Reports
{
    class PrintReports
    {
        /// <summary>
        /// Returns the spots booked on date's calendar day with status 0, 1 or 4, limited to kind
        /// (-1 takes every kind) and to the styles held by TVCTypesChoosenFrm, and excluding styles
        /// 1, 2 and 3. The result table is re-sorted and given CUTCOUNT and CUTHOUR columns.
        /// </summary>
        public static DataSet GetLichphatngay(DateTime date, int kind)
        {
            // Display is called before Styles is read, so the style list is whatever the form
            // holds after it has been shown.
            TVCTypesChoosenFrm.Display();
            IList<string> styles = TVCTypesChoosenFrm.Styles;
            // With no selected style the loop never runs and ADTypeSQL is "(1 = 0)", so no row is
            // kept.
            string ADTypeSQL = styles.Count == 0 ? "(1 = 0)" : "(";
            // Each selected style becomes one equality test, joined by OR and closed by ')' after
            // the last; styles "4" and "7" give "(AdType.style = 4 OR AdType.style = 7)".
            // int.Parse throws FormatException on a style that is not an integer.
            for (int i = 0; i < styles.Count; i++)
            {
                ADTypeSQL += string.Format("AdType.style = {0}", int.Parse(styles[i]));
                if (i + 1 < styles.Count) ADTypeSQL += " OR ";
                else ADTypeSQL += ")";
            }
            // {0} is the standardized date, {1} the kind and {2} the style filter. A DATEDIFF of 0
            // days keeps every spot whose BookDate falls on that day, whatever its time. QuangCao,
            // Trailer, Gat and TuGioiThieu carry t.Duration only for styles 0, 7, 4 and 5
            // respectively and 0 otherwise, so summing one column totals that style;
            // TapeDurationExcludeGAT does the reverse for style 4. Note is bs.Note/sp.Note when
            // both are non-empty ("X" and "Y" give "X/Y"), sp.Note when only it is set, else
            // bs.Note.
            string sql = string.Format(@"
            --SELECT  CONVERT(varchar(5), bn.StartTime, 14) + '-' + CONVERT(varchar(5), bn.EndTime, 14) AS [Time],            
SELECT	bn.StartTime AS [Time],
		AdType.Name as [AdName],
		sb.PrintedName as SubBlockName,
		--case when sb.[Order] = 0 then N'Qu?ng cáo tru?c ' + bn.Name            
		--     when sb.[Order] > 0 and sb.[Order] < 10 then N'Qu?ng cáo gi?a ' + bn.Name            
		--     else N'Qu?ng cáo Sau ' +  bn.Name end as [BlockName]                             
		b.Code as [BlockName],
		b.id,
		sb.Name AS [SubBlockCode],
		--, case when t.Name like N'G?T%' then '0' else sp.Position end as [Position],
		t.Name AS TapeName, t.Code AS TapeCode, t.Duration AS TapeDuration, dp.Name as DayPeriodName,            
		(CASE WHEN AdType.Style = 4 THEN 0 ELSE 1 END)*t.Duration AS TapeDurationExcludeGAT,            
		(CASE WHEN AdType.Style = 0 THEN 1 ELSE 0 END)*t.Duration AS QuangCao,            
		--(CASE WHEN AdType.Code LIKE N'%Trailer%' THEN 1 ELSE 0 END)*t.Duration AS Trailer,            
		(CASE WHEN AdType.Style = 7 THEN 1 ELSE 0 END)*t.Duration AS Trailer,            
		--(CASE WHEN AdType.Code LIKE N'%Gat%' THEN 1 ELSE 0 END)*t.Duration AS Gat,            
		(CASE WHEN AdType.Style = 4 THEN 1 ELSE 0 END)*t.Duration AS Gat,            
		--(CASE WHEN AdType.Code LIKE N'%TuGioiThieu%' THEN 1 ELSE 0 END)*t.Duration AS TuGioiThieu,            
		(CASE WHEN AdType.Style = 5 THEN 1 ELSE 0 END)*t.Duration AS TuGioiThieu,
		--sp.Ord  AS ChannelName,
		--dp.StartTime,
		bs.Code as BookCode ,
		dp.StartTime As DayPeriodOrder,            
		 --CASE WHEN AdType.Style = 4 THEN '0' else sp.Position end as [OrgPos],            
		 sp.Position as [OrgPos],            
		 dp.StartTime As DayPeriodOrder,             
		 --CASE WHEN AdType.Style = 4 THEN '0' else '1' end as [OrgPos1],            
		 '1' as [OrgPos1],
		 CASE WHEN sp.Note is not null and sp.Note != N'' THEN 
			(CASE WHEN bs.Note is not null and bs.Note != N'' THEN bs.Note+'/'+sp.Note ELSE sp.Note END)
			 ELSE bs.Note END as [Note],
			 bn.Name as [BlockN],
			 case when sb.[Order] = 10 or sb.[Order] = 0 or sb.[Order] = 9 then 0 else  sb.[Order] end as [OrdSubBlock],            
			 sp.Ord as [SpotOrd],
			 sb.[Order] as BlockOrder, sp.Position as SpotPosition, 
			 case when sp.Position <> 'A' then sp.Position else '0' end as SpotPosition1,            
			 bn.StartTime as [STime], bn.EndTime as[ETime]
			 FROM  
			DaySession dp INNER JOIN 
			 Block b ON dp.ID = b.DaySessionID INNER JOIN            
			 BlockNames bn on b.ID = bn.BlockID INNER JOIN 
			 BlockGroup bg ON b.BlockGroupID = bg.ID INNER JOIN
			 SubBlock sb ON  b.ID = sb.BlockID INNER JOIN
			 Slot ON Slot.SubBlockID = sb.ID INNER JOIN
			 Spot sp ON sp.SlotID = Slot.ID and sp.BookDate between bn.StartDate and bn.EndDate INNER JOIN
			 BookScheduler bs ON bs.ID = sp.BookScheudlerID  INNER JOIN
			 [Tape] t ON bs.TapeID = t.ID 
			 INNER JOIN Chanel c ON bs.ChanelID = c.ID 
			 INNER JOIN dbo.AdType ON t.AddTypeID = dbo.AdType.ID  
			
			--inner join vwTape t1 on b1.BS_TapeID = t1.T_ID              
			 WHERE DATEDIFF(d, sp.BookDate, '{0}') = 0
        AND sp.Status IN ( 0, 1, 4 ) AND (AdType.Kind = {1} OR {1} = -1) AND AdType.Style not in (1, 2, 3) AND {2}
			 -- WHERE AdType.kind = 1 AND
			 --sp.BookDate = 5
			 --AND sb.Status = 2
			 --and sp.IsStatus in (0,1,4)
			 --and (t.isPopup = 0 or t.isPopup is null)
			 ORDER BY    bn.StartTime, sb.[Order], sp.Ord;
            ", DateTimeUtil.StandardizeDateTime(date), kind, ADTypeSQL,
                    date.Day);

            DBAccess dbAccess = DBAccess.CreateInstance();

            DataSet dataSet = new DataSet();
            // ExecuteQuery fills dataSet through its out argument; the Tables.Count checks below
            // guard against a result with no table.
            dbAccess.ExecuteQuery(sql, out dataSet);

            if (dataSet.Tables.Count > 0)
            {
                // The query orders by start time, sub-block order and spot order only, so the
                // sub-blocks of two breaks that start together would interleave; the break name
                // is added to the sort, as in the programme schedule's ORDER BY.
                dataSet.Tables[0].DefaultView.Sort = "STime, BlockN, BlockOrder, SpotOrd";
                // ToTable copies the rows in the view's sort order into a new table with the same
                // name. The original is removed before the copy is added because a DataSet throws
                // on two tables of the same name; afterwards Tables[0] is the sorted copy.
                DataTable sorted = dataSet.Tables[0].DefaultView.ToTable();
                dataSet.Tables.RemoveAt(0);
                dataSet.Tables.Add(sorted);
                // CUTCOUNT is added to the sorted copy, so it has to come after the swap above or
                // it would be lost with the removed table.
                dataSet.Tables[0].Columns.Add("CUTCOUNT", typeof(int));
                int j = 0;
                int cutCnt = 1;
                // Rows are ordered by break start time, break name, sub-block order and spot
                // order, so rows of one sub-block are contiguous; each run of equal SubBlockCode
                // gets its length as CUTCOUNT, e.g. codes A,A,A,B give 3,3,3,1.
                for (int i = 0; i < dataSet.Tables[0].Rows.Count; i++)
                {
                    // Counts the run of rows sharing row i's SubBlockCode; a DBNull code makes the
                    // string cast throw InvalidCastException.
                    cutCnt = 1;
                    j = i + 1;
                    while (j < dataSet.Tables[0].Rows.Count
                        && ((string)dataSet.Tables[0].Rows[j]["SubBlockCode"] == (string)dataSet.Tables[0].Rows[i]["SubBlockCode"]))
                    {
                        cutCnt += 1;
                        j += 1;
                    }
                    // Writes cutCnt from row i up to row i + cutCnt, one row past the run. That
                    // extra row is row j, which the next pass starts on and overwrites, so each
                    // row ends with its own run length; the Rows.Count bound stops the write after
                    // the last run.
                    for (int z = i; z < dataSet.Tables[0].Rows.Count && z <= cutCnt + i; z++)
                    {
                        dataSet.Tables[0].Rows[z]["CUTCOUNT"] = cutCnt;
                    }
                    // Setting i to j - 1 makes the for loop's i++ land on j, the first row of the
                    // next run, so every run is visited once.
                    i = j - 1;
                }
            }
            // Works on the sorted table left by the CUTCOUNT pass, so it must run after that swap.
            if (dataSet.Tables.Count > 0)
            {
                // CUTHOUR stamps each run of rows whose Time has the same hour and minute with the
                // Time of the run's first row; 08:00, 08:00:30 and 08:15 give 08:00, 08:00 and
                // 08:15. Seconds and the date part are not compared, and the runs depend on the
                // STime-first sort placing equal start times together.
                dataSet.Tables[0].Columns.Add("CUTHOUR", typeof(DateTime));
                int j = 0;
                int cutCnt = 1;
                for (int i = 0; i < dataSet.Tables[0].Rows.Count; i++)
                {
                    cutCnt = 1;
                    j = i + 1;
                    while (j < dataSet.Tables[0].Rows.Count
                        && ((DateTime)dataSet.Tables[0].Rows[j]["Time"]).Hour == ((DateTime)dataSet.Tables[0].Rows[i]["Time"]).Hour
                        && ((DateTime)dataSet.Tables[0].Rows[j]["Time"]).Minute == ((DateTime)dataSet.Tables[0].Rows[i]["Time"]).Minute)
                    {
                        cutCnt += 1;
                        j += 1;
                    }
                    // As with CUTCOUNT, the row just past the run is written here and then
                    // overwritten when the next pass begins on it.
                    for (int z = i; z < dataSet.Tables[0].Rows.Count && z <= cutCnt + i; z++)
                    {
                        dataSet.Tables[0].Rows[z]["CUTHOUR"] = dataSet.Tables[0].Rows[i]["Time"];
                    }
                    i = j - 1;
                }
            }
            return dataSet;
        }

        /// <summary>
        /// Returns the style 9 spots booked on date's day with status 0, 1 or 4, ordered by break
        /// start time, break name, sub-block order and spot order, with a CUTCOUNT column added.
        /// </summary>
        public static DataSet GetLichChuongTrinh(DateTime date)
        {
            // BlockName prefixes bn.Name according to sub-block order. Order 0 takes the 'trước'
            // text, 1 to 9 the 'giữa' text, and anything else (10, negatives or null) the 'Sau'
            // text. OrdSubBlock folds orders 0, 9 and 10 to 0 and keeps the rest; SpotPosition1
            // turns position 'A' into '0'.
            string sql = string.Format(@"
            --SELECT  CONVERT(varchar(5), bn.StartTime, 14) + '-' + CONVERT(varchar(5), bn.EndTime, 14) AS [Time],
            SELECT bn.StartTime AS [Time],
			sb.PrintedName as SubBlockName,
			case when sb.[Order] = 0 then N'Quảng cáo trước ' + bn.Name
                 when sb.[Order] > 0 and sb.[Order] < 10 then N'Quảng cáo giữa ' + bn.Name
                 else N'Quảng cáo Sau ' +  bn.Name end as [BlockName]                 
			,sb.PrintedName,
            sb.Name AS [SubBlockCode],
			--, case when t.Name like N'GẠT%' then '0' else sp.Position end as [Position],
			t.Name AS TapeName, t.Code AS TapeCode, t.Duration AS TapeDuration, dp.Name as DayPeriodName,
            (CASE WHEN AdType.Style = 4 THEN 0 ELSE 1 END)*t.Duration AS TapeDurationExcludeGAT,
            (CASE WHEN AdType.Style = 0 THEN 1 ELSE 0 END)*t.Duration AS QuangCao,
            --(CASE WHEN AdType.Code LIKE N'%Trailer%' THEN 1 ELSE 0 END)*t.Duration AS Trailer,
            (CASE WHEN AdType.Style = 7 THEN 1 ELSE 0 END)*t.Duration AS Trailer,
            --(CASE WHEN AdType.Code LIKE N'%Gat%' THEN 1 ELSE 0 END)*t.Duration AS Gat,
            (CASE WHEN AdType.Style = 4 THEN 1 ELSE 0 END)*t.Duration AS Gat,
            --(CASE WHEN AdType.Code LIKE N'%TuGioiThieu%' THEN 1 ELSE 0 END)*t.Duration AS TuGioiThieu,
            (CASE WHEN AdType.Style = 5 THEN 1 ELSE 0 END)*t.Duration AS TuGioiThieu,
			--sp.Ord  AS ChannelName,
			--dp.StartTime,
			dbo.BookScheduler.Code as BookCode ,
			dp.StartTime As DayPeriodOrder, 
            --CASE WHEN AdType.Style = 4 THEN '0' else sp.Position end as [OrgPos],
            sp.Position as [OrgPos],
            dp.StartTime As DayPeriodOrder, 
            --CASE WHEN AdType.Style = 4 THEN '0' else '1' end as [OrgPos1],
            '1' as [OrgPos1],
			sp.Note as [Note],
			bn.Name as [BlockN],
			case when sb.[Order] = 10 or sb.[Order] = 0 or sb.[Order] = 9 then 0 else  sb.[Order] end as [OrdSubBlock],
            sp.Ord as [SpotOrd],
			sb.[Order] as BlockOrder,
			b.Code	as [BlockTime], sp.Position as SpotPosition, case when sp.Position <> 'A' then sp.Position else '0' end as SpotPosition1
	FROM    DaySession dp INNER JOIN 
			Block b ON dp.ID = b.DaySessionID INNER JOIN
            BlockNames bn on b.ID = bn.BlockID INNER JOIN 
			BlockGroup bg ON b.BlockGroupID = bg.ID INNER JOIN
			SubBlock sb ON  b.ID = sb.BlockID INNER JOIN
			Slot ON Slot.SubBlockID = sb.ID INNER JOIN
			Spot sp ON sp.SlotID = Slot.ID and sp.BookDate between bn.StartDate and bn.EndDate INNER JOIN
			dbo.BookScheduler ON BookScheduler.ID = sp.BookScheudlerID  INNER JOIN
			[Tape] t ON BookScheduler.TapeID = t.ID INNER JOIN
			Chanel c ON BookScheduler.ChanelID = c.ID INNER JOIN
			dbo.AdType ON t.AddTypeID = dbo.AdType.ID 			
    WHERE DATEDIFF(d, sp.BookDate, '{0}') = 0
        AND sp.Status IN ( 0, 1, 4 ) AND AdType.style = 9

   -- WHERE AdType.kind = 1 AND
	--	sp.BookDate = {1}
	--	AND sb.Status = 2
	--	and sp.IsStatus in (0,1,4)
	--	and (t.isPopup = 0 or t.isPopup is null)
	ORDER BY    bn.StartTime, bn.Name, sb.[Order], sp.Ord
		", DateTimeUtil.StandardizeDateTime(date), date.Day);

            DBAccess dbAccess = DBAccess.CreateInstance();

            DataSet dataSet = new DataSet();
            dbAccess.ExecuteQuery(sql, out dataSet);

            if (dataSet.Tables.Count > 0)
            {
                // The ORDER BY already sorts by break name before sub-block order, so the
                // run-length pass works on the table as returned, without the re-sort
                // GetLichphatngay needs; the counting is otherwise the same.
                dataSet.Tables[0].Columns.Add("CUTCOUNT", typeof(int));
                int j = 0;
                int cutCnt = 1;
                for (int i = 0; i < dataSet.Tables[0].Rows.Count; i++)
                {
                    cutCnt = 1;
                    j = i + 1;
                    while (j < dataSet.Tables[0].Rows.Count
                        && ((string)dataSet.Tables[0].Rows[j]["SubBlockCode"] == (string)dataSet.Tables[0].Rows[i]["SubBlockCode"]))
                    {
                        cutCnt += 1;
                        j += 1;
                    }
                    for (int z = i; z < dataSet.Tables[0].Rows.Count && z <= cutCnt + i; z++)
                    {
                        dataSet.Tables[0].Rows[z]["CUTCOUNT"] = cutCnt;
                    }
                    i = j - 1;
                }
            }
            return dataSet;
        }

        /// <summary>
        /// Lists spots of status 2 on sub-blocks of status 2 for date, one row per spot; there is
        /// no date filter when date is before 1900. Because of the status filter, isHuy is always
        /// 'X' and isbosung and isDieuChinh are always blank.
        /// </summary>
        public static DataSet GetPhieuHuyLichPhatSong(DateTime date)
        {
            // BlockNames is left-joined, so a spot with no break name valid on its date still
            // appears, with null thoigian and TenChuongTrinh. dsch supplies the tape code of the
            // active spot (status 0, 1 or 4) at Ord - 1 in the same slot on the same date, shown
            // as 'Sau: ' plus that code. A spot at Ord 3 after an active Ord 2 spot with code T1
            // gets Note 'Sau: T1', and an empty Note when no such spot exists.
            string sql = string.Format(@"SELECT  sb.PrintedName,
			sp.BookDate as NgayPS,
			CONVERT(varchar(5), bn.StartTime, 14) + '-' + CONVERT(varchar(5), bn.EndTime, 14) AS thoigian,	
			bn.Name as TenChuongTrinh, 
            sp.BookDate as SP_BookDate,
			sb.[Order]  AS Cut,
			sb.Name  AS ViTri,
			sp.Position as VTUT,
			t.Duration AS TL,
			t.name as TenBang,
			t.Code AS MaBang,
			bs.Code as MaLich,
			bs.Note AS Ghichu,
            sp.Ord as [SpotOrd],
			case when sp.Status = 1 then 'X' else ' ' end as isbosung,
			case when sp.Status = 2 then 'X' else ' ' end as isHuy,
			case when sp.Status = 3 then 'X' else ' ' end as isDieuChinh,
            case when dsch.Code is null then '' else 'Sau: ' + dsch.Code end as [Note]
	FROM    DaySession dp INNER JOIN 
			Block b ON dp.ID = b.DaySessionID INNER JOIN
			BlockGroup bg ON b.BlockGroupID = bg.ID INNER JOIN
			SubBlock sb ON  b.ID = sb.BlockID INNER JOIN
			Slot ON Slot.SubBlockID = sb.ID INNER JOIN
			Spot sp ON sp.SlotID = Slot.ID INNER JOIN
			BookScheduler bs ON bs.ID = sp.BookScheudlerID  INNER JOIN
			[Tape] t ON bs.TapeID = t.ID
            left join BlockNames bn on bn.BlockID = b.ID and sp.BookDate between bn.StartDate and bn.EndDate
        left join 
            (select dtp.Code, dsp.BookDate, dsp.SlotID, dsp.Ord
            from Spot dsp inner join BookScheduler dbs on dsp.BookScheudlerID = dbs.ID
            inner join Tape dtp on dbs.TapeID = dtp.ID
            where dsp.Status in (0, 1, 4)) 
            dsch on sp.SlotID = dsch.SlotID and sp.Ord - 1 = dsch.Ord and sp.BookDate = dsch.BookDate
	WHERE sp.Status = 2 and {0} /* Spot huy */ AND sb.Status = 2 /* SubBlock có in l?ch */ --AND sp.Date = @Day 
	ORDER BY bn.StartTime, thoigian, sb.[Order], sb.PrintedName,sp.Ord", Paramenterized("sp.BookDate", " = ", date));
            DBAccess dbAccess = DBAccess.CreateInstance();

            DataSet dataSet = new DataSet();
            dbAccess.ExecuteQuery(sql, out dataSet);
            return dataSet;
        }
        /// <summary>
        /// Runs the same query as GetPhieuHuyLichPhatSong and then adds a Content text column to
        /// its first table.
        /// </summary>
        public static DataSet GetPhieuHuyLichPhatSong_CYRAVIK(DateTime date)
        {
            string sql = string.Format(@"SELECT  sb.PrintedName,
			sp.BookDate as NgayPS,
			CONVERT(varchar(5), bn.StartTime, 14) + '-' + CONVERT(varchar(5), bn.EndTime, 14) AS thoigian,	
			bn.Name as TenChuongTrinh, 
            sp.BookDate as SP_BookDate,
			sb.[Order]  AS Cut,
			sb.Name  AS ViTri,
			sp.Position as VTUT,
			t.Duration AS TL,
			t.name as TenBang,
			t.Code AS MaBang,
			bs.Code as MaLich,
			bs.Note AS Ghichu,
            sp.Ord as [SpotOrd],
			case when sp.Status = 1 then 'X' else ' ' end as isbosung,
			case when sp.Status = 2 then 'X' else ' ' end as isHuy,
			case when sp.Status = 3 then 'X' else ' ' end as isDieuChinh,
            case when dsch.Code is null then '' else 'Sau: ' + dsch.Code end as [Note]
	FROM    DaySession dp INNER JOIN 
			Block b ON dp.ID = b.DaySessionID INNER JOIN
			BlockGroup bg ON b.BlockGroupID = bg.ID INNER JOIN
			SubBlock sb ON  b.ID = sb.BlockID INNER JOIN
			Slot ON Slot.SubBlockID = sb.ID INNER JOIN
			Spot sp ON sp.SlotID = Slot.ID INNER JOIN
			BookScheduler bs ON bs.ID = sp.BookScheudlerID  INNER JOIN
			[Tape] t ON bs.TapeID = t.ID
            left join BlockNames bn on bn.BlockID = b.ID and sp.BookDate between bn.StartDate and bn.EndDate
        left join 
            (select dtp.Code, dsp.BookDate, dsp.SlotID, dsp.Ord
            from Spot dsp inner join BookScheduler dbs on dsp.BookScheudlerID = dbs.ID
            inner join Tape dtp on dbs.TapeID = dtp.ID
            where dsp.Status in (0, 1, 4)) 
            dsch on sp.SlotID = dsch.SlotID and sp.Ord - 1 = dsch.Ord and sp.BookDate = dsch.BookDate
	WHERE sp.Status = 2 and {0} /* Spot huy */ AND sb.Status = 2 /* SubBlock có in l?ch */ --AND sp.Date = @Day 
	ORDER BY bn.StartTime, thoigian, sb.[Order], sb.PrintedName,sp.Ord", Paramenterized("sp.BookDate", " = ", date));
            DBAccess dbAccess = DBAccess.CreateInstance();

            DataSet dataSet = new DataSet();
            dbAccess.ExecuteQuery(sql, out dataSet);

            if (dataSet.Tables.Count > 0)
            {
                // Content is filled on the rows in the query's own ORDER BY; no re-sort takes
                // place here.
                dataSet.Tables[0].Columns.Add("Content", typeof(string));
                // Whether a Brand column exists is checked once. When it is missing, or a row's
                // Brand is DBNull or empty (DBNull's ToString gives an empty string), Content is
                // PrintedName-TLs-MaBang-(Nội dung thay đổi); P, 30 and M give 'P-30s-M-(Nội dung
                // thay đổi)'.
                bool hasBrand = dataSet.Tables[0].Columns.Contains("Brand");
                for (int i = 0; i < dataSet.Tables[0].Rows.Count; i++)
                {
                    if (!hasBrand || string.IsNullOrEmpty(dataSet.Tables[0].Rows[i]["Brand"].ToString()))
                    {
                        dataSet.Tables[0].Rows[i]["Content"] =
                                         //Nội dung             //Thời lượng  //Mã băng
                            string.Format("{0}-{1}-{2}-{3}", dataSet.Tables[0].Rows[i]["PrintedName"]
                            , dataSet.Tables[0].Rows[i]["TL"] + "s"
                            , dataSet.Tables[0].Rows[i]["MaBang"],
                            "(Nội dung thay đổi)");
                    }
                    else
                    {
                        // With a brand, it goes between name and duration: P, B, 30 and M give
                        // 'P-B-30s-M-(Nội dung thay đổi)'.
                        dataSet.Tables[0].Rows[i]["Content"] =
                            string.Format("{0}-{1}-{2}-{3}-{4}", dataSet.Tables[0].Rows[i]["PrintedName"]
                            , dataSet.Tables[0].Rows[i]["Brand"], dataSet.Tables[0].Rows[i]["TL"] + "s"
                            , dataSet.Tables[0].Rows[i]["MaBang"], "(Nội dung thay đổi)");
                    }
                }
            }
            return dataSet;
        }

        /// <summary>
        /// A null or empty value yields '(1 = 1)', which makes the condition always true. Otherwise
        /// the value goes through ObjectModel.GetCodeFrom and is escaped by DBVar.EscByVarType as a
        /// string before being placed after field and op.
        /// </summary>
        private static string Paramenterized(string field, string op, string value)
        {
            if (string.IsNullOrEmpty(value)) return "(1 = 1)";
            else return string.Format(@"{0} {1} {2}", field, op, DBVar.EscByVarType(ObjectModel.GetCodeFrom(value), DBVar.Type.DBString));
        }

        private static string Paramenterized(string field, string op, DateTime value)
        {
            // Dates before 1 January 1900, DateTime.MinValue included, yield '(1 = 1)' and leave
            // the field unfiltered. Any other date is compared as a quoted standardized string,
            // with op placed between spaces.
            if (value < new DateTime(1900, 1, 1)) return "(1 = 1)";
            else return string.Format("{0} {1} '{2}'", field, op, DateTimeUtil.StandardizeDateTime(value));
        }
        /// <summary>
        /// DateTime.MinValue gives an empty string, so no date test is added. Otherwise the
        /// fragment ends with ' AND ', so callers must append another condition right after it, as
        /// GetLichphatngay2 does with the status test.
        /// </summary>
        public static string GetBetweenDateStd(DateTime date)
        {
            if (date == DateTime.MinValue) return "";
            return string.Format("DATEDIFF(d, sp.BookDate, {0}) = 0 AND ", "'" + DateTimeUtil.StandardizeDateTime(date) + "'");
        }

        /// <summary>
        /// Returns spots with status 0, 1 or 4 for date (every date when it is DateTime.MinValue),
        /// kind (-1 takes every kind) and bookCode (null or empty takes every booking).
        /// </summary>
        public static DataSet GetLichphatngay2(DateTime date, int kind, string bookCode)
        {
            int mode = 1;
            string sql = "";
            switch (mode)
            {
                case 1:
                    // Position reports '0' for tapes whose name starts with 'GẠT' and the spot
                    // position otherwise. The WHERE is assembled from GetBetweenDateStd, the
                    // status and kind tests and Paramenterized on bs.Code, in that order, because
                    // the date fragment supplies its own trailing AND.
                    sql = @"SELECT  CONVERT(VARCHAR(5), bn.StartTime, 14) + '-'
        + CONVERT(VARCHAR(5), bn.EndTime, 14) AS [Time] ,
        sb.PrintedName AS SubBlockName ,
        bn.Name AS [BlockName] ,
        sb.PrintedName ,
        sb.Name AS [SubBlockCode],
        CASE WHEN t.Name LIKE N'GẠT%' THEN '0'
             ELSE sp.Position
        END AS [Position] ,
        t.Name AS TapeName ,
        t.Code AS TapeCode ,
        t.Duration AS TapeDuration ,
        dp.Name AS DayPeriodName ,
        sp.Ord AS SportOrd ,
        dp.StartTime ,
        sp.BookScheudlerID ,
        Bs.Code AS BookCode ,
        dp.StartTime AS DayPeriodOrder ,
        sp.Position AS [OrgPos] ,
        sp.Note AS [Note] ,
        bn.Name AS [BlockN] ,
        CASE WHEN sb.[Order] = 10
                  OR sb.[Order] = 0
                  OR sb.[Order] = 9 THEN 0
             ELSE sb.[Order]
        END AS [OrdSubBlock] ,
        sb.[Order] AS BlockOrder ,
        b.Code AS [BlockTime] ,
        sp.Position AS SpotPosition ,
        CASE WHEN sp.Position <> 'A' THEN sp.Position
             ELSE '0'
        END AS SpotPosition1,
        sp.BookDate as Date, 
        dbo.myWeekDay(sp.BookDate) as VNDay
       -- SELECT *
FROM    dbo.DaySession dp
        INNER JOIN dbo.Block b ON dp.ID = b.DaySessionID
        LEFT JOIN BlockNames bn on b.ID = bn.BlockID
        INNER JOIN BlockGroup bg ON b.BlockGroupID = bg.ID
        INNER JOIN SubBlock sb ON b.ID = sb.BlockID
        INNER JOIN Slot ON Slot.SubBlockID = sb.ID
        INNER JOIN Spot sp ON sp.SlotID = Slot.ID and sp.BookDate between bn.StartDate and bn.EndDate 
        INNER JOIN dbo.BookScheduler bs ON bs.ID = sp.BookScheudlerID
        INNER JOIN [Tape] t ON bs.TapeID = t.ID
        INNER JOIN AdType on t.AddTypeID = AdType.ID
        INNER JOIN Chanel c ON bs.ChanelID = c.ID
    WHERE " +  GetBetweenDateStd(date) + @"
    sp.Status IN ( 0, 1, 4 ) AND (AdType.Kind = " + kind + " OR " + kind + " = -1) AND " + Paramenterized("bs.Code", "=", bookCode) +
        @"
--WHERE   sp.Date = @Day
--        AND book.ChannelID = @ChannelID
--        AND sb.Status = 2
--        AND sp.IsStatus IN ( 0, 1, 4 )
--        AND ( t.isPopup = 0
--              OR t.isPopup IS NULL
--            )
--        AND ( t.Code NOT LIKE '%DID%'
--              AND t.Code NOT LIKE '%GXT%'
--            )
ORDER BY dp.StartTime ,
        bn.StartTime ,
        bn.Name ,
        sb.[Order] , sp.Ord,
        sp.Position, sp.BookDate, dbo.myWeekDay(sp.BookDate)";
                    ; break;
                default:
                    break;

            }
            DBAccess dbAccess = DBAccess.CreateInstance();

            DataSet dataSet = new DataSet();
            dbAccess.ExecuteQuery(sql, out dataSet);
            return dataSet;
        }
        /// <summary>
        /// Totals spots per tape from vwBooking joined to vwTape, grouped by tape name, code and
        /// duration. Duration is the tape duration times the group's row count, taken as 0 when the
        /// duration is null; a 30 s tape with 4 rows gives 120 and SpotCount 4. PrioritySpot and
        /// Spot30RatioCount sum SP_IsPriority and STD_Spot30Ratio over the group.
        /// </summary>
        public static DataSet GetTongketQC(DateTime from, DateTime to)
        {
            string sql = string.Format(@"SELECT  t.T_Code AS [TapeCode], 
			isnull(t.T_Duration,0)* Count(*) AS [Duration], 
			Count(*) AS [SpotCount], 
			SUM(b.SP_IsPriority) AS [PrioritySpot], 
			SUM(t.STD_Spot30Ratio) AS [Spot30RatioCount],
			t.T_Name AS [ProductName]
			--b.SpotPosition As [SpotPosition],
			--@FromDate As [Month]
	FROM    dbo.vwBooking b INNER JOIN
			dbo.vwTape t ON b.BS_TapeID = t.T_ID 
	GROUP BY t.T_Name, t.T_Code, t.T_Duration	
	--WHERE  b.SpotDate BETWEEN {0} AND {1} and b.Isstatus in (0,1,4)", from, to);
            DBAccess dbAccess = DBAccess.CreateInstance();

            DataSet dataSet = new DataSet();
            dbAccess.ExecuteQuery(sql, out dataSet);
            return dataSet;
        }
        /// <summary>
        /// Lists booked spots from vwBooking with their block, tape, contract and channel details,
        /// ordered by SP_BookDate.
        /// </summary>
        public static DataSet GetLichPhatSongThang()
        {
            // SpotPosition shows 'A!' when the position is 'A' and SP_Policty is 64, and the
            // position itself otherwise. NetAmount applies the contract discount as a percentage:
            // gross 1,000,000 with discount 20 gives 800,000. SpotPosition1 is 1 for any position
            // other than 'A' and 0 for 'A'.
            string sql = string.Format(@"SELECT  c.C_Code  ,
        c.Cus_Name ,
        ch.Name AS ChannelName , --ch.Name AS ChannelName, 
        t.T_Name ,
        t.T_Code ,
        t.T_Duration ,
        t.P_ID  --+ ProductName as 'ProductID'
        ,
        bk.BS_ID ,
        bk.BS_Code ,
        '[' + bl.SB_Name + ']' + bl.B_Name AS SubBlockName ,--bl.SubBlockName as SubBlockName, 
        bl.BN_BroadcastTime as BroadcastTime,
        bk.SP_IsPriority ,
        bk.SP_GrossAmount AS GrossAmount ,
        bk.SP_GrossPriorityAmount ,
        CASE WHEN bk.SP_Position = 'A'
                  AND bk.SP_Policty = 64 THEN 'A!'
             ELSE bk.SP_Position
        END AS SpotPosition ,
        bk.SP_GrossAmount * ( 100 - c.CS_Discount ) / 100 AS NetAmount ,
        bk.SP_GrossPriorityAmount AS NetPriority ,
        bl.SB_ID ,
        c.CS_Discount ,
        bk.SpotFree ,
        bk.PriorityFree ,
        bk.SP_BookDate , --bk.SpotDate
        --u.Name AS UserName ,
        bk.BS_ValidFrom AS BookDate ,
        bk.SP_Policty ,
        t.P_Name ,
        bl.B_Name AS BlockName ,
        bl.SB_Name AS SubBlockName1 --bl.SubBlockName as SubBlockName1
        ,
        c.Cus_Code ,
        bl.SB_Order AS BlockOrd ,
        CASE WHEN bk.SP_Position <> 'A' THEN 1
             ELSE 0
        END AS SpotPosition1 ,
        bk.BS_Note
FROM    dbo.vwBooking bk
        INNER JOIN dbo.vwBlock bl ON bk.S_SubBlockID = bl.SB_ID
        INNER JOIN dbo.vwTape t ON bk.BS_TapeID = t.T_ID
        INNER JOIN dbo.vwContract c ON bk.BS_ContractSectionID = c.CS_ID
        INNER JOIN dbo.Chanel ch ON bk.BS_ChanelID = ch.ID -- LEFT JOIN
			--dbo.User_Group u ON bk.CreatorID = u.UserID
GROUP BY c.C_Code ,
        c.Cus_Name ,
        t.P_Name ,
        t.T_Name ,
        t.T_Code ,
        t.T_Duration ,
        t.P_ID ,
        bk.BS_ID , --bk.BookID
        bk.BS_Code , --bk.BookCode
        bl.SB_Name ,
        ch.Name ,
        bl.BN_BroadcastTime ,
        bk.SP_IsPriority ,
        bk.SP_GrossAmount ,    --bk.GrossAmount
        bk.SP_GrossPriorityAmount ,  --bk.GrossPriority
        bk.SP_Position ,
        bk.SP_Amount * ( 100 - c.CS_Discount ) / 100 ,  --bk.GrossSpotValue
        --bk.GrossPriority ,								  --bk.GrossPriority						
        bl.SB_ID ,
        c.CS_Discount ,
        bk.SpotFree ,
        bk.PriorityFree ,
        bk.SP_BookDate , --bk.SpotDate
        --u.Name ,
        bk.BS_ValidFrom ,
        bk.SP_Policty ,
        t.T_Name ,
        bl.B_Name ,
        bk.BS_Code , --bk.CusCode
        c.Cus_Code ,
        bl.SB_Order ,
        bl.SB_PrintedName ,
        bk.BS_Note --bk.Description
ORDER BY bk.SP_BookDate
		--WHERE 	--( bk.isBroadcast = @isBroadcast ) AND
		--	(@customerCode = '' or bk.CusCode like '%' + @customerCode + '%') AND
		--	( c.ContractID = @contractID or @contractID < 1) AND
		--	bk.IsStatus	in (0,1,4) and
		--	(@sectionID <= 0 OR bk.SectionID = @sectionID) AND
		--	((@printWhat <> 0 OR bk.BookID = @bookID) or @BookID < 1) AND
		--	(@printWhat <> 1 OR month(bk.SpotDate) = month(@fromDate) AND year(bk.SpotDate) = year(@fromDate)) AND
		--	((@printWhat <> 2 OR t.ProductID = @productID) or @productID < 1) AND
		--	((@printWhat <> 3 OR t.TapeID = @tapeID) or @TapeID < 1) AND
		--	(@dateFilterOption <> 0x10 OR month(bk.SpotDate) = month(@fromDate) AND year(bk.SpotDate) = year(@fromDate) )AND
		--	(@dateFilterOption <> 0x20 OR month(bk.BookDate) = month(@fromDate) and year(@fromDate) = year(bk.BookDate))
			");
            DBAccess dbAccess = DBAccess.CreateInstance();

            DataSet dataSet = new DataSet();
            dbAccess.ExecuteQuery(sql, out dataSet);
            return dataSet;
        }
        /// <summary>
        /// Reads the same joined views as GetLichPhatSongThang but adds COUNT(*) per group as
        /// SpotCount and orders by sub-block name, then book date.
        /// </summary>
        public static DataSet GetLichPhatSongThang2()
        {
            string sql = string.Format(@"SELECT  
COUNT(*) AS [SpotCount] ,
c.C_Code ,
        c.Cus_Name ,
        ch.Name AS ChannelName ,
        t.T_Name ,
        t.T_Code ,
        t.T_Duration ,
        t.P_ID ,
        bk.BS_ID ,
        bk.BS_Code ,
        '[' + bl.SB_Name + ']' + bl.B_Name AS SubBlockName ,
        bl.BN_BroadcastTime as BroadcastTime,
        bk.SP_IsPriority ,
        bk.SP_GrossAmount AS GrossAmount ,
        bk.SP_GrossPriorityAmount ,
        bk.SP_Position ,
        bk.SP_GrossAmount * ( 100 - c.CS_Discount ) / 100 AS NetAmount ,
        bk.SP_GrossPriorityAmount AS NetPriority ,
        bl.SB_ID ,
        c.CS_Discount ,
        bk.SpotFree ,
        bk.PriorityFree ,
        bk.SP_BookDate ,
        --u.Name AS UserName ,
        bk.BS_ValidFrom AS BookDate ,
        bk.SP_Policty ,
        bl.P_Name ,
        bl.B_Name AS BlockName ,
        bl.SB_Name AS SubBlockName1 ,
        c.Cus_Code ,
        bl.SB_Order AS BlockOrd ,
        CASE WHEN bk.SP_Position <> 'A' THEN 1
             ELSE 0
        END AS SpotPosition1 ,
        bk.S_ID
        --COUNT(*) AS [SpotCount]
FROM    dbo.vwBooking bk
        INNER JOIN dbo.vwBlock bl ON bk.S_SubBlockID = bl.SB_ID
        INNER JOIN dbo.vwTape t ON bk.BS_TapeID = t.T_ID
        INNER JOIN dbo.vwContract c ON bk.BS_ContractSectionID = c.CS_ID
        INNER JOIN dbo.Chanel ch ON bk.BS_ChanelID = ch.ID
        --LEFT JOIN dbo.Users u ON bk.CreatorID = u.UserID
	Group by c.C_Code, c.Cus_Name,  bl.P_Name , t.T_Name, t.T_Code, t.T_Duration, t.T_ID, t.P_ID,
		    bk.BS_ID, bk.BS_Code, bl.SB_Name ,ch.Name,
			bl.BN_BroadcastTime, bk.SP_IsPriority, bk.SP_GrossAmount , bk.SP_GrossPriorityAmount, 
			bk.SP_Position, bk.SP_GrossAmount * (100 - c.CS_Discount)/100 ,
			bk.SP_GrossPriorityAmount , bl.SB_ID, c.CS_Discount, bk.SpotFree, bk.PriorityFree,
			bk.SP_BookDate, bk.BS_ValidFrom , bk.SP_Policty,bl.P_Name,bk.S_ID,
			bl.B_Name, c.Cus_Code ,c.Cus_Name,bl.SB_Order,bl.B_PrintedName
ORDER BY bl.SB_Name ,
        bk.SP_BookDate
	
	--WHERE 	--( bk.isBroadcast = @isBroadcast ) AND					
	--		--( month(bk.SpotDate) = month(@fromDate) AND year(bk.SpotDate) = year(@fromDate) )		
	--		--AND 
	--		(@customerID = '' or bk.CusCode like '%' + @customerID + '%')
	--		and bk.Isstatus in (0,1,4)");
            DBAccess dbAccess = DBAccess.CreateInstance();

            DataSet dataSet = new DataSet();
            dbAccess.ExecuteQuery(sql, out dataSet);
            return dataSet;
        }
        /// <summary>
        /// Reads a tape's Name, Code and Duration by ID, with the Guid written into the SQL as a
        /// quoted literal.
        /// </summary>
        public static DataSet GetInfoTapeByID(Guid ID)
        {
            string sql = string.Format(@"Select Name, Code, Duration from [Tape] where ID = N'{0}'", ID);
            DBAccess dbAccess = DBAccess.CreateInstance();
            DataSet dataSet = new DataSet();
            dbAccess.ExecuteQuery(sql, out dataSet);
            if (dataSet.Tables.Count > 0 && dataSet.Tables[0].Rows.Count > 0)
            {
                // Content is added and set only when at least one row came back, and only on the
                // first row; Name A, Duration 15 and Code C give '- A - 15s: C(nội dung thay
                // đổi)'.
                dataSet.Tables[0].Columns.Add("Content", typeof(string));
                dataSet.Tables[0].Rows[0]["Content"] = string.Format("- {0} - {1}s: {2}(nội dung thay đổi)", dataSet.Tables[0].Rows[0]["Name"], dataSet.Tables[0].Rows[0]["Duration"], dataSet.Tables[0].Rows[0]["Code"]);
            }
            return dataSet;
        }
    }
}
