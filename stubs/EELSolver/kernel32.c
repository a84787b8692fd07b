/* Stand-in for Windows' kernel32.dll LoadLibrary, which EELCppSolver calls to load EELSolver.dll from the
   Grasshopper library folder: loads the shared library at that path ('\' read as '/', as Windows reads both)
   and answers its handle, or 0 when it can't be loaded. */
#include <dlfcn.h>
#include <stdlib.h>
#include <string.h>

void *LoadLibrary(const char *fileName)
{
    char *path = strdup(fileName);
    for (char *c = path; *c; c++) if (*c == '\\') *c = '/';
    void *handle = dlopen(path, RTLD_NOW | RTLD_GLOBAL);
    free(path);
    return handle;
}
