/*
 * Stand-in for the two user32.dll calls that drag the borderless window, built into
 * libuser32.so. It moves no window.
 */
int ReleaseCapture(void)
{
    return 1;
}

long SendMessage(void *window, int message, int wParam, int lParam)
{
    return 0;
}
