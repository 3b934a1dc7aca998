#!/usr/bin/env python3
# Stand-in for the station server www.dalleren.example, which the device reaches over the internet.
# Reached through the proxy setting http_proxy=http://127.0.0.1:8080, so requests arrive with the
# absolute URL. Stations and their tracks come from stations.json; the clock decides what plays now:
# each station plays its tracks end to end in a loop from midnight, server time (UTC+1).
# Usage: server.py [port]   (8080 unless told another)
import datetime
import json
import os
import sys
import xml.etree.ElementTree as ET
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer
from urllib.parse import parse_qs, urlsplit

HERE = os.path.dirname(os.path.abspath(__file__))
BASE = "http://www.dalleren.example/pocket/"
SERVER_TIME = datetime.timezone(datetime.timedelta(hours=1))


def load_stations():
    with open(os.path.join(HERE, "stations.json"), encoding="utf-8") as f:
        return {str(s["id"]): s for s in json.load(f)["stations"]}


def stations_xml(stations):
    root = ET.Element("stations")
    for s in stations.values():
        station = ET.SubElement(root, "station", id=str(s["id"]), new=str(s["new"]))
        ET.SubElement(station, "name").text = s["name"]
        ET.SubElement(station, "url").text = s["url"]
        ET.SubElement(station, "logo").text = BASE + "logos/" + s["logo"]
    return root


def playlist(station, now):
    """The two tracks before the one playing at now, that one, and the five after it, with their starts."""
    tracks = station["tracks"]
    loop = sum(t["length"] for t in tracks)
    midnight = now.replace(hour=0, minute=0, second=0, microsecond=0)
    start = midnight + datetime.timedelta(seconds=(now - midnight).total_seconds() // loop * loop)
    i = 0
    while start + datetime.timedelta(seconds=tracks[i]["length"]) <= now:
        start += datetime.timedelta(seconds=tracks[i]["length"])
        i += 1
    for _ in range(2):
        i = (i - 1) % len(tracks)
        start -= datetime.timedelta(seconds=tracks[i]["length"])
    items = []
    for _ in range(8):
        items.append((tracks[i], start))
        start += datetime.timedelta(seconds=tracks[i]["length"])
        i = (i + 1) % len(tracks)
    return items


def gramy_xml(station, now, cover_size):
    root = ET.Element("station")
    ET.SubElement(root, "logo").text = BASE + "logos/" + station["logo"]
    for n, (track, start) in enumerate(playlist(station, now), 1):
        poz = ET.SubElement(root, "poz", id=str(n))
        ET.SubElement(poz, "wykonawca").text = track["artist"]
        ET.SubElement(poz, "tytul").text = track["title"]
        ET.SubElement(poz, "plyta").text = track["album"]
        ET.SubElement(poz, "plyta_rok_wydania").text = track["year"]
        ET.SubElement(poz, "okladka").text = BASE + "covers/%s/%s" % (cover_size, track["cover"]) if track["cover"] else ""
        ET.SubElement(poz, "start").text = start.strftime("%Y-%m-%d %H:%M:%S")
    return root


class Handler(BaseHTTPRequestHandler):
    def do_GET(self):
        url = urlsplit(self.path)
        path = url.path[len("/pocket/"):] if url.path.startswith("/pocket/") else ""
        stations = load_stations()
        if path == "data/stations.php":
            return self.send(ET.tostring(stations_xml(stations), encoding="utf-8"), "text/xml")
        if path in ("data/stations_gramy.php", "data/stations_gramy_240.php"):
            station = stations.get(parse_qs(url.query).get("stationid", [""])[0])
            if station is None:
                return self.send_error(404)
            now = datetime.datetime.now(SERVER_TIME).replace(tzinfo=None)
            size = 75 if path.endswith("_240.php") else 150
            return self.send(ET.tostring(gramy_xml(station, now, size), encoding="utf-8"), "text/xml")
        parts = path.split("/")
        if parts[0] in ("logos", "covers") and ".." not in parts and os.path.isfile(os.path.join(HERE, *parts)):
            with open(os.path.join(HERE, *parts), "rb") as f:
                return self.send(f.read(), "image/png")
        self.send_error(404)

    def send(self, body, content_type):
        self.send_response(200)
        self.send_header("Content-Type", content_type)
        self.send_header("Content-Length", str(len(body)))
        self.end_headers()
        self.wfile.write(body)


if __name__ == "__main__":
    port = int(sys.argv[1]) if len(sys.argv) > 1 else 8080
    ThreadingHTTPServer(("127.0.0.1", port), Handler).serve_forever()
