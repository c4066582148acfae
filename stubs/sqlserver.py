#!/usr/bin/env python3
"""Stand-in for SQL Server: speaks the part of TDS 7.4 that SqlClient uses and runs the SQL on SQLite.

Usage: sqlserver.py DATABASE.db [PORT]   (listens on 127.0.0.1, port 1433 by default)

PRELOGIN answers that encryption is not supported; LOGIN7 takes any user and uses the database
file that AttachDbFilename names, else DATABASE.db. A file without tables gets those of
src/WinForm/DataLayer/Vendors.sql. SQLBatch and RPC sp_executesql run statement by statement on
SQLite; each SELECT is answered as COLMETADATA and ROW tokens, each statement with a DONE, and a
failing statement with an ERROR holding SQLite's message.
"""
import os, re, socketserver, sqlite3, struct, sys

SCHEMA = os.path.join(os.path.dirname(os.path.abspath(__file__)), "..", "src", "WinForm", "DataLayer", "Vendors.sql")
COLLATION = bytes([0x09, 0x04, 0xD0, 0x00, 0x34])  # Latin1_General_CI_AS
NVARCHAR, INTN = 0xE7, 0x26
DONE_MORE, DONE_ERROR, DONE_COUNT = 0x01, 0x02, 0x10


def ucs2(text):
    return text.encode("utf-16-le")


def b_varchar(text):
    return bytes([len(text)]) + ucs2(text)


def token(kind, body):
    return bytes([kind]) + struct.pack("<H", len(body)) + body


def done(kind, status, count):
    return struct.pack("<BHHQ", kind, status, 0, count)


def open_database(path):
    db = sqlite3.connect(path, isolation_level=None)
    if db.execute("SELECT count(*) FROM sqlite_master WHERE type = 'table'").fetchone()[0] == 0:
        with open(SCHEMA) as f:
            sql = re.sub(r"\w+\s+IDENTITY\s*\(\s*1\s*,\s*1\s*\)\s*PRIMARY\s+KEY", "INTEGER PRIMARY KEY", f.read(), flags=re.I)
        db.executescript(sql)
    return db


def statements(sql):
    """Splits a batch at the semicolons that stand outside quotes and brackets."""
    parts, start, quote = [], 0, None
    for i, ch in enumerate(sql):
        if quote:
            if ch == quote:
                quote = None
        elif ch in "'\"[":
            quote = "]" if ch == "[" else ch
        elif ch == ";":
            parts.append(sql[start:i])
            start = i + 1
    parts.append(sql[start:])
    return [p.strip() for p in parts if p.strip()]


def result_set(cursor, rows):
    """COLMETADATA and ROW tokens: whole-number columns as bigint, the others as nvarchar."""
    names = [d[0] for d in cursor.description]
    ints = [all(isinstance(r[i], int) for r in rows if r[i] is not None) and any(r[i] is not None for r in rows)
            for i in range(len(names))]
    out = bytearray(struct.pack("<BH", 0x81, len(names)))
    for name, whole in zip(names, ints):
        out += struct.pack("<IH", 0, 0x0001)
        out += bytes([INTN, 8]) if whole else bytes([NVARCHAR]) + struct.pack("<H", 8000) + COLLATION
        out += b_varchar(name)
    for row in rows:
        out.append(0xD1)
        for value, whole in zip(row, ints):
            if value is None:
                out += b"\x00" if whole else b"\xff\xff"
            elif whole:
                out += b"\x08" + struct.pack("<q", value)
            else:
                data = ucs2(str(value))
                out += struct.pack("<H", len(data)) + data
    return bytes(out)


def error(message):
    body = struct.pack("<iBB", 50000, 1, 16) + struct.pack("<H", len(message)) + ucs2(message)
    return token(0xAA, body + b_varchar("stub") + b_varchar("") + struct.pack("<i", 1))


def run(db, sql, params, done_kind, final):
    """Runs each statement of the batch and answers it; stops at the first that fails. The
    last DONE of a final answer has no MORE bit."""
    sql = re.sub(r"SCOPE_IDENTITY\s*\(\s*\)", "last_insert_rowid()", sql, flags=re.I)
    results = []
    for statement in statements(sql):
        try:
            cursor = db.execute(statement, params)
            if cursor.description is not None:
                rows = cursor.fetchall()
                results.append((result_set(cursor, rows), DONE_COUNT, len(rows)))
            else:
                results.append((b"", DONE_COUNT if cursor.rowcount >= 0 else 0, max(cursor.rowcount, 0)))
        except sqlite3.Error as e:
            results.append((error(str(e)), DONE_ERROR, 0))
            break
    out = b""
    for number, (tokens, status, count) in enumerate(results):
        more = 0 if final and number == len(results) - 1 else DONE_MORE
        out += tokens + done(done_kind, status | more, count)
    return out or done(done_kind, 0, 0)


def read_type(data, pos):
    """Reads a parameter's TYPE_INFO and value; returns (value, next position)."""
    kind = data[pos]
    if kind == INTN:
        size = data[pos + 2]
        raw = data[pos + 3:pos + 3 + size]
        return (int.from_bytes(raw, "little", signed=True) if size else None), pos + 3 + size
    if kind != NVARCHAR:
        raise ValueError("parameter type 0x%02x is not supported" % kind)
    maxlen = struct.unpack_from("<H", data, pos + 1)[0]
    pos += 8
    if maxlen != 0xFFFF:
        size = struct.unpack_from("<H", data, pos)[0]
        if size == 0xFFFF:
            return None, pos + 2
        return data[pos + 2:pos + 2 + size].decode("utf-16-le"), pos + 2 + size
    total = struct.unpack_from("<Q", data, pos)[0]
    pos += 8
    if total == 0xFFFFFFFFFFFFFFFF:
        return None, pos
    chunks = b""
    while True:
        size = struct.unpack_from("<I", data, pos)[0]
        pos += 4
        if size == 0:
            return chunks.decode("utf-16-le"), pos
        chunks += data[pos:pos + size]
        pos += size


def rpc(db, data):
    pos = struct.unpack_from("<I", data, 0)[0]  # past ALL_HEADERS
    name_length = struct.unpack_from("<H", data, pos)[0]
    pos += 4 if name_length == 0xFFFF else 2 + 2 * name_length
    pos += 2  # option flags
    values = []
    while pos < len(data):
        name = data[pos + 1:pos + 1 + 2 * data[pos]].decode("utf-16-le")
        pos += 1 + 2 * data[pos] + 1
        value, pos = read_type(data, pos)
        values.append((name.lstrip("@"), value))
    sql = values[0][1]
    params = dict(values[2:])
    return run(db, sql, params, 0xFF, False) + b"\x79" + struct.pack("<i", 0) + done(0xFE, 0, 0)


def login(data, default_path):
    """Reads LOGIN7: the packet size and the AttachDbFilename path."""
    packet_size = struct.unpack_from("<I", data, 8)[0]
    offset, length = struct.unpack_from("<HH", data, 82)
    attach = data[offset:offset + 2 * length].decode("utf-16-le")
    return packet_size, open_database(attach or default_path)


def login_answer(packet_size):
    ack = bytes([1]) + bytes([0x74, 0x00, 0x00, 0x04]) + b_varchar("Microsoft SQL Server") + bytes([16, 0, 0, 0])
    env = token(0xE3, b"\x01" + b_varchar("master") + b_varchar(""))
    env += token(0xE3, b"\x07\x05" + COLLATION + b"\x00")
    env += token(0xE3, b"\x04" + b_varchar(str(packet_size)) + b_varchar("4096"))
    return token(0xAD, ack) + env + done(0xFD, 0, 0)


class Handler(socketserver.BaseRequestHandler):
    def receive(self):
        kind, data = None, b""
        while True:
            header = self.read(8)
            if not header:
                return None, None
            kind, status, length = struct.unpack(">BBH", header[:4])
            data += self.read(length - 8)
            if status & 0x01:
                return kind, data

    def read(self, size):
        data = b""
        while len(data) < size:
            chunk = self.request.recv(size - len(data))
            if not chunk:
                return b""
            data += chunk
        return data

    def send(self, data):
        size = self.packet_size - 8
        parts = [data[i:i + size] for i in range(0, len(data), size)] or [b""]
        for number, part in enumerate(parts):
            last = number == len(parts) - 1
            self.request.sendall(struct.pack(">BBHHBB", 0x04, 1 if last else 0, len(part) + 8, 0, (number + 1) % 256, 0) + part)

    def handle(self):
        self.packet_size, db = 4096, None
        while True:
            kind, data = self.receive()
            if kind is None:
                break
            if kind == 0x12:
                self.send(bytes([0, 0, 11, 0, 6, 1, 0, 17, 0, 1, 0xFF]) + bytes([16, 0, 0, 0, 0, 0]) + b"\x02")
            elif kind == 0x10:
                size, db = login(data, self.server.database)
                self.send(login_answer(size))
                self.packet_size = size
            elif kind == 0x01:
                sql = data[struct.unpack_from("<I", data, 0)[0]:].decode("utf-16-le")
                self.send(run(db, sql, {}, 0xFD, True))
            elif kind == 0x03:
                try:
                    self.send(rpc(db, data))
                except ValueError as e:
                    self.send(error(str(e)) + done(0xFE, DONE_ERROR, 0))
            elif kind == 0x06:
                self.send(done(0xFD, 0x20, 0))
        if db is not None:
            db.close()


class Server(socketserver.ThreadingTCPServer):
    allow_reuse_address = True
    daemon_threads = True


if __name__ == "__main__":
    server = Server(("127.0.0.1", int(sys.argv[2]) if len(sys.argv) > 2 else 1433), Handler)
    server.database = sys.argv[1]
    server.serve_forever()
