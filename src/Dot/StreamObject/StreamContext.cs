/*
 * Runs SQL against the database named in the application's connection strings, using the provider
 * factory that entry names. Every statement passes through Command, which binds values as @p0, @p1
 * … in list order, and then through Done, which closes the connection afterwards unless the
 * context is Writeable. A Writeable context keeps one open connection and one ReadCommitted
 * transaction. The transaction is begun by the first statement and ended by Commit or RollBack,
 * and Close rolls back whatever is still open. Entity retrieval, saving and QueryRows are built on
 * top of Command.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data.Common;
using System.Reflection;
using Dot.StreamObject.Atom;

namespace Dot.StreamObject
{
	/// <summary>
	/// The database of a connection string; Writeable = one transaction until Commit or RollBack
	/// </summary>
	public class StreamContext
	{
		private DbProviderFactory _Factory;
		private string _ConnectionString;
		private bool _Writeable = false;
		private DbConnection _Connection;
		private DbTransaction _Transaction;
		/// <summary>
		/// Parameter lists keyed by exact SQL text. A later Prepare of the same text replaces the
		/// earlier list.
		/// </summary>
		private Dictionary<string, List<object>> _Prepared = new Dictionary<string, List<object>>();

		public StreamContext(string DbName)
		{
			ConnectionStringSettings setting = ConfigurationManager.ConnectionStrings[DbName];
			_Factory = DbProviderFactories.GetFactory(setting.ProviderName);
			_ConnectionString = setting.ConnectionString;
		}

		public bool Writeable {
			get { return _Writeable; }
			set { _Writeable = value; }
		}

		public void Commit()
		{
			if (_Transaction != null) {
				_Transaction.Commit();
				_Transaction = null;
			}
		}

		public void RollBack()
		{
			if (_Transaction != null) {
				_Transaction.Rollback();
				_Transaction = null;
			}
		}

		public void Close()
		{
			RollBack();
			if (_Connection != null) {
				_Connection.Close();
				_Connection = null;
			}
		}

		// The parameters of a statement built elsewhere, used when it is run by its text alone
		public void Prepare(string sql, List<object> args)
		{
			_Prepared[sql] = args;
		}

		private DbCommand Command(string sql, IList<object> args)
		{
			DbConnection connection = _Connection;
			if (connection == null) {
				connection = _Factory.CreateConnection();
				connection.ConnectionString = _ConnectionString;
				connection.Open();
				if (_Writeable) {
					// Only a Writeable context keeps the connection. Otherwise each command opens
					// its own connection and Done closes it.
					_Connection = connection;
				}
			}
			if (_Writeable && _Transaction == null) {
				// Begun once and shared by later commands until Commit or RollBack clears it. The
				// next command after that begins a new transaction.
				_Transaction = connection.BeginTransaction(System.Data.IsolationLevel.ReadCommitted);
			}
			DbCommand command = connection.CreateCommand();
			command.Transaction = _Transaction;
			command.CommandText = sql;
			for (int i = 0; i < args.Count; i++) {
				DbParameter parameter = command.CreateParameter();
				parameter.ParameterName = "@p" + i;
				object value = args[i];
				if (value is DateTime) {
					// DateTime.MinValue, the default of the entities' date fields, is sent as
					// NULL. Any other date is sent as text in year-month-day hour:minute:second
					// form.
					value = (DateTime)value == DateTime.MinValue ? null : ((DateTime)value).ToString("yyyy-MM-dd HH:mm:ss");
				}
				parameter.Value = value ?? DBNull.Value;
				command.Parameters.Add(parameter);
			}
			return command;
		}

		private void Done(DbCommand command)
		{
			if (!_Writeable) {
				command.Connection.Close();
			}
			command.Dispose();
		}

		public List<object[]> Fetch(string sql, IList<object> args, List<string> names)
		{
			List<object> prepared;
			if (args == null) {
				// Only a null args list falls back to the prepared list. Query passes an array,
				// even an empty one, so it never uses prepared values.
				args = _Prepared.TryGetValue(sql, out prepared) ? prepared : new List<object>();
			}
			List<object[]> rows = new List<object[]>();
			DbCommand command = Command(sql, args);
			try {
				using (DbDataReader reader = command.ExecuteReader()) {
					// Column names are added once, before any row is read, so a query with no rows
					// still reports its columns.
					for (int i = 0; names != null && i < reader.FieldCount; i++) {
						names.Add(reader.GetName(i));
					}
					while (reader.Read()) {
						object[] row = new object[reader.FieldCount];
						reader.GetValues(row);
						rows.Add(row);
					}
				}
			} finally {
				Done(command);
			}
			return rows;
		}

		public int Execute(string sql, IList<object> args)
		{
			DbCommand command = Command(sql, args);
			try {
				return command.ExecuteNonQuery();
			} finally {
				Done(command);
			}
		}

		// The rows of a query as named values
		public List<VContexts> Query(string sql, params object[] args)
		{
			List<string> names = new List<string>();
			List<VContexts> rows = new List<VContexts>();
			foreach (object[] row in Fetch(sql, args, names)) {
				VContexts values = new VContexts();
				for (int i = 0; i < names.Count; i++) {
					// Convert.ToString turns DBNull into "", so a NULL column reads the same as a
					// missing one.
					values[names[i]] = Convert.ToString(row[i]);
				}
				rows.Add(values);
			}
			return rows;
		}

		public List<EntityObject> RetrieveEntitys(CriteriaRetrieve criteria)
		{
			return RetrieveEntitys<EntityObject>(criteria);
		}

		public List<T> RetrieveEntitys<T>(CriteriaRetrieve criteria) where T : EntityObject
		{
			Dictionary<PropertyInfo, AttributeMapping> mappings = EntityObject.Mappings(criteria.EntityType);
			List<string> columns = new List<string>();
			foreach (AttributeMapping mapping in mappings.Values) {
				columns.Add(mapping.ColumnName);
			}
			List<object> args = new List<object>();
			string sql = "SELECT " + string.Join(", ", columns) + " FROM " + EntityObject.TableOf(criteria.EntityType) + criteria.ToSql(args);
			List<T> entitys = new List<T>();
			foreach (object[] row in Fetch(sql, args, null)) {
				// The instance is created from criteria.EntityType, so that type must be T or
				// derive from it, or the cast fails.
				T entity = (T)Activator.CreateInstance(criteria.EntityType);
				Fill(entity, mappings, row);
				entitys.Add(entity);
			}
			return entitys;
		}

		public EntityObject RetrieveEntity(CriteriaRetrieve criteria)
		{
			// This sets Top on the caller's criteria object, and it stays 1 afterwards.
			criteria.Top = 1;
			List<EntityObject> entitys = RetrieveEntitys(criteria);
			return entitys.Count == 0 ? null : entitys[0];
		}

		// Fills the entity by its primary key; Verified when found
		public void RetrieveEntity(EntityObject entity)
		{
			CriteriaRetrieve criteria = new CriteriaRetrieve(entity.GetType());
			Dictionary<PropertyInfo, AttributeMapping> mappings = EntityObject.Mappings(entity.GetType());
			foreach (KeyValuePair<PropertyInfo, AttributeMapping> pair in mappings) {
				if (pair.Value.PrimaryKey) {
					// CriteriaRetrieve.NewCondition returns the same root condition each time, so
					// with two key columns both equalities are ANDed.
					criteria.NewCondition().Equals(pair.Value.ColumnName, pair.Key.GetValue(entity, null));
				}
			}
			EntityObject found = RetrieveEntity(criteria);
			if (found != null) {
				foreach (PropertyInfo property in mappings.Keys) {
					// Copies every mapped property from the row found. When no row is found, the
					// entity is left unchanged, including Verified.
					property.SetValue(entity, property.GetValue(found, null), null);
				}
				entity.Verified = true;
			}
		}

		private void Fill(EntityObject entity, Dictionary<PropertyInfo, AttributeMapping> mappings, object[] row)
		{
			int i = 0;
			foreach (PropertyInfo property in mappings.Keys) {
				// A NULL column leaves the property at its current value. Other values are
				// converted to the property's type, for example a long to an int property.
				// Positions match because the SELECT's column list was built from this same
				// dictionary.
				if (row[i] != DBNull.Value) {
					property.SetValue(entity, Convert.ChangeType(row[i], property.PropertyType), null);
				}
				i++;
			}
			entity.Verified = true;
		}

		// Inserts the entity when it is not Verified, else updates it by its primary key
		public void SaveChanges(EntityObject entity)
		{
			List<string> columns = new List<string>();
			List<string> keys = new List<string>();
			List<object> args = new List<object>();
			List<object> keyArgs = new List<object>();
			foreach (KeyValuePair<PropertyInfo, AttributeMapping> pair in EntityObject.Mappings(entity.GetType())) {
				if (entity.Verified && pair.Value.PrimaryKey) {
					keys.Add(pair.Value.ColumnName);
					keyArgs.Add(pair.Key.GetValue(entity, null));
				} else {
					columns.Add(pair.Value.ColumnName);
					args.Add(pair.Key.GetValue(entity, null));
				}
			}
			string table = EntityObject.TableOf(entity.GetType());
			if (entity.Verified) {
				args.AddRange(keyArgs);
				// For ZUDATCDMEntity this gives "UPDATE ZUDATCDM SET PK_COLUMN_BIT = @p0 WHERE
				// TABLE_NAME = @p1 AND COLUMN_NAME = @p2". The key values are appended after the
				// set values to match.
				Execute("UPDATE " + table + " SET " + Assign(columns, 0, ", ") + " WHERE " + Assign(keys, columns.Count, " AND "), args);
			} else {
				List<string> names = new List<string>();
				for (int i = 0; i < columns.Count; i++) {
					names.Add("@p" + i);
				}
				// An insert writes every mapped column, keys included, because keys are split off
				// only for a Verified entity. Afterwards the entity counts as saved, so the next
				// call updates.
				Execute("INSERT INTO " + table + " (" + string.Join(", ", columns) + ") VALUES (" + string.Join(", ", names) + ")", args);
				entity.Verified = true;
			}
		}

		public void DeleteEntity(EntityObject entity)
		{
			List<string> keys = new List<string>();
			List<object> args = new List<object>();
			foreach (KeyValuePair<PropertyInfo, AttributeMapping> pair in EntityObject.Mappings(entity.GetType())) {
				if (pair.Value.PrimaryKey) {
					keys.Add(pair.Value.ColumnName);
					args.Add(pair.Key.GetValue(entity, null));
				}
			}
			Execute("DELETE FROM " + EntityObject.TableOf(entity.GetType()) + " WHERE " + Assign(keys, 0, " AND "), args);
			// Cleared so that a later SaveChanges inserts the row again instead of updating it.
			entity.Verified = false;
		}

		private static string Assign(List<string> columns, int first, string separator)
		{
			List<string> parts = new List<string>();
			for (int i = 0; i < columns.Count; i++) {
				// first offsets the numbering. For example, (["A","B"], 2, " AND ") gives "A = @p2
				// AND B = @p3".
				parts.Add(columns[i] + " = @p" + (first + i));
			}
			return string.Join(separator, parts);
		}
	}

	/// <summary>
	/// The rows of a statement, read one after another
	/// </summary>
	public class QueryRows
	{
		private StreamContext _Trans;
		private string _CommandText = "";
		private int _Top = 0;
		private List<object[]> _Rows = new List<object[]>();
		private int _Index = 0;

		public QueryRows(StreamContext trans)
		{
			_Trans = trans;
		}

		public string CommandText {
			get { return _CommandText; }
			set { _CommandText = value; }
		}

		public int Top {
			get { return _Top; }
			set { _Top = value; }
		}

		public void Open()
		{
			// Passing null args makes Fetch use the list that Prepare registered for this exact
			// text, as ZZQLite.Make does.
			_Rows = _Trans.Fetch(_CommandText, null, null);
			// The whole result is read first, then rows past Top are dropped in memory. For
			// example, Top 10 on 25 rows keeps the first 10.
			if (_Top > 0 && _Rows.Count > _Top) {
				_Rows.RemoveRange(_Top, _Rows.Count - _Top);
			}
			_Index = 0;
		}

		public bool EOF {
			get { return _Index >= _Rows.Count; }
		}

		public object this[int i] {
			// Reads field i of the current row. Past the end, the list index throws.
			get { return _Rows[_Index][i]; }
		}

		public void MoveNext()
		{
			_Index++;
		}

		public void Close()
		{
			_Rows.Clear();
		}
	}
}
