/* Stand-in for the ICC SDK library (IccLib): the integrated clock controller, reached through the
 * ME on a real platform, is a state file ($ICC_STATE, else ~/.iccstate) of "name value" lines: the
 * BCLK frequency (kHz) and spread (percent), their defaults, the allowed range, whether the clock
 * may be changed, and the MPHY (chipset init) table as hex. What is set is saved and read back; the
 * lines of the clock configuration tool's stand-in (stubs/CCT) are kept as they are.
 * Built by gcc with 037 into bin/libIccLib.so. */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <stdint.h>

enum { OK, INVALID_PARAMETER, NOT_CONFIGURABLE, FREQUENCY_RANGE, SSC_RANGE, INVALID_TABLE, IO_FAILURE };
static const char *messages[] = { "Success", "Error: invalid parameter", "Error: clock is not configurable",
    "Error: frequency out of range", "Error: spread percentage out of range", "Error: invalid MPHY table", "Error: I/O failure" };

#pragma pack(push, 1)
typedef struct { uint32_t Frequency; uint8_t SscPercent; uint8_t MaxSscPercent; uint32_t MinFrequency; uint32_t MaxFrequency; } GET_CLOCK;
typedef struct { uint32_t UserFrequency; uint8_t SscPercent; uint8_t SetToDefault; uint8_t ForcePowerFlow; } SET_CLOCK;
typedef struct { uint16_t Base_CRC; uint8_t Ver; uint8_t Product; uint8_t Stepping; } MPHY_VERSION;
#pragma pack(pop)

static struct { unsigned frequency, ssc, defaultfrequency, defaultssc, min, max, maxssc, changeallowed, mphylength; uint8_t mphy[4096]; char other[16384]; } s;

static const char *path(void)
{
    static char buf[4096];
    const char *env = getenv("ICC_STATE");
    if (env && *env) return env;
    snprintf(buf, sizeof buf, "%s/.iccstate", getenv("HOME") ? getenv("HOME") : ".");
    return buf;
}

static void load(void)
{
    char name[32], value[8200];
    FILE *f = fopen(path(), "r");
    /* A platform that was never changed: a locked BCLK (as on a Standard profile) at 100 MHz, 0.5 % spread, a 32-byte table: CRC 0x1A2B, version 3, product 0x41,
     * stepping 0x10, length, 2 groups (id << 16 | first entry), 2 entries (IOSF sideband address, value), little-endian. */
    static const uint8_t table[32] = { 0x2B, 0x1A, 3, 0x41, 0x10, 32, 0, 2, 0, 0, 1, 0, 1, 0, 2, 0,
        0x10, 0x00, 0xC0, 0xA0, 0x00, 0x01, 0x00, 0x00, 0x14, 0x00, 0xC0, 0xA0, 0x44, 0x33, 0x22, 0x11 };
    s.frequency = s.defaultfrequency = 100000; s.ssc = s.defaultssc = 5; s.min = 99000; s.max = 105000; s.maxssc = 20; s.changeallowed = 0;
    s.mphylength = sizeof table;
    memcpy(s.mphy, table, sizeof table);
    s.other[0] = 0;
    if (!f) return;
    while (fscanf(f, "%31s %8199s", name, value) == 2) {
        unsigned n = (unsigned)strtoul(value, NULL, 0);
        if (!strcmp(name, "frequency")) s.frequency = n;
        else if (!strcmp(name, "ssc")) s.ssc = n;
        else if (!strcmp(name, "defaultfrequency")) s.defaultfrequency = n;
        else if (!strcmp(name, "defaultssc")) s.defaultssc = n;
        else if (!strcmp(name, "min")) s.min = n;
        else if (!strcmp(name, "max")) s.max = n;
        else if (!strcmp(name, "maxssc")) s.maxssc = n;
        else if (!strcmp(name, "changeallowed")) s.changeallowed = n;
        else if (!strcmp(name, "mphy")) {
            s.mphylength = (unsigned)(strlen(value) / 2);
            if (s.mphylength > sizeof s.mphy) s.mphylength = sizeof s.mphy;
            for (unsigned i = 0; i < s.mphylength; i++) { char b[3] = { value[2 * i], value[2 * i + 1], 0 }; s.mphy[i] = (uint8_t)strtoul(b, NULL, 16); }
        }
        else if (strlen(s.other) + strlen(name) + strlen(value) + 3 < sizeof s.other)
            strcat(strcat(strcat(strcat(s.other, name), " "), value), "\n");
    }
    fclose(f);
}

static uint32_t save(void)
{
    FILE *f = fopen(path(), "w");
    if (!f) return IO_FAILURE;
    fprintf(f, "frequency %u\nssc %u\ndefaultfrequency %u\ndefaultssc %u\nmin %u\nmax %u\nmaxssc %u\nchangeallowed %u\nmphy ",
            s.frequency, s.ssc, s.defaultfrequency, s.defaultssc, s.min, s.max, s.maxssc, s.changeallowed);
    for (unsigned i = 0; i < s.mphylength; i++) fprintf(f, "%02X", s.mphy[i]);
    fprintf(f, "\n%s", s.other);
    fclose(f);
    return OK;
}

const char *GetErrorStringByCode(uint32_t code)
{
    return code < sizeof messages / sizeof *messages ? messages[code] : "Error: unknown status";
}

uint32_t IccLibGetClockSettingsEx(GET_CLOCK *settings)
{
    if (!settings) return INVALID_PARAMETER;
    load();
    settings->Frequency = s.frequency; settings->SscPercent = (uint8_t)s.ssc; settings->MaxSscPercent = (uint8_t)s.maxssc;
    settings->MinFrequency = s.min; settings->MaxFrequency = s.max;
    return OK;
}

uint32_t IccLibSetClockSettingsEx(const SET_CLOCK *settings)
{
    if (!settings) return INVALID_PARAMETER;
    load();
    if (!s.changeallowed) return NOT_CONFIGURABLE;
    if (settings->SetToDefault) { s.frequency = s.defaultfrequency; s.ssc = s.defaultssc; return save(); }
    if (settings->UserFrequency < s.min || settings->UserFrequency > s.max) return FREQUENCY_RANGE;
    if (settings->SscPercent > s.maxssc) return SSC_RANGE;
    s.frequency = settings->UserFrequency; s.ssc = settings->SscPercent;
    return save();
}

/* Copies up to length bytes of the table from offset; tableLength gives the table's size. */
uint32_t IccLibGetMphySettingsWrapper(uint32_t length, uint32_t offset, uint8_t *buffer, uint32_t *bytesRead, uint32_t *tableLength)
{
    load();
    if (!bytesRead || !tableLength || offset > s.mphylength || (length && !buffer)) return INVALID_PARAMETER;
    *bytesRead = length < s.mphylength - offset ? length : s.mphylength - offset;
    memcpy(buffer, s.mphy + offset, *bytesRead);
    *tableLength = s.mphylength;
    return OK;
}

/* Applies the table in the file; it must be as long as the table it replaces. */
uint32_t IccLibSetMphySettingsWrapper(const char *file)
{
    uint8_t table[sizeof s.mphy + 1];
    FILE *f;
    size_t n;
    if (!file || !(f = fopen(file, "rb"))) return INVALID_PARAMETER;
    n = fread(table, 1, sizeof table, f);
    fclose(f);
    load();
    if (n != s.mphylength) return INVALID_TABLE;
    memcpy(s.mphy, table, n);
    return save();
}

/* The version fields at the head of the table. */
uint32_t IccLibGetMphyVersion(MPHY_VERSION *version)
{
    if (!version) return INVALID_PARAMETER;
    load();
    version->Base_CRC = (uint16_t)(s.mphy[0] | s.mphy[1] << 8); version->Ver = s.mphy[2]; version->Product = s.mphy[3]; version->Stepping = s.mphy[4];
    return OK;
}
