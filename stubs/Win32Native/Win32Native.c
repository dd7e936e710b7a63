/*
 * Stand-in for the Windows API functions that CyraNia calls through P/Invoke on its jobs' paths, for systems
 * that are not Windows. The build compiles this file to libWin32Native.so beside CyraNia.exe, and the
 * program's App.config maps shell32.dll, rstrtmgr.dll and user32.dll to it for Mono (<dllmap os="!windows">).
 * Each function does what the Windows one would do where that part of Windows does not exist:
 * - shell32 SHAddToRecentDocs: there is no recent-documents list here, so nothing is added.
 * - rstrtmgr (Restart Manager) RmStartSession, RmRegisterResources, RmGetList, RmEndSession: nothing here
 *   knows which programs hold a file open, so each session reports no process.
 * - user32 SendMessage: there are no Windows window messages here (a text box's cue banner, for one), so
 *   the message is not delivered and 0 is returned.
 */
#include <stdint.h>

/* Restart Manager's "no error". */
#define ERROR_SUCCESS 0

void SHAddToRecentDocs(uint32_t flags, const void *path)
{
}

int32_t RmStartSession(uint32_t *sessionHandle, int32_t sessionFlags, const uint16_t *sessionKey)
{
    *sessionHandle = 1;
    return ERROR_SUCCESS;
}

int32_t RmRegisterResources(uint32_t sessionHandle, uint32_t fileCount, const uint16_t **fileNames,
                            uint32_t applicationCount, const void *applications,
                            uint32_t serviceCount, const uint16_t **serviceNames)
{
    return ERROR_SUCCESS;
}

int32_t RmGetList(uint32_t sessionHandle, uint32_t *processInfoNeeded, uint32_t *processInfoCount,
                  void *affectedApplications, uint32_t *rebootReasons)
{
    *processInfoNeeded = 0;
    *processInfoCount = 0;
    *rebootReasons = 0;
    return ERROR_SUCCESS;
}

int32_t RmEndSession(uint32_t sessionHandle)
{
    return ERROR_SUCCESS;
}

intptr_t SendMessage(intptr_t windowHandle, uint32_t message, uint32_t wParam, const uint16_t *lParam)
{
    return 0;
}
