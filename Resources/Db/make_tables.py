#!/usr/bin/env python3
"""Writes every <Name>.txt beside this script as <Name>.bytes in the layout Framework.Db.Load reads.

A .txt is tab-separated, UTF-8. Its first line names the columns in the order of the table's
COLUMN enum, each as Name:type, type one of int, short, byte, string. A column whose name starts
with '#' is a note for the reader (e.g. the ROW enum name of a row-indexed table) and is not
written. Every other line is one row; blank lines are skipped.

.bytes: field count (2 bytes), record count (2 bytes), one type byte per field (0 short, 1 byte,
2 string, 3 int), the fixed-size values row by row, then every string cell as zero-terminated
UTF-8 in row order. Numbers are little-endian.

Run: python3 Resources/Db/make_tables.py
"""
import glob, os, struct

TYPES = {"short": (0, "<h"), "byte": (1, "<B"), "string": (2, None), "int": (3, "<i")}


def convert(txt_path):
    with open(txt_path, encoding="utf-8") as f:
        lines = [l.rstrip("\r\n") for l in f if l.strip()]
    header = lines[0].split("\t")
    rows = [l.split("\t") for l in lines[1:]]
    fields = []  # (cell index, type code, struct format)
    for i, col in enumerate(header):
        if col.startswith("#"):
            continue
        name, _, typ = col.partition(":")
        if typ not in TYPES:
            raise ValueError("%s: column %r needs a type: %s" % (txt_path, col, ", ".join(TYPES)))
        fields.append((i,) + TYPES[typ])
    out = bytearray(struct.pack("<HH", len(fields), len(rows)))
    out += bytes(code for _, code, _ in fields)
    for n, row in enumerate(rows, 2):
        if len(row) != len(header):
            raise ValueError("%s line %d: %d cells, header has %d" % (txt_path, n, len(row), len(header)))
        for i, code, fmt in fields:
            if fmt:
                out += struct.pack(fmt, int(row[i]))
    for row in rows:
        for i, code, fmt in fields:
            if not fmt:
                out += row[i].encode("utf-8") + b"\0"
    with open(txt_path[:-4] + ".bytes", "wb") as f:
        f.write(out)
    return len(rows)


if __name__ == "__main__":
    here = os.path.dirname(os.path.abspath(__file__))
    for path in sorted(glob.glob(os.path.join(here, "*.txt"))):
        print("%s: %d rows" % (os.path.basename(path)[:-4] + ".bytes", convert(path)))
