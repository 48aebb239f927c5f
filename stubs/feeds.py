#!/usr/bin/env python3
"""Stand-in for the two outside feeds JalroZa reads: the weather RSS feed and the currency RSS
feed. It is an HTTP proxy on this machine (127.0.0.1:8080 unless given HOST PORT); the program
reaches it through http_proxy and asks for the feeds' own URLs, which it builds from
stubs/weather.txt and stubs/currency.txt at each request. Any other URL gets 404; nothing is
fetched from outside."""
import datetime
import os
import sys
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer
from xml.sax.saxutils import quoteattr, escape

HERE = os.path.dirname(os.path.abspath(__file__))
WEATHER_URL = "http://xml.weather.yahoo.com/forecastrss?p=TUXX0002&u=c"
CURRENCY_URL = "http://currencysource.com/RSS/USD.xml"


def rows(name):
    with open(os.path.join(HERE, name)) as f:
        return [l.strip() for l in f if l.strip() and not l.startswith("#")]


def weather():
    days = {}
    for line in rows("weather.txt"):
        key, value = line.split("=", 1)
        days[key.strip()] = [v.strip() for v in value.split(",")]
    now = datetime.datetime.now()
    text, code, temp = days["current"]
    cond = "<yweather:condition text=%s code=%s temp=%s date=%s />" % (
        quoteattr(text), quoteattr(code), quoteattr(temp), quoteattr(now.strftime("%a, %d %b %Y %I:%M %p")))
    forecasts = []
    for i, key in enumerate(("today", "tomorrow")):
        text, code, low, high = days[key]
        day = now + datetime.timedelta(days=i)
        forecasts.append("<yweather:forecast day=%s date=%s low=%s high=%s text=%s code=%s />" % (
            quoteattr(day.strftime("%a")), quoteattr(day.strftime("%d %b %Y")), quoteattr(low), quoteattr(high),
            quoteattr(text), quoteattr(code)))
    # The item's children 5, 7 and 8 are the condition and the two forecasts.
    return ('<?xml version="1.0" encoding="UTF-8"?>\n'
            '<rss version="2.0" xmlns:yweather="http://xml.weather.yahoo.com/ns/rss/1.0" '
            'xmlns:geo="http://www.w3.org/2003/01/geo/wgs84_pos#">\n<channel>\n'
            '<title>Weather - Ankara, TU</title>\n<link>%s</link>\n<language>en-us</language>\n'
            '<item>\n<title>Conditions for Ankara, TU</title>\n<geo:lat>39.92</geo:lat>\n<geo:long>32.85</geo:long>\n'
            '<link>%s</link>\n<pubDate>%s</pubDate>\n%s\n<description>Current conditions and forecast</description>\n'
            '%s\n%s\n<guid isPermaLink="false">TUXX0002</guid>\n</item>\n</channel>\n</rss>\n') % (
        escape(WEATHER_URL), escape(WEATHER_URL), now.strftime("%a, %d %b %Y %I:%M %p"), cond, forecasts[0], forecasts[1])


def currency():
    now = datetime.datetime.now().strftime("%a, %d %b %Y %H:%M:%S")
    # Eight channel elements, then one item a currency: the 15th and 16th are the channel's
    # children 22 and 23, whose first child holds the rate in parentheses.
    head = ["<title>USD exchange rates</title>", "<link>%s</link>" % escape(CURRENCY_URL),
            "<description>1 US Dollar in other currencies</description>", "<language>en-us</language>",
            "<copyright>stand-in</copyright>", "<pubDate>%s</pubDate>" % now,
            "<lastBuildDate>%s</lastBuildDate>" % now, "<ttl>60</ttl>"]
    items = []
    for line in rows("currency.txt"):
        code, rate = line.split()
        items.append("<item><title>1 USD = %s %s (%s)</title><pubDate>%s</pubDate></item>" % (rate, code, rate, now))
    return ('<?xml version="1.0" encoding="UTF-8"?>\n<rss version="2.0">\n<channel>\n%s\n</channel>\n</rss>\n'
            % "\n".join(head + items))


class Proxy(BaseHTTPRequestHandler):
    def do_GET(self):
        feed = {WEATHER_URL: weather, CURRENCY_URL: currency}.get(self.path)
        body = feed().encode() if feed else b"not served by the stand-in\n"
        self.send_response(200 if feed else 404)
        self.send_header("Content-Type", "text/xml" if feed else "text/plain")
        self.send_header("Content-Length", str(len(body)))
        self.end_headers()
        self.wfile.write(body)


if __name__ == "__main__":
    host, port = (sys.argv[1], int(sys.argv[2])) if len(sys.argv) > 2 else ("127.0.0.1", 8080)
    ThreadingHTTPServer((host, port), Proxy).serve_forever()
