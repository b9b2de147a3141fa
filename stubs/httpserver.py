#!/usr/bin/env python3
"""Stand-in for the product's web server (used by ServerUtil and ReportWeb): a small HTTP server.

    python3 stubs/httpserver.py FOLDER [PORT [ID:PASS]]

Listens on 127.0.0.1 (PORT 0 or none: a free port) and prints "PORT <n>" as its first line
on stdout once it accepts requests. Then one line per request: "<METHOD> <path?query> <Authorization or ->".
GET returns the file under FOLDER that the path names (404 when there is none).
POST takes a multipart/form-data upload (as WebClient.UploadFile sends it), stores the file
under FOLDER by its file name and answers that name.
With ID:PASS, a request without those basic credentials gets 401 with a Basic challenge.
Runs until killed.
"""
import base64, email.parser, email.policy, os, sys, urllib.parse
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer

FOLDER = os.path.abspath(sys.argv[1])
PORT = int(sys.argv[2]) if len(sys.argv) > 2 else 0
AUTH = "Basic " + base64.b64encode(sys.argv[3].encode()).decode() if len(sys.argv) > 3 else None


class Handler(BaseHTTPRequestHandler):
    def log_message(self, fmt, *a):
        pass

    def allowed(self, body_len=0):
        got = self.headers.get("Authorization")
        print(self.command, self.path, got or "-", flush=True)
        if AUTH is None or got == AUTH:
            return True
        if body_len:
            self.rfile.read(body_len)
        self.send_response(401)
        self.send_header("WWW-Authenticate", 'Basic realm="stub"')
        self.send_header("Content-Length", "0")
        self.end_headers()
        return False

    def answer(self, code, data, ctype="application/octet-stream"):
        self.send_response(code)
        self.send_header("Content-Type", ctype)
        self.send_header("Content-Length", str(len(data)))
        self.end_headers()
        self.wfile.write(data)

    def do_GET(self):
        if not self.allowed():
            return
        rel = urllib.parse.unquote(urllib.parse.urlsplit(self.path).path).lstrip("/")
        path = os.path.abspath(os.path.join(FOLDER, rel))
        if not path.startswith(FOLDER + os.sep) or not os.path.isfile(path):
            self.answer(404, b"not found", "text/plain")
            return
        with open(path, "rb") as f:
            self.answer(200, f.read())

    def do_POST(self):
        length = int(self.headers.get("Content-Length", 0))
        if not self.allowed(length):
            return
        body = self.rfile.read(length)
        head = ("Content-Type: " + self.headers.get("Content-Type", "") + "\r\n\r\n").encode()
        msg = email.parser.BytesParser(policy=email.policy.HTTP).parsebytes(head + body)
        for part in msg.iter_parts() if msg.is_multipart() else []:
            name = part.get_filename()
            if name:
                name = os.path.basename(name.replace("\\", "/"))
                with open(os.path.join(FOLDER, name), "wb") as f:
                    f.write(part.get_payload(decode=True))
                self.answer(200, name.encode("utf-8"), "text/plain; charset=utf-8")
                return
        self.answer(400, b"no file", "text/plain")


server = ThreadingHTTPServer(("127.0.0.1", PORT), Handler)
print("PORT", server.server_address[1], flush=True)
server.serve_forever()
