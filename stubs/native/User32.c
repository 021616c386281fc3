/* Stand-in for User32's FindWindow: the X11 top-level window on $DISPLAY whose WM_NAME is
   windowName, else 0. The class name is not looked at. */
#include <X11/Xlib.h>
#include <stdint.h>
#include <string.h>

intptr_t FindWindow(const char *class_name, const char *window_name)
{
    intptr_t found = 0;
    Display *display = NULL == window_name ? NULL : XOpenDisplay(NULL);
    if (NULL == display)
    {
        return 0;
    }
    Window root, parent, *children = NULL;
    unsigned int count = 0;
    if (XQueryTree(display, DefaultRootWindow(display), &root, &parent, &children, &count))
    {
        for (unsigned int i = 0; i < count && 0 == found; i++)
        {
            char *name = NULL;
            if (XFetchName(display, children[i], &name) && 0 == strcmp(name, window_name))
            {
                found = children[i];
            }
            XFree(name);
        }
        XFree(children);
    }
    XCloseDisplay(display);
    return found;
}
