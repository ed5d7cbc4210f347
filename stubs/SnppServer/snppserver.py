#!/usr/bin/env python3
"""Stand-in for a paging company's SNPP server (Simple Network Paging Protocol, RFC 1861), the
server that the program's pager action (PagerAction through IO/SNPP.cs) sends its pages to.

It speaks the part of the protocol that client uses: a greeting on connect, then one reply line
per command for PAGE <pager id>, CALL <caller id>, SUBJ <subject>, MESS <message>, RESE, SEND and
QUIT; other commands get 500. SEND delivers the page to every pager given since the last SEND or
RESE: it is printed on stdout and appended to the record file, one block a page:

    To: 5551234567
    Subject: Alarm Hot triggered
    Message: Moisture reads 31
    <blank line>

Serves 127.0.0.1 on the given port until it is killed:

    python3 snppserver.py 4444 /tmp/pages.txt
"""
import socketserver
import sys
import threading

record_lock = threading.Lock()


class Page:
    def __init__(self):
        self.pagers = []
        self.caller = None
        self.subject = None
        self.message = None


class SnppHandler(socketserver.StreamRequestHandler):
    def reply(self, line):
        self.wfile.write((line + "\r\n").encode("utf-8"))
        self.wfile.flush()

    def handle(self):
        page = Page()
        self.reply("220 SNPP gateway ready")
        for raw in self.rfile:
            line = raw.decode("utf-8", "replace").rstrip("\r\n")
            command, _, argument = line.partition(" ")
            command = command.upper()
            print("%s:%d %s" % (self.client_address[0], self.client_address[1], line), flush=True)
            if command == "PAGE":
                pager = argument.split(" ")[0]
                if pager:
                    page.pagers.append(pager)
                    self.reply("250 Pager ID accepted")
                else:
                    self.reply("550 Error, invalid pager ID")
            elif command == "CALL":
                page.caller = argument
                self.reply("250 Caller ID accepted")
            elif command == "SUBJ":
                page.subject = argument
                self.reply("250 Message subject OK")
            elif command == "MESS":
                if page.message is not None:
                    self.reply("503 Error, message already entered")
                elif not argument:
                    self.reply("550 Error, empty message")
                else:
                    page.message = argument
                    self.reply("250 Message OK")
            elif command == "RESE":
                page = Page()
                self.reply("250 Reset OK")
            elif command == "SEND":
                if not page.pagers or page.message is None:
                    self.reply("503 Error, pager ID or message incomplete")
                else:
                    deliver(page)
                    page = Page()
                    self.reply("250 Message sent successfully")
            elif command == "QUIT":
                self.reply("221 OK, goodbye")
                return
            else:
                self.reply("500 Command not implemented")


def deliver(page):
    lines = ["To: " + pager for pager in page.pagers]
    if page.caller is not None:
        lines.append("Caller: " + page.caller)
    if page.subject is not None:
        lines.append("Subject: " + page.subject)
    lines.append("Message: " + page.message)
    block = "\n".join(lines) + "\n\n"
    with record_lock:
        with open(sys.argv[2], "a", encoding="utf-8") as record:
            record.write(block)
        print(block, end="", flush=True)


class Server(socketserver.ThreadingTCPServer):
    allow_reuse_address = True
    daemon_threads = True


if __name__ == "__main__":
    if len(sys.argv) != 3:
        sys.exit("usage: snppserver.py PORT RECORD_FILE")
    with Server(("127.0.0.1", int(sys.argv[1])), SnppHandler) as server:
        print("ready 127.0.0.1:%d" % server.server_address[1], flush=True)
        server.serve_forever()
