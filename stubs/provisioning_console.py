#!/usr/bin/env python3
"""Stand-in for the provisioning console, a sign-in service that can't be had here.

POST /login with JSON {"AccountName", "Password"} answers 200 with the account's subscriptions,
{"Subscriptions": [{"Key", "Description"}]}, or 401 when the account or the password is wrong.
Usage: provisioning_console.py PORT ACCOUNTS_FILE (it binds 127.0.0.1).
"""
import json
import sys
from http.server import BaseHTTPRequestHandler, HTTPServer


class Handler(BaseHTTPRequestHandler):
    def do_POST(self):
        if self.path != "/login":
            self.send_error(404)
            return
        request = json.loads(self.rfile.read(int(self.headers.get("Content-Length", 0))) or b"{}")
        with open(sys.argv[2]) as f:
            account = json.load(f).get(request.get("AccountName", ""))
        if account is None or account["Password"] != request.get("Password"):
            self.send_error(401, "Wrong account name or password")
            return
        body = json.dumps({"Subscriptions": account["Subscriptions"]}).encode()
        self.send_response(200)
        self.send_header("Content-Type", "application/json")
        self.send_header("Content-Length", str(len(body)))
        self.end_headers()
        self.wfile.write(body)


if __name__ == "__main__":
    HTTPServer(("127.0.0.1", int(sys.argv[1])), Handler).serve_forever()
