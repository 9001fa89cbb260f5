/* Stand-in for coredll.dll, the Windows CE system library: PostMessage, RegFlushKey,
   SetSystemTime and SetLocalTime. PostMessage hands the message to the sink that the managed
   MessageWindow stand-in registers; the others succeed without touching this machine. */

typedef struct { short Year, Month, DayOfWeek, Day, Hour, Minute, Second, Milliseconds; } SYSTEMTIME;

static void (*msgsink)(void* hwnd, int msg, int wparam, int lparam);

void SetMessageSink(void (*sink)(void* hwnd, int msg, int wparam, int lparam))
{
    msgsink = sink;
}

int PostMessage(void* hwnd, int msg, int wparam, int lparam)
{
    void (*sink)(void*, int, int, int) = msgsink;
    if (!sink) return 0;
    sink(hwnd, msg, wparam, lparam);
    return 1;
}

unsigned int RegFlushKey(unsigned int hkey)
{
    return 0;   /* ERROR_SUCCESS */
}

int SetSystemTime(const SYSTEMTIME* st)
{
    return 1;
}

int SetLocalTime(const SYSTEMTIME* st)
{
    return 1;
}
