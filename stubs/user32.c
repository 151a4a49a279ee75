/* Stand-in for user32.dll's FlashWindow (Windows only; Mono loads this as libuser32.so):
   flashes nothing and answers that the window was not active. */
int FlashWindow(void *hWnd, int bInvert)
{
    return 0;
}
