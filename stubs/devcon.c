/* Stand-in for devcon.dll, the Windows device-installation library that fmHidInstall calls
   (Mono loads it as libdevcon.so). It installs and removes nothing: it prints each call and
   answers through the status callback as the real library would. The command named in the
   environment variable DEVCON_FAIL (install or remove) fails, as on a machine that refuses it. */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

typedef void (*MsgEvent)(const unsigned short *data, int len);

static MsgEvent output;

int SetOutPutMsgFunc(MsgEvent callback)
{
    output = callback;
    return 0;
}

/* Under Mono only the first character of each padded argument arrives: 'i' install, 'r' remove. */
int DevCon(int argc, const char *a, const char *b, const char *c, const char *d)
{
    const char *command = a[0] == 'i' ? "install" : a[0] == 'r' ? "remove" : NULL;
    const char *fail = getenv("DEVCON_FAIL");
    int failed = !command || (fail && strcmp(fail, command) == 0);
    char line[128];
    unsigned short text[128];
    int len;

    if (command)
        len = snprintf(line, sizeof line, failed ? "devcon %s failed." : "devcon %s done.", command);
    else
        len = snprintf(line, sizeof line, "devcon command %s failed.", a);
    printf("devcon: %s, %d arguments\n", command ? command : a, argc);
    fflush(stdout);
    for (int i = 0; i < len; i++)
        text[i] = (unsigned char)line[i];
    if (output)
        output(text, len);
    return failed;
}
