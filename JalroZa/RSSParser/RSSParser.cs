/*
 * Defines two plain value structs for weather and currency readings; weather values are strings
 * except the integer image code.
 */
using System;

namespace JalroZa.RSSParser
{
    struct WeatherInfo
    {   
        public string condition; //hava kosulu
        public string temperature;
        public Int32 imageCode;
        public string time;
    }

    struct CurrencyInfo
    {   
        public string s_temp;
        public double YTL;
        public double EUR;
        public double GBP;
    }
}
