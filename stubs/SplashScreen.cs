// Stand-in for WPF's System.Windows.SplashScreen, whose Mono build throws NotImplementedException
// from its constructor: it shows an image file in a borderless window centred on the screen.
using System.Drawing;
using System.Windows.Forms;

namespace System.Windows
{
	public sealed class SplashScreen
	{
		private readonly string file;
		private Form window;

		public SplashScreen(string file)
		{
			this.file = file;
		}

		public void Show(bool autoClose)
		{
			Image image = Image.FromFile(file);
			window = new Form();
			window.FormBorderStyle = FormBorderStyle.None;
			window.StartPosition = FormStartPosition.CenterScreen;
			window.ShowInTaskbar = false;
			window.ClientSize = image.Size;
			window.BackgroundImage = image;
			window.Show();
			Application.DoEvents();
		}

		public void Close(TimeSpan fadeoutDuration)
		{
			window.Close();
		}
	}
}
