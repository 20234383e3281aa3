"""Stand-in for the web service that SECService (src/com/telvoto/seo/secservice.cs) calls.

Run: python3 stubs/secservice.py PORT DATABASE PASSWORD
It listens on 127.0.0.1:PORT at /SECService.asmx and answers SOAP 1.1 requests (document/literal,
namespace http://tempuri.org/) on its own SQLite file DATABASE:
  UpdateSQL(s_sql, s_pwd)         runs the statement; an empty response.
  GetDataXML(s_sql, s_pwd)        the rows of the query as two strings: the XML schema and the XML
                                  data, in System.Data's DataSet format (NewDataSet, one Table a row).
  GetDataXMLByGzip(s_sql, s_pwd)  the same rows as one XML document with the schema inline,
                                  gzip-compressed, as base64Binary.
A wrong s_pwd, or SQL that fails, gets a SOAP fault.
"""
import base64
import gzip
import sqlite3
import sys
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer
from xml.etree import ElementTree
from xml.sax.saxutils import escape

SOAP = 'http://schemas.xmlsoap.org/soap/envelope/'
TEMPURI = 'http://tempuri.org/'
ENVELOPE = ('<?xml version="1.0" encoding="utf-8"?>'
            '<soap:Envelope xmlns:soap="%s" xmlns:xsi="http://www.w3.org/2001/XMLSchema-instance"'
            ' xmlns:xsd="http://www.w3.org/2001/XMLSchema"><soap:Body>%%s</soap:Body></soap:Envelope>' % SOAP)
XS_TYPES = {int: 'xs:long', float: 'xs:double', bytes: 'xs:base64Binary'}


def xml_name(name):
    """A column name as an XML element name, the way System.Data encodes it (_xHHHH_)."""
    out = ''
    for i, c in enumerate(name):
        if c.isalnum() or c == '_' or (i > 0 and c in '-.'):
            out += c
        else:
            out += '_x%04X_' % ord(c)
    return out or '_x0020_'


def query(database, sql, script=False):
    with sqlite3.connect(database) as conn:
        if script:
            conn.executescript(sql)
            return [], []
        cur = conn.execute(sql)
        names = [xml_name(d[0]) for d in cur.description or []]
        return names, cur.fetchall()


def schema(names, rows):
    columns = ''
    for i, name in enumerate(names):
        kind = next((type(r[i]) for r in rows if r[i] is not None), str)
        columns += '<xs:element name="%s" type="%s" minOccurs="0" />' % (name, XS_TYPES.get(kind, 'xs:string'))
    return ('<xs:schema id="NewDataSet" xmlns="" xmlns:xs="http://www.w3.org/2001/XMLSchema"'
            ' xmlns:msdata="urn:schemas-microsoft-com:xml-msdata">'
            '<xs:element name="NewDataSet" msdata:IsDataSet="true" msdata:UseCurrentLocale="true"><xs:complexType>'
            '<xs:choice minOccurs="0" maxOccurs="unbounded"><xs:element name="Table"><xs:complexType><xs:sequence>'
            '%s</xs:sequence></xs:complexType></xs:element></xs:choice></xs:complexType></xs:element></xs:schema>' % columns)


def data(names, rows, inline=''):
    out = '<NewDataSet>' + inline
    for row in rows:
        out += '<Table>'
        for name, value in zip(names, row):
            if value is not None:
                if isinstance(value, bytes):
                    value = base64.b64encode(value).decode()
                out += '<%s>%s</%s>' % (name, escape(str(value)), name)
        out += '</Table>'
    return out + '</NewDataSet>'


class Handler(BaseHTTPRequestHandler):
    database = ''
    password = ''

    def answer(self, status, body):
        payload = (ENVELOPE % body).encode('utf-8')
        self.send_response(status)
        self.send_header('Content-Type', 'text/xml; charset=utf-8')
        self.send_header('Content-Length', str(len(payload)))
        self.end_headers()
        self.wfile.write(payload)

    def fault(self, code, text):
        self.answer(500, '<soap:Fault><faultcode>soap:%s</faultcode><faultstring>%s</faultstring><detail /></soap:Fault>'
                    % (code, escape(text)))

    def do_POST(self):
        if self.path.split('?')[0].lower() != '/secservice.asmx':
            self.send_error(404)
            return
        request = self.rfile.read(int(self.headers.get('Content-Length', 0)))
        try:
            body = ElementTree.fromstring(request).find('{%s}Body' % SOAP)
            call = body[0]
        except (ElementTree.ParseError, TypeError, IndexError):
            self.fault('Client', 'The request is not a SOAP envelope.')
            return
        operation = call.tag.replace('{%s}' % TEMPURI, '')
        sql = call.findtext('{%s}s_sql' % TEMPURI) or ''
        if operation not in ('UpdateSQL', 'GetDataXML', 'GetDataXMLByGzip'):
            self.fault('Client', 'Unknown operation %s.' % operation)
            return
        if call.findtext('{%s}s_pwd' % TEMPURI) != self.password:
            self.fault('Client', 'Wrong password.')
            return
        try:
            names, rows = query(self.database, sql, operation == 'UpdateSQL')
        except sqlite3.Error as e:
            self.fault('Server', str(e))
            return
        if operation == 'UpdateSQL':
            result = ''
        elif operation == 'GetDataXML':
            result = ('<GetDataXMLResult><string>%s</string><string>%s</string></GetDataXMLResult>'
                      % (escape(schema(names, rows)), escape(data(names, rows))))
        else:
            document = data(names, rows, schema(names, rows)).encode('utf-8')
            result = ('<GetDataXMLByGzipResult>%s</GetDataXMLByGzipResult>'
                      % base64.b64encode(gzip.compress(document)).decode())
        self.answer(200, '<%sResponse xmlns="%s">%s</%sResponse>' % (operation, TEMPURI, result, operation))


def main():
    Handler.database, Handler.password = sys.argv[2], sys.argv[3]
    ThreadingHTTPServer(('127.0.0.1', int(sys.argv[1])), Handler).serve_forever()


if __name__ == '__main__':
    main()
