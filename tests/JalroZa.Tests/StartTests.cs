/*
 * Starts the program, checks the first screen against the city data file, and checks that closing
 * the window stops its threads and releases ports 3000 and 3500. Each test starts its own Form1
 * through App.Start and ends it itself, so no state passes between the two tests.
 */
using System.Drawing;
using System.Linq;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using Xunit;

namespace JalroZa.Tests
{
    public class StartTests
    {
        [Fact]
        public void StartShowsMapBuildingsToolbarAndStar()
        {
            Form1 form = App.Start();
            try
            {
                Assert.Equal(new Size(240, 294), form.ClientSize);
                PictureBox map = App.Get<PictureBox>(form, "mapbox");
                Assert.NotNull(map.Image);
                Assert.Equal(new Point(-680, -620), map.Location);
                XmlDocument data = new XmlDocument();
                data.Load(App.Folder + "/Program Files/JalroZa/CityData/CityData.xml");
                PictureBox[] buildings = App.Get<PictureBox[]>(form, "buildingpic");
                // There is one building picture per building element in CityData.xml, and each has
                // an image and has been added to the form's controls.
                Assert.Equal(data.GetElementsByTagName("building").Count, buildings.Length);
                Assert.All(buildings, b => Assert.True(b.Image != null && form.Controls.Contains(b)));
                // Cafe Central lies 9 seconds east and 10 north of the start position: 2 pixels a second.
                Assert.Equal(new Point(138, 130), buildings[0].Location);
                foreach (string name in new[] { "toolbar", "bMark", "bZoomin", "bPath", "bExplore", "bCurrency", "pEmergency", "settingsbutton", "weatherbox" })
                    Assert.NotNull(App.Get<PictureBox>(form, name).Image);
                // The star stands where the replay last put it; the walk starts at the window's centre.
                gpsData gps = App.Get<gpsData>(form, "gpsDataHandler");
                // Each coordinate unit is two pixels and a larger latitude moves the star up: a
                // replayed position of 118010, 143640 gives (138, 130), the same spot as Cafe
                // Central.
                Assert.Equal(new Point(120 + 2 * (gps.Longitude - 118001), 150 + 2 * (143630 - gps.Latitude)), App.Get<PictureBox>(form, "pStar").Location);
            }
            finally { App.Stop(form); }
        }

        [Fact]
        public void ClosingTheWindowEndsItsThreadsAndFreesPorts3000And3500()
        {
            Form1 form = App.Start();
            ClientListener team = App.Get<ClientListener>(form, "tcplisten");
            // As the log-in does.
            Assert.True(team.startListen());
            form.Close();
            // Gives the closing threads time to end before their states are read.
            App.Pump(1500);
            Assert.True(form.IsDisposed);
            Assert.False(App.Get<Thread>(form, "menuControlThread").IsAlive);
            Assert.False(App.Get<Thread>(form, "listenthread").IsAlive);
            Assert.False(App.Get<Thread>(team, "listenerThread").IsAlive);
            // Connecting throws only when nothing listens, so both ports must have been closed.
            Assert.Throws<SocketException>(() => new TcpClient("127.0.0.1", 3000));
            Assert.Throws<SocketException>(() => new TcpClient("127.0.0.1", 3500));
            App.Get<Form>(form, "form2").Dispose();
        }
    }
}
