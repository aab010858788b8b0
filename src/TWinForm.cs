/*
 * Shows Customers and Orders from a database through C1 express tables, and lets the user switch
 * the grids between that C1 data set and an ADO.NET DataSet copy. It can also save the C1 storage
 * data set to XML and restore one from XML. FAdoBound records which source the grids show, and the
 * radio handlers use it to skip needless rebinding. Nothing is filled at load: the first Activated
 * event fills and binds. The radio and checkbox handlers do nothing until the connection's DataSet
 * reports Filled.
 */
namespace WinForm {
	using System;
	using System.Data;
	using System.Windows.Forms;
	using System.Collections;
	using System.Drawing;
	using System.ComponentModel;
	using System.Resources;
	using C1.Data;
	using System.Collections.Generic;
	using C1.Data.Express;
	using System.IO;
	using System.Globalization;
	using System.Xml;
	using System.Runtime.Serialization;

	/// <summary>
	/// Summary description for TWinForm.
	/// </summary>
	public class TWinForm : System.Windows.Forms.Form {
		private System.ComponentModel.Container Components;
		private System.Windows.Forms.TabControl TabControl1;
		private System.Windows.Forms.TabPage TabPage1;
		private System.Windows.Forms.TabPage TabPage2;
		private System.Windows.Forms.DataGrid DataGrid1;
		private System.Windows.Forms.DataGrid DataGrid2;
		private System.Windows.Forms.DataGrid DataGrid3;
		private System.Windows.Forms.GroupBox GroupBox1;
		private System.Windows.Forms.RadioButton RadioButton1;
		private System.Windows.Forms.RadioButton RadioButton2;
		private System.Windows.Forms.Button Button1;
		private System.Windows.Forms.Button Button2;
		private System.Windows.Forms.CheckBox CheckBox1;
		private System.Windows.Forms.CheckBox CheckBox2;
		private System.Windows.Forms.CheckBox CheckBox3;
		private System.Windows.Forms.SaveFileDialog SaveFileDialog1;
		private System.Windows.Forms.OpenFileDialog OpenFileDialog1;
		private C1.Data.Express.C1ExpressConnection C1ExpressConnection1;
		private C1.Data.Express.C1ExpressTable C1ExpressTable1;
		private C1.Data.Express.C1ExpressTable C1ExpressTable2;
		private C1.Data.Express.C1ExpressTable C1ExpressTable3;
		private C1.Data.Express.C1ExpressTable C1ExpressTable4;
		private C1.Data.Express.C1ExpressView C1ExpressView1;
		/// <summary>
		/// Null until FromC1ToADO copies the storage data set or Button2 reads a file.
		/// BindToADODataSet needs it to hold both a Customers and an Orders table.
		/// </summary>
		public System.Data.DataSet FAdoDataSet;
		/// <summary>
		/// Set on the first Activated event so the initial fill and bind run once, not on every
		/// later reactivation such as closing a dialog.
		/// </summary>
		public bool FIsActivated;
		/// <summary>
		/// Set only as the last step of BindToC1DataSet or BindToADODataSet, so it stays false if
		/// binding throws.
		/// </summary>
		public bool FAdoBound;
		
#region Designer generated code
		private void InitializeComponent()  {
			ResourceManager resources = new ResourceManager(typeof(TWinForm));
			this.TabControl1 = new System.Windows.Forms.TabControl();
			this.TabPage1 = new System.Windows.Forms.TabPage();
			this.GroupBox1 = new System.Windows.Forms.GroupBox();
			this.RadioButton2 = new System.Windows.Forms.RadioButton();
			this.RadioButton1 = new System.Windows.Forms.RadioButton();
			this.DataGrid2 = new System.Windows.Forms.DataGrid();
			this.DataGrid1 = new System.Windows.Forms.DataGrid();
			this.TabPage2 = new System.Windows.Forms.TabPage();
			this.DataGrid3 = new System.Windows.Forms.DataGrid();
			this.Button1 = new System.Windows.Forms.Button();
			this.Button2 = new System.Windows.Forms.Button();
			this.CheckBox1 = new System.Windows.Forms.CheckBox();
			this.CheckBox2 = new System.Windows.Forms.CheckBox();
			this.CheckBox3 = new System.Windows.Forms.CheckBox();
			this.SaveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
			this.OpenFileDialog1 = new System.Windows.Forms.OpenFileDialog();
			this.C1ExpressConnection1 = new C1.Data.Express.C1ExpressConnection();
			this.C1ExpressTable1 = new C1.Data.Express.C1ExpressTable();
			this.C1ExpressTable2 = new C1.Data.Express.C1ExpressTable();
			this.C1ExpressTable3 = new C1.Data.Express.C1ExpressTable();
			this.C1ExpressTable4 = new C1.Data.Express.C1ExpressTable();
			this.C1ExpressView1 = new C1.Data.Express.C1ExpressView();
			this.TabControl1.SuspendLayout();
			this.TabPage1.SuspendLayout();
			this.GroupBox1.SuspendLayout();
			((ISupportInitialize)(this.DataGrid2)).BeginInit();
			((ISupportInitialize)(this.DataGrid1)).BeginInit();
			this.TabPage2.SuspendLayout();
			((ISupportInitialize)(this.DataGrid3)).BeginInit();
			((ISupportInitialize)(this.C1ExpressConnection1)).BeginInit();
			((ISupportInitialize)(this.C1ExpressTable1)).BeginInit();
			((ISupportInitialize)(this.C1ExpressTable2)).BeginInit();
			((ISupportInitialize)(this.C1ExpressTable3)).BeginInit();
			((ISupportInitialize)(this.C1ExpressTable4)).BeginInit();
			((ISupportInitialize)(this.C1ExpressView1)).BeginInit();
			this.SuspendLayout();
			// 
			// TabControl1
			// 
			this.TabControl1.Controls.Add(this.TabPage1);
			this.TabControl1.Controls.Add(this.TabPage2);
			this.TabControl1.Location = new System.Drawing.Point(8, 8);
			this.TabControl1.Name = "TabControl1";
			this.TabControl1.SelectedIndex = 0;
			this.TabControl1.Size = new System.Drawing.Size(520, 328);
			this.TabControl1.TabIndex = 0;
			// 
			// TabPage1
			// 
			this.TabPage1.Controls.Add(this.GroupBox1);
			this.TabPage1.Controls.Add(this.DataGrid2);
			this.TabPage1.Controls.Add(this.DataGrid1);
			this.TabPage1.Location = new System.Drawing.Point(4, 22);
			this.TabPage1.Name = "TabPage1";
			this.TabPage1.Size = new System.Drawing.Size(512, 302);
			this.TabPage1.TabIndex = 0;
			this.TabPage1.Text = "Simple tables";
			// 
			// GroupBox1
			// 
			this.GroupBox1.Controls.Add(this.RadioButton2);
			this.GroupBox1.Controls.Add(this.RadioButton1);
			this.GroupBox1.Location = new System.Drawing.Point(16, 240);
			this.GroupBox1.Name = "GroupBox1";
			this.GroupBox1.Size = new System.Drawing.Size(360, 48);
			this.GroupBox1.TabIndex = 2;
			this.GroupBox1.TabStop = false;
			this.GroupBox1.Text = "Grids bound to";
			// 
			// RadioButton2
			// 
			this.RadioButton2.Location = new System.Drawing.Point(208, 16);
			this.RadioButton2.Name = "RadioButton2";
			this.RadioButton2.Size = new System.Drawing.Size(128, 24);
			this.RadioButton2.TabIndex = 1;
			this.RadioButton2.Text = "ADO.NET data set";
			this.RadioButton2.CheckedChanged += new System.EventHandler(this.RadioButton2_CheckedChanged);
			// 
			// RadioButton1
			// 
			this.RadioButton1.Checked = true;
			this.RadioButton1.Location = new System.Drawing.Point(16, 16);
			this.RadioButton1.Name = "RadioButton1";
			this.RadioButton1.Size = new System.Drawing.Size(144, 24);
			this.RadioButton1.TabIndex = 0;
			this.RadioButton1.TabStop = true;
			this.RadioButton1.Text = "C1DataObjects dataset";
			this.RadioButton1.CheckedChanged += new System.EventHandler(this.RadioButton1_CheckedChanged);
			// 
			// DataGrid2
			// 
			this.DataGrid2.CaptionText = "Orders";
			this.DataGrid2.DataMember = "";
			this.DataGrid2.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.DataGrid2.Location = new System.Drawing.Point(8, 120);
			this.DataGrid2.Name = "DataGrid2";
			this.DataGrid2.Size = new System.Drawing.Size(496, 112);
			this.DataGrid2.TabIndex = 1;
			// 
			// DataGrid1
			// 
			this.DataGrid1.CaptionText = "Customers";
			this.DataGrid1.DataMember = "";
			this.DataGrid1.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.DataGrid1.Location = new System.Drawing.Point(8, 8);
			this.DataGrid1.Name = "DataGrid1";
			this.DataGrid1.Size = new System.Drawing.Size(496, 112);
			this.DataGrid1.TabIndex = 0;
			// 
			// TabPage2
			// 
			this.TabPage2.Controls.Add(this.DataGrid3);
			this.TabPage2.Location = new System.Drawing.Point(4, 22);
			this.TabPage2.Name = "TabPage2";
			this.TabPage2.Size = new System.Drawing.Size(512, 302);
			this.TabPage2.TabIndex = 1;
			this.TabPage2.Text = "Composite table";
			// 
			// DataGrid3
			// 
			this.DataGrid3.CaptionText = "CustomersOrders";
			this.DataGrid3.DataMember = "";
			this.DataGrid3.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.DataGrid3.Location = new System.Drawing.Point(8, 8);
			this.DataGrid3.Name = "DataGrid3";
			this.DataGrid3.Size = new System.Drawing.Size(496, 248);
			this.DataGrid3.TabIndex = 0;
			// 
			// Button1
			// 
			this.Button1.Location = new System.Drawing.Point(312, 344);
			this.Button1.Name = "Button1";
			this.Button1.Size = new System.Drawing.Size(96, 23);
			this.Button1.TabIndex = 2;
			this.Button1.Text = "Save to XML";
			this.Button1.Click += new System.EventHandler(this.Button1_Click);
			// 
			// Button2
			// 
			this.Button2.Location = new System.Drawing.Point(416, 344);
			this.Button2.Name = "Button2";
			this.Button2.Size = new System.Drawing.Size(112, 23);
			this.Button2.TabIndex = 3;
			this.Button2.Text = "Restore from XML";
			this.Button2.Click += new System.EventHandler(this.Button2_Click);
			// 
			// CheckBox1
			// 
			this.CheckBox1.Checked = true;
			this.CheckBox1.CheckState = System.Windows.Forms.CheckState.Checked;
			this.CheckBox1.Location = new System.Drawing.Point(8, 376);
			this.CheckBox1.Name = "CheckBox1";
			this.CheckBox1.Size = new System.Drawing.Size(152, 24);
			this.CheckBox1.TabIndex = 4;
			this.CheckBox1.Text = "Filter rows in C1DataSet";
			this.CheckBox1.CheckedChanged += new System.EventHandler(this.CheckBox1_CheckedChanged);
			// 
			// CheckBox2
			// 
			this.CheckBox2.Checked = true;
			this.CheckBox2.CheckState = System.Windows.Forms.CheckState.Checked;
			this.CheckBox2.Location = new System.Drawing.Point(176, 376);
			this.CheckBox2.Name = "CheckBox2";
			this.CheckBox2.Size = new System.Drawing.Size(160, 24);
			this.CheckBox2.TabIndex = 5;
			this.CheckBox2.Text = "Syncronize filtering";
			// 
			// CheckBox3
			// 
			this.CheckBox3.Location = new System.Drawing.Point(360, 376);
			this.CheckBox3.Name = "CheckBox3";
			this.CheckBox3.Size = new System.Drawing.Size(160, 24);
			this.CheckBox3.TabIndex = 6;
			this.CheckBox3.Text = "Alternative syncronization";
			// 
			// SaveFileDialog1
			// 
			this.SaveFileDialog1.DefaultExt = "xml";
			this.SaveFileDialog1.FileName = "adoDataSet";
			this.SaveFileDialog1.Filter = "XML files|*.xml|All files|*.*";
			this.SaveFileDialog1.Title = "Save ADO.NET data set as";
			// 
			// OpenFileDialog1
			// 
			this.OpenFileDialog1.DefaultExt = "xml";
			this.OpenFileDialog1.Filter = "XML files|*.xml|All files|*.*";
			this.OpenFileDialog1.Title = "Restore ADO.NET data set from";
			// 
			// C1ExpressConnection1
			// 
			this.C1ExpressConnection1.BindingContextCtrl = this;
			this.C1ExpressConnection1.ConnectionString = "Provider=Microsoft.Jet.OLEDB.4.0;Password=\"\";User ID=Admin;Data Source=C:\\Program" +
				" Files\\ComponentOne Studio.NET\\common\\Nwind.mdb;Mode=Share Deny None;Extended Pr" +
				"operties=\"\";Jet OLEDB:System database=\"\";Jet OLEDB:Registry Path=\"\";Jet OLEDB:Datab" +
				"ase Password=\"\";Jet OLEDB:Engine Type=5;Jet OLEDB:Database Locking Mode=0;Jet OLE" +
				"DB:Global Partial Bulk Ops=2;Jet OLEDB:Global Bulk Transactions=1;Jet OLEDB:New Da" +
				"tabase Password=\"\";Jet OLEDB:Create System Database=False;Jet OLEDB:Encrypt Datab" +
				"ase=False;Jet OLEDB:Don\'t Copy Locale on Compact=False;Jet OLEDB:Compact Without Re" +
				"plica Repair=False;Jet OLEDB:SFP=False";
			this.C1ExpressConnection1.Locale = new System.Globalization.CultureInfo("en-US");
			this.C1ExpressConnection1.SerializedRelations = "<?xml version=\"1.0\"?><SerializedExpressRelations><Relations><SerializedExpressRelation" +
				" RelationName=\"Customers - Orders\" ParentName=\"Customers\" ChildName=\"Orders\" /></Relati" +
				"ons></SerializedExpressRelations>";
			this.C1ExpressConnection1.SerializedSchemaXML = this.C1ExpressConnection1.GetSchemaFromResources(resources, "C1ExpressConnection1", this);
			// 
			// C1ExpressTable1
			// 
			this.C1ExpressTable1.BindingContextCtrl = this;
			this.C1ExpressTable1.ConnectionComponent = this.C1ExpressConnection1;
			this.C1ExpressTable1.ConnectionString = "";
			this.C1ExpressTable1.FullComponentName = "TWinForm.C1ExpressTable1";
			this.C1ExpressTable1.SchemaTableName = "Customers";
			this.C1ExpressTable1.TableViewName = "Customers";
			this.C1ExpressTable1.SerializedSchemaXML = this.C1ExpressTable1.GetSchemaFromResources(resources, "C1ExpressTable1", this);
			// 
			// C1ExpressTable2
			// 
			this.C1ExpressTable2.BindingContextCtrl = this;
			this.C1ExpressTable2.ConnectionComponent = this.C1ExpressConnection1;
			this.C1ExpressTable2.ConnectionString = "";
			this.C1ExpressTable2.FullComponentName = "TWinForm.C1ExpressTable2";
			this.C1ExpressTable2.SchemaTableName = "Orders";
			this.C1ExpressTable2.TableViewName = "Orders";
			this.C1ExpressTable2.SerializedSchemaXML = this.C1ExpressTable2.GetSchemaFromResources(resources, "C1ExpressTable2", this);
			// 
			// C1ExpressTable3
			// 
			this.C1ExpressTable3.BindingContextCtrl = this;
			this.C1ExpressTable3.ConnectionComponent = this.C1ExpressConnection1;
			this.C1ExpressTable3.ConnectionString = "";
			this.C1ExpressTable3.FullComponentName = "TWinForm.C1ExpressTable3";
			this.C1ExpressTable3.SchemaTableName = "Employees";
			this.C1ExpressTable3.TableViewName = "Employees";
			this.C1ExpressTable3.SerializedSchemaXML = this.C1ExpressTable3.GetSchemaFromResources(resources, "C1ExpressTable3", this);
			// 
			// C1ExpressTable4
			// 
			this.C1ExpressTable4.BindingContextCtrl = this;
			this.C1ExpressTable4.ConnectionComponent = this.C1ExpressConnection1;
			this.C1ExpressTable4.ConnectionString = "";
			this.C1ExpressTable4.FullComponentName = "TWinForm.C1ExpressTable4";
			this.C1ExpressTable4.SchemaTableName = "C1_DATAEXPRESS_COMPOSITE";
			this.C1ExpressTable4.TableNameChanged = true;
			this.C1ExpressTable4.TableViewName = "CustomersOrders";
			this.C1ExpressTable4.SerializedSchemaXML = this.C1ExpressTable4.GetSchemaFromResources(resources, "C1ExpressTable4", this);
			// 
			// C1ExpressView1
			// 
			this.C1ExpressView1.BindingContextCtrl = this;
			this.C1ExpressView1.ExpressTableComponent = null;
			this.C1ExpressView1.FullTableName = "TWinForm.";
			// 
			// TWinForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(536, 411);
			this.Controls.Add(this.CheckBox3);
			this.Controls.Add(this.CheckBox2);
			this.Controls.Add(this.CheckBox1);
			this.Controls.Add(this.Button2);
			this.Controls.Add(this.Button1);
			this.Controls.Add(this.TabControl1);
			this.Name = "TWinForm";
			this.Text = "WinForm";
			this.Load += new System.EventHandler(this.TWinForm_Load);
			this.Activated += new System.EventHandler(this.TWinForm_Activated);
			this.TabControl1.ResumeLayout(false);
			this.TabPage1.ResumeLayout(false);
			this.GroupBox1.ResumeLayout(false);
			((ISupportInitialize)(this.DataGrid2)).EndInit();
			((ISupportInitialize)(this.DataGrid1)).EndInit();
			this.TabPage2.ResumeLayout(false);
			((ISupportInitialize)(this.DataGrid3)).EndInit();
			((ISupportInitialize)(this.C1ExpressConnection1)).EndInit();
			((ISupportInitialize)(this.C1ExpressTable1)).EndInit();
			((ISupportInitialize)(this.C1ExpressTable2)).EndInit();
			((ISupportInitialize)(this.C1ExpressTable3)).EndInit();
			((ISupportInitialize)(this.C1ExpressTable4)).EndInit();
			((ISupportInitialize)(this.C1ExpressView1)).EndInit();
			this.ResumeLayout(false);
		}
#endregion		
		
		void CheckBox1_CheckedChanged(object sender, System.EventArgs e)  {
			// Refilling rebuilds the table views with or without the filters. Setting RadioButton1
			// afterwards does not rebind twice, because BindToC1DataSet has already cleared
			// FAdoBound.
			if (C1ExpressConnection1.DataSet.Filled) {
				// filter the C1DataSet
				this.FillC1DataSet(CheckBox1.Checked);
				
				// make the C1DataSet the current data source
				BindToC1DataSet();
				
				// reflect the active data source
				this.RadioButton1.Checked = true;
			}
		}
		
		void Button1_Click(object sender, System.EventArgs e)  {
			// The schema is written with the data so Button2 can read it back with
			// XmlReadMode.ReadSchema.
			if (this.SaveFileDialog1.ShowDialog(this) == DialogResult.OK)
				// save the data set
				C1ExpressConnection1.DataSet.StorageDataSet.WriteXml(SaveFileDialog1.FileName, XmlWriteMode.WriteSchema);
		}
		
		void RadioButton1_CheckedChanged(object sender, System.EventArgs e)  {
			// check if we need to change the active data source
			if (C1ExpressConnection1.DataSet.Filled && RadioButton1.Checked && this.FAdoBound) {
				// synchronize the data sets
				FromADOToC1();
				// Copying first carries edits made in the ADO grids into the C1 storage before the
				// C1 views are shown.
				BindToC1DataSet();
			}
		}
		
		void RadioButton2_CheckedChanged(object sender, System.EventArgs e)  {
			// check if we need to change the active data source
			if (C1ExpressConnection1.DataSet.Filled && RadioButton2.Checked && !this.FAdoBound) {
				// synchronize the data sets
				FromC1ToADO();
				// Only DataGrid1 and DataGrid2 are rebound; DataGrid3 stays on C1ExpressTable4.
				BindToADODataSet();
			}
		}
		
		void Button2_Click(object sender, System.EventArgs e)  {
			if (OpenFileDialog1.ShowDialog(this) == DialogResult.OK)
				try {
					// create ADO.NET data set
					FAdoDataSet = new DataSet();
					
					// read the data
					XmlReaderSettings settings = new XmlReaderSettings();
					// DTDs are refused and no resolver is set, so reading the file cannot pull in
					// external entities or resources.
					settings.DtdProcessing = DtdProcessing.Prohibit;
					settings.XmlResolver = null;
					using (XmlReader reader = XmlReader.Create(OpenFileDialog1.FileName, settings))
						FAdoDataSet.ReadXml(reader, XmlReadMode.ReadSchema);
					
					// rebind the ADO.NET data set if it is the active data source, otherwise refill C1DataSet
					if (this.FAdoBound)
						BindToADODataSet();
					else {
						// When C1 is the active source, the file's rows replace the C1 storage at
						// once. When ADO is active, they reach C1 only on the next switch back.
						FromADOToC1();
						BindToC1DataSet();
					}
				}
				catch (System.Exception E) {
					// Also catches failures from the rebinding, such as a file lacking a Customers
					// table. By then FAdoDataSet has already been replaced by the new data set.
					MessageBox.Show(this, E.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
		}
		
		void TWinForm_Activated(object sender, System.EventArgs e)  {
			if (!this.FIsActivated) {
				//this is a workaround
				//currently C1ExpressConnection does not fill dataset on loading form
				FIsActivated = true;
				
				//fill dataset
				FillC1DataSet(true);
				
				//bind to dataset
				BindToC1DataSet();
				// Takes focus back after the message box shown by BindToC1DataSet.
				Focus();
			}
		}
		
		void TWinForm_Load(object sender, System.EventArgs e)  {
			
		}
		
		protected override void Dispose( bool Disposing ) { 
			if (Disposing) {
				if (Components != null)
					Components.Dispose();
			} 
			base.Dispose(Disposing);
		} 
		public TWinForm() {
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			
			FAdoBound = false;
			FAdoDataSet = null;
			FIsActivated = false;
		} 
		
		
		/// <summary>
		/// With filter true, Customers and Orders keep rows whose CustomerID sorts before "C" (for
		/// example "BONAP" but not "CACTU"), and the composite view keeps the rest. With filter
		/// false, the condition list is empty.
		/// </summary>
		public void FillC1DataSet(bool filter) {
			FilterConditions filters = new FilterConditions();
			
			if (filter)  {
				C1ExpressConnection1.DataSet.Schema.Save(Path.Combine(Path.GetTempPath(), "tttt.c1dscm"));
				FilterCondition fc;
				// set filters on primary table views
				fc = new FilterCondition(C1ExpressConnection1.DataSet, "Customers", "[CustomerID] < 'C'");
				filters.Add(fc);
				fc = new FilterCondition(C1ExpressConnection1.DataSet, "Orders", "[CustomerID] < 'C'");
				filters.Add(fc);
				
				// set filter on composite table view
				fc = new FilterCondition(C1ExpressConnection1.DataSet, "CustomersOrders", "[CustomerID] >= 'C'");
				filters.Add(fc);
			}
			// fill the data set
			C1ExpressConnection1.DataSet.Fill(filters, false);
		}
		
		public void BindToC1DataSet() {
			// bind the grids to the C1DataSet
			DataGrid1.DataSource = null;
			DataGrid1.DataSource = C1ExpressTable1;
			DataGrid2.DataSource = null;
			DataGrid2.DataSource = C1ExpressTable2;
			DataGrid3.DataSource = null;
			DataGrid3.DataSource = C1ExpressTable4;
			
			MessageBox.Show(this, "Bound to C1DataObjects. Row counts in table views: Customers: " + C1ExpressTable1.DataTable.Rows.Count.ToString()+ " Orders: " + C1ExpressTable2.DataTable.Rows.Count.ToString()+ " CustomersOrders: " + C1ExpressTable4.DataTable.Rows.Count.ToString());
			FAdoBound = false;
		}
		
		public void BindToADODataSet() {
			// bind the grids to the ADO.NET data set
			DataGrid1.DataSource = null;
			DataGrid1.DataSource = FAdoDataSet;
			DataGrid1.DataMember = "Customers";
			DataGrid2.DataSource = null;
			DataGrid2.DataSource = FAdoDataSet;
			DataGrid2.DataMember = "Orders";
			
			// inform user
			MessageBox.Show(this, "Bound to ADO.NET data set. Row counts in tables: Customers: " + FAdoDataSet.Tables["Customers"].Rows.Count.ToString()+ " Orders: " + FAdoDataSet.Tables["Orders"].Rows.Count.ToString());
			
			FAdoBound = true;
		}
		
		public void FromADOToC1() {
			// synchronize the C1DataSet to the data from the ADO.NET data set
			int i = 0;
			ArrayList lst = null;
			ArrayList lstFiltered = null;
			C1DataRow[] childrows;
			// Begin and End bracket the storage replacement; the finally block makes End run even
			// if Merge or the filtering throws.
			C1ExpressConnection1.DataSet.StorageChangeBegin();
			try {
				// Clear then Merge replaces the storage rows with the ADO rows, matched by table
				// name.
				C1ExpressConnection1.DataSet.StorageDataSet.Clear();
				C1ExpressConnection1.DataSet.StorageDataSet.Merge(FAdoDataSet);
				C1ExpressConnection1.DataSet.StorageChanged(true);
				C1DataRow[] compositeRow = null;
			
				// Views are reset by hand only when both filtering and synchronization are
				// checked. Otherwise no view rows are set here.
				if (CheckBox1.Checked && CheckBox2.Checked) {
					// copy from "Customers"
					lst = C1ExpressConnection1.DataSet.GetDefaultTableViewRows("Customers");
					lstFiltered = new ArrayList();
					// Repeats the fill filter in code, for example "ANTON" is kept and "CHOPS"
					// dropped.
					for (i = 0; i <= lst.Count - 1; i++)
						if (string.Compare((lst[i] as C1DataRow)["CustomerID"].ToString(), "C") < 0)
							lstFiltered.Add(lst[i]);
					this.C1ExpressConnection1.DataSet.SetTableViewRows("Customers", lstFiltered, "");
				
					// copy from "Orders"
					lst = C1ExpressConnection1.DataSet.GetDefaultTableViewRows("Orders");
					lstFiltered = new ArrayList();
					for (i = 0; i <= lst.Count - 1; i++)
						if (string.Compare((lst[i] as C1DataRow)["CustomerID"].ToString(), "C") < 0)
							lstFiltered.Add(lst[i]);
					this.C1ExpressConnection1.DataSet.SetTableViewRows("Orders", lstFiltered, "");
				
					// copy from "CustomersOrders"
					lstFiltered = new ArrayList();
					if (!CheckBox3.Checked) {
						lst = C1ExpressConnection1.DataSet.GetDefaultTableViewRows("CustomersOrders");
						for (i = 0; i <= lst.Count - 1; i++) {
							// Each default composite row is a list whose first element is the
							// Customers row.
							IList row = lst[i] as IList;
							if (string.Compare((row[0] as C1DataRow)["CustomerID"].ToString(), "C") >= 0)
								lstFiltered.Add(row);
						}
					}
					else {
						C1DataTable tbl = C1ExpressConnection1.DataSet.Tables["Customers"];
						for (i = 0; i <= tbl.Rows.Count - 1; i++) {
							C1DataRow dr = tbl.Rows[i];
							if (string.Compare(dr["CustomerID"].ToString(), "C") >= 0) {
								// Uses the relation declared in SerializedRelations. A customer
								// with no orders adds no composite row, and a null result gives a
								// loop bound of -1, so zero passes.
								childrows = dr.GetChildRows("Customers - Orders");
								for (int j = 0; j <= ((childrows != null)?childrows.Length:0) - 1; j++) {
									// construct the composite row from the parent and the child row
									compositeRow = new C1DataRow[2];
									compositeRow[0] = dr;
									compositeRow[1] = childrows[j];
								
									// put it to the composite row list
									lstFiltered.Add(compositeRow);
								}
							}
						}
					}
					C1ExpressConnection1.DataSet.SetTableViewRows("CustomersOrders", lstFiltered, "");
				}
			}
			finally {
				C1ExpressConnection1.DataSet.StorageChangeEnd();
			}
		}
		
		public void FromC1ToADO() {
			// Copy gives an independent data set, so edits in the ADO grids stay out of the C1
			// storage until FromADOToC1 merges them back.
			FAdoDataSet = C1ExpressConnection1.DataSet.StorageDataSet.Copy();
		} 
	}
}
