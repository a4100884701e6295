/* Stand-in for coredll, the Windows CE system library of the device: only the calls that the
   project makes, on this machine. Mono reaches it through the dllmap in each assembly's .config.
   The device's values come from the environment: COREDLL_PLATFORM (PocketPC), COREDLL_DPI (96)
   and COREDLL_OEMINFO (Mono). */
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <unistd.h>

static const char *setting(const char *name, const char *otherwise)
{
    const char *value = getenv(name);
    return value != NULL && *value ? value : otherwise;
}

int GetDeviceCaps(void *hdc, int index)
{
    return index == 88 || index == 90 ? atoi(setting("COREDLL_DPI", "96")) : 0;   /* LOGPIXELSX/Y */
}

/* SPI_GETPLATFORMTYPE (0x101) and SPI_GETOEMINFO (0x102): the text as UTF-16, cut to the buffer,
   whose size is in characters for the one and in bytes for the other. */
int SystemParametersInfo(unsigned action, unsigned size, uint16_t *buffer, unsigned winIni)
{
    const char *text;
    if (action == 0x101) text = setting("COREDLL_PLATFORM", "PocketPC");
    else if (action == 0x102) { text = setting("COREDLL_OEMINFO", "Mono"); size /= 2; }
    else return 0;
    unsigned i = 0;
    for (; text[i] && i + 1 < size; i++) buffer[i] = (unsigned char)text[i];
    buffer[i] = 0;
    return 1;
}

void *LocalAlloc(int flags, int size)
{
    return (flags & 0x0040) ? calloc(1, size) : malloc(size);   /* LMEM_ZEROINIT */
}

void *LocalFree(void *mem)
{
    free(mem);
    return NULL;
}

/* The CryptoAPI calls of the PEM key store: a context per key container and the import of an
   RSA private key blob (PRIVATEKEYBLOB, version 2, "RSA2"), which is checked and kept. */
typedef struct { char container[256]; uint8_t *key; int keyLength; } PROVIDER;

int CryptAcquireContextW(PROVIDER **provider, const char *container, const char *name, unsigned type, unsigned flags)
{
    *provider = calloc(1, sizeof(PROVIDER));
    if (container != NULL) strncpy((*provider)->container, container, sizeof (*provider)->container - 1);
    return 1;
}

int CryptReleaseContext(PROVIDER *provider, unsigned flags)
{
    free(provider);
    return 1;
}

int CryptImportKey(PROVIDER *provider, const uint8_t *data, int length, void *publicKey, unsigned flags, uint8_t **key)
{
    if (provider == NULL || length < 20 || data[0] != 7 || data[1] != 2 || memcmp(data + 8, "RSA2", 4) != 0) return 0;
    uint32_t bits = data[12] | data[13] << 8 | data[14] << 16 | (uint32_t)data[15] << 24;
    if ((uint32_t)length < 20 + bits / 8 * 2 + bits / 16 * 5) return 0;
    *key = malloc(length);
    memcpy(*key, data, length);
    return 1;
}

int CryptDestroyKey(uint8_t *key)
{
    free(key);
    return 1;
}

/* The SHELLEXECUTEINFO block, laid out as this machine lays out the native fields. */
typedef struct {
    uint32_t cbSize, fMask;
    void *hwnd;
    const uint16_t *lpVerb, *lpFile, *lpParameters, *lpDirectory;
    int32_t nShow;
    void *hInstApp, *lpIDList, *lpClass, *hkeyClass;
    uint32_t dwHotKey;
    void *hIcon, *hProcess;
} SHELLEXECUTEINFO;

/* UTF-16 text to UTF-8, surrogate pairs included. */
static char *utf8(const uint16_t *s)
{
    size_t n = 0, o = 0;
    while (s[n]) n++;
    char *out = malloc(n * 3 + 1);
    for (size_t i = 0; i < n; i++) {
        uint32_t c = s[i];
        if (c >= 0xD800 && c < 0xDC00 && i + 1 < n && s[i + 1] >= 0xDC00 && s[i + 1] < 0xE000)
            c = 0x10000 + ((c - 0xD800) << 10) + (s[++i] - 0xDC00);
        if (c < 0x80) out[o++] = c;
        else if (c < 0x800) { out[o++] = 0xC0 | c >> 6; out[o++] = 0x80 | (c & 0x3F); }
        else if (c < 0x10000) { out[o++] = 0xE0 | c >> 12; out[o++] = 0x80 | (c >> 6 & 0x3F); out[o++] = 0x80 | (c & 0x3F); }
        else { out[o++] = 0xF0 | c >> 18; out[o++] = 0x80 | (c >> 12 & 0x3F); out[o++] = 0x80 | (c >> 6 & 0x3F); out[o++] = 0x80 | (c & 0x3F); }
    }
    out[o] = 0;
    return out;
}

/* Opens a file or an address. An address (scheme://) is reported; a file name (a "file:" URI or a
   path, with the device's backslashes) is turned into a path here, reported, and started when it
   exists: directly when it is executable, with mono when it is an .exe. */
int ShellExecuteEx(SHELLEXECUTEINFO *info)
{
    if (info == NULL || info->lpFile == NULL) return 0;
    char *name = utf8(info->lpFile);
    if (strstr(name, "://") != NULL && strncmp(name, "file:", 5) != 0) {
        printf("ShellExecuteEx: opening %s\n", name);
        fflush(stdout);
        free(name);
        return 1;
    }
    const char *from = strncmp(name, "file:", 5) == 0 ? name + 5 : name;
    while (from[0] == '/' && from[1] == '/') from++;
    char *path = malloc(strlen(from) + 1), *p = path;
    for (; *from; from++) *p++ = *from == '\\' ? '/' : *from;
    *p = 0;
    printf("ShellExecuteEx: opening %s\n", path);
    fflush(stdout);
    int found = access(path, F_OK) == 0;
    if (!found) {
        fprintf(stderr, "ShellExecuteEx: %s not found\n", path);
    } else if (fork() == 0) {
        size_t len = strlen(path);
        if (access(path, X_OK) == 0) execl(path, path, (char *)NULL);
        else if (len > 4 && strcasecmp(path + len - 4, ".exe") == 0) execlp("mono", "mono", path, (char *)NULL);
        _exit(127);
    }
    free(path);
    free(name);
    return found;
}
