/*
 * Starts the program: runs a TWinForm's message loop until it closes.
 */
namespace WinForm {
	using System;
	using System.Windows.Forms;

	public class TProgram {
		[STAThread]
		static void Main() {
			Application.Run(new TWinForm());
		}
	}
}
