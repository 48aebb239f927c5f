using System.Drawing;
using System.Windows.Forms;
using Xunit;

namespace JalroZa.Tests
{
    public class Port3500Tests
    {
        [Fact]
        public void PMovesTheStarToTheMapPixelAndMShowsTheMessageIcon()
        {
            Form1 form = App.Start();
            try
            {
                // A connection reset by its sender does not end the channel.
                App.Send(3500, "p10,:10,", reset: true);
                // Each part carries one character more, which is dropped.
                App.Send(3500, "p800,:770,");
                Assert.Equal(new Point(120, 150), App.Get<PictureBox>(form, "pStar").Location);
                App.Send(3500, "p700?:640?");
                Assert.Equal(new Point(20, 20), App.Get<PictureBox>(form, "pStar").Location);
                Assert.False(App.Get<PictureBox>(form, "messagePicture").Visible);
                App.Send(3500, "mCome to the gate");
                Assert.True(App.Get<PictureBox>(form, "messagePicture").Visible);
            }
            finally { App.Stop(form); }
        }
    }
}
