using System.Drawing;
using System.Linq;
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
                Assert.Equal(data.GetElementsByTagName("building").Count, buildings.Length);
                Assert.All(buildings, b => Assert.True(b.Image != null && form.Controls.Contains(b)));
                // Cafe Central lies 9 seconds east and 10 north of the start position: 2 pixels a second.
                Assert.Equal(new Point(138, 130), buildings[0].Location);
                foreach (string name in new[] { "toolbar", "bMark", "bZoomin", "bPath", "bExplore", "bCurrency", "pEmergency", "settingsbutton", "weatherbox" })
                    Assert.NotNull(App.Get<PictureBox>(form, name).Image);
                // The star stands where the replay last put it; the walk starts at the window's centre.
                gpsData gps = App.Get<gpsData>(form, "gpsDataHandler");
                Assert.Equal(new Point(120 + 2 * (gps.Longitude - 118001), 150 + 2 * (143630 - gps.Latitude)), App.Get<PictureBox>(form, "pStar").Location);
            }
            finally { App.Stop(form); }
        }
    }
}
