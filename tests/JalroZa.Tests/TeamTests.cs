/*
 * Drives the team features of a logged-in program: log-in, teammate positions sent to port 3000,
 * messages between users and the emergency call. xUnit creates one LoggedIn for the whole class,
 * so every test shares the same window, Form2 and team list. Each test therefore reopens the Form2
 * panel it needs rather than relying on another test's state.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace JalroZa.Tests
{
    /// <summary>
    /// One program logged in as mehmet through Form2's Auth panel, to the team server stand-in
    /// (stubs/start.sh; accounts in stubs/accounts.txt). Port 3000 stays this program's for the run.
    /// </summary>
    public class LoggedIn : IDisposable
    {
        /// <summary>
        /// Started in the field initializer, so the window exists before the constructor reads its
        /// form2 member.
        /// </summary>
        public readonly Form1 Form = App.Start();
        public readonly Form2 Form2;

        public LoggedIn()
        {
            Form2 = App.Get<Form2>(Form, "form2");
            Form2.Show();
            // Opens the Auth panel, which holds the username and password boxes filled below.
            App.Get<MenuItem>(Form2, "menuItem1").PerformClick();
            App.Get<TextBox>(Form2, "username").Text = "mehmet";
            App.Get<TextBox>(Form2, "password").Text = "mehmet123";
            App.Click(App.Get<Button>(Form2, "button1"));
            // Lets the server's reply and the team list arrive before any test reads them.
            App.Pump(1000);
        }

        public void Dispose() { App.Stop(Form); }
    }

    public class TeamTests : IClassFixture<LoggedIn>
    {
        readonly LoggedIn team;
        public TeamTests(LoggedIn team) { this.team = team; }

        [Fact]
        public void LogInBringsTheTeamAndAWrongPasswordIsRefused()
        {
            // The log-in brought four users: the logged-in account is first, and index 1 holds
            // userID 1.
            Assert.Equal(4, App.Get<int>(team.Form, "usersNumber"));
            Array users = App.Get<Array>(team.Form, "users");
            Assert.Equal("mehmet", App.Get<string>(users.GetValue(0), "username"));
            Assert.Equal(1, App.Get<int>(users.GetValue(1), "userID"));

            team.Form2.Show();
            App.Get<MenuItem>(team.Form2, "menuItem1").PerformClick();
            Button ok = App.Get<Button>(team.Form2, "button1");
            // Empty boxes draw a warning, while the refused password below waits up to 1500 ms for
            // the server's answer.
            Assert.Equal(new[] { "Warning: Please fill the boxes" }, App.Answering(DialogResult.OK, () => App.Click(ok)));
            App.Get<TextBox>(team.Form2, "username").Text = "mehmet";
            App.Get<TextBox>(team.Form2, "password").Text = "guess";
            Assert.Equal(new[] { "Error: Incorrect Username or Password" }, App.Answering(DialogResult.OK, () => App.Click(ok), 1500));
            Assert.Equal(4, App.Get<int>(team.Form, "usersNumber"));
        }

        [Fact]
        public void TeammatesMoveAsTheirPositionsArrive()
        {
            // A connection reset by its sender is dropped, and the listener goes on.
            App.Send(3000, "p|1,117700,143500", reset: true);
            // Each entry after a | is userID, longitude, latitude. At two pixels per unit around
            // (120, 150), 118010, 143640 lands on (138, 130) and 117990, 143615 on (98, 180).
            App.Send(3000, "p|1,118010,143640|3,117990,143615");
            // ayse (1) and zeynep (3) are users 1 and 2: on Cafe Central and Star Cinema.
            Assert.Equal(new Point(138, 130), App.Get<PictureBox[]>(team.Form, "userspicture")[1].Location);
            Assert.Equal(new Point(98, 180), App.Get<PictureBox[]>(team.Form, "userspicture")[2].Location);
            Label zeynep = App.Get<Label[]>(team.Form, "userslabel")[2];
            Assert.Equal("zeynep", zeynep.Text);
            // The name label sits 10 pixels left of and above its user's picture.
            Assert.Equal(new Point(88, 170), zeynep.Location);
        }

        [Fact]
        public void MessageToOneselfComesBackAndOffersAReply()
        {
            team.Form2.Show();
            App.Get<MenuItem>(team.Form2, "menuItem2").PerformClick();
            Button send = App.Get<Button>(team.Form2, "messageSend");
            Assert.Equal(new[] { "Warning: Please fill the boxes" }, App.Answering(DialogResult.OK, () => App.Click(send)));
            App.Get<TextBox>(team.Form2, "userBox").Text = "mehmet";
            App.Get<TextBox>(team.Form2, "messageBox").Text = "Meet at the library";
            App.Click(send);
            App.Pump(1000);

            PictureBox icon = App.Get<PictureBox>(team.Form, "messagePicture");
            Assert.True(icon.Visible);
            // Shown from the listener's thread, it still belongs to the window's, where clicks arrive.
            Assert.False(icon.InvokeRequired);
            Assert.Equal(new[] { "Message from mehmet: Meet at the library\nDo you want to reply" },
                App.Answering(DialogResult.Yes, () => App.Click(icon)));
            // Answering Yes hides the icon and opens Form2's message panel with the sender already
            // in userBox.
            Assert.False(icon.Visible);
            Assert.True(team.Form2.Visible && App.Get<Panel>(team.Form2, "messagePanel").Visible);
            Assert.Equal("mehmet", App.Get<TextBox>(team.Form2, "userBox").Text);
        }

        [Fact]
        public void QueuedMessagesOfAnyLengthShowNewestFirstAndEachReplyGoesToItsSender()
        {
            string plan = "Bring the maps. " + new string('x', 300);
            // A message is m, the sender's userID, a semicolon and then the text.
            App.Send(3000, "m1;Lunch at noon");
            App.Send(3000, "m3;" + plan);
            PictureBox icon = App.Get<PictureBox>(team.Form, "messagePicture");
            Assert.Equal(new[] { "Message from zeynep: " + plan + "\nDo you want to reply" },
                App.Answering(DialogResult.No, () => App.Click(icon)));
            Assert.Equal(new[] { "Message from ayse: Lunch at noon\nDo you want to reply" },
                App.Answering(DialogResult.Yes, () => App.Click(icon)));
            // The icon is hidden only after the last queued message, and the reply goes to that
            // message's sender.
            Assert.False(icon.Visible);
            Assert.Equal("ayse", App.Get<TextBox>(team.Form2, "userBox").Text);
        }

        [Fact]
        public void EmergencyReachesTheTeamServerWithThePosition()
        {
            string log = Path.Combine(App.Stubs, "teamserver.log");
            // Only what the log gains after this length is read, so earlier entries cannot satisfy
            // the check.
            long before = new FileInfo(log).Length;
            Assert.Equal(new[] { "Emergency: Do you want to send emergency message to Police? " },
                App.Answering(DialogResult.Yes, () => App.Click(App.Get<PictureBox>(team.Form, "pEmergency")), 1500));
            string said;
            using (FileStream f = new FileStream(log, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                f.Seek(before, SeekOrigin.Begin);
                said = new StreamReader(f).ReadToEnd();
            }
            // The logged line carries the program's own position from myGPSLocationX and
            // myGPSLocationY.
            Assert.Contains("EMERGENCY: mehmet at 198.18.0.1 (position " + App.Get<int>(team.Form, "myGPSLocationX") + ";" + App.Get<int>(team.Form, "myGPSLocationY") + ")", said);
        }
    }
}
