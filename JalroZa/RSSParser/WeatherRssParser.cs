namespace JalroZa.RSSParser
{
    using System;
    using System.Windows.Forms;
    using System.IO;

    /// <summary>
    /// Loads a weather RSS feed and exposes current, today's and tomorrow's conditions. Every
    /// getter returns "N/A" or 0 unless the last load succeeded.
    /// </summary>
    public class WeatherRssParser //xml parsing class
    {
        private bool isDataTaken; //to control the retrieval status
        //weather info holders for each day of weekly wheater info
        private WeatherInfo w_current;
        private WeatherInfo w_today;
        private WeatherInfo w_tomorrow;

        //constructor to make state data false
        public WeatherRssParser()
        {
            this.isDataTaken = false;
        }
        //constructor to get information from the given feed address
        public WeatherRssParser(string URL)
        {
            // The success of this load decides whether the getters return feed data or the
            // fallbacks.
            this.isDataTaken = RetrieveRSSData(URL);
        }
        //retrieve rss data from given URI
        public bool RetrieveRSSData(string URL)
        {
            System.Xml.XmlDocument doc = new System.Xml.XmlDocument();
            try
            {
                System.Xml.XmlReaderSettings settings = new System.Xml.XmlReaderSettings();
                // Ignoring the DTD lets feeds that declare a DOCTYPE load without it being
                // processed.
                settings.DtdProcessing = System.Xml.DtdProcessing.Ignore;
                using (System.Xml.XmlReader reader = System.Xml.XmlReader.Create(URL, settings))
                {
                    doc.Load(reader);
                }

                // Walks fixed positions in the document. A feed laid out in any other way throws
                // here or below, and the call returns false.
                System.Xml.XmlNode channel = doc.FirstChild.NextSibling.FirstChild.LastChild;//goes to the first child of a relevant XML parsing tree

                System.Xml.XmlNodeList childList = channel.ChildNodes;

                // Items 5, 7 and 8 are fixed positions under channel. Item 6 is skipped.
                System.Xml.XmlNode current = childList.Item(5);//'Current weather' information
                System.Xml.XmlNode today = childList.Item(7);//'Today's forecast' information
                System.Xml.XmlNode tomorrow = childList.Item(8); //'Tomorrow's forecast' information

                System.Xml.XmlAttributeCollection cAtts = current.Attributes;
                System.Xml.XmlAttributeCollection tdAtts = today.Attributes;
                System.Xml.XmlAttributeCollection tmAtts = tomorrow.Attributes;

                //reorganization of information
                w_current.condition = cAtts.GetNamedItem("text").InnerText;
                // Stores the icon index from codeDecoder, not the feed's own code. A non-numeric
                // code throws and the call returns false.
                w_current.imageCode = codeDecoder(Convert.ToInt32(cAtts.GetNamedItem("code").InnerText));
                w_current.temperature = cAtts.GetNamedItem("temp").InnerText;
                w_current.time = cAtts.GetNamedItem("date").InnerText;

                w_today.condition = tdAtts.GetNamedItem("text").InnerText;
                w_today.imageCode = codeDecoder(Convert.ToInt32(tdAtts.GetNamedItem("code").InnerText));
                // Today and tomorrow have no single temperature, so this gives "low/high", for
                // example "12/20".
                w_today.temperature = tdAtts.GetNamedItem("low").InnerText + "/" + tdAtts.GetNamedItem("high").InnerText;
                w_today.time = tdAtts.GetNamedItem("date").InnerText;

                w_tomorrow.condition = tmAtts.GetNamedItem("text").InnerText;
                w_tomorrow.imageCode = codeDecoder(Convert.ToInt32(tmAtts.GetNamedItem("code").InnerText));
                w_tomorrow.temperature = tmAtts.GetNamedItem("low").InnerText + "/" + tmAtts.GetNamedItem("high").InnerText;
                w_tomorrow.time = tmAtts.GetNamedItem("date").InnerText;
                return true;

            }
            catch (Exception exc) { Console.WriteLine(exc.Message); return false; }


        }
        //get code from Yahoo, decode it to seperate integers
        private int codeDecoder(int code)
        {
            // The branches are tested in order, so a code is sorted by the first range it fits.
            if ((code>=1 && code<=12) || code==17 || code==18 || (code>=35 && code<=40) || code==45 || code==47)//if it will rain (1,2,3..40 are for various rain-condition type)
                return 4;
            else if ((code>=13 && code<=16) || (code>=41 && code<=43) || code==46)//this part returns image index for "snow"
                return 5;
            else if (code>=19 && code<=28)//this part returns image index for "cloud"
                return 3;
            else if (code==44 || code==30 || code==34)//this part returns image index for "only sun behind the windows"
                return 2;
            else if (code>=29 && code<=34)//this part returns image index for "sun on windows with cloud"
                return 1;
            else //error source or unknown location
                return -1;

        }
        //getters for manipulation in other classes
        public bool isDataReceived
        {
            get { return isDataTaken; }
        }

        public string currentCondition
        {
            get { if (this.isDataTaken) return w_current.condition; else return "N/A"; }
        }
        public int currentImgCode
        {
            // The fallback 0 is not one of the indexes codeDecoder returns.
            get { if (this.isDataTaken) return w_current.imageCode; else return 0; }
        }
        public string currentTemperature
        {
            get { if (this.isDataTaken) return w_current.temperature; else return "N/A"; }
        }
        public string currentTime
        {
            get { if (this.isDataTaken) return w_current.time; else return "N/A"; }
        }

        public string todayCondition
        {
            get { if (this.isDataTaken) return w_today.condition; else return "N/A"; }
        }
        public int todayImgCode
        {
            get { if (this.isDataTaken) return w_today.imageCode; else return 0; }
        }
        public string todayTemperature
        {
            get { if (this.isDataTaken) return w_today.temperature; else return "N/A"; }
        }
        public string todayTime
        {
            get { if (this.isDataTaken) return w_today.time; else return "N/A"; }
        }

        public string tomorrowCondition
        {
            get { if (this.isDataTaken) return w_tomorrow.condition; else return "N/A"; }
        }
        public int tomorrowImgCode
        {
            get { if (this.isDataTaken) return w_tomorrow.imageCode; else return 0; }
        }
        public string tomorrowTemperature
        {
            get { if (this.isDataTaken) return w_tomorrow.temperature; else return "N/A"; }
        }
        public string tomorrowTime
        {
            get { if (this.isDataTaken) return w_tomorrow.time; else return "N/A"; }
        }


    }
}
