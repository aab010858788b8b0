// Stand-in for the C1.Data.Express namespace of the program maker's data library, which no registry
// serves: the connection and table components that a form places, with only the members that
// TWinForm.cs calls.
namespace C1.Data.Express {
	using System.Collections;
	using System.ComponentModel;
	using System.Data;
	using System.Globalization;
	using System.Resources;
	using System.Windows.Forms;
	using System.Xml;

	public class C1ExpressComponent : Component, ISupportInitialize {
		public Control BindingContextCtrl { get; set; }

		public string GetSchemaFromResources(ResourceManager resources, string name, object owner) {
			return resources.GetString(name);
		}

		public void BeginInit() {
		}

		public virtual void EndInit() {
		}
	}

	public class C1ExpressConnection : C1ExpressComponent {
		public C1DataSet DataSet { get; private set; }
		public string ConnectionString { get; set; }
		public CultureInfo Locale { get; set; }
		public string SerializedRelations { get; set; }
		public string SerializedSchemaXML { get; set; }

		public C1ExpressConnection() {
			DataSet = new C1DataSet();
		}

		public override void EndInit() {
			DataSet.CreateStorage(SerializedSchemaXML, SerializedRelations, Locale);
		}
	}

	// A table view of the connection's data set; a grid bound to it shows the view's rows.
	public class C1ExpressTable : C1ExpressComponent, IListSource {
		public C1ExpressConnection ConnectionComponent { get; set; }
		public string ConnectionString { get; set; }
		public string FullComponentName { get; set; }
		public string SchemaTableName { get; set; }
		public bool TableNameChanged { get; set; }
		public string TableViewName { get; set; }
		public string SerializedSchemaXML { get; set; }

		public override void EndInit() {
			// a composite view's schema names the relation that joins its parent and child tables
			string relationName = null;
			if (SchemaTableName == "C1_DATAEXPRESS_COMPOSITE") {
				XmlDocument doc = new XmlDocument();
				doc.LoadXml(SerializedSchemaXML);
				relationName = doc.DocumentElement.GetAttribute("RelationName");
			}
			ConnectionComponent.DataSet.AddTableView(TableViewName, SchemaTableName, relationName);
		}

		public DataTable DataTable { get { return ConnectionComponent.DataSet.GetTableView(TableViewName).DataTable; } }

		bool IListSource.ContainsListCollection { get { return false; } }

		IList IListSource.GetList() {
			return DataTable.DefaultView;
		}
	}

	public class C1ExpressView : C1ExpressComponent {
		public C1ExpressTable ExpressTableComponent { get; set; }
		public string FullTableName { get; set; }
	}
}
