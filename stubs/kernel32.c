/* Stand-in for Windows' kernel32.dll: GetShortPathName only, for ProcessHelper.getShortPath under Mono. */
#include <string.h>
#include <sys/stat.h>

/* Linux has no 8.3 names: the short form of an existing path is the path itself. Like the real
   call, it returns 0 for a path that does not exist, and the length needed, with its NUL, when the
   buffer is too small; both leave the buffer alone. */
unsigned int GetShortPathName(const char *longPath, char *shortPath, unsigned int bufferLength)
{
    struct stat st;
    size_t length;
    if (stat(longPath, &st) != 0)
        return 0;
    length = strlen(longPath);
    if (length >= bufferLength)
        return length + 1;
    memcpy(shortPath, longPath, length + 1);
    return length;
}
