/*
 * Drives the whole page through Db.Page and Db.Submit, each step posting the previous HTML back
 * with an event code and a view status. It checks the rendered fields, view status, messages, grid
 * and stored rows. The view status travels in ZZVIEW_STATUS_CODE and the shown record in the
 * Txt_ZURELATM_ inputs, so each step depends on what the previous render wrote.
 */
using System.Text.RegularExpressions;
using Xunit;

namespace Ixlelin.Tests
{
	// The page, request after request, as a browser drives it
	public class ScreenTests
	{
		public ScreenTests()
		{
			Db.Reset();
		}

		private static int GridRows(string html)
		{
			// Counts one match per grid row, since each row carries the PICKUP event used to pick
			// it.
			return Regex.Matches(html, "PICKUP").Count;
		}

		private static string Shown(string html)
		{
			// Returns the record as "RELY_CODE/UID_CODE", for example "UID02181A/UID03001A".
			return Db.Value(html, "Txt_ZURELATM_RELY_CODE") + "/" + Db.Value(html, "Txt_ZURELATM_UID_CODE");
		}

		[Fact]
		public void OpeningShowsCaptionsFieldsToolbarLookupAndGrid()
		{
			string html = Db.Page();
			Assert.Contains("<th>Referring program *</th>", html);
			Assert.Contains("name=\"Txt_ZURELATM_LNK_COLUMN_NAME\"", html);
			// With no record yet, the toolbar offers New but not Edit, and the grid is only its
			// header row.
			Assert.Contains("value=\"New\"", html);
			Assert.DoesNotContain("value=\"Edit\"", html);
			Assert.Contains("name=\"Txt_Quick_Data\"", html);
			Assert.Contains("<th>Linked column</th></tr></table>", html);
		}

		[Fact]
		public void NewThenSaveStoresTheRowAndShowsItInView()
		{
			string html = Db.Submit(Db.Page(), "DEFAULT", "ADDNEW");
			Assert.Equal("ADDNEW", Db.Value(html, "ZZVIEW_STATUS_CODE"));
			// DEFAULT under ADDNEW fills ORDINAL with 1 before anything is typed.
			Assert.Equal("1", Db.Value(html, "Txt_ZURELATM_ORDINAL"));
			html = Db.Submit(html, "SAVE", "VIEW", "Txt_ZURELATM_RELY_CODE", "UID02181A", "Txt_ZURELATM_UID_CODE", "UID03001A",
				"Txt_ZURELATM_TABLE_NAME", "ZURELATM", "Txt_ZURELATM_COLUMN_NAME", "UID_CODE");
			Assert.Equal("VIEW", Db.Value(html, "ZZVIEW_STATUS_CODE"));
			Assert.Contains("value=\"Edit\"", html);
			// After saving, the page is back in VIEW with Edit offered and the new row as the only
			// grid row.
			Assert.Equal(1, GridRows(html));
			Assert.Equal("UID_CODE", Db.Scalar("SELECT COLUMN_NAME AS V FROM ZURELATM WHERE RELY_CODE = 'UID02181A'"));
		}

		[Fact]
		public void SaveWithAnEmptyMandatoryFieldStaysInAddNewWithItsMessage()
		{
			string html = Db.Submit(Db.Submit(Db.Page(), "DEFAULT", "ADDNEW"), "SAVE", "VIEW", "Txt_ZURELATM_RELY_CODE", "UID02181A");
			Assert.Equal("ADDNEW", Db.Value(html, "ZZVIEW_STATUS_CODE"));
			// Without UID_CODE the save is refused: the page stays in ADDNEW, shows the message
			// and keeps the typed RELY_CODE.
			Assert.Contains("<p>Program: must be filled in</p>", html);
			Assert.Equal("UID02181A", Db.Value(html, "Txt_ZURELATM_RELY_CODE"));
		}

		[Fact]
		public void EditThenSaveChangesTheRow()
		{
			Db.Add("UID02181A", "UID03001A");
			string html = Db.Submit(Db.Submit(Db.Page(), "FIRST", "VIEW"), "ACTIVETAB", "UPDATE");
			Assert.Equal("UPDATE", Db.Value(html, "ZZVIEW_STATUS_CODE"));
			// In UPDATE the ORDINAL input ends right after size, so it carries no readonly.
			Assert.Contains("name=\"Txt_ZURELATM_ORDINAL\" value=\"0\" maxlength=\"10\" size=\"10\">", html);
			html = Db.Submit(html, "SAVE", "VIEW", "Txt_ZURELATM_ORDINAL", "5");
			Assert.Equal("5", Db.Scalar("SELECT ORDINAL AS V FROM ZURELATM"));
			Assert.Equal("ADMIN", Db.Scalar("SELECT ZCHG_USER AS V FROM ZURELATM"));
			// The trigger makes the next update fail inside the database. The finally drops it
			// even if Submit throws, so later tests are not affected.
			Db.Run("CREATE TRIGGER ZURELATM_FAIL BEFORE UPDATE ON ZURELATM BEGIN SELECT RAISE(ABORT, 'refused'); END");
			try {
				html = Db.Submit(Db.Submit(html, "ACTIVETAB", "UPDATE"), "SAVE", "VIEW", "Txt_ZURELATM_ORDINAL", "6");
			} finally {
				Db.Run("DROP TRIGGER ZURELATM_FAIL");
			}
			// A failed save keeps UPDATE, shows the database's message and leaves the stored
			// ORDINAL at 5.
			Assert.Equal("UPDATE", Db.Value(html, "ZZVIEW_STATUS_CODE"));
			Assert.Contains("refused", html);
			Assert.Equal("5", Db.Scalar("SELECT ORDINAL AS V FROM ZURELATM"));
		}

		[Fact]
		public void DeleteShowsTheNextRow()
		{
			Db.Add("UID02181A", "UID03001A");
			Db.Add("UID03001A", "UID03002A");
			string html = Db.Submit(Db.Submit(Db.Page(), "FIRST", "VIEW"), "DELETE", "VIEW");
			// After the first record is deleted, the next one is shown and one grid row remains.
			Assert.Equal("UID03001A/UID03002A", Shown(html));
			Assert.Equal(1, GridRows(html));
		}

		[Fact]
		public void ToolbarMovesFirstNextPrevLast()
		{
			Db.Add("UID02181A", "UID03001A");
			Db.Add("UID03001A", "UID03002A");
			Db.Add("UID03002A", "UID02000A");
			string html = Db.Submit(Db.Page(), "FIRST", "VIEW");
			Assert.Equal("UID02181A/UID03001A", Shown(html));
			html = Db.Submit(html, "NEXT", "VIEW");
			Assert.Equal("UID03001A/UID03002A", Shown(html));
			// LAST moves to the third row and PREV back to the second.
			html = Db.Submit(Db.Submit(html, "LAST", "VIEW"), "PREV", "VIEW");
			Assert.Equal("UID03001A/UID03002A", Shown(html));
		}

		[Fact]
		public void PickingAGridRowShowsItsRecord()
		{
			Db.Add("UID02181A", "UID03001A");
			Db.Add("UID03001A", "UID03002A");
			string html = Db.Page();
			string pk = Db.Entity("UID03001A", "UID03002A").PK_DATA;
			Assert.Contains(pk, html);
			// ZZEventOpts carries the row's PK_DATA, the same key the grid writes into the page;
			// the picked row is marked sel.
			html = Db.Submit(html, "PICKUP", "VIEW", "ZZEventOpts", pk);
			Assert.Equal("UID03001A/UID03002A", Shown(html));
			Assert.Contains("<tr class=\"sel\"", html);
		}

		[Fact]
		public void LookupShowsTheRecordAndFiltersTheGrid()
		{
			Db.Add("UID02181A", "UID03001A", "ZUDATCDM");
			Db.Add("UID03001A", "UID03002A", "ZUPRGHDM");
			// "PRGH" matches the second row's TABLE_NAME, ZUPRGHDM, and the grid is filtered to
			// that row too.
			string html = Db.Submit(Db.Page(), "LOOKUP", "VIEW", "Txt_Quick_Data", "PRGH");
			Assert.Equal("UID03001A/UID03002A", Shown(html));
			Assert.Equal(1, GridRows(html));
			// Without a column chosen the lookup searches RELY_CODE, and the tab keeps to it
			html = Db.Submit(Db.Submit(html, "LOOKUP", "VIEW", "Txt_Quick_Field", "", "Txt_Quick_Data", "UID02181A"), "ACTIVETAB", "VIEW");
			Assert.Equal("UID02181A/UID03001A", Shown(html));
			Assert.Equal(1, GridRows(html));
		}

		[Fact]
		public void BlurRefreshKeepsTheTypedValues()
		{
			// XREF:UID_CODE is the blur refresh of UID_CODE. It keeps ADDNEW and the typed values
			// and shows an empty error area.
			string html = Db.Submit(Db.Submit(Db.Page(), "DEFAULT", "ADDNEW"), "XREF:UID_CODE", "ADDNEW",
				"Txt_ZURELATM_RELY_CODE", "UID02181A", "Txt_ZURELATM_TABLE_NAME", "ZURELATM");
			Assert.Equal("ADDNEW", Db.Value(html, "ZZVIEW_STATUS_CODE"));
			Assert.Equal("UID02181A", Db.Value(html, "Txt_ZURELATM_RELY_CODE"));
			Assert.Equal("ZURELATM", Db.Value(html, "Txt_ZURELATM_TABLE_NAME"));
			Assert.Contains("<div class=\"err\"></div>", html);
		}

		[Fact]
		public void ZZCDFRowAddsItsControl()
		{
			// The NOTE row adds a captioned control whose posted value survives the refresh, and
			// the N-typed RATE row renders with step any.
			Db.Run("INSERT INTO ZZCDF (UID_CODE, CDF_CODE, CDF_TP_CODE, CDF_NAME01, ORDINAL) VALUES ('UID02181A', 'NOTE', 'C', 'Note', 109000)");
			Db.Run("INSERT INTO ZZCDF (UID_CODE, CDF_CODE, CDF_TP_CODE, CDF_NAME01, ORDINAL) VALUES ('UID02181A', 'RATE', 'N', 'Rate', 109001)");
			string html = Db.Submit(Db.Page(), "XREF:UID_CODE", "VIEW", "Txt_CDF_NOTE", "kept");
			Assert.Contains("<th>Note</th>", html);
			Assert.Equal("kept", Db.Value(html, "Txt_CDF_NOTE"));
			Assert.Matches("name=\"Txt_CDF_RATE\"[^>]* step=\"any\"", html);
		}

		[Fact]
		public void GridShowsItsSecondPage()
		{
			for (int i = 10; i < 26; i++) {
				Db.Add("R" + i, "UID03001A");
			}
			string html = Db.Page();
			// R10 to R25 is 16 rows: the first page shows 15 and page 2 the remaining one, R25.
			Assert.Equal(15, GridRows(html));
			html = Db.Submit(html, "ACTIVETAB", "VIEW", "Wxf_PAGE", "2");
			Assert.Equal(1, GridRows(html));
			Assert.Contains("<td>R25</td>", html);
		}
	}
}
