"""Stand-in for the game's score server, which is not here.

Serves get.php?g=N (the board of game N as lines "points name", highest first, ten at most) and
set.php?n=NAME&s=POINTS&g=N (records an entry). Entries are kept in a file, so a restart keeps the
board. It binds 127.0.0.1 only and takes requests in proxy form, so the game reaches it through
http_proxy=http://127.0.0.1:PORT with its own URLs unchanged.

usage: python3 score_server.py PORT FILE   (PORT 0 takes a free port; the port is printed first)
"""
import http.server
import sys
import urllib.parse

PORT, FILE = int(sys.argv[1]), sys.argv[2]


def entries():
    try:
        with open(FILE, encoding="utf-8") as f:
            return [line.rstrip("\n").split(" ", 2) for line in f if line.strip()]
    except FileNotFoundError:
        return []


class Handler(http.server.BaseHTTPRequestHandler):
    def do_GET(self):
        url = urllib.parse.urlsplit(self.path)
        query = urllib.parse.parse_qs(url.query)
        game = query.get("g", [""])[0]
        body = ""
        if url.path.endswith("/get.php"):
            board = sorted((e for e in entries() if e[0] == game), key=lambda e: -int(e[1]))[:10]
            body = "".join("%s %s\n" % (points, name) for _, points, name in board)
        elif url.path.endswith("/set.php"):
            name, points = query.get("n", [""])[0], query.get("s", [""])[0]
            if points.isdigit() and game:
                with open(FILE, "a", encoding="utf-8") as f:
                    f.write("%s %s %s\n" % (game, points, name.replace("\n", " ")))
        else:
            self.send_error(404)
            return
        data = body.encode("utf-8")
        self.send_response(200)
        self.send_header("Content-Type", "text/plain; charset=utf-8")
        self.send_header("Content-Length", str(len(data)))
        self.end_headers()
        self.wfile.write(data)


server = http.server.HTTPServer(("127.0.0.1", PORT), Handler)
print(server.server_address[1], flush=True)
server.serve_forever()
