/*
 * Tests the layers beneath the screen: commit and rollback on StreamContext, and the SQL that
 * ZZQLite and CriteriaRetrieve build from caller input. It also covers ZZSetting's lookup order
 * and how the security right limits changes.
 */
using Dot.StreamObject;
using Ixlelin.Entity;
using Ixlelin.Framework.Business;
using Ixlelin.Framework.Util;
using Ixlelin.UserPanel;
using Xunit;

namespace Ixlelin.Tests
{
	// The rules of the layers under the screen
	public class FrameworkTests
	{
		public FrameworkTests()
		{
			Db.Reset();
		}

		[Fact]
		public void WorkIsKeptOnlyOnceCommitted()
		{
			StreamContext trans = new StreamContext(ZZGeneral.DbName());
			trans.Writeable = true;
			ZURELATMEntity entity = new ZURELATMEntity();
			entity.RELY_CODE = "A1";
			entity.UID_CODE = "UID03001A";
			trans.SaveChanges(entity);
			// A1 is rolled back, B1 is committed, and C1 is dropped by Close without Commit, so
			// only B1 is left.
			trans.RollBack();
			entity.Verified = false;
			entity.RELY_CODE = "B1";
			trans.SaveChanges(entity);
			trans.Commit();
			entity.Verified = false;
			entity.RELY_CODE = "C1";
			trans.SaveChanges(entity);
			trans.Close();
			Assert.Equal("B1", Db.Scalar("SELECT group_concat(RELY_CODE) AS V FROM ZURELATM"));
		}

		[Fact]
		public void OnlyDeclaredColumnsAndKnownOperatorsGoIntoSql()
		{
			ZZQLite query = new ZZQLite();
			query.Trans = new StreamContext(ZZGeneral.DbName());
			AttributeMapping mapping = new AttributeMapping();
			mapping.TableName = "ZURELATM";
			mapping.ColumnName = "RELY_CODE";
			query.AttributeMappings.Add(mapping);
			// The asserted SQL keeps only RELY_CODE clauses. The UID_CODE clause and the empty one
			// leave nothing, and the lookup drops NOSUCH and becomes a LIKE. The operator text "=
			// 1 OR 1 =" never reaches the statement.
			query.AddXWhereClause("ZURELATM.RELY_CODE", "= 1 OR 1 =", "A");
			query.AddXWhereClause("ZURELATM.UID_CODE", "=", "B");
			query.AddXWhereClause("ZZLOOKUP_ANY_COLUMN", ";NOSUCH;RELY_CODE", "C");
			query.AddXWhereClause("", "RELY_CODE", "");
			query.Make();
			Assert.Equal("SELECT ZURELATM.RELY_CODE FROM ZURELATM WHERE ZURELATM.RELY_CODE = @p0 AND (ZURELATM.RELY_CODE LIKE @p1) ORDER BY ZURELATM.RELY_CODE", query.SQLStatement);

			CriteriaRetrieve criteria = new CriteriaRetrieve(typeof(ZURELATMEntity));
			criteria.NewCondition().Equals("ZURELATM.NOSUCH", "x");
			criteria.NewCondition().NewCondition().Expression("", "x");
			criteria.OrderBy("1; DROP TABLE ZURELATM", true);
			// An unknown column, an empty expression and an order text that is not a column all
			// drop out, leaving "".
			Assert.Equal("", criteria.ToSql(new System.Collections.Generic.List<object>()));
		}

		[Fact]
		public void UserSettingComesBeforeTheGlobalOneAndTheDefault()
		{
			Db.Run("INSERT INTO ZZSETTING VALUES ('ADMIN', 'ZZOrderByAsc', 'NO')");
			ZZSetting setting = new ZZSetting();
			setting.Trans = new StreamContext(ZZGeneral.DbName());
			setting.ZZLOGON_ID = "ADMIN";
			// ADMIN has its own NO row, giving False. GUEST falls back to the global row, which
			// gives True even though the default is NO. An unknown name takes its default, YES.
			bool user = setting.getBoolean("ZZOrderByAsc", "YES");
			setting.ZZLOGON_ID = "GUEST";
			bool global = setting.getBoolean("ZZOrderByAsc", "NO");
			bool byDefault = setting.getBoolean("NOSUCH", "YES");
			// Deleting before the assert means the row is removed even when the assert fails.
			Db.Run("DELETE FROM ZZSETTING WHERE LOGON_ID = 'ADMIN'");
			Assert.Equal("False True True", user + " " + global + " " + byDefault);
		}

		[Fact]
		public void RowsAboveTheUsersRightAreSeenButNotChanged()
		{
			// A right of 60 is above the 50 the ADMIN model carries, so the row is retrieved but
			// Update and Delete report DataNotFd.
			Db.Run("INSERT INTO ZURELATM (RELY_CODE, UID_CODE, TABLE_NAME, COLUMN_NAME, ZSECURITY_CODE1, ZSECURITY_RIGHT) VALUES ('UID02181A', 'UID03001A', 'ZURELATM', 'RELY_CODE', 'HQ', 60)");
			UID02181AM model = Db.Model();
			XEventArgs args = new XEventArgs();
			args.UDEF_CODE = "FIRST";
			Assert.Equal("Verified", model.Retrieves(args, new UID02181AE()).DATA_STATUS_CODE);
			Assert.Equal("DataNotFd", model.Update(Db.Entity("UID02181A", "UID03001A")).Exceptions[0].Logistic);
			Assert.Equal("DataNotFd", model.Delete(Db.Entity("UID02181A", "UID03001A")).Exceptions[0].Logistic);
		}
	}
}
