-- The station's database: the tables, views and function that the reports read.
CREATE TABLE AdType (ID uniqueidentifier PRIMARY KEY, Name nvarchar(100), Style int, Kind int)
GO
CREATE TABLE Chanel (ID uniqueidentifier PRIMARY KEY, Name nvarchar(100))
GO
CREATE TABLE Product (ID uniqueidentifier PRIMARY KEY, Name nvarchar(100))
GO
CREATE TABLE Tape (ID uniqueidentifier PRIMARY KEY, Name nvarchar(100), Code nvarchar(50), Duration int NULL,
    AddTypeID uniqueidentifier, ProductID uniqueidentifier)
GO
CREATE TABLE Customer (ID uniqueidentifier PRIMARY KEY, Code nvarchar(50), Name nvarchar(100))
GO
CREATE TABLE Contract (ID uniqueidentifier PRIMARY KEY, Code nvarchar(50), CustomerID uniqueidentifier)
GO
CREATE TABLE ContractSection (ID uniqueidentifier PRIMARY KEY, ContractID uniqueidentifier, Discount int)
GO
CREATE TABLE BookScheduler (ID uniqueidentifier PRIMARY KEY, Code nvarchar(50), Note nvarchar(200) NULL,
    TapeID uniqueidentifier, ChanelID uniqueidentifier, ContractSectionID uniqueidentifier, ValidFrom datetime)
GO
CREATE TABLE DaySession (ID uniqueidentifier PRIMARY KEY, Name nvarchar(100), StartTime datetime)
GO
CREATE TABLE BlockGroup (ID uniqueidentifier PRIMARY KEY)
GO
CREATE TABLE Block (ID uniqueidentifier PRIMARY KEY, DaySessionID uniqueidentifier, BlockGroupID uniqueidentifier,
    Code nvarchar(50))
GO
CREATE TABLE BlockNames (BlockID uniqueidentifier, Name nvarchar(100), StartTime datetime, EndTime datetime,
    StartDate datetime, EndDate datetime)
GO
CREATE TABLE SubBlock (ID uniqueidentifier PRIMARY KEY, BlockID uniqueidentifier, Name nvarchar(50),
    PrintedName nvarchar(100), [Order] int, Status int)
GO
CREATE TABLE Slot (ID uniqueidentifier PRIMARY KEY, SubBlockID uniqueidentifier)
GO
CREATE TABLE Spot (ID uniqueidentifier PRIMARY KEY, SlotID uniqueidentifier, BookScheudlerID uniqueidentifier,
    BookDate datetime, Status int, Position nvarchar(10), Note nvarchar(200) NULL, Ord int, IsPriority int,
    Policty int, Amount decimal(18,2), GrossAmount decimal(18,2), GrossPriorityAmount decimal(18,2),
    SpotFree int, PriorityFree int)
GO
CREATE VIEW vwTape AS
SELECT t.ID AS T_ID, t.Code AS T_Code, t.Name AS T_Name, t.Duration AS T_Duration,
    t.Duration / 30.0 AS STD_Spot30Ratio, p.ID AS P_ID, p.Name AS P_Name
FROM Tape t LEFT JOIN Product p ON t.ProductID = p.ID
GO
CREATE VIEW vwContract AS
SELECT cs.ID AS CS_ID, cs.Discount AS CS_Discount, c.Code AS C_Code, cu.Code AS Cus_Code, cu.Name AS Cus_Name
FROM ContractSection cs INNER JOIN Contract c ON cs.ContractID = c.ID INNER JOIN Customer cu ON c.CustomerID = cu.ID
GO
CREATE VIEW vwBlock AS
SELECT sb.ID AS SB_ID, sb.Name AS SB_Name, sb.[Order] AS SB_Order, sb.PrintedName AS SB_PrintedName,
    b.Code AS B_Name, bn.Name AS B_PrintedName, bn.Name AS P_Name, bn.StartTime AS BN_BroadcastTime
FROM SubBlock sb INNER JOIN Block b ON sb.BlockID = b.ID LEFT JOIN BlockNames bn ON bn.BlockID = b.ID
GO
CREATE VIEW vwBooking AS
SELECT s.ID AS S_ID, s.SubBlockID AS S_SubBlockID, bs.ID AS BS_ID, bs.Code AS BS_Code, bs.TapeID AS BS_TapeID,
    bs.ChanelID AS BS_ChanelID, bs.ContractSectionID AS BS_ContractSectionID, bs.ValidFrom AS BS_ValidFrom,
    bs.Note AS BS_Note, sp.BookDate AS SP_BookDate, sp.Position AS SP_Position, sp.IsPriority AS SP_IsPriority,
    sp.Policty AS SP_Policty, sp.Amount AS SP_Amount, sp.GrossAmount AS SP_GrossAmount,
    sp.GrossPriorityAmount AS SP_GrossPriorityAmount, sp.SpotFree AS SpotFree, sp.PriorityFree AS PriorityFree
FROM Spot sp INNER JOIN Slot s ON sp.SlotID = s.ID INNER JOIN BookScheduler bs ON sp.BookScheudlerID = bs.ID
GO
CREATE FUNCTION dbo.myWeekDay(@date datetime) RETURNS nvarchar(10)
AS
BEGIN
    RETURN CASE DATEPART(dw, @date)
        WHEN 1 THEN N'Chủ nhật' WHEN 2 THEN N'Thứ hai' WHEN 3 THEN N'Thứ ba' WHEN 4 THEN N'Thứ tư'
        WHEN 5 THEN N'Thứ năm' WHEN 6 THEN N'Thứ sáu' ELSE N'Thứ bảy' END
END
GO
