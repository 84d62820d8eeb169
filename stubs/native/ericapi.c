/*
 * Stand-in for ericapi, the tax authority's ERiC library (and, behind it, the ELSTER servers it talks to).
 * It exports the ERiC functions that the ELSTER components call and computes their results from the input:
 * return buffers, error texts, the version, the transfer header (EricCreateTH), XML checks per data kind and
 * version (EricCheckXML), processing (EricBearbeiteVorgang: the checks, rule errors in the EricBearbeiteVorgang
 * result XML, a PDF preview or, after a transmission, the protocol with its ticket and result), IBAN (mod 97),
 * BIC, tax id (ISO 7064 MOD 11,10), 13-digit tax number and BuFa number checks and the tax number in the format
 * of its federal state, tax offices, their data and the federal-state numbers. Those come from the small sample
 * data file ericapi-data/ericapi.dat beside the library.
 * It sends nothing: there is no server behind it.
 */
#define _GNU_SOURCE
#include <ctype.h>
#include <dlfcn.h>
#include <pthread.h>
#include <stdarg.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

#define EXPORT __attribute__((visibility("default")))

/* result codes, as the managed EricFehlerCode names them */
enum {
	OK = 0, UNBEKANNT = 610001001, PRUEF_FEHLER = 610001002, NICHT_INITIALISIERT = 610001004,
	FEHLERTEXT_NICHT_VORHANDEN = 610001007, KEINE_DATEN = 610001008, NULL_PARAMETER = 610001013,
	UNGUELTIGER_PARAMETER = 610001014, DATEI_FEHLER = 610001020, PUFFER_UNGUELTIG = 610001030,
	STNR_UNGUELTIG = 610001034, IDNR_UNGUELTIG = 610001035, BUFA_UNBEKANNT = 610001038, LAND_UNBEKANNT = 610001039,
	IBAN_UNGUELTIG = 610001040, BIC_UNGUELTIG = 610001041, DATENART_UNBEKANNT = 610001050,
	TH_FEHLER = 610201101, SCHEMA_FEHLER = 610301200, NICHT_WOHLGEFORMT = 610301201
};

static const struct { int code; const char *text; } fehlertexte[] = {
	{ OK, "Verarbeitung fehlerfrei." },
	{ UNBEKANNT, "Unbekannter Fehler." },
	{ PRUEF_FEHLER, "Der Datensatz enthält Fehler (Plausibilitätsprüfung); siehe Rückgabe." },
	{ NICHT_INITIALISIERT, "ERiC ist nicht initialisiert." },
	{ FEHLERTEXT_NICHT_VORHANDEN, "Zu diesem Fehlercode gibt es keinen Text." },
	{ KEINE_DATEN, "Es sind keine Daten vorhanden." },
	{ NULL_PARAMETER, "Ein Parameter ist NULL." },
	{ UNGUELTIGER_PARAMETER, "Ein Parameter ist ungültig." },
	{ DATEI_FEHLER, "Die Datei konnte nicht geschrieben werden." },
	{ PUFFER_UNGUELTIG, "Der Rückgabepuffer ist ungültig." },
	{ STNR_UNGUELTIG, "Die Steuernummer ist ungültig." },
	{ IDNR_UNGUELTIG, "Die Identifikationsnummer ist ungültig." },
	{ BUFA_UNBEKANNT, "Die Bundesfinanzamtsnummer ist unbekannt." },
	{ LAND_UNBEKANNT, "Die Finanzamt-Landnummer ist unbekannt." },
	{ IBAN_UNGUELTIG, "Die IBAN ist ungültig." },
	{ BIC_UNGUELTIG, "Der BIC ist ungültig." },
	{ DATENART_UNBEKANNT, "Datenart und Version sind unbekannt." },
	{ TH_FEHLER, "Der TransferHeader konnte nicht erzeugt werden." },
	{ SCHEMA_FEHLER, "Die XML-Daten entsprechen nicht dem Schema der Datenart." },
	{ NICHT_WOHLGEFORMT, "Die XML-Daten sind nicht wohlgeformt." },
};

/* ---------- return buffers and a growing string ---------- */

typedef struct { char *data; int len, cap; } buf_t;

static void put(buf_t *b, const char *s, int n)
{
	if (n < 0) n = (int)strlen(s);
	if (b->len + n + 1 > b->cap) {
		b->cap = (b->len + n + 1) * 2;
		b->data = realloc(b->data, b->cap);
	}
	memcpy(b->data + b->len, s, n);
	b->len += n;
	b->data[b->len] = 0;
}

static void putf(buf_t *b, const char *fmt, ...)
{
	char tmp[2048];
	va_list ap;
	va_start(ap, fmt);
	int n = vsnprintf(tmp, sizeof tmp, fmt, ap);
	va_end(ap);
	put(b, tmp, n < (int)sizeof tmp ? n : (int)sizeof tmp - 1);
}

static void put_esc(buf_t *b, const char *s)
{
	for (; s && *s; s++) {
		if (*s == '&') put(b, "&amp;", 5);
		else if (*s == '<') put(b, "&lt;", 4);
		else if (*s == '>') put(b, "&gt;", 4);
		else put(b, s, 1);
	}
}

static void set(buf_t *b, const char *s)
{
	if (!b) return;
	b->len = 0;
	put(b, s ? s : "", -1);
}

EXPORT buf_t *EricRueckgabepufferErzeugen(void) { buf_t *b = calloc(1, sizeof *b); put(b, "", 0); return b; }
EXPORT const char *EricRueckgabepufferInhalt(buf_t *b) { return b ? b->data : NULL; }
EXPORT int EricRueckgabepufferLaenge(buf_t *b) { return b ? b->len : 0; }
EXPORT int EricRueckgabepufferFreigeben(buf_t *b)
{
	if (!b) return PUFFER_UNGUELTIG;
	free(b->data);
	free(b);
	return OK;
}

/* ---------- sample data: federal states and tax offices ---------- */

typedef struct { char *f[17]; int n; } zeile_t;
static zeile_t *zeilen;
static int zeilen_n, initialisiert;
static char bibliothek[1024];

static int lade_daten_einmal(void);

static int lade_daten(void)
{
	static pthread_mutex_t sperre = PTHREAD_MUTEX_INITIALIZER;
	pthread_mutex_lock(&sperre);
	int ok = zeilen || lade_daten_einmal();
	pthread_mutex_unlock(&sperre);
	return ok;
}

static int lade_daten_einmal(void)
{
	Dl_info info;
	if (!dladdr((void *)&lade_daten, &info) || !info.dli_fname) return 0;
	snprintf(bibliothek, sizeof bibliothek, "%s", info.dli_fname);
	char pfad[1100];
	const char *slash = strrchr(bibliothek, '/');
	snprintf(pfad, sizeof pfad, "%.*sericapi-data/ericapi.dat", slash ? (int)(slash - bibliothek + 1) : 0, bibliothek);
	FILE *f = fopen(pfad, "rb");
	if (!f) return 0;
	char line[4096];
	while (fgets(line, sizeof line, f)) {
		line[strcspn(line, "\r\n")] = 0;
		if (line[0] == '#' || !line[0]) continue;
		zeilen = realloc(zeilen, (zeilen_n + 1) * sizeof *zeilen);
		zeile_t *z = &zeilen[zeilen_n++];
		memset(z, 0, sizeof *z);
		char *p = strdup(line);
		while (p && z->n < 17) {
			z->f[z->n++] = p;
			p = strchr(p, '\t');
			if (p) *p++ = 0;
		}
		for (int i = z->n; i < 17; i++) z->f[i] = "";
	}
	fclose(f);
	return zeilen != NULL;
}

static zeile_t *land(const char *nr)
{
	for (int i = 0; nr && i < zeilen_n; i++)
		if (!strcmp(zeilen[i].f[0], "L") && !strncmp(zeilen[i].f[1], nr, 2) && strlen(nr) >= 2) return &zeilen[i];
	return NULL;
}

static zeile_t *finanzamt(const char *bufa)
{
	for (int i = 0; bufa && i < zeilen_n; i++)
		if (!strcmp(zeilen[i].f[0], "F") && !strncmp(zeilen[i].f[1], bufa, 4) && strlen(bufa) >= 4) return &zeilen[i];
	return NULL;
}

/* ---------- init, version, error texts ---------- */

EXPORT int EricInitialisiere(const char *pluginPfad, const char *logPfad)
{
	(void)pluginPfad; (void)logPfad;
	if (!lade_daten()) return DATEI_FEHLER;
	__sync_fetch_and_add(&initialisiert, 1);
	return OK;
}

EXPORT int EricBeende(void)
{
	if (__sync_fetch_and_sub(&initialisiert, 1) <= 0) { __sync_fetch_and_add(&initialisiert, 1); return NICHT_INITIALISIERT; }
	return OK;
}

#define PRUEFE_INIT() do { if (initialisiert <= 0) return NICHT_INITIALISIERT; } while (0)

EXPORT int EricVersion(buf_t *rueckgabe)
{
	PRUEFE_INIT();
	if (!rueckgabe) return NULL_PARAMETER;
	const char *name = strrchr(bibliothek, '/');
	set(rueckgabe, "<EricVersion><Version>41.6.2</Version><Bibliothek><Name>");
	put_esc(rueckgabe, name ? name + 1 : bibliothek);
	put(rueckgabe, "</Name><Version>41.6.2.0</Version></Bibliothek></EricVersion>", -1);
	return OK;
}

EXPORT int EricHoleFehlerText(int code, buf_t *rueckgabe)
{
	if (!rueckgabe) return NULL_PARAMETER;
	for (size_t i = 0; i < sizeof fehlertexte / sizeof *fehlertexte; i++)
		if (fehlertexte[i].code == code) { set(rueckgabe, fehlertexte[i].text); return OK; }
	set(rueckgabe, "");
	putf(rueckgabe, "Unbekannter Fehlercode %d.", code);
	return FEHLERTEXT_NICHT_VORHANDEN;
}

/* ---------- checks ---------- */

static int nur_ziffern(const char *s, size_t n) { if (!s || strlen(s) != n) return 0; for (size_t i = 0; i < n; i++) if (!isdigit((unsigned char)s[i])) return 0; return 1; }

EXPORT int EricPruefeIBAN(const char *iban)
{
	PRUEFE_INIT();
	if (!iban) return NULL_PARAMETER;
	size_t n = strlen(iban);
	if (n < 15 || n > 34 || !isupper((unsigned char)iban[0]) || !isupper((unsigned char)iban[1]) || !isdigit((unsigned char)iban[2]) || !isdigit((unsigned char)iban[3]))
		return IBAN_UNGUELTIG;
	if (!strncmp(iban, "DE", 2) && n != 22) return IBAN_UNGUELTIG;
	int rest = 0;
	for (size_t i = 0; i < n; i++) {
		char c = iban[(i + 4) % n];
		if (isdigit((unsigned char)c)) rest = (rest * 10 + (c - '0')) % 97;
		else if (isupper((unsigned char)c)) rest = (rest * 100 + (c - 'A' + 10)) % 97;
		else return IBAN_UNGUELTIG;
	}
	return rest == 1 ? OK : IBAN_UNGUELTIG;
}

EXPORT int EricPruefeBIC(const char *bic)
{
	PRUEFE_INIT();
	if (!bic) return NULL_PARAMETER;
	size_t n = strlen(bic);
	if (n != 8 && n != 11) return BIC_UNGUELTIG;
	for (size_t i = 0; i < n; i++) {
		unsigned char c = bic[i];
		if (i < 6 ? !isupper(c) : !(isupper(c) || isdigit(c))) return BIC_UNGUELTIG;
	}
	return OK;
}

EXPORT int EricPruefeIdentifikationsMerkmal(const char *id)
{
	PRUEFE_INIT();
	if (!id) return NULL_PARAMETER;
	if (!nur_ziffern(id, 11) || id[0] == '0') return IDNR_UNGUELTIG;
	int anzahl[10] = { 0 }, mehrfach = 0, produkt = 10;
	for (int i = 0; i < 10; i++) anzahl[id[i] - '0']++;
	for (int i = 0; i < 10; i++) {
		if (anzahl[i] > 3) return IDNR_UNGUELTIG;
		if (anzahl[i] > 1) mehrfach++;
	}
	if (mehrfach != 1) return IDNR_UNGUELTIG;
	for (int i = 0; i < 10; i++) {
		int summe = (id[i] - '0' + produkt) % 10;
		produkt = (summe ? summe : 10) * 2 % 11;
	}
	int pruefziffer = 11 - produkt;
	return (pruefziffer == 10 ? 0 : pruefziffer) == id[10] - '0' ? OK : IDNR_UNGUELTIG;
}

/* 13-digit federal tax number: BuFa number of a known office, a 0, 7 digits, check digit (mod 11, weights 2..7) */
static int pruefe_steuernummer(const char *stnr)
{
	if (!nur_ziffern(stnr, 13) || stnr[4] != '0') return STNR_UNGUELTIG;
	if (!land(stnr) || !finanzamt(stnr)) return STNR_UNGUELTIG;
	int summe = 0;
	for (int i = 11, g = 2; i >= 0; i--, g = g == 7 ? 2 : g + 1) summe += (stnr[i] - '0') * g;
	int p = (11 - summe % 11) % 11;
	return p != 10 && p == stnr[12] - '0' ? OK : STNR_UNGUELTIG;
}

EXPORT int EricPruefeSteuernummer(const char *stnr)
{
	PRUEFE_INIT();
	return stnr ? pruefe_steuernummer(stnr) : NULL_PARAMETER;
}

EXPORT int EricPruefeBuFaNummer(const char *nr)
{
	PRUEFE_INIT();
	if (!nr) return NULL_PARAMETER;
	if (!nur_ziffern(nr, 4)) return BUFA_UNBEKANNT;
	return land(nr) && finanzamt(nr) ? OK : BUFA_UNBEKANNT;
}

EXPORT int EricFormatStNr(const char *stnr, buf_t *rueckgabe)
{
	PRUEFE_INIT();
	if (!stnr || !rueckgabe) return NULL_PARAMETER;
	set(rueckgabe, "");
	if (pruefe_steuernummer(stnr) != OK) return STNR_UNGUELTIG;
	const char *format = land(stnr)->f[3];
	/* the F digits end the BuFa number (after the land prefix); the N digits are positions 5..11 */
	int f = 4, n = 5;
	for (const char *c = format; *c; c++) if (*c == 'F') f--;
	for (const char *c = format; *c; c++) {
		if (*c == 'F') put(rueckgabe, &stnr[f++], 1);
		else if (*c == 'N') put(rueckgabe, &stnr[n++], 1);
		else if (*c == 'P') put(rueckgabe, &stnr[12], 1);
		else put(rueckgabe, c, 1);
	}
	return OK;
}

/* ---------- tax offices ---------- */

EXPORT int EricHoleFinanzamtLandNummern(buf_t *rueckgabe)
{
	PRUEFE_INIT();
	if (!rueckgabe) return NULL_PARAMETER;
	set(rueckgabe, "<?xml version=\"1.0\" encoding=\"UTF-8\"?><EricHoleFinanzamtLandNummern xmlns=\"http://www.elster.de/EricXML/1.0/EricHoleFinanzamtLandNummern\">");
	for (int i = 0; i < zeilen_n; i++) {
		if (strcmp(zeilen[i].f[0], "L")) continue;
		put(rueckgabe, "<FinanzamtLand><FinanzamtLandNummer>", -1); put_esc(rueckgabe, zeilen[i].f[1]);
		put(rueckgabe, "</FinanzamtLandNummer><Name>", -1); put_esc(rueckgabe, zeilen[i].f[2]);
		put(rueckgabe, "</Name></FinanzamtLand>", -1);
	}
	put(rueckgabe, "</EricHoleFinanzamtLandNummern>", -1);
	return OK;
}

EXPORT int EricHoleFinanzaemter(const char *landNr, buf_t *rueckgabe)
{
	PRUEFE_INIT();
	if (!landNr || !rueckgabe) return NULL_PARAMETER;
	set(rueckgabe, "");
	if (strlen(landNr) != 2 || !land(landNr)) return LAND_UNBEKANNT;
	set(rueckgabe, "<?xml version=\"1.0\" encoding=\"UTF-8\"?><EricHoleFinanzaemter xmlns=\"http://www.elster.de/EricXML/1.0/EricHoleFinanzaemter\">");
	for (int i = 0; i < zeilen_n; i++) {
		if (strcmp(zeilen[i].f[0], "F") || strncmp(zeilen[i].f[1], landNr, 2)) continue;
		put(rueckgabe, "<Finanzamt><BuFaNummer>", -1); put_esc(rueckgabe, zeilen[i].f[1]);
		put(rueckgabe, "</BuFaNummer><Name>", -1); put_esc(rueckgabe, zeilen[i].f[2]);
		put(rueckgabe, "</Name></Finanzamt>", -1);
	}
	put(rueckgabe, "</EricHoleFinanzaemter>", -1);
	return OK;
}

static void element(buf_t *b, const char *name, const char *wert)
{
	putf(b, "<%s>", name); put_esc(b, wert); putf(b, "</%s>", name);
}

static void bank(buf_t *b, const char *feld)
{
	char kopie[512];
	snprintf(kopie, sizeof kopie, "%s", feld);
	char *iban = strchr(kopie, '|'), *bic = iban ? strchr(iban + 1, '|') : NULL;
	if (!bic) return;
	*iban++ = 0; *bic++ = 0;
	put(b, "<Bankverbindung>", -1);
	element(b, "Finanzinstitut", kopie); element(b, "IBAN", iban); element(b, "BIC", bic);
	put(b, "</Bankverbindung>", -1);
}

EXPORT int EricHoleFinanzamtsdaten(const char *bufaNr, buf_t *rueckgabe)
{
	PRUEFE_INIT();
	if (!bufaNr || !rueckgabe) return NULL_PARAMETER;
	set(rueckgabe, "");
	zeile_t *fa = nur_ziffern(bufaNr, 4) ? finanzamt(bufaNr) : NULL;
	if (!fa) return BUFA_UNBEKANNT;
	char **f = fa->f;
	set(rueckgabe, "<?xml version=\"1.0\" encoding=\"UTF-8\"?><EricHoleFinanzamtsdaten xmlns=\"http://www.elster.de/EricXML/1.0/EricHoleFinanzamtsdaten\" version=\"1\">");
	put(rueckgabe, "<Finanzamtsdaten>", -1);
	element(rueckgabe, "BuFaNr", f[1]); element(rueckgabe, "Name", f[2]); element(rueckgabe, "Aussenstellen", f[16]);
	put(rueckgabe, "</Finanzamtsdaten><AdresseListe><Adresse typ=\"Hausanschrift\">", -1);
	element(rueckgabe, "Strasse", f[3]); element(rueckgabe, "PLZ", f[4]); element(rueckgabe, "Ort", f[5]);
	put(rueckgabe, "</Adresse><Adresse typ=\"Postfachadresse\">", -1);
	element(rueckgabe, "PLZ", f[6]); element(rueckgabe, "Postfachnummer", f[7]);
	put(rueckgabe, "</Adresse></AdresseListe><KontaktListe>", -1);
	const char *art[] = { "Tel", "Fax", "URL" };
	for (int i = 0; i < 3; i++) {
		put(rueckgabe, "<Kontakt>", -1); element(rueckgabe, "Bezeichnung", art[i]); element(rueckgabe, "Inhalt", f[8 + i]); put(rueckgabe, "</Kontakt>", -1);
	}
	put(rueckgabe, "</KontaktListe><BankverbindungListe>", -1);
	bank(rueckgabe, f[11]); bank(rueckgabe, f[12]);
	put(rueckgabe, "</BankverbindungListe><OeffnungszeitListe>", -1);
	element(rueckgabe, "Oeffnungszeit", f[13]);
	put(rueckgabe, "</OeffnungszeitListe><BemerkungListe>", -1);
	element(rueckgabe, "Bemerkung", f[14]);
	put(rueckgabe, "</BemerkungListe></EricHoleFinanzamtsdaten>", -1);
	return OK;
}

/* ---------- a small XML reader: elements with local name, namespace, direct text and their place in the text ---------- */

typedef struct { char name[64], ns[160], attr_version[32]; char *text; int eltern, anfang, ende, blatt; } knoten_t;
typedef struct { knoten_t *k; int n; char fehler[300]; } dok_t;

static void dok_frei(dok_t *d) { for (int i = 0; i < d->n; i++) free(d->k[i].text); free(d->k); memset(d, 0, sizeof *d); }

static void attribut(const char *a, const char *ende, const char *name, char *ziel, size_t groesse)
{
	size_t n = strlen(name);
	for (const char *p = a; p && p < ende; p++) {
		if ((p == a || isspace((unsigned char)p[-1])) && !strncmp(p, name, n) && p[n] == '=' && (p[n + 1] == '"' || p[n + 1] == '\'')) {
			const char *q = strchr(p + n + 2, p[n + 1]);
			if (q && q < ende) snprintf(ziel, groesse, "%.*s", (int)(q - p - n - 2), p + n + 2);
			return;
		}
	}
}

/* decodes the entities of a text in place (the predefined ones and character references, as UTF-8) */
static void entitaeten(char *t)
{
	static const struct { const char *name; char zeichen; } namen[] = { { "&amp;", '&' }, { "&lt;", '<' }, { "&gt;", '>' }, { "&quot;", '"' }, { "&apos;", '\'' } };
	char *z = t;
	for (char *p = t; *p; ) {
		size_t n = 0;
		if (*p == '&') {
			for (int i = 0; i < 5 && !n; i++)
				if (!strncmp(p, namen[i].name, strlen(namen[i].name))) { *z++ = namen[i].zeichen; n = strlen(namen[i].name); }
			char *ende;
			unsigned long c = p[1] == '#' ? strtoul(p + 2 + (p[2] == 'x'), &ende, p[2] == 'x' ? 16 : 10) : 0;
			if (!n && c > 0 && c <= 0x10FFFF && *ende == ';') {
				if (c < 0x80) *z++ = (char)c;
				else if (c < 0x800) { *z++ = (char)(0xC0 | c >> 6); *z++ = (char)(0x80 | (c & 0x3F)); }
				else if (c < 0x10000) { *z++ = (char)(0xE0 | c >> 12); *z++ = (char)(0x80 | (c >> 6 & 0x3F)); *z++ = (char)(0x80 | (c & 0x3F)); }
				else { *z++ = (char)(0xF0 | c >> 18); *z++ = (char)(0x80 | (c >> 12 & 0x3F)); *z++ = (char)(0x80 | (c >> 6 & 0x3F)); *z++ = (char)(0x80 | (c & 0x3F)); }
				n = (size_t)(ende + 1 - p);
			}
		}
		if (n) p += n;
		else *z++ = *p++;
	}
	*z = 0;
}

static int zeile_bei(const char *s, int pos) { int z = 1; for (int i = 0; i < pos; i++) if (s[i] == '\n') z++; return z; }

static int dok_lesen(dok_t *d, const char *s)
{
	int stapel[256], tiefe = 0;
	memset(d, 0, sizeof *d);
	const char *p = s;
	while (*p) {
		if (*p != '<') {
			const char *q = strchr(p, '<');
			if (!q) q = p + strlen(p);
			if (tiefe > 0) {
				knoten_t *k = &d->k[stapel[tiefe - 1]];
				size_t alt = k->text ? strlen(k->text) : 0;
				k->text = realloc(k->text, alt + (q - p) + 1);
				memcpy(k->text + alt, p, q - p);
				k->text[alt + (q - p)] = 0;
			} else {
				for (const char *c = p; c < q; c++)
					if (!isspace((unsigned char)*c)) { snprintf(d->fehler, sizeof d->fehler, "Zeile %d: Text außerhalb des Wurzelelements.", zeile_bei(s, (int)(c - s))); return 0; }
			}
			p = q;
			continue;
		}
		if (!strncmp(p, "<?", 2) || !strncmp(p, "<!--", 4) || !strncmp(p, "<!", 2)) {
			const char *q = strstr(p, !strncmp(p, "<?", 2) ? "?>" : !strncmp(p, "<!--", 4) ? "-->" : ">");
			if (!q) { snprintf(d->fehler, sizeof d->fehler, "Zeile %d: nicht abgeschlossene Anweisung.", zeile_bei(s, (int)(p - s))); return 0; }
			p = strstr(q, ">") + 1;
			continue;
		}
		const char *q = strchr(p, '>');
		if (!q) { snprintf(d->fehler, sizeof d->fehler, "Zeile %d: nicht abgeschlossenes Tag.", zeile_bei(s, (int)(p - s))); return 0; }
		int schliessend = p[1] == '/', leer = q[-1] == '/';
		const char *n = p + 1 + schliessend, *ne = n;
		while (ne < q && !isspace((unsigned char)*ne) && *ne != '/' && *ne != '>') ne++;
		const char *lokal = n;
		for (const char *c = n; c < ne; c++) if (*c == ':') lokal = c + 1;
		if (ne == n || ne - lokal >= 64) { snprintf(d->fehler, sizeof d->fehler, "Zeile %d: ungültiger Elementname.", zeile_bei(s, (int)(p - s))); return 0; }
		if (schliessend) {
			if (tiefe == 0 || strncmp(d->k[stapel[tiefe - 1]].name, lokal, ne - lokal) || d->k[stapel[tiefe - 1]].name[ne - lokal]) {
				snprintf(d->fehler, sizeof d->fehler, "Zeile %d: Endtag '%.*s' passt nicht zum offenen Element '%s'.", zeile_bei(s, (int)(p - s)),
					(int)(ne - lokal), lokal, tiefe ? d->k[stapel[tiefe - 1]].name : "");
				return 0;
			}
			d->k[stapel[--tiefe]].ende = (int)(q + 1 - s);
		} else {
			if (tiefe == 0 && d->n > 0) { snprintf(d->fehler, sizeof d->fehler, "Zeile %d: zweites Wurzelelement.", zeile_bei(s, (int)(p - s))); return 0; }
			d->k = realloc(d->k, (d->n + 1) * sizeof *d->k);
			knoten_t *k = &d->k[d->n];
			memset(k, 0, sizeof *k);
			snprintf(k->name, sizeof k->name, "%.*s", (int)(ne - lokal), lokal);
			k->eltern = tiefe ? stapel[tiefe - 1] : -1;
			k->anfang = (int)(p - s);
			k->blatt = 1;
			if (k->eltern >= 0) d->k[k->eltern].blatt = 0;
			attribut(ne, q, "xmlns", k->ns, sizeof k->ns);
			if (!k->ns[0] && k->eltern >= 0 && lokal == n) strcpy(k->ns, d->k[k->eltern].ns);
			attribut(ne, q, "version", k->attr_version, sizeof k->attr_version);
			if (leer) k->ende = (int)(q + 1 - s);
			else { if (tiefe == 256) return 0; stapel[tiefe++] = d->n; }
			d->n++;
		}
		p = q + 1;
	}
	if (tiefe > 0) { snprintf(d->fehler, sizeof d->fehler, "Das Element '%s' ist nicht geschlossen.", d->k[stapel[tiefe - 1]].name); return 0; }
	if (d->n == 0) { snprintf(d->fehler, sizeof d->fehler, "Es ist kein Element vorhanden."); return 0; }
	for (int i = 0; i < d->n; i++) {
		char *t = d->k[i].text;
		if (!t) { d->k[i].text = strdup(""); continue; }
		char *a = t;
		while (isspace((unsigned char)*a)) a++;
		memmove(t, a, strlen(a) + 1);
		for (size_t l = strlen(t); l > 0 && isspace((unsigned char)t[l - 1]); l--) t[l - 1] = 0;
		entitaeten(t);
	}
	return 1;
}

static int kind(dok_t *d, int eltern, const char *name)
{
	for (int i = eltern + 1; i < d->n; i++) if (d->k[i].eltern == eltern && !strcmp(d->k[i].name, name)) return i;
	return -1;
}

static int pfad(dok_t *d, int von, const char *p)
{
	char teil[64];
	while (von >= 0 && *p) {
		size_t n = strcspn(p, "/");
		snprintf(teil, sizeof teil, "%.*s", (int)n, p);
		von = kind(d, von, teil);
		p += n + (p[n] == '/');
	}
	return von;
}

static const char *text(dok_t *d, int i) { return i >= 0 ? d->k[i].text : ""; }

/* ---------- data kinds: checks of the XML (EricCheckXML) ---------- */

typedef struct { char art[32], version[32]; } datenart_t;

static int datenart(const char *dv, datenart_t *a)
{
	static const char *arten[] = { "UStVA", "LStA", "ZMDO", "EUER", "USt", "ESt", "Bilanz", "DUeAnmelden", "DUeAbmelden", "DUeUmmelden", "ElsterLohn", "ElsterLohn2Daten" };
	memset(a, 0, sizeof *a);
	if (!dv) return 0;
	const char *u = strchr(dv, '_');
	snprintf(a->art, sizeof a->art, "%.*s", u ? (int)(u - dv) : (int)strlen(dv), dv);
	if (u) snprintf(a->version, sizeof a->version, "%s", u + 1);
	for (size_t i = 0; i < sizeof arten / sizeof *arten; i++) {
		if (strcmp(a->art, arten[i])) continue;
		int jaehrlich = !strcmp(a->art, "UStVA") || !strcmp(a->art, "LStA") || !strcmp(a->art, "EUER") || !strcmp(a->art, "USt") || !strcmp(a->art, "ESt");
		if (jaehrlich) return nur_ziffern(a->version, 4) && atoi(a->version) >= 2021 && atoi(a->version) <= 2030;
		return 1;
	}
	return 0;
}

static int ist_betrag(const char *s)
{
	if (*s == '-') s++;
	if (!isdigit((unsigned char)*s)) return 0;
	while (isdigit((unsigned char)*s)) s++;
	if (*s == '.') { s++; if (!isdigit((unsigned char)s[0]) || !isdigit((unsigned char)s[1])) return 0; s += 2; }
	return *s == 0;
}

/* the tax case of an Anmeldungssteuern (UStVA, LStA): Nutzdaten/Anmeldungssteuern/Steuerfall/<Fall> */
static int steuerfall(dok_t *d, int *anmeldung)
{
	int nutzdaten = pfad(d, 0, "DatenTeil/Nutzdatenblock/Nutzdaten");
	*anmeldung = kind(d, nutzdaten, "Anmeldungssteuern");
	int fall = kind(d, *anmeldung, "Steuerfall");
	for (int i = fall + 1; fall >= 0 && i < d->n; i++) if (d->k[i].eltern == fall) return i;
	return -1;
}

static int pruefe_xml(dok_t *d, const char *dv, char *meldung, size_t groesse)
{
	datenart_t a;
	if (!datenart(dv, &a)) { snprintf(meldung, groesse, "Datenart/Version '%s' ist unbekannt.", dv ? dv : ""); return DATENART_UNBEKANNT; }
#define FEHLT(elt, in) do { snprintf(meldung, groesse, "Das Element '%s' fehlt in '%s'.", elt, in); return SCHEMA_FEHLER; } while (0)
	if (strcmp(d->k[0].name, "Elster") || strcmp(d->k[0].ns, "http://www.elster.de/elsterxml/schema/v11")) {
		snprintf(meldung, groesse, "Das Wurzelelement muss 'Elster' im Namensraum http://www.elster.de/elsterxml/schema/v11 sein.");
		return SCHEMA_FEHLER;
	}
	int th = kind(d, 0, "TransferHeader");
	if (th < 0) FEHLT("TransferHeader", "Elster");
	const char *pflicht[] = { "Verfahren", "DatenArt", "Vorgang", "DatenLieferant" };
	for (int i = 0; i < 4; i++) if (!*text(d, kind(d, th, pflicht[i]))) FEHLT(pflicht[i], "TransferHeader");
	/* the wage tax certificates of ElsterLohn carry the DatenArt LStB */
	if (strcmp(text(d, kind(d, th, "DatenArt")), !strcmp(a.art, "ElsterLohn") ? "LStB" : a.art)) {
		snprintf(meldung, groesse, "Die DatenArt '%s' passt nicht zu '%s'.", text(d, kind(d, th, "DatenArt")), dv);
		return SCHEMA_FEHLER;
	}
	if (pfad(d, 0, "DatenTeil/Nutzdatenblock/NutzdatenHeader/Empfaenger") < 0) FEHLT("Empfaenger", "NutzdatenHeader");
	if (pfad(d, 0, "DatenTeil/Nutzdatenblock/Nutzdaten") < 0) FEHLT("Nutzdaten", "Nutzdatenblock");
	if (strcmp(a.art, "UStVA") && strcmp(a.art, "LStA")) return OK;

	int anmeldung, fall = steuerfall(d, &anmeldung);
	if (anmeldung < 0) FEHLT("Anmeldungssteuern", "Nutzdaten");
	char ns[160];
	snprintf(ns, sizeof ns, "http://finkonsens.de/elster/elsteranmeldung/%s/v%s", !strcmp(a.art, "UStVA") ? "ustva" : "lsta", a.version);
	if (strcmp(d->k[anmeldung].ns, ns) || strcmp(d->k[anmeldung].attr_version, a.version)) {
		snprintf(meldung, groesse, "'Anmeldungssteuern' muss Namensraum %s und version=\"%s\" haben.", ns, a.version);
		return SCHEMA_FEHLER;
	}
	const char *faelle = !strcmp(a.art, "UStVA") ? "Umsatzsteuervoranmeldung Dauerfristverlaengerung" : "Lohnsteueranmeldung";
	if (fall < 0 || !strstr(faelle, d->k[fall].name)) FEHLT(faelle, "Steuerfall");
	const char *fallfelder[] = { "Jahr", "Zeitraum", "Steuernummer" };
	for (int i = 0; i < 3; i++) if (!*text(d, kind(d, fall, fallfelder[i]))) FEHLT(fallfelder[i], d->k[fall].name);
	for (int i = fall + 1; i < d->n; i++) {
		if (d->k[i].eltern != fall || strncmp(d->k[i].name, "Kz", 2) || !strcmp(d->k[i].name, "Kz09")) continue;
		if (!ist_betrag(d->k[i].text)) {
			snprintf(meldung, groesse, "Der Wert '%s' von '%s' ist kein Betrag.", d->k[i].text, d->k[i].name);
			return SCHEMA_FEHLER;
		}
	}
	return OK;
}

EXPORT int EricCheckXML(const char *xml, const char *datenartVersion, buf_t *fehlertext)
{
	PRUEFE_INIT();
	if (!xml || !datenartVersion) return NULL_PARAMETER;
	char meldung[400] = "";
	dok_t d;
	int ergebnis = dok_lesen(&d, xml) ? pruefe_xml(&d, datenartVersion, meldung, sizeof meldung) : NICHT_WOHLGEFORMT;
	set(fehlertext, ergebnis == NICHT_WOHLGEFORMT ? d.fehler : meldung);
	dok_frei(&d);
	return ergebnis;
}

/* ---------- EricCreateTH: the transfer header for the data ---------- */

EXPORT int EricCreateTH(const char *xml, const char *verfahren, const char *datenart, const char *vorgang, const char *testmerker,
	const char *herstellerId, const char *datenLieferant, const char *versionClient, const char *publicKey, buf_t *rueckgabe)
{
	PRUEFE_INIT();
	(void)publicKey;
	if (!xml || !rueckgabe) return NULL_PARAMETER;
	set(rueckgabe, "");
	dok_t d;
	if (!dok_lesen(&d, xml)) { set(rueckgabe, d.fehler); dok_frei(&d); return NICHT_WOHLGEFORMT; }
	if (!verfahren || !*verfahren || !datenart || !*datenart || !vorgang || !*vorgang || !nur_ziffern(herstellerId, 5)) {
		set(rueckgabe, "Verfahren, DatenArt, Vorgang und eine fünfstellige HerstellerID sind nötig.");
		dok_frei(&d);
		return TH_FEHLER;
	}
	int elster = !strcmp(d.k[0].name, "Elster"), th = elster ? kind(&d, 0, "TransferHeader") : -1;
	if (!datenLieferant || !*datenLieferant) datenLieferant = text(&d, kind(&d, th, "DatenLieferant"));

	buf_t kopf = { 0 };
	put(&kopf, "<TransferHeader version=\"11\">", -1);
	element(&kopf, "Verfahren", verfahren); element(&kopf, "DatenArt", datenart); element(&kopf, "Vorgang", vorgang);
	if (testmerker && *testmerker) element(&kopf, "Testmerker", testmerker);
	element(&kopf, "HerstellerID", herstellerId); element(&kopf, "DatenLieferant", datenLieferant);
	put(&kopf, "<Datei><Verschluesselung>CMSEncryptedData</Verschluesselung><Kompression>GZIP</Kompression><TransportSchluessel/></Datei>", -1);
	element(&kopf, "VersionClient", versionClient && *versionClient ? versionClient : "1");
	put(&kopf, "</TransferHeader>", -1);

	if (th >= 0) {
		put(rueckgabe, xml, d.k[th].anfang);
		put(rueckgabe, kopf.data, kopf.len);
		put(rueckgabe, xml + d.k[th].ende, -1);
	} else if (elster) {
		int inhalt = (int)(strchr(xml + d.k[0].anfang, '>') - xml) + 1;
		put(rueckgabe, xml, inhalt);
		put(rueckgabe, kopf.data, kopf.len);
		put(rueckgabe, xml + inhalt, -1);
	} else {
		put(rueckgabe, "<?xml version=\"1.0\" encoding=\"UTF-8\"?><Elster xmlns=\"http://www.elster.de/elsterxml/schema/v11\">", -1);
		put(rueckgabe, kopf.data, kopf.len);
		int teil = !strcmp(d.k[0].name, "DatenTeil");
		if (!teil) put(rueckgabe, "<DatenTeil>", -1);
		put(rueckgabe, xml + d.k[0].anfang, d.k[0].ende - d.k[0].anfang);
		if (!teil) put(rueckgabe, "</DatenTeil>", -1);
		put(rueckgabe, "</Elster>", -1);
	}
	free(kopf.data);
	dok_frei(&d);
	return OK;
}

/* ---------- EricBearbeiteVorgang: checks, rule errors, PDF preview ---------- */

typedef struct { uint32_t vorschau, ersteSeite; const char *pdfName, *fussText; } druck_parameter_t;

#define BEARBEITUNG_VALIDIERE (1u << 1)
#define BEARBEITUNG_SENDE (1u << 2)
#define BEARBEITUNG_DRUCKE (1u << 5)

static double betrag(dok_t *d, int fall, const char *kz) { return atof(text(d, kind(d, fall, kz))); }

static void regelfehler(buf_t *b, const char *ticket, const char *feld, const char *regel, const char *id, const char *fmt, ...)
{
	char t[400];
	va_list ap;
	va_start(ap, fmt);
	vsnprintf(t, sizeof t, fmt, ap);
	va_end(ap);
	put(b, "<FehlerRegelpruefung>", -1);
	element(b, "Nutzdatenticket", ticket); element(b, "Feldidentifikator", feld);
	element(b, "RegelName", regel); element(b, "FachlicheFehlerId", id); element(b, "Text", t);
	put(b, "</FehlerRegelpruefung>", -1);
}

/* plausibility rules of the stand-in for UStVA and LStA; returns the number of rule errors */
static int regeln(dok_t *d, const datenart_t *a, buf_t *b)
{
	int anmeldung, fall = steuerfall(d, &anmeldung), fehler = 0;
	if (fall < 0) return 0;
	const char *ticket = text(d, pfad(d, 0, "DatenTeil/Nutzdatenblock/NutzdatenHeader/NutzdatenTicket"));
	const char *stnr = text(d, kind(d, fall, "Steuernummer"));
	if (pruefe_steuernummer(stnr) != OK)
		fehler++, regelfehler(b, ticket, "Steuernummer", "StNr_Pruefziffer", "100001", "Die Steuernummer '%s' ist ungültig.", stnr);
	int zeitraum = atoi(text(d, kind(d, fall, "Zeitraum")));
	if (!(zeitraum >= 1 && zeitraum <= 12) && !(zeitraum >= 41 && zeitraum <= 44))
		fehler++, regelfehler(b, ticket, "Zeitraum", "Zeitraum_gueltig", "100002", "Der Zeitraum '%s' ist ungültig (01 bis 12 oder 41 bis 44).", text(d, kind(d, fall, "Zeitraum")));
	if (strcmp(text(d, kind(d, fall, "Jahr")), a->version))
		fehler++, regelfehler(b, ticket, "Jahr", "Jahr_Version", "100003", "Das Jahr '%s' passt nicht zur Version %s.", text(d, kind(d, fall, "Jahr")), a->version);
	if (!strcmp(d->k[fall].name, "Dauerfristverlaengerung") || kind(d, fall, "Kz83") < 0) return fehler;

	double soll = !strcmp(a->art, "UStVA")
		? betrag(d, fall, "Kz81") * 0.19 + betrag(d, fall, "Kz86") * 0.07 + betrag(d, fall, "Kz36") - betrag(d, fall, "Kz66")
		: betrag(d, fall, "Kz42") + betrag(d, fall, "Kz61") + betrag(d, fall, "Kz47") + betrag(d, fall, "Kz49") - betrag(d, fall, "Kz33");
	double ist = betrag(d, fall, "Kz83"), diff = ist - soll;
	if (diff > 0.005 || diff < -0.005)
		fehler++, regelfehler(b, ticket, "Kz83", "Kz83_Summe", "100083", "Kz83 (%.2f) stimmt nicht mit der Summe der Steuerbeträge (%.2f) überein.", ist, soll);
	return fehler;
}

/* Latin-1 text of a UTF-8 string, PDF-escaped (characters outside Latin-1 become '?') */
static void pdf_text(buf_t *b, const char *s)
{
	const unsigned char *p = (const unsigned char *)s;
	while (*p) {
		unsigned int c = *p++;
		if (c >= 0xC0 && c < 0xE0 && (*p & 0xC0) == 0x80) c = ((c & 0x1F) << 6) | (*p++ & 0x3F);
		else if (c >= 0x80) { while ((*p & 0xC0) == 0x80) p++; c = '?'; }
		if (c > 0xFF) c = '?';
		if (c == '(' || c == ')' || c == '\\') put(b, "\\", 1);
		char ch = (char)c;
		put(b, &ch, 1);
	}
}

static int schreibe_pdf(dok_t *d, const char *xml, const datenart_t *a, const druck_parameter_t *druck)
{
	buf_t inhalt = { 0 }, pdf = { 0 };
	int anmeldung, fall = steuerfall(d, &anmeldung);
	int th = kind(d, 0, "TransferHeader"), y = 770;
	(void)xml;
	put(&inhalt, "BT /F2 16 Tf 56 800 Td (", -1);
	pdf_text(&inhalt, druck->vorschau ? "Vorschau - " : "Übertragungsprotokoll - ");
	pdf_text(&inhalt, fall >= 0 ? d->k[fall].name : a->art);
	putf(&inhalt, " %s) Tj ET\n", a->version);
	putf(&inhalt, "0.6 w 56 %d m 540 %d l S\n", y + 14, y + 14);
	/* the print after a transmission (no preview): the ticket of the answer's transfer header and the result */
	const char *kopf[] = { "Verfahren", "DatenArt", "Testmerker", "HerstellerID", "DatenLieferant", "TransferTicket", "Ergebnis" };
	for (int i = 0; i < (druck->vorschau ? 5 : 7); i++, y -= 16) {
		putf(&inhalt, "BT /F1 10 Tf 56 %d Td (", y); pdf_text(&inhalt, kopf[i]);
		put(&inhalt, ") Tj 200 0 Td (", -1); pdf_text(&inhalt, i < 6 ? text(d, kind(d, th, kopf[i])) : fehlertexte[0].text); put(&inhalt, ") Tj ET\n", -1);
	}
	y -= 10;
	int von = fall >= 0 ? fall : pfad(d, 0, "DatenTeil/Nutzdatenblock/Nutzdaten");
	for (int i = von + 1; i < d->n && y > 70; i++) {
		int e = d->k[i].eltern;
		while (e >= 0 && e != von) e = d->k[e].eltern;
		if (e != von || !d->k[i].blatt) continue;
		putf(&inhalt, "BT /F1 11 Tf 56 %d Td (", y); pdf_text(&inhalt, d->k[i].name);
		put(&inhalt, ") Tj 200 0 Td (", -1); pdf_text(&inhalt, d->k[i].text); put(&inhalt, ") Tj ET\n", -1);
		y -= 18;
	}
	if (druck->fussText && *druck->fussText) { put(&inhalt, "BT /F1 8 Tf 56 40 Td (", -1); pdf_text(&inhalt, druck->fussText); put(&inhalt, ") Tj ET\n", -1); }

	int offs[7];
	put(&pdf, "%PDF-1.4\n%\xE2\xE3\xCF\xD3\n", -1);
	const char *objekte[] = {
		"<< /Type /Catalog /Pages 2 0 R >>",
		"<< /Type /Pages /Kids [3 0 R] /Count 1 >>",
		"<< /Type /Page /Parent 2 0 R /MediaBox [0 0 595 842] /Contents 4 0 R /Resources << /Font << /F1 5 0 R /F2 6 0 R >> >> >>",
		NULL,
		"<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica /Encoding /WinAnsiEncoding >>",
		"<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica-Bold /Encoding /WinAnsiEncoding >>",
	};
	for (int i = 0; i < 6; i++) {
		offs[i] = pdf.len;
		putf(&pdf, "%d 0 obj\n", i + 1);
		if (objekte[i]) put(&pdf, objekte[i], -1);
		else { putf(&pdf, "<< /Length %d >>\nstream\n", inhalt.len); put(&pdf, inhalt.data, inhalt.len); put(&pdf, "endstream", -1); }
		put(&pdf, "\nendobj\n", -1);
	}
	offs[6] = pdf.len;
	put(&pdf, "xref\n0 7\n0000000000 65535 f \n", -1);
	for (int i = 0; i < 6; i++) putf(&pdf, "%010d 00000 n \n", offs[i]);
	putf(&pdf, "trailer\n<< /Size 7 /Root 1 0 R >>\nstartxref\n%d\n%%%%EOF\n", offs[6]);

	FILE *f = fopen(druck->pdfName, "wb");
	int ok = f && fwrite(pdf.data, 1, pdf.len, f) == (size_t)pdf.len;
	if (f) ok = fclose(f) == 0 && ok;
	free(inhalt.data);
	free(pdf.data);
	return ok ? OK : DATEI_FEHLER;
}

EXPORT int EricBearbeiteVorgang(const char *daten, const char *datenartVersion, uint32_t bearbeitung, const druck_parameter_t *druck,
	const void *verschluesselung, const void *transfer, buf_t *rueckgabe, buf_t *serverantwort)
{
	PRUEFE_INIT();
	(void)verschluesselung; (void)transfer;
	if (!daten || !datenartVersion || !rueckgabe) return NULL_PARAMETER;
	set(rueckgabe, "");
	set(serverantwort, "");
	if (bearbeitung & BEARBEITUNG_SENDE) {
		set(rueckgabe, "Dieser Stand-in sendet nicht: es gibt keinen ELSTER-Server.");
		return UNGUELTIGER_PARAMETER;
	}
	if ((bearbeitung & BEARBEITUNG_DRUCKE) && (!druck || !druck->pdfName || !*druck->pdfName)) return NULL_PARAMETER;

	char meldung[400] = "";
	dok_t d;
	if (!dok_lesen(&d, daten)) { set(rueckgabe, d.fehler); dok_frei(&d); return NICHT_WOHLGEFORMT; }
	int ergebnis = pruefe_xml(&d, datenartVersion, meldung, sizeof meldung);
	if (ergebnis != OK) { set(rueckgabe, meldung); dok_frei(&d); return ergebnis; }

	datenart_t a;
	datenart(datenartVersion, &a);
	set(rueckgabe, "<?xml version=\"1.0\" encoding=\"UTF-8\"?><EricBearbeiteVorgang xmlns=\"http://www.elster.de/EricXML/1.1/EricBearbeiteVorgang\">");
	int fehler = (bearbeitung & (BEARBEITUNG_VALIDIERE | BEARBEITUNG_DRUCKE)) ? regeln(&d, &a, rueckgabe) : 0;
	put(rueckgabe, "</EricBearbeiteVorgang>", -1);
	if (fehler) ergebnis = PRUEF_FEHLER;
	else if (bearbeitung & BEARBEITUNG_DRUCKE) ergebnis = schreibe_pdf(&d, daten, &a, druck);
	dok_frei(&d);
	return ergebnis;
}
