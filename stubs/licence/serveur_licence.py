#!/usr/bin/env python3
# Stand-in du serveur de licence de Simul'Me (Static.addressServeur, "www.alletor.example"),
# qui ne peut pas être joint ici. Il répond à chaque requête du client de ParametreApplication
# (GET /licence?nom=...&mdp=...&mac=...&type=...&version=...) par un refus, en lignes clé=valeur :
# identifiants erronés, aucune licence achetée, aucune utilisée, usage non autorisé.
# Il ne sait rien dire d'autre : l'usage reste limité à Static.nbMinutesFree minutes par scénario.
#
# Lancer : python3 stubs/licence/serveur_licence.py 8765
# puis mettre adresseServeurLicence=127.0.0.1:8765 dans le fichier de paramètres.
import sys
from http.server import BaseHTTPRequestHandler, HTTPServer

REFUS = b"identifiant=0\nnbLicence=0\nnbLicenceUtilise=0\nautorise=0\n"


class Refus(BaseHTTPRequestHandler):
    def do_GET(self):
        self.send_response(200)
        self.send_header("Content-Type", "text/plain; charset=utf-8")
        self.send_header("Content-Length", str(len(REFUS)))
        self.end_headers()
        self.wfile.write(REFUS)


HTTPServer(("127.0.0.1", int(sys.argv[1])), Refus).serve_forever()
