// Stand-in for the C1.Data namespace of the program maker's data library, which no registry serves:
// a data set with its storage and table views, its rows and filter conditions, with only the members
// that TWinForm.cs calls. The database is a plain DataSet XML file named by the program's setting
// "C1ExpressConnection.DataFile".
namespace C1.Data {
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.Collections.ObjectModel;
	using System.Configuration;
	using System.Data;
	using System.Globalization;
	using System.IO;
	using System.Linq;
	using System.Xml;

	public class C1DataSet {
		private DataSet FStorage = new DataSet();
		private Dictionary<string, C1TableView> FViews = new Dictionary<string, C1TableView>();
		private int FChangeLevel;

		public bool Filled { get; private set; }
		public DataSet StorageDataSet { get { return FStorage; } }
		public C1DataSetSchema Schema { get { return new C1DataSetSchema(FStorage); } }
		public C1DataTableCollection Tables { get { return new C1DataTableCollection(FStorage); } }

		internal void CreateStorage(string schemaXml, string relationsXml, CultureInfo locale) {
			FStorage.ReadXmlSchema(new StringReader(schemaXml));
			if (locale != null)
				FStorage.Locale = locale;
			// each relation joins the parent's primary key to the child's columns of the same names
			XmlDocument doc = new XmlDocument();
			doc.LoadXml(relationsXml);
			foreach (XmlElement rel in doc.GetElementsByTagName("SerializedExpressRelation")) {
				DataTable parent = FStorage.Tables[rel.GetAttribute("ParentName")];
				DataTable child = FStorage.Tables[rel.GetAttribute("ChildName")];
				DataColumn[] childColumns = parent.PrimaryKey.Select(c => child.Columns[c.ColumnName]).ToArray();
				FStorage.Relations.Add(rel.GetAttribute("RelationName"), parent.PrimaryKey, childColumns);
			}
		}

		internal void AddTableView(string viewName, string tableName, string relationName) {
			FViews[viewName] = relationName == null
				? new C1TableView(FStorage.Tables[tableName], null)
				: new C1TableView(null, FStorage.Relations[relationName]);
		}

		internal C1TableView GetTableView(string viewName) {
			return FViews[viewName];
		}

		// Every caller passes the same last argument to Fill, StorageChanged and SetTableViewRows, so it
		// has no behaviour of its own here.
		public void Fill(FilterConditions filters, bool option) {
			string file = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, ConfigurationManager.AppSettings["C1ExpressConnection.DataFile"]);
			StorageChangeBegin();
			FStorage.Clear();
			FStorage.ReadXml(file, XmlReadMode.IgnoreSchema);
			FStorage.AcceptChanges();
			StorageChanged(true);
			foreach (FilterCondition fc in filters)
				fc.TableView.Rows = fc.TableView.GetDefaultRows(fc.Condition);
			StorageChangeEnd();
			Filled = true;
		}

		// While the storage changes, the views' tables are not refreshed: their rows may be gone.
		public void StorageChangeBegin() {
			FChangeLevel++;
		}

		public void StorageChanged(bool option) {
			foreach (C1TableView view in FViews.Values)
				view.Rows = view.GetDefaultRows(null);
		}

		public void StorageChangeEnd() {
			if (--FChangeLevel == 0)
				foreach (C1TableView view in FViews.Values)
					view.Refresh();
		}

		public ArrayList GetDefaultTableViewRows(string viewName) {
			return GetTableView(viewName).GetDefaultRows(null);
		}

		public void SetTableViewRows(string viewName, ICollection rows, string option) {
			C1TableView view = GetTableView(viewName);
			view.Rows = rows.Cast<object>().ToList();
			if (FChangeLevel == 0)
				view.Refresh();
		}
	}

	public class C1DataSetSchema {
		private DataSet FStorage;

		internal C1DataSetSchema(DataSet storage) {
			FStorage = storage;
		}

		public void Save(string path) {
			FStorage.WriteXmlSchema(path);
		}
	}

	public class C1DataTableCollection {
		private DataSet FStorage;

		internal C1DataTableCollection(DataSet storage) {
			FStorage = storage;
		}

		public C1DataTable this[string name] { get { return new C1DataTable(FStorage.Tables[name]); } }
	}

	public class C1DataTable {
		public C1DataRowCollection Rows { get; private set; }

		internal C1DataTable(DataTable table) {
			Rows = new C1DataRowCollection(table);
		}
	}

	public class C1DataRowCollection {
		private DataTable FTable;

		internal C1DataRowCollection(DataTable table) {
			FTable = table;
		}

		public int Count { get { return FTable.Rows.Count; } }
		public C1DataRow this[int index] { get { return new C1DataRow(FTable.Rows[index]); } }
	}

	public class C1DataRow {
		internal DataRow Row { get; private set; }

		internal C1DataRow(DataRow row) {
			Row = row;
		}

		public object this[string column] { get { return Row[column]; } }

		public C1DataRow[] GetChildRows(string relationName) {
			return Row.GetChildRows(relationName).Select(r => new C1DataRow(r)).ToArray();
		}
	}

	public class FilterConditions : Collection<FilterCondition> {
	}

	public class FilterCondition {
		internal C1TableView TableView { get; private set; }
		internal string Condition { get; private set; }

		public FilterCondition(C1DataSet dataSet, string tableViewName, string condition) {
			TableView = dataSet.GetTableView(tableViewName);
			Condition = condition;
		}
	}

	// A table view: a list of rows over one storage table, or for a composite view a list of
	// [parent row, child row] pairs joined through a relation; DataTable shows them to a grid and
	// carries its edits back to the storage rows.
	internal class C1TableView {
		private DataTable FTable;
		private DataRelation FRelation;
		private DataTable FDataTable;
		private Dictionary<DataRow, C1DataRow[]> FSources = new Dictionary<DataRow, C1DataRow[]>();

		internal IList Rows = new ArrayList();

		internal C1TableView(DataTable table, DataRelation relation) {
			FTable = relation == null ? table : relation.ParentTable;
			FRelation = relation;
		}

		// Every row of the view, or with a condition (an expression on the parent table for a
		// composite view) those that match it.
		internal ArrayList GetDefaultRows(string condition) {
			HashSet<DataRow> matches = condition == null ? null : new HashSet<DataRow>(FTable.Select(condition));
			ArrayList rows = new ArrayList();
			foreach (DataRow dr in FTable.Rows)
				if (matches == null || matches.Contains(dr)) {
					if (FRelation == null)
						rows.Add(new C1DataRow(dr));
					else
						foreach (DataRow child in dr.GetChildRows(FRelation))
							rows.Add(new C1DataRow[] { new C1DataRow(dr), new C1DataRow(child) });
				}
			return rows;
		}

		internal DataTable DataTable {
			get {
				if (FDataTable == null) {
					FDataTable = new DataTable();
					foreach (DataTable table in FRelation == null ? new[] { FTable } : new[] { FTable, FRelation.ChildTable })
						foreach (DataColumn col in table.Columns)
							if (!FDataTable.Columns.Contains(col.ColumnName))
								FDataTable.Columns.Add(col.ColumnName, col.DataType);
					FDataTable.RowChanged += DataTable_RowChanged;
					Refresh();
				}
				return FDataTable;
			}
		}

		internal void Refresh() {
			if (FDataTable == null)
				return;
			FDataTable.Clear();
			FSources.Clear();
			foreach (object item in Rows) {
				C1DataRow[] sources = item is IList ? ((IList)item).Cast<C1DataRow>().ToArray() : new[] { (C1DataRow)item };
				// a row that left the storage while it changed is no longer shown
				if (sources.Any(s => s.Row.RowState == DataRowState.Detached))
					continue;
				DataRow dr = FDataTable.NewRow();
				foreach (DataColumn col in FDataTable.Columns)
					dr[col] = Source(sources, col)[col.ColumnName];
				FDataTable.Rows.Add(dr);
				FSources[dr] = sources;
			}
			FDataTable.AcceptChanges();
		}

		private static DataRow Source(C1DataRow[] sources, DataColumn col) {
			return sources.First(s => s.Row.Table.Columns.Contains(col.ColumnName)).Row;
		}

		private void DataTable_RowChanged(object sender, DataRowChangeEventArgs e) {
			C1DataRow[] sources;
			if (e.Action == DataRowAction.Change && FSources.TryGetValue(e.Row, out sources))
				foreach (DataColumn col in FDataTable.Columns) {
					DataRow source = Source(sources, col);
					if (!source[col.ColumnName].Equals(e.Row[col]))
						source[col.ColumnName] = e.Row[col];
				}
		}
	}
}
