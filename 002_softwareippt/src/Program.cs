using System;
using System.IO;
using System.Windows.Forms;
using IpptCtrl;

namespace software_ippt {
	static class Program {
		/// <summary>
		/// Shows the Network Setting dialog with the texts of lang_en.ini beside the program, or
		/// of the language file given as the first argument, and writes both addresses on OK.
		/// </summary>
		[STAThread]
		static void Main( string[] args ) {
			string lLangFile = ( args.Length > 0 ) ? args[0] : Path.Combine( AppDomain.CurrentDomain.BaseDirectory, "lang_en.ini" );

			NetworkConfigUI2 lDialog = new NetworkConfigUI2();
			lDialog.InitializeLanguageSet( new CLangController( lLangFile ) );
			if ( lDialog.ShowDialog() == DialogResult.OK ) {
				Console.WriteLine( lDialog.mIpAddress );
				Console.WriteLine( lDialog.mIpAddress_2nd );
			}
		}
	}
}
