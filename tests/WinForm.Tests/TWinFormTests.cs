namespace WinForm.Tests {
	using System;
	using System.Data;
	using System.IO;
	using System.Linq;
	using System.Reflection;
	using System.Windows.Forms;
	using C1.Data.Express;
	using Xunit;

	// The form's message boxes and file dialogs are modal, so the tests call the public methods
	// that the event handlers call, on a form created as the start creates it.
	public class TWinFormTests : IDisposable {
		private TWinForm FForm = new TWinForm();

		public void Dispose() {
			FForm.Dispose();
		}

		private T Field<T>(string name) {
			return (T)typeof(TWinForm).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(FForm);
		}

		private DataSet Storage {
			get { return Field<C1ExpressConnection>("C1ExpressConnection1").DataSet.StorageDataSet; }
		}

		private CheckBox Box(string name) {
			return (CheckBox)FForm.Controls.Find(name, true)[0];
		}

		// the column's values in the table view of the named table component, in view order
		private string[] View(string component, string column = "CustomerID") {
			return Field<C1ExpressTable>(component).DataTable.Rows.Cast<DataRow>().Select(r => r[column].ToString()).ToArray();
		}

		private void AssertSplit() {
			Assert.Equal(new[] { "ALFKI", "ANATR", "BERGS" }, View("C1ExpressTable1"));
			Assert.Equal(new[] { "ALFKI", "ALFKI", "ANATR", "BERGS", "BERGS" }, View("C1ExpressTable2"));
			Assert.Equal(new[] { "CACTU", "CHOPS", "CHOPS" }, View("C1ExpressTable4"));
			Assert.Equal(new[] { "10521", "10254", "10370" }, View("C1ExpressTable4", "OrderID"));
		}

		private void AssertEveryRow() {
			Assert.Equal(6, View("C1ExpressTable1").Length);
			Assert.Equal(8, View("C1ExpressTable2").Length);
			Assert.Equal(8, View("C1ExpressTable4").Length);
		}

		[Fact]
		public void FirstActivationFill_SplitsCustomersAtC() {
			FForm.FillC1DataSet(true);
			AssertSplit();
			
			// from a working folder where nothing can be written under the drive root's name, as
			// for a user without rights to the root
			string dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
			Directory.CreateDirectory(Path.Combine(dir, "c:\\tttt.c1dscm"));
			string cwd = Environment.CurrentDirectory;
			Environment.CurrentDirectory = dir;
			try {
				FForm.FillC1DataSet(true);
			}
			finally {
				Environment.CurrentDirectory = cwd;
				Directory.Delete(dir, true);
			}
			AssertSplit();
		}

		[Fact]
		public void FillWithoutFilter_GivesEveryRow_AndNoCompositeRowForCustomerWithoutOrders() {
			FForm.FillC1DataSet(true);
			FForm.FillC1DataSet(false);
			AssertEveryRow();
			Assert.Contains("FRANS", View("C1ExpressTable1"));
			Assert.DoesNotContain("FRANS", View("C1ExpressTable4"));
		}

		[Fact]
		public void FromC1ToADO_CopiesStorage_Independently() {
			FForm.FillC1DataSet(true);
			FForm.FromC1ToADO();
			Assert.Equal(6, FForm.FAdoDataSet.Tables["Customers"].Rows.Count);
			Assert.Equal(8, FForm.FAdoDataSet.Tables["Orders"].Rows.Count);
			FForm.FAdoDataSet.Tables["Customers"].Rows[0]["City"] = "Hamburg";
			Assert.Equal("Berlin", Storage.Tables["Customers"].Rows[0]["City"]);
		}

		[Fact]
		public void FromADOToC1_Syncronized_CarriesEdits_AndSplitsAgain() {
			FForm.FillC1DataSet(true);
			FForm.FromC1ToADO();
			FForm.FAdoDataSet.Tables["Customers"].Rows.Find("ALFKI")["City"] = "Hamburg";
			FForm.FromADOToC1();
			AssertSplit();
			Assert.Equal("Hamburg", Storage.Tables["Customers"].Rows.Find("ALFKI")["City"]);
			Assert.Equal("Hamburg", View("C1ExpressTable1", "City")[0]);
		}

		[Fact]
		public void FromADOToC1_AlternativeSyncronization_GivesSameCompositeRows() {
			FForm.FillC1DataSet(true);
			FForm.FromC1ToADO();
			Box("CheckBox3").Checked = true;
			FForm.FromADOToC1();
			AssertSplit();
		}

		[Fact]
		public void FromADOToC1_NotSyncronized_LeavesEveryRowInEveryView() {
			FForm.FillC1DataSet(true);
			FForm.FromC1ToADO();
			Box("CheckBox2").Checked = false;
			FForm.FromADOToC1();
			AssertEveryRow();
		}

		[Fact]
		public void SavedXml_RestoredIntoViews() {
			string file = Path.GetTempFileName();
			try {
				FForm.FillC1DataSet(false);
				Storage.Tables["Customers"].Rows.Find("CACTU")["City"] = "Rosario";
				// as "Save to XML" writes it
				Storage.WriteXml(file, XmlWriteMode.WriteSchema);
				FForm.FillC1DataSet(true);
				
				// as "Restore from XML" reads it while the grids show the C1 data set
				FForm.FAdoDataSet = new DataSet();
				FForm.FAdoDataSet.ReadXml(file, XmlReadMode.ReadSchema);
				FForm.FromADOToC1();
				AssertSplit();
				Assert.Equal("Rosario", View("C1ExpressTable4", "City")[0]);
			}
			finally {
				File.Delete(file);
			}
		}
	}
}
