# Stands in for the service's XMPP server: non-SASL login, chat relay with history, admin console.
import argparse, datetime, os, socketserver, sys, threading, uuid
import xml.etree.ElementTree as ET
from xml.sax.saxutils import escape

FMT = '%Y-%m-%d %H:%M:%S'
sessions, history, lock = [], [], threading.Lock()


def q(s):
    return "'" + escape(s, {"'": '&apos;', '"': '&quot;'}) + "'"


def local(tag):
    return tag.rsplit('}', 1)[-1]


def msg(frm, typ, inner, to=None, stamp=None):
    if stamp:
        inner += "<x xmlns='jabber:x:delay' stamp='%s'/>" % stamp
    return '<message from=%s%s type=%s>%s</message>' % (q(frm), ' to=' + q(to) if to else '', q(typ), inner)


def broadcast(build, keep):
    now = datetime.datetime.now().replace(microsecond=0)
    with lock:
        if keep:
            history.append((now, now.astimezone(datetime.timezone.utc).strftime('%Y%m%dT%H:%M:%S'), build))
        targets = list(sessions)
    for s in targets:
        s.send(build(s.jid, None))
    return len(targets)


class Session(socketserver.BaseRequestHandler):
    def send(self, text):
        try:
            with self.wlock:
                self.request.sendall(text.encode('utf-8'))
        except OSError:
            pass

    def handle(self):
        self.wlock, self.user, self.jid = threading.Lock(), None, None
        parser = ET.XMLPullParser(('start', 'end'))
        depth, root = 0, None
        print('connect', self.client_address, flush=True)
        try:
            while True:
                data = self.request.recv(4096)
                if not data:
                    return
                parser.feed(data)
                for ev, el in parser.read_events():
                    if ev == 'start':
                        depth += 1
                        if depth == 1:
                            root = el
                            self.send("<?xml version='1.0'?><stream:stream from=%s id='%s' xmlns='jabber:client'"
                                      " xmlns:stream='http://etherx.jabber.org/streams'>" % (q(DOMAIN), uuid.uuid4().hex[:8]))
                        continue
                    depth -= 1
                    if depth == 0:
                        return
                    if depth == 1:
                        root.remove(el)
                        if self.stanza(el) is False:
                            return
        except (ET.ParseError, OSError):
            pass
        finally:
            with lock:
                if self in sessions:
                    sessions.remove(self)
            self.send('</stream:stream>')
            print('end', self.user or self.client_address, flush=True)

    def stanza(self, el):
        name, typ, sid = local(el.tag), el.get('type'), el.get('id', '')
        auth = el.find('{jabber:iq:auth}query')
        if name == 'iq' and typ == 'set' and auth is not None:
            f = lambda t: auth.findtext('{*}' + t) or ''
            user, pw = f('username'), f('password')
            if user and USERS.get(user) == pw:
                self.user, self.jid = user, '%s@%s/%s' % (user, DOMAIN, f('resource') or user)
                with lock:
                    if self not in sessions:
                        sessions.append(self)
                self.send('<iq type=\'result\' id=%s/>' % q(sid))
                print('login', user, flush=True)
            else:
                self.send("<iq type='error' id=%s><error code='401'/></iq>" % q(sid))
                print('login refused', user, flush=True)
            return
        if not self.user:
            return
        if name == 'presence' and typ == 'unavailable':
            return False
        if name == 'message' and typ == 'chat' and el.find('{*}body') is not None:
            inner = '<body>%s</body>' % escape(el.findtext('{*}body'))
            st = el.find('{*}sendtime')
            if st is not None:
                inner += '<sendtime>%s</sendtime>' % escape(st.text or '')
            frm = '%s/%s' % (DOMAIN, self.user)
            broadcast(lambda to, stamp: msg(frm, 'chat', inner, to, stamp), True)
            print('chat', self.user, flush=True)
        cq = el.find('{agsoftware:cylatecQuery}cylatecQuery')
        if name == 'iq' and typ == 'get' and cq is not None:
            t = [cq.findtext('{*}' + n) for n in ('startTime', 'endTime')]
            start, end = [datetime.datetime.strptime(v, FMT) if v else None for v in t]
            with lock:
                kept = list(history)
            for at, stamp, build in kept:
                if (start is None or at >= start) and (end is None or at <= end):
                    self.send(build(self.jid, stamp))
            self.send('<iq type=\'result\' id=%s/>' % q(sid))


def console():
    for line in sys.stdin:
        cmd, _, text = line.rstrip('\r\n').partition(' ')
        frm = 'admin@' + DOMAIN
        if cmd == 'say':
            inner = '<body>%s</body>' % escape(text)
        elif cmd in ('stock', 'notice'):
            tag, e = cmd + 'Message', escape(text)
            inner = "<%s xmlns='agsoftware:%s'><%s>%s</%s></%s>" % (tag, tag, tag, e, tag, tag)
        else:
            print('usage: say TEXT | stock TEXT | notice TEXT', flush=True)
            continue
        n = broadcast(lambda to, stamp, inner=inner: msg(frm, 'normal', inner, None, stamp), cmd == 'say')
        print('%s sent to %d session(s)' % (cmd, n), flush=True)


if __name__ == '__main__':
    ap = argparse.ArgumentParser()
    ap.add_argument('--host', default='127.0.0.1')
    ap.add_argument('--port', type=int, default=5222)
    ap.add_argument('--domain', default='127.0.0.1')
    ap.add_argument('--users', default=os.path.join(os.path.dirname(os.path.abspath(__file__)), 'users.txt'))
    a = ap.parse_args()
    DOMAIN = a.domain
    USERS = {}
    with open(a.users, encoding='utf-8') as f:
        for line in f:
            p = line.split()
            if len(p) >= 2 and not p[0].startswith('#'):
                USERS[p[0]] = p[1]
    sys.stdout.reconfigure(encoding='utf-8')
    socketserver.ThreadingTCPServer.allow_reuse_address = True
    socketserver.ThreadingTCPServer.daemon_threads = True
    srv = socketserver.ThreadingTCPServer((a.host, a.port), Session)
    print('listening on %s:%d' % srv.server_address[:2], flush=True)
    if sys.stdin:
        sys.stdin.reconfigure(encoding='utf-8')
        threading.Thread(target=console, daemon=True).start()
    srv.serve_forever()
