using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace JalroZa.Tests
{
    public class LoadMapTests
    {
        [Fact]
        public void LoadMapReplacesTheCityDataEndsTheProgramAndTheRestartShowsTheNewMap()
        {
            Form1 form = App.Start();
            Form1 again = null;
            try
            {
                string city = Path.Combine(App.Folder, "newcity");
                Directory.CreateDirectory(city);
                File.WriteAllText(Path.Combine(city, "harbour.mc"), "");
                File.WriteAllText(Path.Combine(city, "harbour.xml"), "<?xml version=\"1.0\"?><CityData><MapBorderCoordinates>" +
                    "<LeftUp longitude=\"117601\" latitude=\"144015\" /><RightDown longitude=\"118121\" latitude=\"143435\" /></MapBorderCoordinates>" +
                    "<building><type value=\"Museum\" /><name value=\"Sea Museum\" /><position latitude=\"118000\" longitude=\"143600\" /><info>Ships</info></building>" +
                    "<building><type value=\"Bank\" /><name value=\"Port Bank\" /><position latitude=\"118020\" longitude=\"143650\" /><info>Cash</info></building></CityData>");
                File.Copy(Path.Combine(App.Folder, "Program Files", "JalroZa", "CityData", "CityMap.jpg"), Path.Combine(city, "harbour.jpg"));
                File.AppendAllText(Path.Combine(city, "harbour.jpg"), "harbour");

                Form2 form2 = App.Get<Form2>(form, "form2");
                form2.Show();
                App.Get<MenuItem>(form2, "menuItem6").PerformClick();
                Assert.True(App.Get<Panel>(form2, "loadmappanel").Visible);
                // The file dialog is answered as a user would: the file's name typed, then Open.
                OpenFileDialog dialog = App.Get<OpenFileDialog>(form2, "openFileDialog");
                Timer picker = new Timer { Interval = 100 };
                picker.Tick += (s, e) =>
                {
                    if (App.Get<Form>(dialog, "form").Visible)
                    {
                        App.Get<ComboBox>(dialog, "fileNameComboBox").Text = Path.Combine(city, "harbour.mc");
                        App.Get<Button>(dialog, "openSaveButton").PerformClick();
                    }
                };
                picker.Start();
                var boxes = App.Answering(DialogResult.Yes, () => App.Click(App.Get<Button>(form2, "loadmapbutton")));
                picker.Dispose();
                Assert.Equal(2, boxes.Count);
                Assert.StartsWith(": In order to changes take place", boxes[1]);
                Assert.True(form.IsDisposed);
                string data = Path.Combine(App.Folder, "Program Files", "JalroZa", "CityData");
                Assert.Contains("Sea Museum", File.ReadAllText(Path.Combine(data, "CityData.xml")));
                Assert.Equal(File.ReadAllBytes(Path.Combine(city, "harbour.jpg")), File.ReadAllBytes(Path.Combine(data, "CityMap.jpg")));

                App.Stop(form);
                again = App.Open();
                Assert.Equal(new[] { "Sea Museum", "Port Bank" }, App.Get<string[]>(again, "buildingname"));
                Assert.Equal(2, App.Get<PictureBox[]>(again, "buildingpic").Count(b => again.Controls.Contains(b)));
            }
            finally { App.Stop(again ?? form); }
        }
    }
}
