/*
 * Runs frmMain as the application's main form on an STA thread.
 */
using System;
using System.Windows.Forms;

namespace WinClientExample
{
	static class Program
	{
		[STAThread]
		static void Main()
		{
			Application.Run(new frmMain());
		}
	}
}
