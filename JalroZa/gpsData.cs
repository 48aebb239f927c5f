namespace JalroZa
{
    using System;
    /// <summary>
    /// Replays recorded GPS sentences from a file on its own thread and raises gpsHandler about
    /// every 200 ms with the last position read.
    /// </summary>
    public class gpsData
    {
        //declaring the delegate event's types
        public event gpsEventHandler gpsHandler;
        private int latitude;
        private int longitude;
        //thread where the gps receiver reading function will operate
        private System.Threading.Thread gpsDataHandlerThread;
        //reader object of gps file
        private System.IO.StreamReader sr;
        //activity flag to stop the operation of gps handler thread
        public bool alive;
        //the latitude value of the last read gps information
        public int Latitude
        {
            // Holds seconds of arc as worked out in gpsRead, not raw degrees.
            get { return latitude; }
            set { latitude = value; }
        }
        //the longitude value of the last read gps information
        public int Longitude
        {
            get { return longitude; }
            set { longitude = value; }
        }
        //constructor of the class
        public gpsData()
        {
            //reads the file for GPS data
            sr = new System.IO.StreamReader("Program Files\\palm\\campustour.gps");
            //initializing the data with the first valid data
            gpsRead();
            //activating the overall function by setting activity flag true
            alive = true;
            //declares the thread in which gps data reading operation will occur
            gpsDataHandlerThread = new System.Threading.Thread(new System.Threading.ThreadStart(gpsDataHandlerFunction)) { IsBackground = true };
            //starts the thread
            gpsDataHandlerThread.Start();
        }
        //calls the event when gps data is updated
        protected virtual void OnGPSData(int lat, int lon)
        {
            // Copying the delegate to a local first would keep an unsubscribe on another thread
            // from landing between the check and the call.
            if (gpsHandler != null)
                gpsHandler(lat, lon);
        }
        //function to read the GPS data from the receiver endlessly
        public void gpsDataHandlerFunction()
        {
            //this function will operate while the activity flag is true
            while (alive)
            {
                //read new GPS data
                gpsRead();
                //call the handler function to inform other parts of the code for the new GPS data
                OnGPSData(longitude, latitude);
                //break the code for a while
                System.Threading.Thread.Sleep(200);
            }
            sr.Close();
        }
        //function for reading the GPS file
        public void gpsRead()
        {
            // Reads lines up to and including the next RMC sentence. At end of file it leaves the
            // values as they are. A matching line with fewer than six fields throws.
            char[] delim = { ',' };
            string satData;
            //read the file line by line
            while ((satData = sr.ReadLine()) != null)
            {
                //split the read satellite data to find one that we will use
                string[] fields = satData.Split(delim);
                //determine the data type: warning or ok
                if (fields[0].Equals("$GPRMC") || fields[0].Equals("GPRMC"))
                {
                    // Field 3 holds ddmm.mmmm. Example: "4104.5678" gives 41045678, then 410456
                    // after /100, then 410462 after +6.
                    long tLatitude = (long)(Convert.ToDouble(fields[3], System.Globalization.CultureInfo.InvariantCulture) * 10000);
                    long tLongitude = (long)(Convert.ToDouble(fields[5], System.Globalization.CultureInfo.InvariantCulture) * 10000);
                    tLatitude /= 100;
                    tLongitude /= 100;
                    tLatitude += 6;
                    tLongitude += 2;
                    // Minutes times 100, times 0.6, give seconds: 0462 becomes 277.
                    Latitude = (int)(tLatitude % 10000 * 0.6);
                    Longitude = (int)(tLongitude % 10000 * 0.6);
                    tLatitude /= 10000;
                    tLongitude /= 10000;
                    // Degrees become seconds: 41 becomes 147600, so the total is 147877.
                    Latitude += (int)(tLatitude * 3600);
                    Longitude += (int)(tLongitude * 3600);
                    break;  //exit the loop

                }
            }
        }
    }
}
