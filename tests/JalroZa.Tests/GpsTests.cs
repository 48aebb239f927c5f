using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace JalroZa.Tests
{
    public class GpsTests
    {
        // Three RMC sentences between other types; the last one lacks the dollar sign.
        const string Walk =
            "$GPGGA,100000.00,3953.7801,N,3246.6701,E,1,07,1.2,880.0,M,36.0,M,,*5D\r\n" +
            "$GPRMC,100000.00,A,3953.7801,N,3246.6701,E,0.8,90.0,131226,,,A*5A\r\n" +
            "$GPGSA,A,3,04,05,09,12,24,25,29,,,,,,1.9,1.2,1.5*3C\r\n" +
            "$GPRMC,100001.00,A,3953.9801,N,3246.8701,E,0.8,90.0,131226,,,A*5A\r\n" +
            "$GPGGA,100002.00,3953.5801,N,3246.5701,E,1,07,1.2,880.0,M,36.0,M,,*5D\r\n" +
            "GPRMC,100002.00,A,3953.5801,N,3246.5701,E,0.8,90.0,131226,,,A*5A\r\n";

        [Fact]
        public void ReplayRaisesPositionsWorkedOutFromRmcSentencesAndMovesTheStar()
        {
            Form1 form = App.Start(Walk, keepGps: true);
            try
            {
                App.Pump(800);
                // At the end of the walk the star stands on its last position (6 seconds west and
                // 12 south of the start), 2 pixels a second from the window's centre.
                Assert.Equal(new Point(120 - 2 * 6, 150 + 2 * 12), App.Get<PictureBox>(form, "pStar").Location);

                // The form's replay keeps its walk open: a new walk takes its place.
                File.Delete("Program Files/palm/campustour.gps");
                File.WriteAllText("Program Files/palm/campustour.gps", "$GPGSV,3,1,11,04,62,108,44*7A\r\n$GPRMC,120000.00,A,4104.5678,N,02903.1234,E,0.0,0.0,131226,,,A*6C\r\n");
                gpsData replay = new gpsData();
                List<Point> seen = new List<Point>();
                replay.gpsHandler += (x, y) => { lock (seen) seen.Add(new Point(x, y)); };
                App.Pump(500);
                replay.alive = false;
                // 41 degrees 4.5678 minutes gives 147877 seconds; the handler takes longitude first.
                lock (seen)
                {
                    Assert.NotEmpty(seen);
                    Assert.All(seen, p => Assert.Equal(new Point(104588, 147877), p));
                }
            }
            finally { App.Stop(form); }
        }
    }
}
