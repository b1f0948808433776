/* Stand-in for shell32.dll: SHGetKnownFolderPath/SHGetFolderPath give folders under $IXLEDOR_ROOT (default $HOME/.ixledor). */
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/stat.h>

typedef struct { uint32_t d1; uint16_t d2, d3; uint8_t d4[8]; } GUID;

/* CSIDL number, KNOWNFOLDERID as text (or NULL), folder below the root. */
static const struct { int csidl; const char *guid; const char *dir; } folders[] = {
    { 0x05, "FDD39AD0-238F-46AF-ADB4-6C85480369C7", "Documents" },
    { 0x1a, "3EB685DB-65F9-4CF6-A03A-E3EF65729F3D", "AppData" },
    { 0x1c, "F1B32785-6FBA-4FCF-9D55-7B8E7F157091", "LocalAppData" },
    { 0x23, "62AB5D82-FDC1-4DC3-A9DD-070D1D495D97", "ProgramData" },
    { 0x26, NULL, "ProgramFiles" },
    { 0x2a, "7C5A40EF-A0FB-4BFC-874A-C0F2E0B9FA8E", "ProgramFilesX86" },
    { 0x2b, "F7F1ED05-9F6D-47A2-AAAE-29D317C6F066", "CommonFiles" },
    { 0x2c, "DE974D24-D9C6-4D3E-BF91-F4455120B917", "CommonFilesX86" },
    { 0x2e, "ED4824AF-DCE4-45A8-81E2-FC7965083634", "PublicDocuments" },
};
#define NFOLDERS (sizeof folders / sizeof folders[0])

/* Writes root/dir into out (creating both folders); 0 on success. */
static int folder_path(const char *dir, char *out, size_t size)
{
    const char *root = getenv("IXLEDOR_ROOT");
    char home[4096];
    if (root == NULL || *root == 0) {
        snprintf(home, sizeof home, "%s/.ixledor", getenv("HOME") ? getenv("HOME") : "/tmp");
        root = home;
    }
    if ((size_t)snprintf(out, size, "%s/%s", root, dir) >= size)
        return -1;
    mkdir(root, 0755);
    mkdir(out, 0755);
    return 0;
}

#define E_INVALIDARG ((int)0x80070057)

int SHGetFolderPath(void *hwnd, int nFolder, void *token, uint32_t flags, char *path)
{
    for (size_t i = 0; i < NFOLDERS; i++)
        if (folders[i].csidl == (nFolder & 0xff))
            return folder_path(folders[i].dir, path, 260) == 0 ? 0 : E_INVALIDARG;
    return E_INVALIDARG;
}

int SHGetKnownFolderPath(const GUID *rfid, uint32_t flags, void *token, uint16_t **ppszPath)
{
    char id[40], path[4096];
    snprintf(id, sizeof id, "%08X-%04X-%04X-%02X%02X-%02X%02X%02X%02X%02X%02X", rfid->d1, rfid->d2, rfid->d3,
             rfid->d4[0], rfid->d4[1], rfid->d4[2], rfid->d4[3], rfid->d4[4], rfid->d4[5], rfid->d4[6], rfid->d4[7]);
    *ppszPath = NULL;
    for (size_t i = 0; i < NFOLDERS; i++) {
        if (folders[i].guid == NULL || strcmp(folders[i].guid, id) != 0 || folder_path(folders[i].dir, path, sizeof path) != 0)
            continue;
        /* UTF-8 to UTF-16, freed by the caller with CoTaskMemFree (free() under Mono). */
        size_t n = strlen(path), j = 0;
        uint16_t *w = malloc((n + 1) * 2 * sizeof(uint16_t));
        for (const unsigned char *s = (const unsigned char *)path; *s; ) {
            uint32_t c = *s++;
            int more = c >= 0xf0 ? 3 : c >= 0xe0 ? 2 : c >= 0xc0 ? 1 : 0;
            c &= more ? 0x3f >> more : 0x7f;
            while (more-- && (*s & 0xc0) == 0x80)
                c = (c << 6) | (*s++ & 0x3f);
            if (c >= 0x10000) {
                c -= 0x10000;
                w[j++] = 0xd800 | (c >> 10);
                c = 0xdc00 | (c & 0x3ff);
            }
            w[j++] = (uint16_t)c;
        }
        w[j] = 0;
        *ppszPath = w;
        return 0;
    }
    return E_INVALIDARG;
}
