using System.Windows.Forms;

namespace DiskSpaceViewer
{
	/// <summary>
	/// About box
	/// </summary>
	/// <remarks></remarks>
	public partial class AboutBox : System.Windows.Forms.Form
	{
		/// <summary>
		/// Ctor: shows the program's name and version as the program itself gives them
		/// </summary>
		/// <remarks></remarks>
		public AboutBox()
		{
			this.InitializeComponent();
			lblProduct.Text = Application.ProductName + "\nVersion " + Application.ProductVersion;
		}
	}

}
