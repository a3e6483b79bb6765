/* Stand-in for ProcessorInterface.dll (the processor identification instruction, CPUID): the
 * platform's CPUID leaves are the "cpuid LEAF EAX EBX ECX EDX" lines (hex) of the NAL platform
 * image (platform.img beside this library, or the file named by NALWIN_IMAGE); a leaf not listed
 * reads as zeros, as the instruction does above the highest supported leaf. */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

static FILE *open_image(void)
{
    const char *path = getenv("NALWIN_IMAGE");
    char buffer[4096];
    Dl_info info;
    if ((path == NULL || *path == '\0') && dladdr((void *)open_image, &info) && info.dli_fname != NULL) {
        const char *slash = strrchr(info.dli_fname, '/');
        size_t dir = slash ? (size_t)(slash - info.dli_fname + 1) : 0;
        if (dir + sizeof("platform.img") > sizeof(buffer)) return NULL;
        memcpy(buffer, info.dli_fname, dir);
        strcpy(buffer + dir, "platform.img");
        path = buffer;
    }
    return path ? fopen(path, "r") : NULL;
}

void CpuidInstruction(int opCode, int *eax, int *ebx, int *ecx, int *edx)
{
    char line[512];
    unsigned int leaf, a, b, c, d;
    FILE *image = open_image();
    *eax = *ebx = *ecx = *edx = 0;
    if (image == NULL) return;
    while (fgets(line, sizeof(line), image) != NULL) {
        if (sscanf(line, " cpuid %x %x %x %x %x", &leaf, &a, &b, &c, &d) == 5 && leaf == (unsigned int)opCode) {
            *eax = (int)a; *ebx = (int)b; *ecx = (int)c; *edx = (int)d;
            break;
        }
    }
    fclose(image);
}
