#!/usr/bin/env python3
"""Stand-in for the instrument (a 6-series sonde with a text menu on its serial port).

It runs on one end of a pseudo-terminal pair (start.sh makes the pair with socat) and answers
like the terminal expects: a '#' prompt, 'menu' opens the main menu, numbered menu items,
"Select option (0 for previous menu):" and "Press any key to continue.". The file menu lists the
PC6000 .dat files it wrote at start (values it computes) and uploads a chosen one with a real
Kermit sender (gkermit) attached to its end of the line. In any state it also accepts code-load
records (Intel HEX lines from the firmware update): each line's checksum is checked and answered
with ACK or NAK, and on the end record the received image is written to the image file.

Usage: instrument.py LINE [--files DIR] [--image-out FILE]
       instrument.py --image FILE.hex      (prints a hex file's image, to compare with --image-out)
"""
import math
import os
import struct
import subprocess
import sys
import termios
import time
import tty

ACK, NAK, ESC = b'\x06', b'\x15', 27
SITES = [('lake01.dat', 'Lake Test', 96), ('river02.dat', 'River Mouth', 48)]
MENUS = {
    'main': ('Main', ['1-Status', '2-File']),
    'file': ('File', ['1-Directory', '2-Upload']),
}


def stamp(days, seconds):
    """Seconds since 1 March 1984, the files' epoch."""
    return days * 86400 + seconds


def write_dat(path, site, rows):
    """A PC6000 file: header 'A', channels 'B' (temp C, sp. cond. mS/cm, pH, depth m), data 'D'."""
    sensors = [1, 6, 18, 22]
    first = stamp(14687, 8 * 3600)  # 2024-05-17 08:00
    out = struct.pack('<cHIH16s32s6sIII36s', b'A', 6600, 0x5AFE, 312, b'SONDE042', site.encode(),
                      b'', 900, 0, first, b'')
    for n, sen in enumerate(sensors):
        out += struct.pack('<cHHHII', b'B', n, sen, 0, 0, 100)
    for r in range(rows):
        t = r / 96.0
        values = [18 + 4 * math.sin(2 * math.pi * t), 0.45 + 0.05 * math.cos(2 * math.pi * t),
                  7.8 + 0.3 * math.sin(4 * math.pi * t), 1.5 + 0.2 * math.sin(2 * math.pi * 2 * t)]
        out += struct.pack('<cI', b'D', first + 900 * r) + struct.pack('<4f', *values)
    with open(path, 'wb') as f:
        f.write(out)


def hex_image(lines):
    """The bytes of Intel HEX lines, from the lowest to the highest address (gaps 0xFF)."""
    memory, segment = {}, 0
    for line in lines:
        rec = bytes.fromhex(line.strip()[1:])
        n, addr, rtype = rec[0], rec[1] << 8 | rec[2], rec[3]
        if rtype == 2:
            segment = (rec[4] << 8 | rec[5]) * 16
        elif rtype == 0:
            for i in range(n):
                memory[segment + addr + i] = rec[4 + i]
    if not memory:
        return b''
    return bytes(memory.get(a, 0xFF) for a in range(min(memory), max(memory) + 1))


class Instrument:
    def __init__(self, fd, files, image_out):
        self.fd, self.files, self.image_out = fd, files, image_out
        self.state, self.line, self.record, self.records = 'prompt', '', None, []

    def send(self, text):
        os.write(self.fd, text.replace('\n', '\r\n').encode('cp437'))

    def show_menu(self, name):
        self.state = name
        title, items = MENUS[name]
        self.send('\n' + ('-' * 12 + ' ' + title + ' ' + '-' * 12) + '\n')
        for i in range(0, len(items), 2):
            self.send(''.join(item.ljust(20) for item in items[i:i + 2]).rstrip() + '\n')
        self.send('Select option (0 for previous menu): ')

    def show_upload(self):
        self.state = 'upload'
        self.send('\n' + '-' * 12 + ' Upload ' + '-' * 12 + '\n')
        for i, name in enumerate(self.names(), 1):
            self.send('%d-%s\n' % (i, name))
        self.send('Select option (0 for previous menu): ')

    def names(self):
        return sorted(n for n in os.listdir(self.files) if n.endswith('.dat'))

    def press_any_key(self, text):
        self.send('\n' + text + '\nPress any key to continue.')
        self.state = 'key:' + self.state

    def upload(self, name):
        self.send('\nUploading %s by Kermit...\n' % name)
        time.sleep(0.5)
        subprocess.run(['gkermit', '-i', '-P', '-q', '-s', name], cwd=self.files, stdin=self.fd, stdout=self.fd,
                       stderr=subprocess.DEVNULL)
        tty.setraw(self.fd)
        self.press_any_key('Upload of %s done.' % name)

    def code_load(self, b):
        """Collects a code-load record; answers ACK or NAK at its end."""
        if b in (13, 10):
            text, self.record = self.record, None
            try:
                rec = bytes.fromhex(text[1:])
                good = len(rec) >= 5 and rec[0] == len(rec) - 5 and sum(rec) & 0xFF == 0
            except ValueError:
                good = False
            os.write(self.fd, ACK if good else NAK)
            if good:
                self.records.append(text)
                if rec[3] == 1:
                    with open(self.image_out, 'wb') as f:
                        f.write(hex_image(self.records))
                    self.records = []
        else:
            self.record += chr(b)

    def key(self, b):
        if self.record is not None:
            return self.code_load(b)
        if b == ord(':'):
            self.record = ':'
            return
        c = chr(b)
        if self.state.startswith('key:'):
            back = self.state[4:]
            return self.show_upload() if back == 'upload' else self.show_menu(back)
        if self.state == 'prompt':
            if c in '\r\n':
                command, self.line = self.line.strip().lower(), ''
                if command == 'menu':
                    return self.show_menu('main')
                self.send('\n#')
            elif b == 8 and self.line:
                self.line = self.line[:-1]
                self.send('\b \b')
            elif b >= 32:
                self.line += c
                self.send(c)
            return
        if b == ESC or (c == '0' and self.state == 'main'):
            self.state = 'prompt'
            return self.send('\n#')
        if c == '0':
            return self.show_menu('file' if self.state == 'upload' else 'main')
        if self.state == 'main' and c == '1':
            return self.press_any_key('ID SONDE042  Temp, SpCond, pH, Depth  %d files' % len(self.names()))
        if self.state == 'main' and c == '2':
            return self.show_menu('file')
        if self.state == 'file' and c == '1':
            listing = '\n'.join('%-14s %8d bytes' % (n, os.path.getsize(os.path.join(self.files, n))) for n in self.names())
            return self.press_any_key(listing)
        if self.state == 'file' and c == '2':
            return self.show_upload()
        if self.state == 'upload' and c.isdigit() and 1 <= int(c) <= len(self.names()):
            return self.upload(self.names()[int(c) - 1])

    def run(self):
        self.send('\n#')
        while True:
            try:
                data = os.read(self.fd, 256)
            except OSError:  # the other end is not open yet, or was closed
                time.sleep(0.2)
                continue
            for b in data:
                self.key(b)


def main(argv):
    if argv[:1] == ['--image']:
        with open(argv[1]) as f:
            sys.stdout.buffer.write(hex_image(l for l in f if l.startswith(':')))
        return
    line = argv[0]
    files = argv[argv.index('--files') + 1] if '--files' in argv else '/tmp/instrument-files'
    image_out = argv[argv.index('--image-out') + 1] if '--image-out' in argv else '/tmp/instrument-image.bin'
    os.makedirs(files, exist_ok=True)
    for name, site, rows in SITES:
        write_dat(os.path.join(files, name), site, rows)
    fd = os.open(line, os.O_RDWR | os.O_NOCTTY)
    tty.setraw(fd)
    Instrument(fd, files, image_out).run()


if __name__ == '__main__':
    main(sys.argv[1:])
