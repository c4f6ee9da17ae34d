/*
 * Stand-in for Windows Installer (msi.dll) on machines that lack it, built into libmsi.so.
 * It keeps the UI level and the external UI handler, checks that the package opens and begins
 * with the compound-file signature of every .msi, and passes an ActionStart and a Progress
 * message to the handler. It installs no files.
 */
#include <stdio.h>
#include <string.h>

#define ERROR_INSTALL_PACKAGE_OPEN_FAILED 1619
#define ERROR_INSTALL_PACKAGE_INVALID 1620
#define INSTALLMESSAGE_ACTIONSTART 0x08000000u
#define INSTALLMESSAGE_PROGRESS 0x0A000000u

typedef int (*INSTALLUI_HANDLER)(void *context, unsigned int messageType, const char *message);

static unsigned int ui_level = 1;
static INSTALLUI_HANDLER ui_handler;
static unsigned int ui_filter;
static void *ui_context;

unsigned int MsiSetInternalUI(unsigned int level, void **window)
{
    unsigned int previous = ui_level;
    ui_level = level;
    return previous;
}

INSTALLUI_HANDLER MsiSetExternalUI(INSTALLUI_HANDLER handler, unsigned int filter, void *context)
{
    INSTALLUI_HANDLER previous = ui_handler;
    ui_handler = handler;
    ui_filter = filter;
    ui_context = context;
    return previous;
}

static void send_message(unsigned int type, const char *message)
{
    if (ui_handler != NULL && (ui_filter & (1u << (type >> 24))))
        ui_handler(ui_context, type, message);
}

unsigned int MsiInstallProduct(const char *packagePath, const char *commandLine)
{
    static const unsigned char signature[8] = { 0xD0, 0xCF, 0x11, 0xE0, 0xA1, 0xB1, 0x1A, 0xE1 };
    unsigned char header[8];
    FILE *package = fopen(packagePath, "rb");
    if (package == NULL)
        return ERROR_INSTALL_PACKAGE_OPEN_FAILED;
    size_t read = fread(header, 1, sizeof header, package);
    fclose(package);
    if (read != sizeof header || memcmp(header, signature, sizeof header) != 0)
        return ERROR_INSTALL_PACKAGE_INVALID;

    send_message(INSTALLMESSAGE_ACTIONSTART, "Action: InstallFiles");
    send_message(INSTALLMESSAGE_PROGRESS, "1: 0 2: 1 3: 0 4: 0");
    return 0;
}
