/*
 * Checks the weather and currency features two ways. Two tests start Form1 with App and compare
 * what its popups show with values read from the feed data files in App.Stubs. Two others write
 * small RSS files and feed them straight to WeatherRssParser and CurrencyRssParser. Each Form1
 * test stops the form in finally, so the next test can start its own copy.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using JalroZa.RSSParser;
using Xunit;

namespace JalroZa.Tests
{
    /// <summary>
    /// Weather and currency. The job tests read the feeds through the stand-in in stubs/ (started
    /// by .ci/run, reached through http_proxy) and expect what its data files say.
    /// </summary>
    public class FeedTests
    {
        /// <summary>
        /// Takes the first line that begins with the key and a space, then splits it at '=', ','
        /// and spaces, dropping empty pieces. Index 0 is the key and the values follow in order, so
        /// a value holding a space or comma becomes several pieces. First throws if no line has the
        /// key.
        /// </summary>
        static string[] Data(string file, string key)
        {
            return File.ReadAllLines(Path.Combine(App.Stubs, file)).First(l => l.StartsWith(key + " ")).Split(new[] { '=', ',', ' ' }, StringSplitOptions.RemoveEmptyEntries);
        }

        /// <summary>
        /// Reads the pixel at (8, 8) of the weatherbox image. The icons are told apart by the
        /// colour there, and white is the one an unknown condition gets.
        /// </summary>
        static Color IconColour(Form1 form)
        {
            return ((Bitmap)App.Get<PictureBox>(form, "weatherbox").Image).GetPixel(8, 8);
        }

        [Fact]
        public void WeatherIconOpensTheFeedsCurrentTodayAndTomorrowLines()
        {
            Form1 form = App.Start();
            try
            {
                // The asserts below take pieces 1 and 2 as the condition words and pieces 4 and 5
                // as temperatures, so the data lines must keep that layout.
                string[] now = Data("weather.txt", "current"), today = Data("weather.txt", "today"), tomorrow = Data("weather.txt", "tomorrow");
                App.Click(App.Get<PictureBox>(form, "weatherbox"));
                Assert.True(App.Get<Panel>(form, "weatherpopup").Visible);
                Assert.Equal("Current : " + now[1] + " " + now[2] + " ( " + now[4] + "°)", App.Get<Label>(form, "currenttext").Text);
                Assert.Equal("Today   : " + today[1] + " " + today[2] + " ( " + today[4] + "/" + today[5] + "° )", App.Get<Label>(form, "todaytext").Text);
                Assert.Equal("Tomorrow: " + tomorrow[1] + " " + tomorrow[2] + " ( " + tomorrow[4] + "/" + tomorrow[5] + "° )", App.Get<Label>(form, "tomorrowtext").Text);
                // White is what an unknown code gives, so any other colour shows the feed's code
                // was matched to an icon.
                Assert.NotEqual(Color.FromArgb(255, 255, 255), IconColour(form));

                // Left open, the popup is closed after five seconds, on the window's thread.
                Panel popup = App.Get<Panel>(form, "weatherpopup");
                // Null until VisibleChanged fires; the handler records whether it ran on the
                // thread that owns the panel.
                bool? onWindowThread = null;
                popup.VisibleChanged += (s, e) => onWindowThread = !popup.InvokeRequired;
                // Seven seconds covers the five-second close with margin. Pump keeps the message
                // loop running, so a close marshalled to the window's thread can run.
                App.Pump(7000);
                Assert.False(popup.Visible);
                Assert.True(onWindowThread);
            }
            finally { App.Stop(form); }
        }

        [Fact]
        public void CurrencyIconShowsUsdInYtlAndTheCurrPanelChangesThePair()
        {
            Form1 form = App.Start();
            try
            {
                double eur = double.Parse(Data("currency.txt", "EUR")[1]), gbp = double.Parse(Data("currency.txt", "GBP")[1]);
                App.Click(App.Get<PictureBox>(form, "bCurrency"));
                Assert.True(App.Get<Panel>(form, "currencyPopup").Visible);
                Label text = App.Get<Label>(form, "currencyText");
                // The expected text is the quotient cut to its first five characters, so 1.31209
                // gives "1.312". Substring throws if the quotient prints shorter than that.
                Assert.Equal("1 USD = " + (1.208825 / eur).ToString().Substring(0, 5) + " YTL", text.Text);

                Form2 form2 = App.Get<Form2>(form, "form2");
                form2.Show();
                App.Get<MenuItem>(form2, "menuItem3").PerformClick();
                Assert.True(App.Get<Panel>(form2, "currencyPanel").Visible);
                Button set = App.Get<Button>(form2, "convert");
                Assert.Equal(new[] { "Warning: Please fill the boxes" }, App.Answering(DialogResult.OK, () => App.Click(set)));
                App.Get<ComboBox>(form2, "currencyFrom").SelectedItem = "Euro";
                App.Get<ComboBox>(form2, "currencyTo").SelectedItem = "Pound";
                App.Click(set);
                Assert.Equal("1 EUR = " + (gbp / eur).ToString().Substring(0, 5) + " GBP", text.Text);
            }
            finally { App.Stop(form); }
        }

        /// <summary>
        /// Writes a minimal feed for one code. The empty elements keep y:condition as the sixth
        /// child of item, and the two y:forecast elements as the eighth and ninth. Every element
        /// carries the same code.
        /// </summary>
        static string WeatherFeed(string folder, int code)
        {
            string file = Path.Combine(folder, "weather" + code + ".xml");
            File.WriteAllText(file, "<?xml version=\"1.0\"?><rss xmlns:y=\"urn:y\"><channel><title>t</title><item>" +
                "<a/><b/><c/><d/><e/><y:condition text=\"Sky\" code=\"" + code + "\" temp=\"7\" date=\"d\"/><f/>" +
                "<y:forecast text=\"Sky\" code=\"" + code + "\" low=\"1\" high=\"9\" date=\"d\"/>" +
                "<y:forecast text=\"Sky\" code=\"" + code + "\" low=\"2\" high=\"8\" date=\"d\"/></item></channel></rss>");
            return file;
        }

        [Fact]
        public void WeatherCodesAreSortedToTheirIconsAndAnotherLayoutGivesNA()
        {
            Form1 form = App.Start();
            try
            {
                // code, icon index, the colour of that icon's placeholder
                var cases = new[] {
                    Tuple.Create(11, 4, Color.FromArgb(64, 96, 255)), Tuple.Create(45, 4, Color.FromArgb(64, 96, 255)),
                    Tuple.Create(14, 5, Color.FromArgb(208, 240, 255)), Tuple.Create(41, 5, Color.FromArgb(208, 240, 255)),
                    Tuple.Create(26, 3, Color.FromArgb(160, 160, 160)), Tuple.Create(32, 1, Color.FromArgb(255, 204, 0)),
                    Tuple.Create(44, 2, Color.FromArgb(255, 230, 128)), Tuple.Create(3200, -1, Color.FromArgb(255, 255, 255)) };
                // Codes 11 and 45 share icon 4, and 14 and 41 share icon 5, so several codes can
                // map to one icon. Code 3200 has none, which gives index -1 and the white icon.
                foreach (var c in cases)
                {
                    WeatherRssParser feed = new WeatherRssParser(WeatherFeed(App.Folder, c.Item1));
                    Assert.Equal(c.Item2, feed.currentImgCode);
                    // Today's temperature is the first forecast's low and high, 1 and 9, joined by
                    // a slash.
                    Assert.Equal("1/9", feed.todayTemperature);
                    App.Call(form, "showWeatherIcon", feed.currentImgCode);
                    Assert.Equal(c.Item3, IconColour(form));
                }

                string other = Path.Combine(App.Folder, "other.xml");
                // This feed has an item but no y:condition. The weather parser reports no data and
                // N/A, the icon falls back to white, and the currency parser gives N/A for the
                // same file.
                File.WriteAllText(other, "<?xml version=\"1.0\"?><rss><channel><item><title>no conditions</title></item></channel></rss>");
                WeatherRssParser broken = new WeatherRssParser(other);
                Assert.False(broken.isDataReceived);
                Assert.Equal("N/A", broken.currentCondition);
                App.Call(form, "showWeatherIcon", broken.currentImgCode);
                Assert.Equal(Color.FromArgb(255, 255, 255), IconColour(form));
                Assert.Equal("N/A", new CurrencyRssParser(other).USD_to_EUR);
            }
            finally { App.Stop(form); }
        }

        [Fact]
        public void CurrencyRatesAreWorkedOutFromTheEurAndGbpItems()
        {
            string file = Path.Combine(Path.GetTempPath(), "currency-" + Guid.NewGuid().ToString("N") + ".xml");
            // Twenty-two elements holding (9.9999) come before the items. None of the expected
            // rates uses that number, so the rates must come from the EUR and GBP titles; the JPY
            // item plays no part.
            File.WriteAllText(file, "<?xml version=\"1.0\"?><rss><channel>" + string.Concat(Enumerable.Repeat("<x>(9.9999)</x>", 22)) +
                "<item><title>EUR (0.9213)</title></item><item><title>GBP (0.7864)</title></item><item><title>JPY (151.2300)</title></item></channel></rss>");
            CurrencyRssParser rates = new CurrencyRssParser(file);
            // Rates are cut to three decimals, not rounded. EUR_to_USD is 1 / 0.9213 = 1.08542,
            // shown as 1.085. EUR_to_GBP is 0.7864 / 0.9213 = 0.85357, shown as 0.853.
            Assert.Equal("0.921", rates.USD_to_EUR);
            Assert.Equal("0.786", rates.USD_to_GBP);
            Assert.Equal("1.085", rates.EUR_to_USD);
            Assert.Equal("1.271", rates.GBP_to_USD);
            Assert.Equal("1.312", rates.USD_to_YTL);
            Assert.Equal("0.762", rates.YTL_to_USD);
            Assert.Equal("0.853", rates.EUR_to_GBP);
            Assert.Equal("1.171", rates.GBP_to_EUR);
            Assert.Equal("1.424", rates.EUR_to_YTL);
            Assert.Equal("0.702", rates.YTL_to_EUR);
            Assert.Equal("1.668", rates.GBP_to_YTL);
            Assert.Equal("0.599", rates.YTL_to_GBP);

            // The feed's numbers have a dot whatever the culture; the rates are shown in its own.
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            // German culture writes a decimal comma, so this checks two things: the dot in the
            // feed is still read as a decimal point, and the result is printed with a comma. The
            // old culture comes back in finally so later tests keep it.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
            try { Assert.Equal("0,921", new CurrencyRssParser(file).USD_to_EUR); }
            finally { Thread.CurrentThread.CurrentCulture = culture; }
        }
    }
}
