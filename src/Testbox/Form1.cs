/*
 * Windows Forms window that initializes its controls on construction and can dispose its component
 * container.
 */
using System.Windows.Forms;

namespace Testbox
{
	public partial class Form1 : Form
	{
		public Form1()
		{
			InitializeComponent();
		}

		private void ReleaseComponents()
		{
			if (components != null)
			{
				components.Dispose();
			}
		}
	}
}
