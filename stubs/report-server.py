#!/usr/bin/env python3
# Stand-in for the install report server. It listens on 127.0.0.1 at the port given as its
# argument, takes the requests that arrive as an HTTP proxy, prints each one's method and full
# URL, and answers 200 with an empty body.
import sys
from http.server import BaseHTTPRequestHandler, HTTPServer


class Handler(BaseHTTPRequestHandler):
    def answer(self):
        print(self.command, self.path, flush=True)
        self.send_response(200)
        self.send_header("Content-Length", "0")
        self.end_headers()

    do_GET = do_POST = answer


HTTPServer(("127.0.0.1", int(sys.argv[1])), Handler).serve_forever()
