/*
 * Reads an XML document from a URL or path and walks to a fixed position in its tree. It takes the
 * numbers written inside parentheses in the first child of two adjacent elements and stores them
 * as currency.EUR and currency.GBP, then sets currency.YTL to a fixed constant divided by EUR. The
 * string properties derive every cross rate from these three values. They return "N/A" until
 * isDataTaken is true, and only the URL constructor sets it.
 */
using System;
using System.Xml;


namespace JalroZa.RSSParser
{
    public class CurrencyRssParser
    {
        /// <summary>
        /// Set only by the URL constructor. A direct call to RetrieveRSSData returns its result
        /// without changing this flag, so the properties keep answering "N/A".
        /// </summary>
        private bool isDataTaken;
        private CurrencyInfo currency;
        
        #region Constructor
        public CurrencyRssParser()
        {
            isDataTaken = false;
        }

        public CurrencyRssParser(string URL)
        {
            isDataTaken = RetrieveRSSData(URL);
        }
        #endregion

        #region RSS DATA RETRIEVAL
        /// <summary>
        /// On any failure it writes the exception message to the console and returns false.
        /// Failures include an unreachable source, malformed XML, a tree too small for the fixed
        /// walk (a null step throws), text without parentheses (the index runs past the array) or a
        /// number that does not parse. Values parsed before the failure stay in currency.
        /// </summary>
        public bool RetrieveRSSData(string URL)
        {
            XmlDocument docRead = new XmlDocument();
            XmlTextReader xmlVeri = new XmlTextReader(URL);
            // A document type declaration is skipped rather than processed.
            xmlVeri.DtdProcessing = DtdProcessing.Ignore;

            try
            {
                docRead.Load(xmlVeri);
                
                // The walk starts at the document's first child, moves to its next sibling and
                // goes down two first-child levels. It then steps across 6 siblings here and 16 in
                // the loop, landing on child index 22 of that element.
                XmlNode nodeRead = docRead.FirstChild;
                nodeRead = nodeRead.NextSibling;
                nodeRead = nodeRead.FirstChild;
                nodeRead = nodeRead.FirstChild;
                nodeRead = nodeRead.NextSibling;
                nodeRead = nodeRead.NextSibling;
                nodeRead = nodeRead.NextSibling;
                nodeRead = nodeRead.NextSibling;
                nodeRead = nodeRead.NextSibling;
                nodeRead = nodeRead.NextSibling;
                for (int i = 0; i < 16; i++)
                {
                    nodeRead = nodeRead.NextSibling;
                }
                
                XmlNodeList lstXmlNodes = nodeRead.ChildNodes;
                XmlNode nodeDegerlik = lstXmlNodes.Item(0);
                currency.s_temp = nodeDegerlik.InnerText;
                char[] c_temp;

                string s_real_temp;
                s_real_temp = "";
                c_temp = currency.s_temp.ToCharArray();
                int i_temp = 0;
                // The two scans copy the characters between the first '(' and the next ')', so
                // "Rate (1.2345) now" yields "1.2345".
                while (true)
                {
                    if(c_temp[i_temp] == '(')
                    {
                        break;
                    }
                    i_temp++;
                }
                i_temp++;
                while (true)
                {
                    if (c_temp[i_temp] == ')')
                    {
                        break;
                    }
                    s_real_temp = s_real_temp + c_temp[i_temp];
                    i_temp++;
                }
                // Invariant culture makes '.' the decimal separator on any machine.
                currency.EUR = Double.Parse(s_real_temp, System.Globalization.CultureInfo.InvariantCulture);

                
                // GBP is parsed the same way from the next sibling, index 23. s_real_temp is reset
                // so the EUR digits are not carried over.
                nodeRead = nodeRead.NextSibling;
                s_real_temp = "";
                lstXmlNodes = nodeRead.ChildNodes;
                XmlNode nodeDegerlikTemp = lstXmlNodes.Item(0);
                currency.s_temp = nodeDegerlikTemp.InnerText;
                c_temp = currency.s_temp.ToCharArray();
                i_temp = 0;
                while (true)
                {
                    if (c_temp[i_temp] == '(')
                    {
                        break;
                    }
                    i_temp++;
                }
                i_temp++;
                while (true)
                {
                    if (c_temp[i_temp] == ')')
                    {
                        break;
                    }
                    s_real_temp = s_real_temp + c_temp[i_temp];
                    i_temp++;
                }

                currency.GBP = Double.Parse(s_real_temp, System.Globalization.CultureInfo.InvariantCulture);

                // USD_to_YTL returns this value directly, and the other YTL rates are derived from
                // it. With EUR 0.8 it is 1.51103125, shown as "1.511".
                currency.YTL = 1.208825 / currency.EUR;

                return true;
            }
            catch (Exception excep)
            {
                Console.WriteLine(excep.Message);
                return false;
            }
            finally
            {
                xmlVeri.Close();
            }
        }
        #endregion

        #region Properties
        public bool isDataReceived
        {
            get { return isDataTaken;}
        }

        /// <summary>
        /// Each rate is formatted with the current culture and cut, not rounded, to five
        /// characters. With EUR 0.8, 1/YTL is 0.66180… and shows as "0.661".
        /// </summary>
        public string YTL_to_USD
        {
            get
            {
                if (isDataTaken == true)
                {
                    return System.Convert.ToString(1 / this.currency.YTL).Substring(0, 5);
                }
                else return "N/A";
            }
        }

        public string YTL_to_GBP
        {
            get
            {
                if(isDataTaken == true)
                {
                    // With EUR 0.8 and GBP 0.5 this is 0.66180… × 0.5 = 0.33090…, shown as
                    // "0.330".
                    return System.Convert.ToString((1 / this.currency.YTL) * this.currency.GBP).Substring(0, 5);
                }
                else return "N/A";
            }
        }

        public string YTL_to_EUR
        {
            get
            {
                if (isDataTaken == true)
                {
                    return System.Convert.ToString((1 / this.currency.YTL) * this.currency.EUR).Substring(0, 5);
                }
                else return "N/A";
            }
        }

        public string USD_to_YTL
        {
            get
            {
                if (isDataTaken == true)
                {
                    return System.Convert.ToString(this.currency.YTL).Substring(0, 5);
                }
                else return "N/A";
            }
        }

        public string USD_to_GBP
        {
            get
            {
                if (isDataTaken == true)
                {
                    return System.Convert.ToString(this.currency.GBP).Substring(0, 5);
                }
                else return "N/A";
            }
        }

        public string USD_to_EUR
        {
            get
            {
                if (isDataTaken == true)
                {
                    return System.Convert.ToString(this.currency.EUR).Substring(0, 5);
                }
                else return "N/A";
            }
        }

        /// <summary>
        /// This is the reciprocal of YTL_to_GBP, i.e. YTL/GBP: 1.51103125 / 0.5 = 3.0220625, shown
        /// as "3.022".
        /// </summary>
        public string GBP_to_YTL
        {
            get
            {
                if (isDataTaken == true)
                {
                    return System.Convert.ToString(1/((1/this.currency.YTL) * this.currency.GBP)).Substring(0, 5);
                }
                else return "N/A";
            }
        }

        public string GBP_to_USD
        {
            get
            {
                if (isDataTaken == true)
                {
                    return System.Convert.ToString(1 / this.currency.GBP).Substring(0, 5);
                }
                else return "N/A";
            }
        }

        /// <summary>
        /// EUR_to_GBP below returns the reciprocal of this, GBP divided by EUR.
        /// </summary>
        public string GBP_to_EUR
        {
            get
            {
                if (isDataTaken == true)
                {
                    return System.Convert.ToString(this.currency.EUR / this.currency.GBP).Substring(0, 5);
                }
                else return "N/A";
            }
        }

        public string EUR_to_YTL
        {
            get
            {
                if (isDataTaken == true)
                {
                    return System.Convert.ToString(1 / ((1 / this.currency.YTL) * this.currency.EUR)).Substring(0, 5);
                }
                else return "N/A";
            }
        }

        public string EUR_to_USD
        {
            get
            {
                if (isDataTaken == true)
                {
                    return System.Convert.ToString(1 / this.currency.EUR).Substring(0, 5);
                }
                else return "N/A";
            }
        }

        public string EUR_to_GBP
        {
            get
            {
                if (isDataTaken == true)
                {
                    return System.Convert.ToString(1 / (this.currency.EUR / this.currency.GBP)).Substring(0, 5);
                }
                else return "N/A";
            }
        }
        #endregion
    }
}
