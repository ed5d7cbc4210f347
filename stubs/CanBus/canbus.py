#!/usr/bin/env python3
"""Stand-in for the CAN hardware: a Lawicel CAN adapter (CANUSB / CAN232) with a CAN bus behind
it and two sensor nodes on the bus, 12 (inputs 0 and 1) and 13 (input 0).

It makes a pseudo-terminal and links its serial end at the path given on the command line; the
program's CAN plug-in opens that path as the adapter's serial port. It answers the adapter's ASCII
commands (S, O, C, V, N, F, Z; frames as T<8 hex id><len><data>), and the nodes answer the frames
as CALLEMEX.IO.CAN.CanStream lays them out: identifier = node address (0xFFFFFF for all nodes),
bit 24 set on frames from a node; data byte 0 = the command, then the payload of the Can*Msg
classes. While the channel is open each node sends a reading of each input it checks on its own
timer, with values that change. Every frame is logged on stdout ("> " from the program, "< " to
it). Runs until it is killed.

    python3 canbus.py /tmp/ttyCAN0
"""
import atexit
import math
import os
import select
import sys
import time
import tty

FROM_NODE = 0x1000000
ALL_NODES = 0xFFFFFF

IDENTIFY, IDENTIFY_NODE, GET_VERSION, GET_READING, GET_READINGO = 0x01, 0x02, 0x03, 0x04, 0x05
GET_RESET_STATUS, RESET, SET_NODE_ID, READ_MEMORY, WRITE_MEMORY = 0x06, 0x07, 0x08, 0x09, 0x0A
GET_INPUT_TO_CHECK, SET_INPUT_TO_CHECK, GET_NOISE = 0x0B, 0x0C, 0x0D
GET_AUTO_TIMER, SET_AUTO_TIMER, GET_DISCOVER_TIMER, SET_DISCOVER_TIMER = 0x0E, 0x0F, 0x10, 0x11
GET_CHANNEL, SET_CHANNEL, GET_PAN, SET_PAN = 0x12, 0x13, 0x14, 0x15
AUTONOMOUS_READING = 0x20
RU_WRITE_IMAGE_DATA, RU_SET_ADDRESS, RU_ENTER_UPGRADE_MODE, RU_GET_CRC, RU_PROGRAM_IMAGE = 0x30, 0x31, 0x32, 0x33, 0x34

# The node's own copy of its configuration (EEPROM): the PAN byte at 262, the configuration flags
# at 0xF7/0xF8, the checked inputs at 0x100-0x103 and the channel masks at 0x108/0x109.
EEPROM = 2


def u32(value):
    return [(value >> 24) & 0xFF, (value >> 16) & 0xFF, (value >> 8) & 0xFF, value & 0xFF]


def crc32(data, crc):
    """The reflected CRC-32 (0xEDB88320) without final inversion, as the diagnostics keep it."""
    for byte in data:
        crc ^= byte
        for _ in range(8):
            crc = (crc >> 1) ^ 0xEDB88320 if crc & 1 else crc >> 1
    return crc


class Node:
    def __init__(self, address, inputs, timer_ms, base):
        self.address = address
        self.base = base
        self.inputs = inputs
        self.mask = (1 << inputs) - 1
        self.timer = timer_ms
        self.discover_timer = 60000
        self.channel = 15
        self.pan = 0x1234
        self.memory = {(EEPROM, 262): 0x34, (EEPROM, 0xF7): 0x11, (EEPROM, 0xF8): 0x04,
                       (EEPROM, 0x100): self.mask, (EEPROM, 0x108): 0xFF, (EEPROM, 0x109): 0xFF}
        self.reset_status = 0x02
        self.image = {}
        self.image_address = 0
        self.programmed = False
        self.samples = 0
        self.next_reading = time.monotonic() + timer_ms / 1000.0

    def value(self, inp):
        """A reading that drifts with time and moves on with every sample taken."""
        self.samples += 1
        return self.base + 1000 * inp + int(50 * math.sin(time.monotonic() / 5.0)) + self.samples % 100

    def version(self):
        return [GET_VERSION, 0x00, 0x01, 0x02, 0x03, 0x04]

    def readings(self):
        """The frames of one autonomous report: a reading of each checked input."""
        return [[AUTONOMOUS_READING, 0x00] + u32(self.value(i)) + [i, 0x01]
                for i in range(32) if self.mask & (1 << i) and i < self.inputs]

    def handle(self, cmd, payload):
        """The reply frames to a request (each a data list), sent from the node's address."""
        p = payload + [0] * 8
        if cmd in (IDENTIFY, IDENTIFY_NODE):
            return [[cmd]]
        if cmd == GET_VERSION:
            return [self.version()]
        if cmd in (GET_READING, GET_READINGO):
            return [[cmd] + u32(self.value(p[0]))]
        if cmd == GET_NOISE:
            return [[cmd] + u32(3 + self.samples % 5)]
        if cmd == GET_RESET_STATUS:
            return [[cmd, self.reset_status]]
        if cmd == RESET:
            # The node answers, restarts and announces its firmware version.
            self.reset_status = 0x10
            self.next_reading = time.monotonic() + self.timer / 1000.0
            return [[cmd], self.version()]
        if cmd == SET_NODE_ID:
            self.address = (p[0] << 16) | (p[1] << 8) | p[2]
            return [[cmd]]
        if cmd == READ_MEMORY:
            return [[cmd, self.memory.get((p[0], (p[1] << 16) | (p[2] << 8) | p[3]), 0)]]
        if cmd == WRITE_MEMORY:
            self.memory[(p[0], (p[1] << 8) | p[2])] = p[3]
            return [[cmd]]
        if cmd == GET_INPUT_TO_CHECK:
            return [[cmd] + u32(self.mask)]
        if cmd == SET_INPUT_TO_CHECK:
            self.mask = (p[0] << 24) | (p[1] << 16) | (p[2] << 8) | p[3]
            return [[cmd]]
        if cmd in (GET_AUTO_TIMER, GET_DISCOVER_TIMER):
            return [[cmd] + u32(self.timer if cmd == GET_AUTO_TIMER else self.discover_timer)]
        if cmd in (SET_AUTO_TIMER, SET_DISCOVER_TIMER):
            timer = (p[0] << 24) | (p[1] << 16) | (p[2] << 8) | p[3]
            if cmd == SET_AUTO_TIMER:
                self.timer = timer
                self.next_reading = time.monotonic() + timer / 1000.0
            else:
                self.discover_timer = timer
            return [[cmd]]
        if cmd == GET_CHANNEL:
            return [[cmd, self.channel]]
        if cmd == SET_CHANNEL:
            self.channel = p[0]
            return [[cmd]]
        if cmd == GET_PAN:
            return [[cmd, self.pan >> 8, self.pan & 0xFF]]
        if cmd == SET_PAN:
            return [[cmd]]
        if cmd == RU_ENTER_UPGRADE_MODE:
            self.image = {}
            self.programmed = False
            return [[cmd, 0]]
        if cmd == RU_SET_ADDRESS:
            self.image_address = (p[0] << 16) | (p[1] << 8) | p[2]
            return [[cmd, p[0], p[1], p[2]]]
        if cmd == RU_WRITE_IMAGE_DATA:
            for i in range(min(p[0], 3)):
                self.image[self.image_address] = p[1 + i]
                self.image_address += 1
            return [[cmd]]
        if cmd == RU_GET_CRC:
            # The application area asked for, then the 240 configuration bytes kept at 0xDD00.
            start, end = (p[0] << 8) | p[1], (p[2] << 8) | p[3]
            crc = crc32([self.image.get(a, 0xFF) for a in range(start, end)], 0xFFFFFFFF)
            crc = crc32([self.image.get(a, 0xFF) for a in range(0xDD00, 0xDDF0)], crc)
            return [[cmd] + u32(crc)]
        if cmd == RU_PROGRAM_IMAGE:
            self.programmed = True
            return [[cmd]]
        return []


class Adapter:
    def __init__(self, fd, nodes):
        self.fd = fd
        self.nodes = nodes
        self.open = False
        self.buffer = b''

    def send(self, text):
        try:
            os.write(self.fd, text.encode('ascii'))
        except BlockingIOError:
            pass  # nobody is reading the port

    def frame(self, address, data):
        line = 'T%08X%d%s' % (address | FROM_NODE, len(data), ''.join('%02X' % b for b in data))
        log('< ' + line)
        self.send(line + '\r')

    def feed(self, data):
        self.buffer += data
        while b'\r' in self.buffer:
            line, self.buffer = self.buffer.split(b'\r', 1)
            self.command(line.decode('ascii', 'replace'))

    def command(self, line):
        if line == '':
            self.send('\r')
        elif line[0] in 'Ss':
            self.send('\a' if self.open else '\r')
        elif line == 'O':
            self.send('\a' if self.open else '\r')
            self.open = True
        elif line == 'C':
            self.send('\r' if self.open else '\a')
            self.open = False
        elif line == 'V':
            self.send('V1013\r')
        elif line == 'N':
            self.send('NCB01\r')
        elif line == 'F':
            self.send('F00\r')
        elif line[0] == 'Z':
            self.send('\r')
        elif line[0] in 'Tt' and self.open:
            log('> ' + line)
            self.send('Z\r' if line[0] == 'T' else 'z\r')
            if line[0] == 'T' and len(line) >= 10:
                address = int(line[1:9], 16)
                length = int(line[9])
                data = [int(line[10 + 2 * i:12 + 2 * i], 16) for i in range(length)]
                self.deliver(address, data)
        else:
            self.send('\a')

    def deliver(self, address, data):
        if address & FROM_NODE or not data:
            return
        for node in self.nodes:
            if address == ALL_NODES or address == node.address:
                for reply in node.handle(data[0], data[1:]):
                    self.frame(node.address, reply)

    def tick(self):
        if not self.open:
            return
        now = time.monotonic()
        for node in self.nodes:
            if now >= node.next_reading:
                node.next_reading = now + max(node.timer, 200) / 1000.0
                for reading in node.readings():
                    self.frame(node.address, reading)


def log(text):
    sys.stdout.write(text + '\n')
    sys.stdout.flush()


def main():
    link = sys.argv[1]
    master, slave = os.openpty()
    tty.setraw(slave)
    os.set_blocking(master, False)
    if os.path.lexists(link):
        os.remove(link)
    os.symlink(os.ttyname(slave), link)
    atexit.register(lambda: os.path.lexists(link) and os.remove(link))
    import signal
    signal.signal(signal.SIGTERM, lambda *a: sys.exit(0))
    adapter = Adapter(master, [Node(12, 2, 1000, 10000), Node(13, 1, 1500, 20000)])
    log('ready ' + link)
    while True:
        ready, _, _ = select.select([master], [], [], 0.05)
        if ready:
            try:
                adapter.feed(os.read(master, 1024))
            except (BlockingIOError, OSError):
                time.sleep(0.05)
        adapter.tick()


if __name__ == '__main__':
    main()
