/* Stand-in for winmm.dll's PlaySound: there is no sound device here, so it prints the path
   it is asked to play to stderr and reports success. Built as libwinmm.so beside the .exe. */
#include <stdio.h>

int PlaySound(const char *sound, void *module, int flags)
{
    fprintf(stderr, "PlaySound: %s\n", sound ? sound : "(null)");
    return 1;
}
