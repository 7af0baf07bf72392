/*
 * Shared test helper. It builds the test database once from ixlelin.sql and runs SQL through fresh
 * StreamContexts. It drives the program two ways: through a UID02181AM model joined as the screen
 * joins it, or through whole page requests whose HTML Submit posts back. Parallel runs are off
 * because every test shares one database file and HttpContext.Current.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.UI;
using Dot.StreamObject;
using Dot.StreamObject.Atom;
using Ixlelin.Framework.UCM;
using Ixlelin.Framework.Util;
using Ixlelin.UserPanel;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Ixlelin.Tests
{
	// The test database, built from db/ixlelin.sql, and the two ways the program is driven
	public static class Db
	{
		static Db()
		{
			// Outside a web host, System.Web would hand the configuration to web.config: keep App.config
			FieldInfo field = typeof(ConfigurationManager).GetField("configSystem", BindingFlags.Static | BindingFlags.NonPublic);
			object system = field.GetValue(null);
			new HttpRequest("", "http://127.0.0.1/", "");
			field.SetValue(null, system);
			// Deleting the file first means each run starts from the script alone, not from rows
			// left by an earlier run.
			File.Delete("ixlelin-test.db");
			Run(File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ixlelin.sql")));
		}

		public static void Run(string sql, params object[] args)
		{
			new StreamContext(ZZGeneral.DbName()).Execute(sql, args);
		}

		public static string Scalar(string sql, params object[] args)
		{
			List<VContexts> rows = new StreamContext(ZZGeneral.DbName()).Query(sql, args);
			// The caller's query must alias its result as V. The first row's V is returned, or
			// null when there are no rows.
			return rows.Count == 0 ? null : rows[0]["V"];
		}

		/// <summary>
		/// Model transactions are collected here so Reset can close them at the start of the next
		/// test.
		/// </summary>
		private static List<StreamContext> _Open = new List<StreamContext>();

		// Ends the transactions the tests left open, then empties the tables they fill
		public static void Reset()
		{
			// Closing comes before the DELETE. Close without Commit drops uncommitted model work,
			// as WorkIsKeptOnlyOnceCommitted shows.
			_Open.ForEach(trans => trans.Close());
			_Open.Clear();
			Run("DELETE FROM ZURELATM; DELETE FROM ZZCDF;");
		}

		public static void Add(string rely, string uid, string table = "ZURELATM", string code = "HQ")
		{
			// Rows default to security code HQ, right 10 and COLUMN_NAME RELY_CODE.
			Run("INSERT INTO ZURELATM (RELY_CODE, UID_CODE, TABLE_NAME, COLUMN_NAME, ZSECURITY_CODE1, ZSECURITY_RIGHT) VALUES (@p0, @p1, @p2, 'RELY_CODE', @p3, 10)", rely, uid, table, code);
		}

		// The business logic as UID02181AUI joins it
		public static UID02181AM Model(string block = "DEMO")
		{
			XLiveManagement live = XLiveManagement.getInstance();
			live.DbName = ZZGeneral.DbName();
			UID02181AM model = new UID02181AM();
			model.Trans = new StreamContext(ZZGeneral.DbName());
			model.Trans.Writeable = true;
			_Open.Add(model.Trans);
			model.ZZLiveBlock = block;
			// The logon comes from the live block, so a block such as GUEST or NOBODY sets the
			// user whose rights are checked. Initialize runs only after Trans and the logon are
			// set.
			model.ZZLOGON_ID = live[block].getValue("LOGON_ID");
			model.Initialize();
			return model;
		}

		public static UID02181AE Entity(string rely, string uid, string table = "ZURELATM", string column = "RELY_CODE")
		{
			UID02181AE entity = new UID02181AE();
			entity.RELY_CODE = rely;
			entity.UID_CODE = uid;
			entity.TABLE_NAME = table;
			entity.COLUMN_NAME = column;
			return entity;
		}

		// One request of the page: its values as the query, OnInit, Process, Render
		public static string Page(params string[] pairs)
		{
			VContexts values = new VContexts();
			values["ZZLiveBlock"] = "DEMO";
			for (int i = 0; i < pairs.Length; i += 2) {
				// Names and values alternate. A later pair replaces an earlier one of the same
				// name, which lets Submit's own pairs override the posted inputs. An odd count
				// throws on pairs[i + 1].
				values[pairs[i]] = pairs[i + 1];
			}
			string query = values.Encode();
			StringWriter writer = new StringWriter();
			// The values go into both the URL and the query string, and HttpContext.Current is set
			// so request readers such as ZZGeneral.XRequest see them.
			HttpContext.Current = new HttpContext(new HttpRequest("u_reference.aspx", "http://127.0.0.1/u_reference.aspx?" + query, query), new HttpResponse(writer));
			UID02181AUI action = new UID02181AUI();
			action.OnInit(HttpContext.Current);
			action.Process();
			action.Render(new HtmlTextWriter(writer));
			return writer.ToString();
		}

		// Posts the page's inputs back with an event, as its script does
		public static string Submit(string html, string events, string status, params string[] pairs)
		{
			List<string> values = new List<string>();
			// Posts only inputs whose name is directly followed by value, the order
			// AComponent.Render writes them in; buttons are skipped.
			foreach (Match input in Regex.Matches(html, "<input (?![^>]*type=\"button\")[^>]*name=\"([^\"]*)\" value=\"([^\"]*)\"")) {
				values.Add(input.Groups[1].Value);
				values.Add(HttpUtility.HtmlDecode(input.Groups[2].Value));
			}
			values.AddRange(new string[] { "ZZEventArgs", events, "ZZEventStatus", status });
			values.AddRange(pairs);
			return Page(values.ToArray());
		}

		public static string Value(string html, string name)
		{
			// Gives "" when no input of that name exists.
			return HttpUtility.HtmlDecode(Regex.Match(html, "name=\"" + name + "\" value=\"([^\"]*)\"").Groups[1].Value);
		}
	}
}
