# Stand-in for the update repository. Usage: python3 stubs/update_server.py PORT VERSION MESSAGE FILE
import http.server, json, sys

port, version, message, path = sys.argv[1:5]


class Handler(http.server.BaseHTTPRequestHandler):
    def do_GET(self):
        info = {"version": version, "message": message, "link": f"http://127.0.0.1:{port}/download"}
        body = json.dumps({"super-resizer": info}).encode() if self.path == "/repository" else open(path, "rb").read()
        self.send_response(200)
        self.send_header("Content-Length", str(len(body)))
        self.end_headers()
        self.wfile.write(body)


server = http.server.HTTPServer(("127.0.0.1", int(port)), Handler)
print("listening", flush=True)
server.serve_forever()
