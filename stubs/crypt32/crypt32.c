/* Stand-in for crypt32, the Windows certificate API: only the calls that the network library's
   certificate code reaches, doing the plain minimum. A certificate context is made over the DER
   bytes with its issuer and subject names located; names are formatted as X.500 strings; stores
   are in memory (a system store opens empty). Mono reaches it through the dllmap in
   network.dll.config. */
#include <stdint.h>
#include <stdlib.h>
#include <string.h>

typedef struct { int32_t cbData; uint8_t *pbData; } BLOB;
typedef struct { char *pszObjId; BLOB Parameters; } ALGORITHM;
typedef struct { uint32_t low, high; } FILETIME;
typedef struct { int32_t cbData; uint8_t *pbData; int32_t cUnusedBits; } BITBLOB;
typedef struct { ALGORITHM Algorithm; BITBLOB PublicKey; } PUBLICKEYINFO;
/* The layouts of the library's CertificateInfo and CertificateContext (CERT_INFO, CERT_CONTEXT). */
typedef struct {
    uint32_t dwVersion; BLOB SerialNumber; ALGORITHM SignatureAlgorithm; BLOB Issuer;
    FILETIME NotBefore, NotAfter; BLOB Subject; PUBLICKEYINFO SubjectPublicKeyInfo;
    BITBLOB IssuerUniqueId, SubjectUniqueId; uint32_t cExtension; void *rgExtension;
} CERT_INFO;
typedef struct { int32_t dwCertEncodingType; uint8_t *pbCertEncoded; uint32_t cbCertEncoded; CERT_INFO *pCertInfo; void *hCertStore; } CERT_CONTEXT;

typedef struct { CERT_CONTEXT context; CERT_INFO info; int references; } CERTIFICATE;
typedef struct { CERTIFICATE **certificates; int count; } STORE;

/* A DER element at *at: its tag, and the start and end of its contents; 0 when malformed. */
static int element(const uint8_t *der, size_t end, size_t *at, int *tag, size_t *start, size_t *stop)
{
    if (*at + 2 > end) return 0;
    *tag = der[(*at)++];
    size_t length = der[(*at)++];
    if (length & 0x80) {
        int count = length & 0x7f;
        length = 0;
        while (count-- > 0) { if (*at >= end) return 0; length = length << 8 | der[(*at)++]; }
    }
    if (*at + length > end) return 0;
    *start = *at;
    *stop = *at + length;
    *at = *stop;
    return 1;
}

void *CertCreateCertificateContext(int encoding, const uint8_t *encoded, int length)
{
    /* Certificate ::= SEQUENCE { tbsCertificate SEQUENCE { [0] version?, serialNumber,
       signature, issuer, validity, subject, ... }, ... } */
    size_t at = 0, start, stop, tbsEnd;
    int tag;
    if (!element(encoded, length, &at, &tag, &start, &stop) || tag != 0x30) return NULL;
    at = start;
    if (!element(encoded, stop, &at, &tag, &start, &tbsEnd) || tag != 0x30) return NULL;
    at = start;
    size_t fields[6][2];
    int count = 0;
    while (count < 6 && element(encoded, tbsEnd, &at, &tag, &start, &stop)) {
        if (count == 0 && tag == 0xa0) continue;   /* the version */
        fields[count][0] = start;
        fields[count][1] = stop;
        count++;
    }
    if (count < 5) return NULL;
    CERTIFICATE *certificate = calloc(1, sizeof *certificate);
    uint8_t *copy = malloc(length);
    memcpy(copy, encoded, length);
    certificate->references = 1;
    certificate->context.dwCertEncodingType = encoding;
    certificate->context.pbCertEncoded = copy;
    certificate->context.cbCertEncoded = length;
    certificate->context.pCertInfo = &certificate->info;
    /* The names as whole Name elements: the header goes back in front of the contents. */
    size_t issuerHeader = fields[2][0] - (fields[1][1]), subjectHeader = fields[4][0] - fields[3][1];
    certificate->info.Issuer.pbData = copy + fields[2][0] - issuerHeader;
    certificate->info.Issuer.cbData = fields[2][1] - fields[2][0] + issuerHeader;
    certificate->info.Subject.pbData = copy + fields[4][0] - subjectHeader;
    certificate->info.Subject.cbData = fields[4][1] - fields[4][0] + subjectHeader;
    return &certificate->context;
}

void *CertDuplicateCertificateContext(CERT_CONTEXT *context)
{
    if (context != NULL) ((CERTIFICATE *)context)->references++;
    return context;
}

int CertFreeCertificateContext(CERT_CONTEXT *context)
{
    CERTIFICATE *certificate = (CERTIFICATE *)context;
    if (certificate != NULL && --certificate->references == 0) {
        free(certificate->context.pbCertEncoded);
        free(certificate);
    }
    return 1;
}

static const char *attribute(const uint8_t *oid, size_t length)
{
    static const struct { const char *name; uint8_t oid[9]; size_t length; } names[] = {
        { "CN", { 0x55, 4, 3 }, 3 }, { "C", { 0x55, 4, 6 }, 3 }, { "L", { 0x55, 4, 7 }, 3 },
        { "S", { 0x55, 4, 8 }, 3 }, { "STREET", { 0x55, 4, 9 }, 3 }, { "O", { 0x55, 4, 10 }, 3 },
        { "OU", { 0x55, 4, 11 }, 3 }, { "E", { 0x2a, 0x86, 0x48, 0x86, 0xf7, 0x0d, 1, 9, 1 }, 9 },
    };
    for (size_t i = 0; i < sizeof names / sizeof names[0]; i++)
        if (names[i].length == length && memcmp(names[i].oid, oid, length) == 0) return names[i].name;
    return "OID";
}

/* Writes the Name as "CN=..., O=..." in UTF-16; returns the characters written or needed,
   the terminator included. */
int CertNameToStr(int encoding, BLOB *name, uint32_t type, uint16_t *text, int size)
{
    size_t at = 0, start, stop, end;
    int tag, written = 0;
    const uint8_t *der = name->pbData;
#define PUT(c) do { if (text != NULL && written < size - 1) text[written] = (c); written++; } while (0)
    if (!element(der, name->cbData, &at, &tag, &start, &end) || tag != 0x30) return 0;
    at = start;
    while (element(der, end, &at, &tag, &start, &stop)) {          /* SET */
        size_t inner = start, setEnd = stop;
        while (element(der, setEnd, &inner, &tag, &start, &stop)) {  /* SEQUENCE { OID, value } */
            size_t field = start, sequenceEnd = stop, oidStart, oidEnd, valueStart, valueEnd;
            if (!element(der, sequenceEnd, &field, &tag, &oidStart, &oidEnd)) break;
            if (!element(der, sequenceEnd, &field, &tag, &valueStart, &valueEnd)) break;
            if (written > 0) { PUT(','); PUT(' '); }
            for (const char *key = attribute(der + oidStart, oidEnd - oidStart); *key; key++) PUT(*key);
            PUT('=');
            for (size_t i = valueStart; i < valueEnd; i++) {         /* UTF-8 to UTF-16 */
                uint32_t c = der[i];
                if (c >= 0xe0 && i + 2 < valueEnd) { c = (c & 0x0f) << 12 | (der[i + 1] & 0x3f) << 6 | (der[i + 2] & 0x3f); i += 2; }
                else if (c >= 0xc0 && i + 1 < valueEnd) { c = (c & 0x1f) << 6 | (der[i + 1] & 0x3f); i += 1; }
                PUT((uint16_t)c);
            }
        }
    }
    if (text != NULL && size > 0) text[written < size ? written : size - 1] = 0;
    return written + 1;
}

void *CertOpenStore(int provider, int encoding, void *cryptProvider, int flags, const void *parameter)
{
    /* 2: a memory store; 10: a system store, which opens empty here. */
    return provider == 2 || provider == 10 ? calloc(1, sizeof(STORE)) : NULL;
}

int CertCloseStore(STORE *store, int flags)
{
    if (store == NULL) return 0;
    for (int i = 0; i < store->count; i++) CertFreeCertificateContext(&store->certificates[i]->context);
    free(store->certificates);
    free(store);
    return 1;
}

int CertAddCertificateContextToStore(STORE *store, CERT_CONTEXT *context, int disposition, CERT_CONTEXT **added)
{
    store->certificates = realloc(store->certificates, (store->count + 1) * sizeof *store->certificates);
    store->certificates[store->count++] = CertDuplicateCertificateContext(context);
    context->hCertStore = store;
    if (added != NULL) *added = CertDuplicateCertificateContext(context);
    return 1;
}

/* Finds the next certificate after previous (which is freed): any (type 0), or one whose
   subject contains the text (CERT_FIND_SUBJECT_STR, 0x80007), without regard to case. */
void *CertFindCertificateInStore(STORE *store, int encoding, int flags, int type, const uint16_t *text, CERT_CONTEXT *previous)
{
    int i = 0;
    if (previous != NULL) {
        while (i < store->count && &store->certificates[i]->context != previous) i++;
        i++;
        CertFreeCertificateContext(previous);
    }
    for (; i < store->count; i++) {
        CERT_CONTEXT *context = &store->certificates[i]->context;
        if (type == 0) return CertDuplicateCertificateContext(context);
        if (type != 0x80007 || text == NULL) continue;
        uint16_t subject[1024];
        CertNameToStr(encoding, &context->pCertInfo->Subject, 3, subject, 1024);
        for (int s = 0; subject[s]; s++) {
            int t = 0;
            while (text[t] && subject[s + t] && (subject[s + t] | 0x20) == (text[t] | 0x20)) t++;
            if (!text[t]) return CertDuplicateCertificateContext(context);
        }
    }
    return NULL;
}
