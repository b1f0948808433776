#!/usr/bin/env python3
# Stand-in for the analytics collector (www.google-analytics.com/__utm.gif): records each request it gets.
# Usage: collector.py [PORT [FILE]]  -- listens on 127.0.0.1:PORT (default 8099); one line per request,
# "METHOD /path?query", appended to FILE (default stdout). Programs reach it through http_proxy=http://127.0.0.1:PORT.
import sys
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer
from urllib.parse import urlsplit

port = int(sys.argv[1]) if len(sys.argv) > 1 else 8099
out = open(sys.argv[2], "a", buffering=1) if len(sys.argv) > 2 else sys.stdout


class Handler(BaseHTTPRequestHandler):
    def do_GET(self):
        u = urlsplit(self.path)
        out.write("%s %s%s\n" % (self.command, u.path, "?" + u.query if u.query else ""))
        out.flush()
        self.send_response(200)
        self.send_header("Content-Type", "image/gif")
        self.send_header("Content-Length", "0")
        self.end_headers()

    do_POST = do_HEAD = do_GET

    def log_message(self, *args):
        pass


ThreadingHTTPServer(("127.0.0.1", port), Handler).serve_forever()
