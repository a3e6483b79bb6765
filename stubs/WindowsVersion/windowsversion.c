/* Stand-in for the Windows version calls of 047 OSUtils.OsVersion (kernel32 GetVersionEx and
 * GetNativeSystemInfo), mapped by OSUtils.dll.config. This machine is not Windows: the version is
 * the running kernel's (as Mono's Environment.OSVersion gives it), the product a workstation, the
 * processor architecture the machine's (x86, x64, ARM64) and its processor count and page size. */
#include <stdint.h>
#include <stdio.h>
#include <string.h>
#include <sys/utsname.h>
#include <unistd.h>

struct os_version_info {
    int32_t size, major, minor, build, platform_id;
    char csd_version[128];
    int16_t service_pack_major, service_pack_minor, suite_mask;
    uint8_t product_type, reserved;
};

struct system_info {
    uint16_t processor_architecture, reserved;
    uint32_t page_size;
    void *min_address, *max_address;
    uintptr_t active_processor_mask;
    uint32_t processors, processor_type, allocation_granularity;
    uint16_t processor_level, processor_revision;
};

int GetVersionEx(struct os_version_info *info)
{
    struct utsname name;
    if (info == 0 || uname(&name) != 0)
        return 0;
    info->major = info->minor = info->build = 0;
    sscanf(name.release, "%d.%d.%d", &info->major, &info->minor, &info->build);
    info->platform_id = 2; /* VER_PLATFORM_WIN32_NT */
    memset(info->csd_version, 0, sizeof info->csd_version);
    info->service_pack_major = info->service_pack_minor = info->suite_mask = 0;
    info->product_type = 1; /* VER_NT_WORKSTATION */
    info->reserved = 0;
    return 1;
}

void GetNativeSystemInfo(struct system_info *info)
{
    struct utsname name;
    long processors = sysconf(_SC_NPROCESSORS_ONLN);
    memset(info, 0, sizeof *info);
    uname(&name);
    info->processor_architecture = strcmp(name.machine, "x86_64") == 0 ? 9 : strcmp(name.machine, "aarch64") == 0 ? 12
        : name.machine[0] == 'i' && strcmp(name.machine + 2, "86") == 0 ? 0 : 0xFFFF;
    info->page_size = info->allocation_granularity = (uint32_t)sysconf(_SC_PAGESIZE);
    info->processors = processors > 0 ? (uint32_t)processors : 1;
    info->active_processor_mask = info->processors >= sizeof(uintptr_t) * 8 ? ~(uintptr_t)0 : ((uintptr_t)1 << info->processors) - 1;
}
