#!/usr/bin/env python3
"""Stand-in for JalroZa's team server. Every message is one TCP connection to port 3000 that the
sender closes; its first byte is the type. From a program: l<name>;<password> (log-in),
p<x>,<y> (own position), m<recipient id>;<text> (message), e<x>;<y> (emergency). To a program,
on a new connection to the address it connected from, port 3000: lt|<id>,<name>,<type>|...
(the user first, then the team) or lf, p|<id>,<x>,<y>|... (the team's positions) and
m<sender id>;<text>. Accounts come from stubs/accounts.txt; emergencies are printed here, the
stand-in for the police's end. Listens on 127.0.0.2:3000 unless given HOST PORT."""
import os
import socket
import socketserver
import sys
import threading

HERE = os.path.dirname(os.path.abspath(__file__))
accounts = {}   # id -> (name, password, type)
address = {}    # id -> address of the program logged in as that user
positions = {}  # id -> (x, y)
lock = threading.Lock()


def say(text):
    print(text, flush=True)


def send(host, text):
    try:
        with socket.create_connection((host, 3000), timeout=3) as s:
            s.sendall(text.encode("ascii", "replace"))
    except OSError as e:
        say("could not reach %s: %s" % (host, e))


def user_at(host):
    return next((uid for uid, a in address.items() if a == host), None)


class Handler(socketserver.BaseRequestHandler):
    def handle(self):
        data = b""
        while True:
            block = self.request.recv(256)
            if not block:
                break
            data += block
        if not data:
            return
        host, kind, body = self.client_address[0], chr(data[0]), data[1:].decode("ascii", "replace")
        with lock:
            if kind == "l":
                name, _, password = body.partition(";")
                uid = next((i for i, a in accounts.items() if a[0] == name and a[1] == password), None)
                if uid is None:
                    say("log-in refused: %s from %s" % (name, host))
                    send(host, "lf")
                    return
                for other in [i for i, a in address.items() if a == host]:
                    del address[other]
                address[uid] = host
                say("%s logged in from %s" % (name, host))
                team = [uid] + [i for i in sorted(accounts) if i != uid]
                send(host, "lt|" + "|".join("%d,%s,%d" % (i, accounts[i][0], accounts[i][2]) for i in team))
            elif kind == "p":
                uid = user_at(host)
                x, _, y = body.partition(",")
                if uid is None or not (x.isdigit() and y.isdigit()):
                    return
                positions[uid] = (int(x), int(y))
                block = "p|" + "|".join("%d,%d,%d" % (i, p[0], p[1]) for i, p in sorted(positions.items()))
                for other in set(address.values()):
                    send(other, block)
            elif kind == "m":
                uid = user_at(host)
                to, _, text = body.partition(";")
                if uid is None or not to.isdigit() or int(to) not in address:
                    say("message not delivered: %r from %s" % (body, host))
                    return
                send(address[int(to)], "m%d;%s" % (uid, text))
                say("message from %s to %s" % (accounts[uid][0], accounts[int(to)][0]))
            elif kind == "e":
                uid = user_at(host)
                who = accounts[uid][0] if uid is not None else "unknown user"
                say("EMERGENCY: %s at %s (position %s)" % (who, host, body))


if __name__ == "__main__":
    with open(os.path.join(HERE, "accounts.txt")) as f:
        for line in f:
            if line.strip() and not line.startswith("#"):
                uid, name, password, kind = line.split()
                accounts[int(uid)] = (name, password, int(kind))
    host, port = (sys.argv[1], int(sys.argv[2])) if len(sys.argv) > 2 else ("127.0.0.2", 3000)
    socketserver.ThreadingTCPServer.allow_reuse_address = True
    server = socketserver.ThreadingTCPServer((host, port), Handler)
    say("team server stand-in on %s:%d" % (host, port))
    server.serve_forever()
