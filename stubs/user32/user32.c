/* Stand-in for Windows' user32.dll: the OS keyboard, one key table read by GetAsyncKeyState and set by keybd_event. */
static unsigned char keys[256];

void keybd_event(unsigned char vk, unsigned char scan, int flags, int extra)
{
    keys[vk] = (flags & 2) ? 0 : 1;
}

short GetAsyncKeyState(int vk)
{
    return (vk >= 0 && vk < 256 && keys[vk]) ? (short)0x8000 : 0;
}
