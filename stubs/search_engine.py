"""Stand-in for the search engine's advanced-search page that frmsoldalia fetches.

Run: python3 stubs/search_engine.py PORT [PAGES]
It listens on 127.0.0.1:PORT and is reached as the program's HTTP proxy (http_proxy), so the
form's URLs stay as written. GET /s?q1=KEYWORD&rn=N answers with the pages of the index PAGES
(default stubs/pages.txt; one page a line: the address shown, a tab, the page's text) whose text
contains the keyword, case-insensitively, in file order, at most N, each address shown as
<span class="g">ADDRESS</span>.
"""
import html
import os
import sys
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer
from urllib.parse import parse_qs, urlsplit


def load_index(path):
    pages = []
    with open(path, encoding='utf-8') as f:
        for line in f:
            line = line.rstrip('\r\n')
            if '\t' in line:
                address, text = line.split('\t', 1)
                pages.append((address, text))
    return pages


def search(pages, keyword, count):
    keyword = keyword.strip().lower()
    found = [address for address, text in pages if keyword and keyword in text.lower()]
    return found[:count]


class Handler(BaseHTTPRequestHandler):
    pages = []

    def do_GET(self):
        url = urlsplit(self.path)
        if url.path != '/s':
            self.send_error(404)
            return
        query = parse_qs(url.query)
        keyword = query.get('q1', [''])[0]
        try:
            count = int(query.get('rn', ['10'])[0])
        except ValueError:
            count = 10
        results = search(self.pages, keyword, count)
        body = '<html><head><meta charset="utf-8"><title>%s</title></head><body>\n' % html.escape(keyword)
        for address in results:
            body += '<div class="result"><span class="g">%s</span></div>\n' % html.escape(address)
        body += '</body></html>\n'
        data = body.encode('utf-8')
        self.send_response(200)
        self.send_header('Content-Type', 'text/html; charset=utf-8')
        self.send_header('Content-Length', str(len(data)))
        self.end_headers()
        self.wfile.write(data)


def main():
    port = int(sys.argv[1])
    path = sys.argv[2] if len(sys.argv) > 2 else os.path.join(os.path.dirname(os.path.abspath(__file__)), 'pages.txt')
    Handler.pages = load_index(path)
    ThreadingHTTPServer(('127.0.0.1', port), Handler).serve_forever()


if __name__ == '__main__':
    main()
