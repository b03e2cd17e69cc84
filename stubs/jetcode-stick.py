#!/usr/bin/env python3
"""Stand-in for the JetCode decoder, the USB serial device that src/Comm.cs talks to.

It opens a pseudo-terminal, prints the path of its serial end as the first line of its output and
answers requests there until it is ended:

    python3 stubs/jetcode-stick.py [AVAILABLE]

A request comes framed as Comm.Exchange writes it ("# " + message + "\\r\\n"); each gets one frame
back ('#', fields each followed by ';', '\\r'). Its codec is its own plain one, not the real
device's: each field of a code takes length // fields characters, read as one number in the code's
alphabet and centred, value = nominal + (number - count // 2) * step. Characters past the fields
are ignored when decoding and filled with the alphabet's first character when encoding.
"""
import os
import pty
import sys
import tty

HEX = "0123456789ABCDEF"
C3I = "0123456789ABCDEFGHJKLMNPRSTUWXYZ"
SIEMENS = "0123456789ABCDEFGHJKLMNPRSTUWXY"
BOSCH = "ABCDEFGHIKLMNOPRSTUVWXYZ12345678"
Q = 30 / 83  # the C3I fuel step; the 800 bar fuel fields are centred on 50 of them

# NAME: (alphabet, length, [(step, nominal) of each field]), as the decoder sees each format.
FORMATS = {
    "DELPHI.C2I.1": (HEX, 16, [(s, 0) for s in (1.6, 25.6, 1.6, 12.8, 0.8, 6.4, 0.8, 6.4, 6.4)]),
    "DELPHI.C3I.2": (C3I, 20, [(15, 0), (26, 0), (4, 0), (6, 0), (Q, 50 * Q), (6, 0), (Q, 50 * Q), (2, 0),
                               (1, 0), (1, 0), (Q, 0), (1, 0), (Q, 0), (1, 0), (1.5, 0), (6.4, 0)]),
    "DENSO.HEX30.1": (HEX, 30, [(1, 0)] * 14),
    "SIEMENS.ABC6.1": (SIEMENS, 6, [(0.8, 0), (0.4, 0), (0.2, 0), (0.1, 0)]),
    "SIEMENS.ABC6.2": (SIEMENS, 6, [(0.8, 0), (0.4, 0), (0.2, 0), (0.1, 0)]),
    "SIEMENS.ABC6.3": (SIEMENS, 6, [(0.5, 0), (0.4, 0), (0.3, 0), (0.15, 0)]),
    "SIEMENS.ABC6.4": (SIEMENS, 6, [(0.8, 0), (0.4, 0), (0.2, 0), (0.1, 0)]),
    # The step of a BOSCH name is the one of the type letter sent before the code (BoschCode.Step).
    "BOSCH.ABC6.1": (BOSCH, 6, [None] * 4),
}
BOSCH_STEP = {"A": 0.1, "B": 0.15, "C": 0.25, "D": 0.5}


class DecoderError(Exception):
    pass


def decode(alphabet, length, fields, code):
    if len(code) != length or any(c not in alphabet for c in code):
        raise DecoderError("INVALID CODE")
    width = length // len(fields)
    values = []
    for i, (step, nominal) in enumerate(fields):
        number = 0
        for c in code[i * width:(i + 1) * width]:
            number = number * len(alphabet) + alphabet.index(c)
        values.append(f"{nominal + (number - len(alphabet) ** width // 2) * step:.10g}")
    return values


def encode(alphabet, length, fields, values):
    width = length // len(fields)
    code = ""
    for (step, nominal), value in zip(fields, values):
        # Rounded to the nearest step.
        number = round((float(value) - nominal) / step) + len(alphabet) ** width // 2
        if not 0 <= number < len(alphabet) ** width:
            raise DecoderError("OUT OF RANGE")
        digits = ""
        for _ in range(width):
            number, digit = divmod(number, len(alphabet))
            digits = alphabet[digit] + digits
        code += digits
    return [code.ljust(length, alphabet[0])]


class Decoder:
    def __init__(self, available):
        self.available = available
        self.count = 0

    def answer(self, message):
        """Returns the reply frame to one request."""
        try:
            return "#" + "".join(f + ";" for f in self.fields(message)) + "\r"
        except DecoderError as e:
            return f"#ERROR={e};\r"

    def fields(self, message):
        # As in Comm.Message, the text after the last ';' is discarded.
        parts = [p.strip() for p in message.split(";")[:-1]]
        if parts == ["?ABOUT"]:
            return ["ABOUT", "TITLE=JetCode decoder stand-in", "VERSION=1.0"]
        if parts == ["?STATUS"]:
            return ["STATUS", f"COUNT={self.count}", f"AVAILABLE={self.available}", "WAIT=0"]
        name, _, request = parts[0].rpartition(".") if parts else ("", "", "")
        if name not in FORMATS or request not in ("DECODE", "ENCODE"):
            raise DecoderError("UNKNOWN COMMAND")
        alphabet, length, fields = FORMATS[name]
        args = parts[1:]
        if name.startswith("BOSCH."):
            if not args or args[0] not in BOSCH_STEP:
                raise DecoderError("UNKNOWN COMMAND")
            fields, args = [(BOSCH_STEP[args[0]], 0)] * len(fields), args[1:]
        if len(args) != (1 if request == "DECODE" else len(fields)):
            raise DecoderError("UNKNOWN COMMAND")
        self.count += 1
        try:
            return ["RESULT"] + (decode(alphabet, length, fields, args[0]) if request == "DECODE" else encode(alphabet, length, fields, args))
        except ValueError:
            raise DecoderError("OUT OF RANGE")


def main():
    decoder = Decoder(int(sys.argv[1]) if len(sys.argv) > 1 else 0)
    master, slave = pty.openpty()
    # The serial end stays open here too, so the pseudo-terminal lives on between the program's
    # exchanges, each of which opens and closes the port.
    tty.setraw(slave)
    print(os.ttyname(slave), flush=True)
    frame = None
    while True:
        for b in os.read(master, 256):
            if b == ord("#"):
                frame = bytearray()
            elif frame is not None and b == ord("\r"):
                os.write(master, decoder.answer(frame.decode("ascii", "replace")).encode("ascii"))
                frame = None
            elif frame is not None:
                frame.append(b)


if __name__ == "__main__":
    main()
