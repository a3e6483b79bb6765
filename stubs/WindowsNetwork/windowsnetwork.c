/* Stand-in for the Windows network calls of 047 OSUtils.WindowsNetwork (mpr.dll WNetAddConnection2 and
 * WNetCancelConnection2), mapped by OSUtils.dll.config. The one machine reached here is this one: a share
 * \\127.0.0.1\<name> (or \\localhost\<name>) is a folder this machine shares, an instance of Win32_Share in the
 * WMI stand-in's repository (wmi.ini beside this library, or the file named by WMI_STATE), which 047
 * WindowsShare creates. Connecting makes the path that Mono opens for \\127.0.0.1\<name> under MONO_IOMAP
 * (/127.0.0.1/<name>) a link to the shared folder, so the copy that follows reaches it; cancelling removes the
 * link. Creating it needs the right to write in /. The user name and password are not checked. */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <limits.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include <sys/stat.h>
#include <unistd.h>

#define ERROR_ACCESS_DENIED 5
#define ERROR_BAD_NETPATH 53
#define ERROR_BAD_NET_NAME 67
#define ERROR_INVALID_PARAMETER 87
#define ERROR_NOT_CONNECTED 2250

struct net_resource {
    int32_t scope, type, display_type, usage;
    char *local_name, *remote_name, *comment, *provider;
};

/* \\host\share (or //host/share) split into its host and share name; 0 when it is not of that form. */
static int split_remote_name(const char *remote, char *host, char *share)
{
    const char *start, *end;
    size_t length;
    if (remote == 0 || (remote[0] != '\\' && remote[0] != '/') || (remote[1] != '\\' && remote[1] != '/'))
        return 0;
    start = remote + 2;
    end = strpbrk(start, "\\/");
    if (end == 0 || end == start || (size_t)(end - start) >= NAME_MAX)
        return 0;
    memcpy(host, start, end - start);
    host[end - start] = 0;
    start = end + 1;
    length = strcspn(start, "\\/");
    if (length == 0 || length >= NAME_MAX || start[length + (start[length] != 0)] != 0)
        return 0;
    memcpy(share, start, length);
    share[length] = 0;
    return 1;
}

static int this_machine(const char *host)
{
    return strcmp(host, "127.0.0.1") == 0 || strcasecmp(host, "localhost") == 0;
}

static void trim(char *text)
{
    size_t length = strlen(text);
    while (length > 0 && (text[length - 1] == '\n' || text[length - 1] == '\r' || text[length - 1] == ' ' || text[length - 1] == '\t'))
        text[--length] = 0;
    memmove(text, text + strspn(text, " \t"), strlen(text + strspn(text, " \t")) + 1);
}

/* The folder of the share of that name (as the WMI stand-in holds it, separators made '/'); 0 when none. */
static int find_share(const char *name, char *folder)
{
    char path[PATH_MAX], line[PATH_MAX + 64], found_name[PATH_MAX], found_path[PATH_MAX];
    const char *state = getenv("WMI_STATE");
    int in_share = 0;
    Dl_info self;
    FILE *file;
    if (state == 0) {
        if (dladdr((void *)find_share, &self) == 0 || self.dli_fname == 0)
            return 0;
        snprintf(path, sizeof path, "%s", self.dli_fname);
        *(strrchr(path, '/') ? strrchr(path, '/') + 1 : path) = 0;
        strncat(path, "wmi.ini", sizeof path - strlen(path) - 1);
        state = path;
    }
    if ((file = fopen(state, "r")) == 0)
        return 0;
    found_name[0] = found_path[0] = 0;
    while (fgets(line, sizeof line, file)) {
        char *equals;
        trim(line);
        if (line[0] == '[') {
            if (in_share && strcasecmp(found_name, name) == 0 && found_path[0])
                break; /* the section of that share has ended */
            in_share = strcasecmp(line, "[root\\cimv2 Win32_Share]") == 0;
            found_name[0] = found_path[0] = 0;
        } else if (in_share && (equals = strchr(line, '=')) != 0) {
            *equals = 0;
            trim(line);
            trim(equals + 1);
            if (strcasecmp(line, "Name") == 0)
                snprintf(found_name, sizeof found_name, "%s", equals + 1);
            else if (strcasecmp(line, "Path") == 0)
                snprintf(found_path, sizeof found_path, "%s", equals + 1);
        }
    }
    fclose(file);
    if (!(in_share && strcasecmp(found_name, name) == 0 && found_path[0]))
        return 0;
    for (char *c = found_path; *c; c++)
        if (*c == '\\')
            *c = '/';
    strcpy(folder, found_path);
    return 1;
}

int WNetAddConnection2(struct net_resource *resource, const uint16_t *password, const uint16_t *user_name, int flags)
{
    char host[NAME_MAX], share[NAME_MAX], folder[PATH_MAX], link[PATH_MAX], target[PATH_MAX];
    ssize_t length;
    (void)password; (void)user_name; (void)flags;
    if (resource == 0 || !split_remote_name(resource->remote_name, host, share))
        return ERROR_INVALID_PARAMETER;
    if (!this_machine(host))
        return ERROR_BAD_NETPATH;
    if (!find_share(share, folder))
        return ERROR_BAD_NET_NAME;
    snprintf(link, sizeof link, "/%s", host);
    if (mkdir(link, 0755) != 0 && errno != EEXIST)
        return ERROR_ACCESS_DENIED;
    snprintf(link, sizeof link, "/%s/%s", host, share);
    length = readlink(link, target, sizeof target - 1);
    if (length >= 0) {
        target[length] = 0;
        if (strcmp(target, folder) == 0)
            return 0;
        unlink(link);
    }
    return symlink(folder, link) == 0 ? 0 : ERROR_ACCESS_DENIED;
}

int WNetCancelConnection2(const uint16_t *name, int flags, int force)
{
    char remote[PATH_MAX], host[NAME_MAX], share[NAME_MAX], link[PATH_MAX];
    size_t i;
    (void)flags; (void)force;
    for (i = 0; name != 0 && name[i] != 0 && i < sizeof remote - 1; i++)
        remote[i] = name[i] < 0x80 ? (char)name[i] : '?';
    remote[i] = 0;
    if (!split_remote_name(remote, host, share))
        return ERROR_NOT_CONNECTED;
    snprintf(link, sizeof link, "/%s/%s", host, share);
    if (unlink(link) != 0)
        return ERROR_NOT_CONNECTED;
    snprintf(link, sizeof link, "/%s", host);
    rmdir(link);
    return 0;
}
