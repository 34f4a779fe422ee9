/* Stand-in for the desktop's user32.dll: the functions the add-in imports, and SetForegroundWindow
 * for the host example. The foreground window is the one last brought to the front, owned by the
 * process that did it. Built by the build into libuser32.so beside the assemblies that use it. */
#include <stdint.h>
#include <unistd.h>

static void *foreground_window;
static int32_t foreground_pid;
static void *current_cursor;

int32_t SetForegroundWindow(void *hwnd)
{
    foreground_window = hwnd;
    foreground_pid = (int32_t)getpid();
    return 1;
}

void *GetForegroundWindow(void)
{
    return foreground_window;
}

/* Gives the process of the foreground window; any other window belongs to no process here. */
uint32_t GetWindowThreadProcessId(void *hwnd, int32_t *process_id)
{
    int known = hwnd != 0 && hwnd == foreground_window;
    if (process_id)
        *process_id = known ? foreground_pid : 0;
    return known ? 1 : 0;
}

/* A system cursor's handle is its resource number. */
void *LoadCursor(void *instance, intptr_t cursor_name)
{
    return instance == 0 ? (void *)cursor_name : 0;
}

void *SetCursor(void *cursor)
{
    void *previous = current_cursor;
    current_cursor = cursor;
    return previous;
}
