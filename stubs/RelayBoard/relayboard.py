#!/usr/bin/env python3
"""Stand-in for the serial relay board that the program's relay code (IO/Relay.cs) drives: a board
with four outputs, each switched to position A or B, on a serial line at 9600 8N1.

It starts Debian's socat to make a pseudo-terminal pair, links the program's end at PORT, and
plays the board at the other end. It answers the board's one-character commands: "'" (the probe)
with "R"; "1" to "4" switch outputs 1 to 4 to A, "Q", "W", "E", "R" switch them to B. It keeps the
outputs' positions (all A at power-on) and prints them after every command, for example
"outputs 1=B 2=A 3=A 4=A". Each further LINK is a symbolic link to PORT, so that one board can go
by several names (/dev/ttyUSB<n> is a name Mono's SerialPort.GetPortNames lists). Runs until it
is killed.

Mono's SerialPort opens a pseudo-terminal only with stubs/SerialLines preloaded. A Windows port
name such as COM3 is a file of that name in the program's working directory:

    python3 relayboard.py COM3 [LINK ...]
"""
import atexit
import os
import select
import signal
import subprocess
import sys
import time
import tty

COMMANDS = {"1": (1, "A"), "2": (2, "A"), "3": (3, "A"), "4": (4, "A"),
            "Q": (1, "B"), "W": (2, "B"), "E": (3, "B"), "R": (4, "B")}


def main():
    if len(sys.argv) < 2:
        sys.exit("usage: relayboard.py PORT [LINK ...]")
    signal.signal(signal.SIGTERM, lambda signum, frame: sys.exit(0))
    port = os.path.abspath(sys.argv[1])
    board_end = port + ".board"
    socat = subprocess.Popen(["socat", "pty,raw,echo=0,link=" + port, "pty,raw,echo=0,link=" + board_end])
    atexit.register(lambda: (socat.terminate(), socat.wait()))
    for link in sys.argv[2:]:
        if os.path.lexists(link):
            os.remove(link)
        os.symlink(port, link)
        atexit.register(os.remove, link)
    deadline = time.time() + 10
    while not (os.path.exists(port) and os.path.exists(board_end)):
        if time.time() > deadline or socat.poll() is not None:
            sys.exit("socat did not make the pseudo-terminal pair")
        time.sleep(0.05)

    fd = os.open(board_end, os.O_RDWR | os.O_NOCTTY)
    tty.setraw(fd)
    outputs = {1: "A", 2: "A", 3: "A", 4: "A"}
    print("ready " + port, flush=True)
    while True:
        select.select([fd], [], [])
        for char in os.read(fd, 64).decode("latin-1"):
            if char == "'":
                os.write(fd, b"R")
                print("probe answered", flush=True)
            elif char in COMMANDS:
                output, position = COMMANDS[char]
                outputs[output] = position
                print("%s: outputs %s" % (char, " ".join("%d=%s" % (n, outputs[n]) for n in range(1, 5))),
                      flush=True)
            else:
                print("ignored %r" % char, flush=True)


if __name__ == "__main__":
    try:
        main()
    except KeyboardInterrupt:
        pass
