#!/usr/bin/env python3
# Stands in for Yahoo's YQL web service (http://query.yahooapis.com/v1/public/yql), long gone.
# Usage: python3 server.py PORT. It is reached as an HTTP proxy (http_proxy=http://127.0.0.1:PORT),
# so the callers' URLs stay as written. It runs the four statements the code sends, over the
# sample data in data/ (quotes.csv, history/SYMBOL.csv, news.csv):
#   select * from yahoo.finance.quotes where symbol in ("A","B")      -> <quote symbol="A">...
#   select * from csv where url='<quotes.csv or table.csv>' and columns='a,b' [and a like 'x%']
#                                                                     -> <row><a>..</a><b>..</b></row>
#   select * from rss where url='http://finance.yahoo.com/rss/headline?s=A'  -> <item>...
# Answer: <query yahoo:count="N"><results>...</results></query>; unknown symbols give no results.
import csv
import io
import os
import re
import sys
from datetime import datetime, timezone
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer
from urllib.parse import parse_qs, urlsplit
from xml.sax.saxutils import escape, quoteattr

DATA = os.path.join(os.path.dirname(os.path.abspath(__file__)), "data")

# quotes.csv format letters (f=...) -> columns of data/quotes.csv
QUOTE_FIELDS = {"s": "Symbol", "l1": "LastTradePriceOnly", "d1": "LastTradeDate", "t1": "LastTradeTime",
                "c1": "Change", "o": "Open", "h": "DaysHigh", "g": "DaysLow", "v": "Volume"}


def read_rows(name):
    path = os.path.join(DATA, name)
    if not os.path.isfile(path):
        return []
    with open(path, newline="") as f:
        return list(csv.DictReader(f))


def quotes(symbols):
    known = {row["Symbol"]: row for row in read_rows("quotes.csv")}
    return [known[s] for s in symbols if s in known]


def download(url):
    """Text of the CSV file a csv-table url names: a quote line per symbol, or a price history."""
    parts = urlsplit(url)
    args = parse_qs(parts.query)
    symbol = args.get("s", [""])[0]
    if parts.path == "/d/quotes.csv":
        codes = re.findall(r"[a-z]\d?", args.get("f", [""])[0])
        out = io.StringIO()
        for row in quotes(re.split(r"[,+ ]", symbol)):
            csv.writer(out).writerow([row.get(QUOTE_FIELDS.get(c, ""), "") for c in codes])
        return out.getvalue()
    if parts.path == "/table.csv" and re.fullmatch(r"[A-Z.]+", symbol):
        path = os.path.join(DATA, "history", symbol + ".csv")
        if os.path.isfile(path):
            with open(path) as f:
                return f.read()
    return ""


def element(name, value):
    return "<%s>%s</%s>" % (name, escape(value or ""), name)


def run(statement):
    """The result elements of one statement, or None when it is not one this service knows."""
    m = re.match(r"select \* from yahoo\.finance\.quotes where symbol in \((.*)\)\s*$", statement)
    if m:
        return ["<quote symbol=%s>%s</quote>" % (quoteattr(row["Symbol"]), "".join(element(k, v) for k, v in row.items()))
                for row in quotes(re.findall(r'"([^"]+)"', m.group(1)))]
    url = re.search(r"url='([^']*)'", statement)
    if statement.startswith("select * from csv where ") and url:
        columns = re.search(r"columns='([^']*)'", statement)
        names = columns.group(1).split(",") if columns else []
        likes = [(col, re.compile(re.escape(pattern).replace("%", ".*").replace("_", ".") + "$"))
                 for col, pattern in re.findall(r"(\w+) like '([^']*)'", statement)]
        results = []
        for values in csv.reader(io.StringIO(download(url.group(1)))):
            if not names:
                names = ["col%d" % i for i in range(len(values))]
            row = dict(zip(names, values + [""] * (len(names) - len(values))))
            if all(pattern.match(row.get(col, "")) for col, pattern in likes):
                results.append("<row>%s</row>" % "".join(element(n, row[n]) for n in names))
        return results
    if statement.startswith("select * from rss where ") and url:
        parts = urlsplit(url.group(1))
        if parts.path != "/rss/headline":
            return []
        symbol = parse_qs(parts.query).get("s", [""])[0]
        return ["<item>%s%s%s<guid isPermaLink=\"false\">%s</guid>%s</item>"
                % (element("title", n["title"]), element("link", n["link"]), element("description", n["description"]),
                   escape(n["link"]), element("pubDate", n["pubDate"]))
                for n in read_rows("news.csv") if n["Symbol"] == symbol]
    return None


class Handler(BaseHTTPRequestHandler):
    def do_GET(self):
        parts = urlsplit(self.path)
        results = None
        if parts.netloc == "query.yahooapis.com" and parts.path == "/v1/public/yql":
            results = run(" ".join(parse_qs(parts.query).get("q", [""])[0].split()))
        if results is None:
            body = '<?xml version="1.0" encoding="UTF-8"?><error><description>Query syntax error(s)</description></error>'
            status = 400
        else:
            created = datetime.now(timezone.utc).strftime("%Y-%m-%dT%H:%M:%SZ")
            body = ('<?xml version="1.0" encoding="UTF-8"?>\n<query xmlns:yahoo="http://www.yahooapis.com/v1/base.rng" '
                    'yahoo:count="%d" yahoo:created="%s" yahoo:lang="en-US"><results>%s</results></query>'
                    % (len(results), created, "".join(results)))
            status = 200
        data = body.encode("utf-8")
        self.send_response(status)
        self.send_header("Content-Type", "text/xml; charset=utf-8")
        self.send_header("Content-Length", str(len(data)))
        self.end_headers()
        self.wfile.write(data)

    def log_message(self, format, *args):
        pass


if __name__ == "__main__":
    ThreadingHTTPServer(("127.0.0.1", int(sys.argv[1])), Handler).serve_forever()
