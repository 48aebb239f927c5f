/*
 * Drives the map features through simulated mouse events and clicks on a fresh Form1 whose GPS
 * replay is stopped, then checks where the pictures land. OnScreen repeats the conversion from map
 * seconds to pixels for the map box's current bounds. Star applies that conversion to the GPS
 * handler's position, so expected places follow any pan or zoom. Centring puts things at (120,
 * 150).
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace JalroZa.Tests
{
    /// <summary>The map jobs: pan, centre and follow, zoom, building info, flags, filter, search, find nearest.</summary>
    public class MapTests
    {
        // The shipped map spans 520 x 580 seconds from (117601, 144015); building 0 is Cafe
        // Central (Restaurant) at (118010, 143640), the nearest restaurant to the start position.
        static Point OnScreen(PictureBox map, int x, int y)
        {
            // Longitude grows east with x across the 520-second width, but latitude grows north
            // while y grows down, hence the flip through b. With the start box at (-680, -620) and
            // size 1040 x 1160, Cafe Central gives 1040 * 409 / 520 - 680 = 138 and 1160 - 1160 *
            // 205 / 580 - 620 = 130.
            double b = (y - 143435) / 580.0;
            return new Point((int)(map.Width * ((x - 117601) / 520.0) + map.Left), (int)(map.Height - map.Height * b + map.Top));
        }

        static Point Star(Form1 form)
        {
            gpsData gps = App.Get<gpsData>(form, "gpsDataHandler");
            return OnScreen(App.Get<PictureBox>(form, "mapbox"), gps.Longitude, gps.Latitude);
        }

        [Fact]
        public void PanMovesTheMapWithinItsBordersAndRedrawsOnRelease()
        {
            Form1 form = App.Start();
            try
            {
                PictureBox map = App.Get<PictureBox>(form, "mapbox");
                PictureBox cafe = App.Get<PictureBox[]>(form, "buildingpic")[0];
                // A move with no button pressed leaves the map where it starts.
                App.Mouse(form, "OnMouseMove", new Point(30, 30), MouseButtons.None);
                Assert.Equal(new Point(-680, -620), map.Location);

                // Dragging from (100, 100) to (60, 80) moves the map by (-40, -20). Cafe Central
                // follows, from (138, 130) to (98, 110).
                App.Drag(form, new Point(100, 100), new Point(60, 80));
                Assert.Equal(new Point(-720, -640), map.Location);
                Assert.Equal(new Point(98, 110), cafe.Location);
                Assert.True(cafe.Visible);
                Assert.Equal(Star(form), App.Get<PictureBox>(form, "pStar").Location);

                // Four drags of (220, 250) would carry the map far past the window's corner, so it
                // stops at (0, 0). Cafe Central then lies at (818, 750), outside the window, and
                // is hidden.
                App.Drag(form, new Point(10, 10), new Point(230, 260));
                App.Drag(form, new Point(10, 10), new Point(230, 260));
                App.Drag(form, new Point(10, 10), new Point(230, 260));
                App.Drag(form, new Point(10, 10), new Point(230, 260));
                Assert.Equal(new Point(0, 0), map.Location);
                Assert.False(cafe.Visible);
            }
            finally { App.Stop(form); }
        }

        [Fact]
        public void CentreOnMeCentresTheStarAndFollowsIt()
        {
            Form1 form = App.Start();
            try
            {
                PictureBox map = App.Get<PictureBox>(form, "mapbox");
                PictureBox star = App.Get<PictureBox>(form, "pStar");
                // The map is panned first, so centring has something to undo.
                App.Drag(form, new Point(100, 100), new Point(40, 60));
                App.Click(App.Get<PictureBox>(form, "bExplore"));
                PictureBox pda = App.Get<PictureBox>(form, "bPdapos");
                Assert.True(pda.Visible);
                App.Click(pda);
                Assert.False(pda.Visible);
                // Centring puts the star at (120, 150) and moves the map to match, so OnScreen
                // agrees.
                Assert.Equal(new Point(120, 150), star.Location);
                Assert.Equal(Star(form), star.Location);

                // Locked: a position near the edge brings the map along.
                gpsData gps = App.Get<gpsData>(form, "gpsDataHandler");
                // At 2 pixels a second, 58 seconds west would put the star 116 pixels left of
                // centre, at x = 4. While locked, the map moves instead and the star stays put.
                App.Call(form, "gpsDataHandler_gpsHandler", gps.Longitude - 58, gps.Latitude);
                Assert.Equal(new Point(120, 150), star.Location);
                Assert.Equal(OnScreen(map, gps.Longitude - 58, gps.Latitude), star.Location);
            }
            finally { App.Stop(form); }
        }

        [Fact]
        public void ZoomInByClickAndRectangleThenZoomOut()
        {
            Form1 form = App.Start();
            try
            {
                PictureBox map = App.Get<PictureBox>(form, "mapbox");
                PictureBox cafe = App.Get<PictureBox[]>(form, "buildingpic")[0];
                App.Click(App.Get<PictureBox>(form, "bZoomin"));
                Assert.True(App.Get<PictureBox>(form, "bZoomout").Visible);

                // A click in zoom-in mode scales the box and its offset by 1.1: 1040 to 1144, 1160
                // to 1276, -680 to -748 and -620 to -682.
                App.Drag(form, new Point(120, 150), new Point(120, 150));
                Assert.Equal(new Size(1144, 1276), map.Size);
                Assert.Equal(new Rectangle(-748, -682, 1144, 1276), map.Bounds);
                Assert.Equal(OnScreen(map, 118010, 143640), cafe.Location);

                // A 120 x 135 rectangle doubles the size. The building pictures move with the new
                // scale and stay 15 x 15.
                App.Drag(form, new Point(40, 50), new Point(160, 185));
                Assert.Equal(new Size(2288, 2552), map.Size);
                Assert.Equal(OnScreen(map, 118010, 143640), cafe.Location);
                Assert.Equal(new Size(15, 15), cafe.Size);

                App.Click(App.Get<PictureBox>(form, "bZoomout"));
                App.Click(App.Get<PictureBox>(form, "bZoomout"));
                // After zoom-out, a click shrinks the box by 0.9. 2288 * 0.9 = 2059.2 and 2552 *
                // 0.9 = 2296.8, truncated to 2059 and 2296, and the box still covers the whole 240
                // x 292 window.
                App.Drag(form, new Point(120, 150), new Point(120, 150));
                Assert.Equal(new Size(2059, 2296), map.Size);
                Assert.True(map.Left <= 0 && map.Top <= 0 && map.Right >= 240 && map.Bottom >= 292);
                Assert.Equal(OnScreen(map, 118010, 143640), cafe.Location);
            }
            finally { App.Stop(form); }
        }

        [Fact]
        public void BuildingClickShowsItsInfoAndXOrAClickClosesIt()
        {
            Form1 form = App.Start();
            try
            {
                Panel popup = App.Get<Panel>(form, "BuildingPopUp");
                // Building 0 is Cafe Central; its popup shows the type, the name and the start of
                // its info.
                App.Click(App.Get<PictureBox[]>(form, "buildingpic")[0]);
                Assert.True(popup.Visible);
                Assert.Equal("Restaurant", App.Get<Label>(form, "BuildingTypeNameBox").Text);
                Assert.Equal("Name : Cafe Central", App.Get<Label>(form, "BuildingNameBox").Text);
                Assert.StartsWith("Soups", App.Get<Label>(form, "BuildingInfoBox").Text);
                // button2 closes the popup, and so does a click on the popup itself.
                App.Click(App.Get<Button>(form, "button2"));
                Assert.False(popup.Visible);
                App.Click(App.Get<PictureBox[]>(form, "buildingpic")[3]);
                Assert.Equal("Name : City Bank", App.Get<Label>(form, "BuildingNameBox").Text);
                App.Click(popup);
                Assert.False(popup.Visible);
            }
            finally { App.Stop(form); }
        }

        [Fact]
        public void FlagIsPlacedTakesANoteShowsItAndIsRemoved()
        {
            Form1 form = App.Start();
            try
            {
                Form2 form2 = App.Get<Form2>(form, "form2");
                App.Click(App.Get<PictureBox>(form, "bMark"));
                // In mark mode, a press sets the spot and the map click places the flag there,
                // within a pixel. The same click opens Form2's note panel.
                App.Mouse(form, "OnMouseDown", new Point(60, 60), MouseButtons.Left);
                App.Click(App.Get<PictureBox>(form, "mapbox"));
                PictureBox flag = App.Get<PictureBox[]>(form, "usersFlag")[0];
                Assert.True(flag.Visible);
                Assert.True(Math.Abs(flag.Left - 60) <= 1 && Math.Abs(flag.Top - 60) <= 1);
                Assert.True(form2.Visible && App.Get<Panel>(form2, "flagPanel").Visible);

                Button set = App.Get<Button>(form2, "bFlag");
                // An empty note gives only a warning; a filled one is saved and Form2 is hidden.
                Assert.Equal(new[] { "Warning: Please fill the boxes" }, App.Answering(DialogResult.OK, () => App.Click(set)));
                App.Get<TextBox>(form2, "tFlag").Text = "Meet here at noon";
                App.Click(set);
                Assert.False(form2.Visible);

                App.Click(flag);
                Assert.True(App.Get<Panel>(form, "messagePopUp").Visible);
                Assert.Equal("Meet here at noon", App.Get<Label>(form, "flagMessage").Text);
                // clearButton removes the flag and closes its note.
                App.Click(App.Get<Button>(form, "clearButton"));
                Assert.False(flag.Visible);
                Assert.False(App.Get<Panel>(form, "messagePopUp").Visible);
            }
            finally { App.Stop(form); }
        }

        [Fact]
        public void FilterKeepsOnlyTheCheckedTypesVisible()
        {
            Form1 form = App.Start();
            try
            {
                Form2 form2 = App.Get<Form2>(form, "form2");
                form2.Show();
                App.Get<MenuItem>(form2, "menuItem4").PerformClick();
                Assert.True(App.Get<Panel>(form2, "filterPanel").Visible);
                PictureBox[] buildings = App.Get<PictureBox[]>(form, "buildingpic");
                string[] types = App.Get<string[]>(form, "buildingtypename");

                // None hides every building, whatever the boxes say.
                App.Get<RadioButton>(form2, "radioNone").Checked = true;
                App.Click(App.Get<Button>(form2, "bFilter"));
                Assert.All(buildings, b => Assert.False(b.Visible));

                form2.Show();
                App.Get<RadioButton>(form2, "radioFilter").Checked = true;
                // Box n stands for type n - 1, so boxes 8 and 2 show the Restaurant and Bank
                // types.
                App.Get<CheckBox>(form2, "checkBox8").Checked = true;
                App.Get<CheckBox>(form2, "checkBox2").Checked = true;
                App.Click(App.Get<Button>(form2, "bFilter"));
                for (int i = 0; i < buildings.Length; i++)
                    Assert.Equal(types[i] == "Restaurant" || types[i] == "Bank", buildings[i].Visible);

                form2.Show();
                App.Get<RadioButton>(form2, "radioAll").Checked = true;
                App.Click(App.Get<Button>(form2, "bFilter"));
                Assert.All(buildings, b => Assert.True(b.Visible));
            }
            finally { App.Stop(form); }
        }

        [Fact]
        public void SearchCentresOnTheBuildingAndMarksItWithTheStar()
        {
            Form1 form = App.Start();
            try
            {
                Form2 form2 = App.Get<Form2>(form, "form2");
                PictureBox map = App.Get<PictureBox>(form, "mapbox");
                App.Click(App.Get<PictureBox>(form, "settingsbutton"));
                Assert.True(form2.Visible && App.Get<Panel>(form2, "searchPanel").Visible);
                Button search = App.Get<Button>(form2, "bSearch");
                // An empty box gives a warning, and an unknown name gives the not-identified
                // message.
                Assert.Equal(new[] { "Warning: Please fill the boxes" }, App.Answering(DialogResult.OK, () => App.Click(search)));
                App.Get<TextBox>(form2, "tSearch").Text = "Nowhere Hall";
                Assert.Equal(new[] { "Search Info:: Building is not identified" }, App.Answering(DialogResult.OK, () => App.Click(search)));

                App.Get<TextBox>(form2, "tSearch").Text = "Opera House";
                App.Click(search);
                // Building 14 is Opera House at (117800, 143800). Finding it centres it at (120,
                // 150) and changes its picture, which is gold at (8, 8).
                PictureBox opera = App.Get<PictureBox[]>(form, "buildingpic")[14];
                Assert.Equal(new Point(120, 150), opera.Location);
                Assert.Equal(OnScreen(map, 117800, 143800), opera.Location);
                Assert.True(opera.Visible);
                Assert.Equal(Color.FromArgb(255, 215, 0), ((Bitmap)opera.Image).GetPixel(8, 8));
            }
            finally { App.Stop(form); }
        }

        [Fact]
        public void FindNearestCentresOnTheNearestBuildingOfTheType()
        {
            Form1 form = App.Start();
            try
            {
                Form2 form2 = App.Get<Form2>(form, "form2");
                App.Click(App.Get<PictureBox>(form, "bPath"));
                // The path button opens the same search panel as the settings button.
                Assert.True(App.Get<Panel>(form2, "searchPanel").Visible);
                Button find = App.Get<Button>(form2, "bNearest");
                Assert.Equal(new[] { "Warning: Please fill the boxes" }, App.Answering(DialogResult.OK, () => App.Click(find)));
                App.Get<ComboBox>(form2, "cNearest").SelectedItem = "Restaurant";
                App.Click(find);
                // Cafe Central is the nearest restaurant to the start position, so it is the one
                // centred.
                Assert.Equal(new Point(120, 150), App.Get<PictureBox[]>(form, "buildingpic")[0].Location);
            }
            finally { App.Stop(form); }
        }
    }
}
