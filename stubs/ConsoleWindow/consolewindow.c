/* Stand-in for the Windows console-window calls of 008 AutomatedGui.RunEnded (kernel32
 * GetConsoleWindow, user32 SetForegroundWindow and PostMessage), mapped by
 * AutomatedGui.dll.config. A program here has no console window: GetConsoleWindow gives none
 * (0), bringing no window forward fails, and a key posted to no window goes nowhere. */
#include <stdint.h>

void *GetConsoleWindow(void) { return 0; }

int SetForegroundWindow(void *hwnd) { return hwnd != 0; }

int PostMessage(void *hwnd, int msg, intptr_t wparam, intptr_t lparam) { return hwnd != 0; }
