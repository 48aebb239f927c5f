using System.Drawing;
using System.Net.Sockets;
using System.Text;
using System.Windows.Forms;
using Xunit;

namespace JalroZa.Tests
{
    public class Port3500Tests
    {
        static void Send(string text)
        {
            using (TcpClient c = new TcpClient("127.0.0.1", 3500))
                c.GetStream().Write(Encoding.ASCII.GetBytes(text), 0, text.Length);
            App.Pump(300);
        }

        [Fact]
        public void PMovesTheStarToTheMapPixelAndMShowsTheMessageIcon()
        {
            Form1 form = App.Start();
            try
            {
                // Each part carries one character more, which is dropped.
                Send("p800,:770,");
                Assert.Equal(new Point(120, 150), App.Get<PictureBox>(form, "pStar").Location);
                Send("p700?:640?");
                Assert.Equal(new Point(20, 20), App.Get<PictureBox>(form, "pStar").Location);
                Assert.False(App.Get<PictureBox>(form, "messagePicture").Visible);
                Send("mCome to the gate");
                Assert.True(App.Get<PictureBox>(form, "messagePicture").Visible);
            }
            finally { App.Stop(form); }
        }
    }
}
