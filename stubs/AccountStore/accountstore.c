/* Stand-in for the Windows local account store, as LogonUser (advapi32.dll) and the FormatMessage and
   CloseHandle calls around it (kernel32.dll) reach it, for ValidateUser (028) and, through the
   PrincipalContext stand-in beside this file, User_Validation (026).
   The accounts are the lines "<user> <password>" of a text file ($ACCOUNT_STORE, else ~/.accountstore);
   they belong to this machine, so a logon names no domain, ".", or the machine's name. */
#include <errno.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include <unistd.h>

#define ERROR_LOGON_FAILURE 1326
#define FORMAT_MESSAGE_ALLOCATE_BUFFER 0x100

static int is_this_machine(const char *domain)
{
    char host[256];
    if (domain == NULL || *domain == '\0' || strcmp(domain, ".") == 0)
        return 1;
    if (gethostname(host, sizeof host) != 0)
        return 0;
    host[sizeof host - 1] = '\0';
    return strcasecmp(domain, host) == 0;
}

static int account_matches(const char *user, const char *password)
{
    char path[4096], line[1024];
    const char *file = getenv("ACCOUNT_STORE");
    int found = 0;
    FILE *store;

    if (file == NULL)
    {
        snprintf(path, sizeof path, "%s/.accountstore", getenv("HOME") ? getenv("HOME") : ".");
        file = path;
    }
    store = fopen(file, "r");
    if (store == NULL)
        return 0;
    while (!found && fgets(line, sizeof line, store) != NULL)
    {
        char *name = strtok(line, " \r\n");
        char *secret = strtok(NULL, "\r\n");
        /* Names are not case-sensitive, passwords are; an account without a password has a blank one. */
        found = name != NULL && strcasecmp(name, user) == 0 && strcmp(secret ? secret : "", password) == 0;
    }
    fclose(store);
    return found;
}

int LogonUser(const char *user, const char *domain, const char *password, int logonType, int logonProvider, void **token)
{
    if (user != NULL && password != NULL && is_this_machine(domain) && account_matches(user, password))
    {
        *token = malloc(1);
        return 1;
    }
    errno = ERROR_LOGON_FAILURE;
    return 0;
}

int CloseHandle(void *handle)
{
    free(handle);
    return 1;
}

int FormatMessage(int flags, void **source, int messageId, int languageId, char **buffer, int size, void **arguments)
{
    const char *text;
    if (messageId != ERROR_LOGON_FAILURE || !(flags & FORMAT_MESSAGE_ALLOCATE_BUFFER))
        return 0;
    text = "Unknown user name or bad password.\r\n";
    *buffer = strdup(text);
    return (int)strlen(text);
}
