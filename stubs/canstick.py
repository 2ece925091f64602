#!/usr/bin/env python3
"""Stand-in for the USB CAN stick (the hardware cannot be had here): a simulated stick on a
pseudo-terminal, speaking the stick's line protocol to the program's serial link.

Usage: canstick.py NODE[:INDEX.SUB=VALUE[,INDEX.SUB=VALUE...]] ...
Prints the path of the pty to open as the serial port, then answers one line per command:
  init -1                         OK               (probe; ESC and empty lines get no reply)
  [n] init <kbaud>                [n] OK
  [n] set sdo_timeout <ms>        [n] OK
  [n] 1 <node> r 0x<idx> <sub> i32            [n] <stored value, default 0>
  [n] 1 <node> w 0x<idx> <sub> i32 <value>    [n] OK, and the value is stored
  a node not given on the command line answers [n] Error: -501 at once
  w m 0x000 2 <cmd> <node>        no reply (NMT: 0x01 starts the node, 0 means all; any other
                                  command stops it). Each started node sends one live line
                                  [0] MSG 0x<180+node> 0 before every reply.
"""
import os
import sys
import tty

nodes = {}
for arg in sys.argv[1:]:
    node, _, objects = arg.partition(":")
    values = nodes.setdefault(int(node), {})
    for obj in filter(None, objects.split(",")):
        key, value = obj.split("=")
        index, sub = key.split(".")
        values[(int(index, 16), int(sub))] = int(value)
started = set()


def answer(line):
    words = line.split()
    seq = ""
    if words and words[0].startswith("[") and words[0].endswith("]"):
        seq, words = words[0] + " ", words[1:]
    if words[:2] == ["w", "m"]:
        command, node = int(words[4], 16), int(words[5], 16)
        targets = set(nodes) if node == 0 else {node} & set(nodes)
        if command == 0x01:
            started.update(targets)
        else:
            started.difference_update(targets)
        return None
    if words[:1] == ["init"] or words[:2] == ["set", "sdo_timeout"]:
        return seq + "OK"
    if len(words) >= 6 and words[2] in ("r", "w"):
        node, key = int(words[1]), (int(words[3], 16), int(words[4]))
        if node not in nodes:
            return seq + "Error: -501"
        if words[2] == "w":
            nodes[node][key] = int(words[6])
            return seq + "OK"
        return seq + str(nodes[node].get(key, 0))
    return seq + "Error: -1"


def main():
    master, slave = os.openpty()
    tty.setraw(slave)
    print(os.ttyname(slave), flush=True)
    pending = b""
    while True:
        try:
            data = os.read(master, 4096)
        except OSError:
            return
        if not data:
            return
        pending += data
        while b"\n" in pending:
            raw, pending = pending.split(b"\n", 1)
            line = raw.decode("ascii", "replace").strip("\r\x1b ")
            if not line:
                continue
            reply = answer(line)
            if reply is not None:
                out = "".join("[0] MSG 0x%03x 0\r\n" % (0x180 + n) for n in sorted(started))
                os.write(master, (out + reply + "\r\n").encode("ascii"))


if __name__ == "__main__":
    main()
