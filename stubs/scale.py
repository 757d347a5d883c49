#!/usr/bin/env python3
"""Stand-in for a scale (the measuring device that Simple Data Logger reads).

It talks on standard input and output; socat carries it over TCP or a pseudo-terminal (see README).
Each reading is one line such as "ST,GS,    12.50 g" ended by CR LF, and the weight grows by 0.25 g
from one reading to the next. By default it answers each command it receives with one reading;
with --stream it sends one reading a second and ignores what it receives.
"""
import os
import sys
import time

weight = 12.5


def send_reading():
    global weight
    os.write(1, b"ST,GS,%9.2f g\r\n" % weight)
    weight += 0.25


if len(sys.argv) > 1 and sys.argv[1] == "--stream":
    while True:
        send_reading()
        time.sleep(1)
else:
    while True:
        received = os.read(0, 256)
        if not received:
            break
        if b"\r" in received or b"\n" in received:
            send_reading()
