/*
 * Drives the UID02181AM model directly with entities and event arguments. It covers add, update,
 * delete, navigation, lookup, defaults, search, rights, security codes and verification. Results
 * are checked through Codes, which flattens the exceptions a call returns, and through Db.Scalar
 * reads of the stored rows.
 */
using System.Linq;
using Ixlelin.Framework.Business;
using Ixlelin.UserPanel;
using Xunit;

namespace Ixlelin.Tests
{
	// UID02181AM, called the way UID02181AUI calls it
	public class BusinessTests
	{
		public BusinessTests()
		{
			// xUnit creates a new instance for every test, so each test starts with the open
			// transactions closed and ZURELATM and ZZCDF emptied.
			Db.Reset();
		}

		private static string Codes(UID02181AE entity)
		{
			// Gives "Name:Logistic" for each exception, joined by commas (for example
			// "RELY_CODE:DataExist"), and "" when the call raised none.
			return string.Join(",", entity.Exceptions.Select(e => e.Name + ":" + e.Logistic));
		}

		private static UID02181AE Retrieve(UID02181AM model, string code, UID02181AE entity)
		{
			XEventArgs args = new XEventArgs();
			// UDEF_CODE selects the move; these tests use FIRST, LAST, NEXT, PREV and LOOKUP.
			args.UDEF_CODE = code;
			return model.Retrieves(args, entity);
		}

		[Fact]
		public void AddNewStoresTheRowWithItsStampsAndRefusesDuplicatesAndGaps()
		{
			UID02181AM model = Db.Model();
			UID02181AE entity = model.AddNew(Db.Entity("UID02181A", "UID03001A"));
			model.Trans.Commit();
			Assert.Equal("", Codes(entity));
			Assert.Equal("Verified", entity.DATA_STATUS_CODE);
			// The DEMO block's user ADMIN, security code HQ and right 50 are stamped into the row
			// along with ZADD_DATE.
			Assert.Equal("ADMIN|HQ|50", Db.Scalar("SELECT ZADD_USER || '|' || ZSECURITY_CODE1 || '|' || ZSECURITY_RIGHT AS V FROM ZURELATM WHERE ZADD_DATE IS NOT NULL"));
			// Adding the same key again is refused on RELY_CODE, and an empty COLUMN_NAME is
			// refused as missing.
			Assert.Equal("RELY_CODE:DataExist", Codes(model.AddNew(Db.Entity("UID02181A", "UID03001A"))));
			Assert.Equal("COLUMN_NAME:DataMiss", Codes(model.AddNew(Db.Entity("UID02181A", "UID03002A", "ZURELATM", ""))));
		}

		[Fact]
		public void UpdateStampsTheChange()
		{
			Db.Add("UID02181A", "UID03001A");
			UID02181AM model = Db.Model();
			UID02181AE entity = Db.Entity("UID02181A", "UID03001A", "ZUPRGHDM", "UID_CODE");
			entity.ORDINAL = 7;
			Assert.Equal("", Codes(model.Update(entity)));
			model.Trans.Commit();
			Assert.Equal("ZUPRGHDM|7|ADMIN", Db.Scalar("SELECT TABLE_NAME || '|' || ORDINAL || '|' || ZCHG_USER AS V FROM ZURELATM WHERE ZCHG_DATE IS NOT NULL"));
		}

		[Fact]
		public void DeleteRemovesTheRow()
		{
			Db.Add("UID02181A", "UID03001A");
			UID02181AM model = Db.Model();
			Assert.Equal("", Codes(model.Delete(Db.Entity("UID02181A", "UID03001A"))));
			model.Trans.Commit();
			Assert.Equal("0", Db.Scalar("SELECT COUNT(*) AS V FROM ZURELATM"));
			// A second delete finds nothing and reports DataNotFd instead of succeeding.
			Assert.Equal("RELY_CODE:DataNotFd", Codes(model.Delete(Db.Entity("UID02181A", "UID03001A"))));
		}

		[Fact]
		public void RetrievesMovesThroughTheRowsAndSaysWhereTheyEnd()
		{
			// An empty table gives DataBlank; Reset then closes that model's transaction before
			// rows are added.
			Assert.Equal("RELY_CODE:DataBlank", Codes(Retrieve(Db.Model(), "FIRST", new UID02181AE())));
			Db.Reset();
			Db.Add("A1", "UID03001A");
			Db.Add("B1", "UID03001A");
			UID02181AM model = Db.Model();
			Assert.Equal("A1", Retrieve(model, "FIRST", new UID02181AE()).RELY_CODE);
			Assert.Equal("B1", Retrieve(model, "LAST", new UID02181AE()).RELY_CODE);
			Assert.Equal("B1", Retrieve(model, "NEXT", Db.Entity("A1", "")).RELY_CODE);
			Assert.Equal("A1", Retrieve(model, "PREV", Db.Entity("B1", "")).RELY_CODE);
			// Moving past either end reports DataEOF or DataBOF instead of wrapping round.
			Assert.Equal("RELY_CODE:DataEOF", Codes(Retrieve(model, "NEXT", Db.Entity("B1", ""))));
			Assert.Equal("RELY_CODE:DataBOF", Codes(Retrieve(model, "PREV", Db.Entity("A1", ""))));
		}

		[Fact]
		public void LookupMatchesAnyOfItsColumns()
		{
			Db.Add("A1", "UID03001A", "ZUDATCDM");
			Db.Add("B1", "UID03002A", "ZUPRGHDM");
			XEventArgs args = new XEventArgs();
			args.UDEF_CODE = "LOOKUP";
			args.Data["LOOKUP_DATA"] = "PRGH";
			// The column list starts with ";" and names TABLE.COLUMN pairs; "PRGH" matches only
			// B1's TABLE_NAME, ZUPRGHDM.
			args.Data["LOOKUP_COLUMN_NAME"] = ";ZURELATM.RELY_CODE;ZURELATM.TABLE_NAME";
			Assert.Equal("B1", Db.Model().Retrieves(args, new UID02181AE()).RELY_CODE);
		}

		[Fact]
		public void DefaultFillsOnlyEmptyValuesFromZZDEFAULT()
		{
			Db.Run("INSERT INTO ZZDEFAULT VALUES ('UID02181A', 'TABLE_NAME', 'ZUPRGHDM')");
			// COLUMN_NAME already holds UID_CODE and is kept, the empty TABLE_NAME takes the
			// ZZDEFAULT row, and ORDINAL comes out as 1.
			UID02181AE entity = Db.Model().Default(Db.Entity("", "", "", "UID_CODE"));
			// The asserts run after cleanup because the entity already holds its values. Reset
			// does not touch ZZDEFAULT, hence the explicit DELETE.
			Db.Reset();
			Db.Run("DELETE FROM ZZDEFAULT WHERE COLUMN_NAME = 'TABLE_NAME'");
			Assert.Equal("ZUPRGHDM|UID_CODE|1", entity.TABLE_NAME + "|" + entity.COLUMN_NAME + "|" + entity.ORDINAL);
		}

		[Fact]
		public void SearchGivesTheFilteredRowsWithTheirKeys()
		{
			Db.Add("A1", "UID03001A");
			Db.Add("B1", "UID03002A");
			for (int i = 10; i < 22; i++) {
				// R10 to R21 adds 12 rows, for 14 in all.
				Db.Add("R" + i, "UID03001A");
			}
			XEventArgs args = new XEventArgs();
			args.Top = 10;
			args.Data["T2"] = "=";
			// T2 and V2 hold an operator and a value. "=" with UID03002A keeps only B1, well under
			// the Top of 10, and that grid row carries the same PK_DATA as the entity.
			args.Data["V2"] = "UID03002A";
			Ixlelin.Framework.Wxf wxf = Db.Model().Search(args, new UID02181AE()).Wxf;
			Assert.Single(wxf.Rows);
			Assert.Equal("B1", wxf.Rows[0]["RELY_CODE"]);
			Assert.Equal(Db.Entity("B1", "UID03002A").PK_DATA, wxf.Rows[0]["PK_DATA"]);
			args = new XEventArgs();
			args.Top = 12;
			// Without a filter, a Top of 12 cuts the 14 rows to 12.
			Assert.Equal(12, Db.Model().Search(args, new UID02181AE()).Wxf.Rows.Count);
		}

		[Fact]
		public void RightsComeFromZZDOCSAUTH()
		{
			// The exception's Name is the screen code: GUEST lacks the ADDNEW right, and NOBODY
			// lacks even ACCESS.
			Assert.Equal("UID02181A:NotAddnewRight", Codes(Db.Model("GUEST").AddNew(Db.Entity("UID02181A", "UID03001A"))));
			Assert.Equal("UID02181A:NotAccessRight", Codes(Retrieve(Db.Model("NOBODY"), "FIRST", new UID02181AE())));
		}

		[Fact]
		public void RowsOfAnotherSecurityCodeAreNeitherSeenNorUpdated()
		{
			// A row under security code BR is out of reach for the HQ model: it is not retrieved
			// and cannot be updated.
			Db.Add("A1", "UID03001A", "ZURELATM", "BR");
			UID02181AM model = Db.Model();
			Assert.Equal("RELY_CODE:DataBlank", Codes(Retrieve(model, "FIRST", new UID02181AE())));
			Assert.Equal("RELY_CODE:DataNotFd", Codes(model.Update(Db.Entity("A1", "UID03001A"))));
		}

		[Fact]
		public void VerifyRefusesUnknownCodes()
		{
			UID02181AM model = Db.Model();
			// Each unknown code is reported on its own field.
			Assert.Equal("RELY_CODE:DataNotFd", Codes(model.Verify(Db.Entity("NOSUCH", "UID03001A"))));
			Assert.Equal("UID_CODE:DataNotFd", Codes(model.Verify(Db.Entity("UID02181A", "NOSUCH"))));
			Assert.Equal("TABLE_NAME:DataNotFd", Codes(model.Verify(Db.Entity("UID02181A", "UID03001A", "NOSUCH"))));
		}
	}
}
