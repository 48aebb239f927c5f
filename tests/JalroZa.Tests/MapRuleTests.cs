/*
 * Checks the rules beneath the map features by calling Form1's methods directly. These cover the
 * conversion from map seconds to screen pixels, keeping the map box over the window, the
 * nearest-building search, and how Form2's type boxes fill the filter array.
 */
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace JalroZa.Tests
{
    /// <summary>The rules the map jobs rest on.</summary>
    public class MapRuleTests
    {
        static Point Place(Form1 form, int x, int y)
        {
            PictureBox map = App.Get<PictureBox>(form, "mapbox");
            // Passes the borders of the shipped map, the point and the map box's edges; the result
            // is read from two fields the method sets. Every argument is a double because Call
            // picks the method by name and argument count alone.
            App.Call(form, "mapObjectLocationCalculater", 117601.0, 144015.0, 118121.0, 143435.0, (double)x, (double)y,
                (double)map.Left, (double)map.Top, (double)map.Right, (double)map.Bottom);
            return new Point(App.Get<int>(form, "objectLocationX"), App.Get<int>(form, "objectLocationY"));
        }

        [Fact]
        public void MapCornersLandOnTheMapBoxCornersAndTheMapIsClampedToTheWindow()
        {
            Form1 form = App.Start();
            try
            {
                PictureBox map = App.Get<PictureBox>(form, "mapbox");
                // The north-west corner lands on the box's top-left and the south-east corner on
                // its bottom-right. The box is therefore 1040 x 1160 pixels: 360 - (-680) and 540
                // - (-620).
                Assert.Equal(new Point(-680, -620), Place(form, 117601, 144015));
                Assert.Equal(new Point(360, 540), Place(form, 118121, 143435));
                Assert.Equal(new Point(-680, 540), Place(form, 117601, 143435));

                map.Location = new Point(30, 40);
                App.Call(form, "controlMapBorders");
                // A box pulled right or down is put back to 0. One pushed too far goes to the
                // window size minus the box size: 240 - 1040 = -800 and 292 - 1160 = -868. A
                // coordinate already in range is kept.
                Assert.Equal(new Point(0, 0), map.Location);
                map.Location = new Point(-2000, -3000);
                App.Call(form, "controlMapBorders");
                Assert.Equal(new Point(240 - 1040, 292 - 1160), map.Location);
                map.Location = new Point(-500, 10);
                App.Call(form, "controlMapBorders");
                Assert.Equal(new Point(-500, 0), map.Location);
            }
            finally { App.Stop(form); }
        }

        [Fact]
        public void NearestOfATypeIsTheClosestAndTheFilterFollowsTheTypeNumbers()
        {
            Form1 form = App.Start();
            try
            {
                // Restaurants: Cafe Central (0), Kebab House (1), Riverside Grill (2); type 7.
                Assert.Equal(0, App.Call(form, "searchNearestBuilding", 7, 118001, 143630));
                Assert.Equal(2, App.Call(form, "searchNearestBuilding", 7, 118045, 143685));
                Assert.Equal(1, App.Call(form, "searchNearestBuilding", 7, 117940, 143590));
                // No building has type 9, so the search gives -1.
                Assert.Equal(-1, App.Call(form, "searchNearestBuilding", 9, 118001, 143630));

                // Checking box n alone sets slot n-1 alone, and shows the buildings of type n-1,
                // whose type name is the box's label (the labels spell some names their own way).
                Form2 form2 = App.Get<Form2>(form, "form2");
                int[] filter = new int[20];
                int[] types = App.Get<int[]>(form, "buildingType");
                string[] names = App.Get<string[]>(form, "buildingtypename");
                for (int n = 1; n <= 18; n++)
                {
                    for (int m = 1; m <= 18; m++)
                        App.Get<CheckBox>(form2, "checkBox" + m).Checked = m == n;
                    form2.fillFilterArray(filter);
                    Assert.Equal(Enumerable.Range(0, 20).Select(i => i == n - 1 ? 1 : 0), filter);
                    string label = App.Get<CheckBox>(form2, "checkBox" + n).Text;
                    for (int k = 0; k < names.Length; k++)
                        if (types[k] == n - 1)
                            Assert.Equal(Consonants(names[k]), Consonants(label));
                }
            }
            finally { App.Stop(form); }
        }

        /// <summary>
        /// Keeps lower-case consonants, each once, in order of first use, so spellings that differ
        /// only in vowels match: "Theatre" and "Theater" both give "thr".
        /// </summary>
        static string Consonants(string s)
        {
            return new string(s.ToLower().Where(c => char.IsLetter(c) && "aeiou".IndexOf(c) < 0).Distinct().ToArray());
        }
    }
}
