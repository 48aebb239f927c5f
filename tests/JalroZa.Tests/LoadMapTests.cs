/*
 * Tests Form2's Load Map. A city is a .mc file with an .xml and a .jpg of the same name beside it.
 * Loading copies the xml and image over the program's CityData files and ends the running Form1; a
 * new Form1 opened in the same folder then shows the new buildings. A map without its image is
 * refused and leaves CityData as it was.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace JalroZa.Tests
{
    public class LoadMapTests
    {
        /// <summary>
        /// Clicks Load and answers the file dialog as a user would: the file's name typed, then
        /// Open; every message box is answered Yes. Returns the boxes seen.
        /// </summary>
        static List<string> Load(Form2 form2, string file)
        {
            // The dialog is answered from a timer because the Load click does not return while the
            // dialog is open. The timer waits until the dialog's form is visible, then types the
            // path and presses Open.
            OpenFileDialog dialog = App.Get<OpenFileDialog>(form2, "openFileDialog");
            Timer picker = new Timer { Interval = 100 };
            picker.Tick += (s, e) =>
            {
                if (App.Get<Form>(dialog, "form").Visible)
                {
                    App.Get<ComboBox>(dialog, "fileNameComboBox").Text = file;
                    App.Get<Button>(dialog, "openSaveButton").PerformClick();
                }
            };
            picker.Start();
            // Answering's own timer answers the message boxes in the same way. picker is disposed
            // in finally so it cannot fire into a later load.
            try { return App.Answering(DialogResult.Yes, () => App.Click(App.Get<Button>(form2, "loadmapbutton"))); }
            finally { picker.Dispose(); }
        }

        [Fact]
        public void LoadMapReplacesTheCityDataEndsTheProgramAndTheRestartShowsTheNewMap()
        {
            Form1 form = App.Start();
            // Holds the restarted form, so finally stops whichever form is still running.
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
                // The shipped map with extra bytes appended. Its bytes therefore differ from the
                // installed CityMap.jpg, and the byte comparison below proves the copy happened.
                File.Copy(Path.Combine(App.Folder, "Program Files", "JalroZa", "CityData", "CityMap.jpg"), Path.Combine(city, "harbour.jpg"));
                File.AppendAllText(Path.Combine(city, "harbour.jpg"), "harbour");

                Form2 form2 = App.Get<Form2>(form, "form2");
                form2.Show();
                App.Get<MenuItem>(form2, "menuItem6").PerformClick();
                Assert.True(App.Get<Panel>(form2, "loadmappanel").Visible);
                string data = Path.Combine(App.Folder, "Program Files", "JalroZa", "CityData");

                // A map without its image is refused, and the installed city data stays as it was.
                string installed = File.ReadAllText(Path.Combine(data, "CityData.xml"));
                File.WriteAllText(Path.Combine(city, "noimage.mc"), "");
                File.Copy(Path.Combine(city, "harbour.xml"), Path.Combine(city, "noimage.xml"));
                // Two boxes are seen: the first is answered Yes and the second is the error. The
                // form stays open and CityData.xml is unchanged.
                var refused = Load(form2, Path.Combine(city, "noimage.mc"));
                Assert.Equal(2, refused.Count);
                Assert.StartsWith("Error: ", refused[1]);
                Assert.False(form.IsDisposed);
                Assert.Equal(installed, File.ReadAllText(Path.Combine(data, "CityData.xml")));

                var boxes = Load(form2, Path.Combine(city, "harbour.mc"));
                Assert.Equal(2, boxes.Count);
                // This time the second box announces the restart, and the form has been closed.
                Assert.StartsWith(": In order to changes take place", boxes[1]);
                Assert.True(form.IsDisposed);
                Assert.Contains("Sea Museum", File.ReadAllText(Path.Combine(data, "CityData.xml")));
                Assert.Equal(File.ReadAllBytes(Path.Combine(city, "harbour.jpg")), File.ReadAllBytes(Path.Combine(data, "CityMap.jpg")));

                App.Stop(form);
                // Open, not Start, so the new form reads the CityData just written in the same
                // folder.
                again = App.Open();
                Assert.Equal(new[] { "Sea Museum", "Port Bank" }, App.Get<string[]>(again, "buildingname"));
                // Only the pictures placed on the form count, and there should be one for each of
                // the two buildings.
                Assert.Equal(2, App.Get<PictureBox[]>(again, "buildingpic").Count(b => again.Controls.Contains(b)));
            }
            finally { App.Stop(again ?? form); }
        }
    }
}
