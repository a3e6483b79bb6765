/* Stand-in for the Windows power policy library (powrprof.dll), for PowerButtonSettings on Linux.
   It keeps the power policy in a text file ($POWRPROF_FILE, else ~/.powrprof): the first line names the
   active scheme, each further line holds "<scheme> <subgroup> <setting> <AC index> <DC index>".
   Only the functions that PowerButtonSettings calls are here; the XP-era calls read and write the
   power-button action of the active scheme, as later Windows versions do.
   The agent's sleep, hibernate, shutdown and restart requests (SetSuspendState, and ExitWindowsEx of
   user32.dll mapped here) do not change the machine: each appends S3, S4, S5 or Reset to the store
   file's name + ".requests". */
#include <errno.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <unistd.h>

typedef struct { uint32_t d1; uint16_t d2, d3; uint8_t d4[8]; } GUID;
typedef struct { char scheme[37], subgroup[37], setting[37]; uint32_t ac, dc; } Entry;

#define MAX_ENTRIES 64
#define ERROR_ACCESS_DENIED 5
#define ERROR_INVALID_PARAMETER 87

static const char BALANCED[] = "381b4222-f694-41f0-9685-ff5bb260df2e";
static const char BUTTONS_SUBGROUP[] = "4f971e89-eebd-4455-a8de-9e59040e7347";
static const char BUTTON_ACTION[] = "7648efa3-dd9c-4e3e-b566-50f929386280";
/* Power-button value index (do nothing, sleep, hibernate, shut down) and the XP POWER_ACTION for it. */
static const int32_t INDEX_TO_ACTION[] = { 0, 2, 3, 4 };
#define DEFAULT_INDEX 1

static char active[37];
static Entry entries[MAX_ENTRIES];
static int count;

static const char *store_path(void)
{
    static char path[4096];
    const char *file = getenv("POWRPROF_FILE");
    if (file && *file) return file;
    snprintf(path, sizeof path, "%s/.powrprof", getenv("HOME") ? getenv("HOME") : ".");
    return path;
}

static void load(void)
{
    char line[256];
    FILE *f = fopen(store_path(), "r");
    strcpy(active, BALANCED);
    count = 0;
    if (!f) return;
    if (fgets(line, sizeof line, f)) sscanf(line, "%36s", active);
    while (count < MAX_ENTRIES && fgets(line, sizeof line, f)) {
        Entry *e = &entries[count];
        if (sscanf(line, "%36s %36s %36s %u %u", e->scheme, e->subgroup, e->setting, &e->ac, &e->dc) == 5) count++;
    }
    fclose(f);
}

static int save(void)
{
    FILE *f = fopen(store_path(), "w");
    if (!f) return ERROR_ACCESS_DENIED;
    fprintf(f, "%s\n", active);
    for (int i = 0; i < count; i++)
        fprintf(f, "%s %s %s %u %u\n", entries[i].scheme, entries[i].subgroup, entries[i].setting, entries[i].ac, entries[i].dc);
    return fclose(f) == 0 ? 0 : ERROR_ACCESS_DENIED;
}

static void guid_text(const GUID *g, char *out)
{
    sprintf(out, "%08x-%04x-%04x-%02x%02x-%02x%02x%02x%02x%02x%02x", g->d1, g->d2, g->d3,
            g->d4[0], g->d4[1], g->d4[2], g->d4[3], g->d4[4], g->d4[5], g->d4[6], g->d4[7]);
}

static void text_guid(const char *s, GUID *g)
{
    unsigned int v[11];
    memset(g, 0, sizeof *g);
    if (sscanf(s, "%8x-%4x-%4x-%2x%2x-%2x%2x%2x%2x%2x%2x", &v[0], &v[1], &v[2], &v[3], &v[4], &v[5], &v[6],
               &v[7], &v[8], &v[9], &v[10]) != 11) return;
    g->d1 = v[0]; g->d2 = (uint16_t)v[1]; g->d3 = (uint16_t)v[2];
    for (int i = 0; i < 8; i++) g->d4[i] = (uint8_t)v[3 + i];
}

/* The entry for the setting in the scheme, added with the default index when missing (NULL when full). */
static Entry *find(const char *scheme, const char *subgroup, const char *setting)
{
    for (int i = 0; i < count; i++)
        if (!strcmp(entries[i].scheme, scheme) && !strcmp(entries[i].subgroup, subgroup) && !strcmp(entries[i].setting, setting))
            return &entries[i];
    if (count == MAX_ENTRIES) return NULL;
    Entry *e = &entries[count++];
    strcpy(e->scheme, scheme); strcpy(e->subgroup, subgroup); strcpy(e->setting, setting);
    e->ac = e->dc = DEFAULT_INDEX;
    return e;
}

static uint32_t write_index(const GUID *scheme, const GUID *subgroup, const GUID *setting, uint32_t index, int ac)
{
    char s[37], g[37], t[37];
    if (!scheme || !subgroup || !setting) return ERROR_INVALID_PARAMETER;
    guid_text(scheme, s); guid_text(subgroup, g); guid_text(setting, t);
    load();
    Entry *e = find(s, g, t);
    if (!e) return ERROR_INVALID_PARAMETER;
    if (ac) e->ac = index; else e->dc = index;
    return save();
}

uint32_t PowerGetActiveScheme(void *root, GUID **scheme)
{
    if (!scheme) return ERROR_INVALID_PARAMETER;
    load();
    *scheme = malloc(sizeof(GUID));
    text_guid(active, *scheme);
    return 0;
}

uint32_t PowerSetActiveScheme(void *root, const GUID *scheme)
{
    if (!scheme) return ERROR_INVALID_PARAMETER;
    load();
    guid_text(scheme, active);
    return save();
}

uint32_t PowerWriteACValueIndex(void *root, const GUID *scheme, const GUID *subgroup, const GUID *setting, uint32_t index)
{
    return write_index(scheme, subgroup, setting, index, 1);
}

uint32_t PowerWriteDCValueIndex(void *root, const GUID *scheme, const GUID *subgroup, const GUID *setting, uint32_t index)
{
    return write_index(scheme, subgroup, setting, index, 0);
}

/* XP-era calls: one scheme id, the active one (0); GLOBAL_POWER_POLICY carries the power-button
   action for AC at byte 4 and for DC at byte 16. */
int32_t CanUserWritePwrScheme(void)
{
    const char *path = store_path();
    if (access(path, F_OK) == 0 ? access(path, W_OK) == 0 : save() == 0) return 1;
    errno = ERROR_ACCESS_DENIED;
    return 0;
}

int32_t GetActivePwrScheme(uint32_t *id)
{
    if (!id) { errno = ERROR_INVALID_PARAMETER; return 0; }
    *id = 0;
    return 1;
}

int32_t ReadGlobalPwrPolicy(uint8_t *policy)
{
    if (!policy) { errno = ERROR_INVALID_PARAMETER; return 0; }
    load();
    Entry *e = find(active, BUTTONS_SUBGROUP, BUTTON_ACTION);
    if (!e) { errno = ERROR_INVALID_PARAMETER; return 0; }
    int32_t revision = 1, ac = INDEX_TO_ACTION[e->ac < 4 ? e->ac : 0], dc = INDEX_TO_ACTION[e->dc < 4 ? e->dc : 0];
    memset(policy, 0, 192);
    memcpy(policy, &revision, 4);
    memcpy(policy + 4, &ac, 4);
    memcpy(policy + 16, &dc, 4);
    return 1;
}

int32_t SetActivePwrScheme(uint32_t id, const uint8_t *global, const void *power)
{
    int32_t action[2];
    uint32_t index[2];
    if (id != 0) { errno = ERROR_INVALID_PARAMETER; return 0; }
    if (!global) return 1;
    memcpy(&action[0], global + 4, 4);
    memcpy(&action[1], global + 16, 4);
    for (int i = 0; i < 2; i++) {
        for (index[i] = 0; index[i] < 4 && INDEX_TO_ACTION[index[i]] != action[i]; index[i]++) ;
        if (index[i] == 4) { errno = ERROR_INVALID_PARAMETER; return 0; }
    }
    load();
    Entry *e = find(active, BUTTONS_SUBGROUP, BUTTON_ACTION);
    if (!e) { errno = ERROR_INVALID_PARAMETER; return 0; }
    e->ac = index[0];
    e->dc = index[1];
    if (save() == 0) return 1;
    errno = ERROR_ACCESS_DENIED;
    return 0;
}

static int32_t record_request(const char *state)
{
    char path[4200];
    snprintf(path, sizeof path, "%s.requests", store_path());
    FILE *f = fopen(path, "a");
    if (!f) { errno = ERROR_ACCESS_DENIED; return 0; }
    fprintf(f, "%s\n", state);
    return fclose(f) == 0;
}

int32_t SetSuspendState(int32_t hibernate, int32_t force, int32_t disable_wake)
{
    return record_request(hibernate ? "S4" : "S3");
}

/* EWX_REBOOT (2) restarts; EWX_SHUTDOWN (1) and EWX_POWEROFF (8) turn the machine off. */
int32_t ExitWindowsEx(uint32_t flags, uint32_t reason)
{
    if (flags & 2) return record_request("Reset");
    if (flags & 9) return record_request("S5");
    errno = ERROR_INVALID_PARAMETER;
    return 0;
}
