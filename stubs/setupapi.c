/* Stand-in for Windows on Linux: setupapi's SetupCopyOEMInf, and the Windows version that
   Environment.OSVersion reads (uname's release, taken from WINDOWS_VERSION when it is set). */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sys/utsname.h>

/* Copies the INF into the current folder as the first free oem<N>.inf. */
int SetupCopyOEMInf(const char *sourceInfFileName, const char *oemSourceMediaLocation,
                    int oemSourceMediaType, int copyStyle, const char *destinationInfFileName,
                    int destinationInfFileNameSize, int *requiredSize,
                    const char *destinationInfFileNameComponent)
{
    FILE *source = fopen(sourceInfFileName, "rb"), *destination = NULL;
    char name[32], buffer[4096];
    size_t count;
    if (!source)
        return 0;
    for (int n = 0; !destination; n++) {
        snprintf(name, sizeof name, "oem%d.inf", n);
        if (!(destination = fopen(name, "wbx")) && errno != EEXIST) {
            fclose(source);
            return 0;
        }
    }
    while ((count = fread(buffer, 1, sizeof buffer, source)) > 0)
        fwrite(buffer, 1, count, destination);
    fclose(source);
    fclose(destination);
    *requiredSize = strlen(name) + 1;
    return 1;
}

int uname(struct utsname *buf)
{
    int (*real)(struct utsname *) = (int (*)(struct utsname *))dlsym(RTLD_NEXT, "uname");
    const char *version = getenv("WINDOWS_VERSION");
    int result = real(buf);
    if (result == 0 && version)
        snprintf(buf->release, sizeof buf->release, "%s", version);
    return result;
}
