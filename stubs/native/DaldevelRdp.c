/* Stand-in for the DaldevelRdp RDP client engine (native library libDaldevelRdp.so): it keeps each
 * instance's settings, opens a plain TCP connection to the configured host and port on connect and
 * calls the managed callbacks back (authentication, errors, certificate check, desktop size, region
 * update, channels, channel data echo, clipboard echo). It speaks no RDP protocol and draws nothing;
 * input events are written to the log. The channel interface handed to channel callbacks is the
 * instance itself. A PEM certificate block the server sends within CERTIFICATE_WAIT_MS of the connect goes
 * to the X509 verification callback; without one the plain certificate callback is asked. */
#define _GNU_SOURCE
#include <stdbool.h>
#include <stdint.h>
#include <stdlib.h>
#include <string.h>
#include <stdio.h>
#include <stdarg.h>
#include <strings.h>
#include <ctype.h>
#include <pthread.h>
#include <unistd.h>
#include <fcntl.h>
#include <errno.h>
#include <poll.h>
#include <time.h>
#include <netdb.h>
#include <sys/socket.h>
#include <sys/mman.h>

#define EXPORT __attribute__((visibility("default")))

/* Error codes are class << 16 | type; class 2 holds the connect errors (ERRCONNECT_*). */
#define ERRCONNECT(type) (0x00020000u | (type))
#define ERRCONNECT_PRE_CONNECT_FAILED 0x01u
#define ERRCONNECT_DNS_NAME_NOT_FOUND 0x05u
#define ERRCONNECT_CONNECT_FAILED 0x06u
#define ERRCONNECT_TLS_CONNECT_FAILED 0x08u
#define ERRCONNECT_CONNECT_CANCELLED 0x0Bu
#define ERRCONNECT_NO_OR_MISSING_CREDENTIALS 0x1Bu
#define SEC_E_NO_CREDENTIALS 0x8009030Eu

#define CHANNEL_RC_OK 0u
#define CHANNEL_RC_NOT_CONNECTED 4u
#define CHANNEL_RC_UNKNOWN_CHANNEL_NAME 13u
#define CHANNEL_RC_NULL_DATA 16u
#define CHANNEL_RC_ZERO_LENGTH 17u
#define CHANNEL_MAX_COUNT 31

#define WLOG_TRACE 0
#define WLOG_DEBUG 1
#define WLOG_INFO 2
#define WLOG_ERROR 4
#define WLOG_OFF 6

#define AUTH_NLA 0
#define GW_AUTH_HTTP 3
#define GW_AUTH_RPC 5

#define PEN_PRESS 0x01u
#define PEN_RELEASE 0x02u
#define PEN_MAX 10
#define CREDENTIAL_LENGTH 256
#define CONNECT_TIMEOUT_MS 15000
#define WAIT_SLICE_MS 100
#define CERTIFICATE_WAIT_MS 200
#define WAIT_OBJECT_0 0
#define WAIT_TIMEOUT 0x102
#define WAIT_FAILED (-1)

typedef bool (*auth_cb)(void*, char*, int, char*, int, char*, int, int);
typedef void (*error_cb)(void*, int);
typedef bool (*verify_cb)(void*, const char*, short, const char*, const char*, const char*, const char*, uint32_t);
typedef bool (*verify_x509_cb)(void*, const uint8_t*, size_t, const char*, short, uint32_t);
typedef void* (*desktop_size_cb)(void*, int, int);
typedef void (*region_cb)(void*, int, int, int, int);
typedef bool (*channel_cb)(void*, const char*, void*);
typedef void (*channel_data_cb)(void*, const char*, const void*, uint32_t);
typedef void (*clipboard_cb)(void*, const void*, int);
typedef int (*logon_cb)(void*, uint32_t, uint32_t);
typedef bool (*gateway_message_cb)(void*, uint32_t, bool, bool, size_t, const void*);
typedef void (*new_cursor_cb)(void*, void*, void*, uint32_t, uint32_t, uint32_t, uint32_t, uint32_t, uint32_t);
typedef void* (*free_cursor_cb)(void*, void*);
typedef void (*set_cursor_cb)(void*, void*);
typedef void (*default_cursor_cb)(void*);
typedef void (*log_cb)(int, const char*, const char*);

typedef struct setting { char* name; char* value; struct setting* next; } setting;

enum { EVENT_CHANNEL_DATA, EVENT_CLIPBOARD, EVENT_DESKTOP_SIZE };
typedef struct event {
    int kind;
    char* channel;
    uint8_t* data;
    uint32_t size;
    int width, height;
    struct event* next;
} event;

typedef struct pen { int id; uint32_t flags; double max_pressure; bool pressed; } pen;

typedef struct instance {
    pthread_mutex_t lock;
    setting* settings;
    char* channels[CHANNEL_MAX_COUNT];
    int channel_count;
    event* events;
    char* clipboard;
    pen pens[PEN_MAX];
    int pen_count;
    void* buffer;
    int sock;
    bool connected;
    bool peer_closed;
    volatile int aborted;
    uint32_t last_error;
    uint32_t nla_error;
    auth_cb on_authenticate, on_gateway_authenticate;
    error_cb on_error;
    verify_cb on_verify_certificate;
    verify_x509_cb on_verify_x509_certificate;
    desktop_size_cb on_desktop_size;
    region_cb on_region;
    channel_cb on_channel_connected, on_channel_disconnected;
    channel_data_cb on_channel_data;
    clipboard_cb on_clipboard;
    logon_cb on_logon_error_info;
    gateway_message_cb on_gateway_message;
    new_cursor_cb on_new_cursor;
    free_cursor_cb on_free_cursor;
    set_cursor_cb on_set_cursor;
    default_cursor_cb on_default_cursor;
} instance;

/* ---- logging (process-wide, as the engine's log is) ---- */

static pthread_mutex_t log_lock = PTHREAD_MUTEX_INITIALIZER;
static int log_callback_level = WLOG_OFF;
static log_cb log_callback;
static int log_file_level = WLOG_OFF;
static FILE* log_file;
static const char* level_names[] = { "TRACE", "DEBUG", "INFO", "WARN", "ERROR", "FATAL", "OFF" };

static void log_write(const char* tag, int level, uint32_t line, const char* file, const char* function, const char* message)
{
    if (level < WLOG_TRACE || level >= WLOG_OFF)
        return;
    pthread_mutex_lock(&log_lock);
    log_cb callback = (log_callback && level >= log_callback_level) ? log_callback : NULL;
    if (log_file && level >= log_file_level) {
        fprintf(log_file, "[%s][%s] %s (%s:%u): %s\n", level_names[level], tag, function, file, line, message);
        fflush(log_file);
    }
    pthread_mutex_unlock(&log_lock);
    if (callback)
        callback(level, tag, message);
}

static void engine_log(int level, const char* function, const char* format, ...)
{
    char message[1024];
    va_list args;
    va_start(args, format);
    vsnprintf(message, sizeof(message), format, args);
    va_end(args);
    log_write("DaldevelRdp", level, 0, __FILE__, function, message);
}

EXPORT bool csharp_configure_log_callback(int level, log_cb fn)
{
    pthread_mutex_lock(&log_lock);
    log_callback = fn;
    log_callback_level = fn ? level : WLOG_OFF;
    pthread_mutex_unlock(&log_lock);
    return true;
}

EXPORT bool csharp_configure_log_file(int level, const char* path, const char* name)
{
    if (!path || !name)
        return false;
    char full[4096];
    snprintf(full, sizeof(full), "%s/%s", path, name);
    FILE* file = fopen(full, "a");
    if (!file)
        return false;
    pthread_mutex_lock(&log_lock);
    if (log_file)
        fclose(log_file);
    log_file = file;
    log_file_level = level;
    pthread_mutex_unlock(&log_lock);
    return true;
}

EXPORT void csharp_print_message(const char* tag, int level, uint32_t line, const char* file, const char* function, const char* message)
{
    log_write(tag ? tag : "", level, line, file ? file : "", function ? function : "", message ? message : "");
}

/* ---- settings ---- */

static char* copy_string(const char* text)
{
    return text ? strdup(text) : NULL;
}

static const char* get_setting(instance* inst, const char* name)
{
    for (setting* s = inst->settings; s; s = s->next)
        if (strcmp(s->name, name) == 0)
            return s->value;
    return NULL;
}

static uint32_t get_uint(instance* inst, const char* name, uint32_t fallback)
{
    const char* value = get_setting(inst, name);
    return (value && *value) ? (uint32_t)strtoul(value, NULL, 10) : fallback;
}

static bool get_bool(instance* inst, const char* name)
{
    const char* value = get_setting(inst, name);
    return value && strcasecmp(value, "TRUE") == 0;
}

static void set_string(instance* inst, const char* name, const char* value)
{
    pthread_mutex_lock(&inst->lock);
    setting* s = inst->settings;
    while (s && strcmp(s->name, name) != 0)
        s = s->next;
    if (!s) {
        s = calloc(1, sizeof(setting));
        s->name = strdup(name);
        s->next = inst->settings;
        inst->settings = s;
    }
    free(s->value);
    s->value = strdup(value ? value : "");
    pthread_mutex_unlock(&inst->lock);
    engine_log(WLOG_DEBUG, "settings", "%s = %s", name, strstr(name, "Password") ? "********" : s->value);
}

static void set_uint(instance* inst, const char* name, uint32_t value)
{
    char text[16];
    snprintf(text, sizeof(text), "%u", value);
    set_string(inst, name, text);
}

static void set_bool(instance* inst, const char* name, bool value)
{
    set_string(inst, name, value ? "TRUE" : "FALSE");
}

/* The names SetValueForName accepts, with their kind: b(ool), u(nsigned) or s(tring). */
static const struct { const char* name; char kind; } known_settings[] = {
    { "FreeRDP_AllowUnanouncedOrdersFromServer", 'b' }, { "FreeRDP_AuthenticationPackageList", 's' },
    { "FreeRDP_BitmapCacheEnabled", 'b' }, { "FreeRDP_CompressionEnabled", 'b' },
    { "FreeRDP_CompressionLevel", 'u' }, { "FreeRDP_DeactivateClientDecoding", 'b' },
    { "FreeRDP_GlyphSupportLevel", 'u' }, { "FreeRDP_KerberosKdcUrl", 's' },
    { "FreeRDP_MultiTouchInput", 'b' }, { "FreeRDP_PerformanceFlags", 'u' },
    { "FreeRDP_ProxyType", 'u' }, { "FreeRDP_RemoteApplicationName", 's' },
    { "FreeRDP_RemoteApplicationProgram", 's' }, { "FreeRDP_SspiModule", 's' },
    { "FreeRDP_TLSMaxVersion", 'u' }, { "FreeRDP_TLSMinVersion", 'u' },
    { "FreeRDP_UserSpecifiedServerName", 's' }, { "FreeRDP_ServerHostname", 's' },
    { "FreeRDP_ServerPort", 'u' }, { "FreeRDP_Username", 's' }, { "FreeRDP_Password", 's' },
    { "FreeRDP_Domain", 's' }, { "FreeRDP_DesktopWidth", 'u' }, { "FreeRDP_DesktopHeight", 'u' },
};

EXPORT bool csharp_freerdp_set_value_for_name(instance* inst, const char* name, const char* value)
{
    if (!inst || !name || !value)
        return false;
    for (size_t i = 0; i < sizeof(known_settings) / sizeof(known_settings[0]); i++) {
        if (strcmp(known_settings[i].name, name) != 0)
            continue;
        char* end = NULL;
        switch (known_settings[i].kind) {
        case 'b':
            if (strcasecmp(value, "TRUE") != 0 && strcasecmp(value, "FALSE") != 0)
                return false;
            set_bool(inst, name, strcasecmp(value, "TRUE") == 0);
            return true;
        case 'u':
            errno = 0;
            unsigned long number = strtoul(value, &end, 10);
            if (!*value || *end || errno || number > UINT32_MAX || value[0] == '-')
                return false;
            set_uint(inst, name, (uint32_t)number);
            return true;
        default:
            set_string(inst, name, value);
            return true;
        }
    }
    engine_log(WLOG_ERROR, "settings", "unknown setting %s", name);
    return false;
}

EXPORT void csharp_freerdp_performance_flags_split(instance* inst)
{
    static const struct { uint32_t flag; const char* name; } flags[] = {
        { 0x01, "FreeRDP_DisableWallpaper" }, { 0x02, "FreeRDP_DisableFullWindowDrag" },
        { 0x04, "FreeRDP_DisableMenuAnims" }, { 0x08, "FreeRDP_DisableThemes" },
        { 0x20, "FreeRDP_DisableCursorShadow" }, { 0x40, "FreeRDP_DisableCursorBlinking" },
        { 0x80, "FreeRDP_AllowFontSmoothing" }, { 0x100, "FreeRDP_AllowDesktopComposition" },
    };
    uint32_t value = get_uint(inst, "FreeRDP_PerformanceFlags", 0);
    for (size_t i = 0; i < sizeof(flags) / sizeof(flags[0]); i++)
        set_bool(inst, flags[i].name, (value & flags[i].flag) != 0);
}

EXPORT void csharp_freerdp_set_performance_flags(instance* inst, bool disableWallpaper, bool allowFontSmoothing, bool allowDesktopComposition,
    bool bitmapCacheEnabled, bool disableFullWindowDrag, bool disableMenuAnims, bool disableThemes)
{
    uint32_t flags = (disableWallpaper ? 0x01 : 0) | (disableFullWindowDrag ? 0x02 : 0) | (disableMenuAnims ? 0x04 : 0)
        | (disableThemes ? 0x08 : 0) | (allowFontSmoothing ? 0x80 : 0) | (allowDesktopComposition ? 0x100 : 0);
    set_uint(inst, "FreeRDP_PerformanceFlags", flags);
    set_bool(inst, "FreeRDP_BitmapCacheEnabled", bitmapCacheEnabled);
    csharp_freerdp_performance_flags_split(inst);
}

static void set_credentials(instance* inst, const char* prefix, const char* username, const char* password, const char* domain)
{
    char name[64];
    snprintf(name, sizeof(name), "%sUsername", prefix);
    set_string(inst, name, username);
    snprintf(name, sizeof(name), "%sPassword", prefix);
    set_string(inst, name, password);
    snprintf(name, sizeof(name), "%sDomain", prefix);
    set_string(inst, name, domain);
}

EXPORT bool csharp_freerdp_set_connection_info_ex(instance* inst, const char* hostname, const char* username, const char* password,
    const char* domain, uint32_t colorDepth, uint32_t port, int codecLevel)
{
    if (!inst || !hostname)
        return false;
    set_string(inst, "FreeRDP_ServerHostname", hostname);
    set_credentials(inst, "FreeRDP_", username, password, domain);
    set_uint(inst, "FreeRDP_ColorDepth", colorDepth);
    set_uint(inst, "FreeRDP_ServerPort", port);
    set_uint(inst, "FreeRDP_CodecLevel", (uint32_t)codecLevel);
    return true;
}

EXPORT bool csharp_freerdp_set_connection_info(instance* inst, const char* hostname, const char* username, const char* password,
    const char* domain, uint32_t width, uint32_t height, uint32_t colorDepth, uint32_t port, int codecLevel)
{
    if (!csharp_freerdp_set_connection_info_ex(inst, hostname, username, password, domain, colorDepth, port, codecLevel))
        return false;
    set_uint(inst, "FreeRDP_DesktopWidth", width);
    set_uint(inst, "FreeRDP_DesktopHeight", height);
    return true;
}

EXPORT uint32_t csharp_freerdp_set_desktop_width(instance* inst, uint32_t width)
{
    set_uint(inst, "FreeRDP_DesktopWidth", width);
    return get_uint(inst, "FreeRDP_DesktopWidth", 0);
}

EXPORT uint32_t csharp_freerdp_set_desktop_height(instance* inst, uint32_t height)
{
    set_uint(inst, "FreeRDP_DesktopHeight", height);
    return get_uint(inst, "FreeRDP_DesktopHeight", 0);
}

EXPORT void csharp_freerdp_set_security_info(instance* inst, bool useTLS, bool useNLA, bool useRDP)
{
    set_bool(inst, "FreeRDP_TlsSecurity", useTLS);
    set_bool(inst, "FreeRDP_NlaSecurity", useNLA);
    set_bool(inst, "FreeRDP_RdpSecurity", useRDP);
}

EXPORT bool csharp_freerdp_set_client_hostname(instance* inst, const char* clientHostname)
{
    if (!clientHostname)
        return false;
    set_string(inst, "FreeRDP_ClientHostname", clientHostname);
    return true;
}

EXPORT void csharp_freerdp_set_console_mode(instance* inst, bool useConsoleMode, bool useRestrictedAdminMode)
{
    set_bool(inst, "FreeRDP_ConsoleSession", useConsoleMode);
    set_bool(inst, "FreeRDP_RestrictedAdminModeRequired", useRestrictedAdminMode);
}

EXPORT bool csharp_freerdp_set_gateway_settings(instance* inst, const char* hostname, uint32_t port, const char* username,
    const char* password, const char* domain, bool bypassLocal, bool httpTransport, bool rpcTransport)
{
    if (!hostname)
        return false;
    set_bool(inst, "FreeRDP_GatewayEnabled", *hostname != '\0');
    set_string(inst, "FreeRDP_GatewayHostname", hostname);
    set_uint(inst, "FreeRDP_GatewayPort", port);
    set_credentials(inst, "FreeRDP_Gateway", username, password, domain);
    set_bool(inst, "FreeRDP_GatewayBypassLocal", bypassLocal);
    set_bool(inst, "FreeRDP_GatewayHttpTransport", httpTransport);
    set_bool(inst, "FreeRDP_GatewayRpcTransport", rpcTransport);
    return true;
}

EXPORT void csharp_freerdp_set_hyperv_info(instance* inst, const char* pcb)
{
    set_string(inst, "FreeRDP_PreconnectionBlob", pcb);
    set_bool(inst, "FreeRDP_SendPreconnectionPdu", pcb && *pcb);
}

EXPORT void csharp_freerdp_set_keyboard_layout(instance* inst, int layoutID) { set_uint(inst, "FreeRDP_KeyboardLayout", (uint32_t)layoutID); }
EXPORT void csharp_freerdp_set_load_balance_info(instance* inst, const char* info) { set_string(inst, "FreeRDP_LoadBalanceInfo", info); }

EXPORT void csharp_freerdp_set_redirect_audio(instance* inst, int redirectSound, bool redirectCapture)
{
    /* 0 plays on this machine, 1 leaves the sound on the server, 2 drops it. */
    set_bool(inst, "FreeRDP_AudioPlayback", redirectSound == 0);
    set_bool(inst, "FreeRDP_RemoteConsoleAudio", redirectSound == 1);
    set_bool(inst, "FreeRDP_AudioCapture", redirectCapture);
}

EXPORT bool csharp_freerdp_set_data_directory(instance* inst, const char* home)
{
    if (!home)
        return false;
    set_string(inst, "FreeRDP_HomePath", home);
    return true;
}

EXPORT void csharp_freerdp_set_support_display_control(instance* inst, bool value) { set_bool(inst, "FreeRDP_SupportDisplayControl", value); }

EXPORT bool csharp_freerdp_set_dynamic_resolution_update(instance* inst, bool value)
{
    set_bool(inst, "FreeRDP_DynamicResolutionUpdate", value);
    return true;
}

EXPORT void csharp_freerdp_set_network_connection_type(instance* inst, uint32_t type) { set_uint(inst, "FreeRDP_ConnectionType", type); }
EXPORT void csharp_freerdp_set_audio_quality_mode(instance* inst, uint16_t mode) { set_uint(inst, "FreeRDP_AudioQualityMode", mode); }
EXPORT void csharp_freerdp_set_audio_format(instance* inst, uint16_t formatTag) { set_uint(inst, "FreeRDP_AudioFormat", formatTag); }
EXPORT void csharp_freerdp_set_audio_subsystem(instance* inst, const char* subsystem) { set_string(inst, "FreeRDP_AudioSubsystem", subsystem); }
EXPORT void csharp_freerdp_set_redirect_all_drives(instance* inst, bool value) { set_bool(inst, "FreeRDP_RedirectDrives", value); }
EXPORT void csharp_freerdp_set_redirect_clipboard(instance* inst, bool value) { set_bool(inst, "FreeRDP_RedirectClipboard", value); }
EXPORT void csharp_freerdp_set_redirect_home_drive(instance* inst, bool value) { set_bool(inst, "FreeRDP_RedirectHomeDrive", value); }
EXPORT void csharp_freerdp_set_redirect_smartcards(instance* inst, bool value) { set_bool(inst, "FreeRDP_RedirectSmartCards", value); }
EXPORT void csharp_freerdp_set_redirect_printers(instance* inst, bool value) { set_bool(inst, "FreeRDP_RedirectPrinters", value); }
EXPORT void csharp_freerdp_set_smart_sizing(instance* inst, bool value) { set_bool(inst, "FreeRDP_SmartSizing", value); }
EXPORT void csharp_freerdp_set_tcpacktimeout(instance* inst, uint32_t value) { set_uint(inst, "FreeRDP_TcpAckTimeout", value); }
EXPORT void csharp_freerdp_set_alternate_shell(instance* inst, const char* shell) { set_string(inst, "FreeRDP_AlternateShell", shell); }
EXPORT void csharp_freerdp_set_shell_working_directory(instance* inst, const char* dir) { set_string(inst, "FreeRDP_ShellWorkingDirectory", dir); }
EXPORT void csharp_freerdp_set_initial_buffer(instance* inst, void* buffer) { inst->buffer = buffer; }

EXPORT void csharp_freerdp_set_scale_factor(instance* inst, uint32_t desktopScaleFactor, uint32_t deviceScaleFactor)
{
    set_uint(inst, "FreeRDP_DesktopScaleFactor", desktopScaleFactor);
    set_uint(inst, "FreeRDP_DeviceScaleFactor", deviceScaleFactor);
}

EXPORT void csharp_freerdp_redirect_drive(instance* inst, const char* name, const char* path)
{
    char key[512];
    snprintf(key, sizeof(key), "FreeRDP_DriveRedirection/%s", name ? name : "");
    set_string(inst, key, path);
}

/* ---- callbacks ---- */

EXPORT void csharp_freerdp_set_on_channel_connected(instance* inst, channel_cb fn) { inst->on_channel_connected = fn; }
EXPORT void csharp_freerdp_set_on_channel_disconnected(instance* inst, channel_cb fn) { inst->on_channel_disconnected = fn; }
EXPORT void csharp_set_on_authenticate(instance* inst, auth_cb fn) { inst->on_authenticate = fn; }
EXPORT void csharp_set_on_gateway_authenticate(instance* inst, auth_cb fn) { inst->on_gateway_authenticate = fn; }
EXPORT void csharp_set_on_clipboard_update(instance* inst, clipboard_cb fn) { inst->on_clipboard = fn; }
EXPORT void csharp_set_on_error(instance* inst, error_cb fn) { inst->on_error = fn; }
EXPORT void csharp_freerdp_set_on_region_updated(instance* inst, region_cb fn) { inst->on_region = fn; }
EXPORT void csharp_freerdp_set_on_desktop_size_changed(instance* inst, desktop_size_cb fn) { inst->on_desktop_size = fn; }
EXPORT void csharp_set_on_verify_certificate(instance* inst, verify_cb fn) { inst->on_verify_certificate = fn; }
EXPORT void csharp_set_on_verify_x509_certificate(instance* inst, verify_x509_cb fn) { inst->on_verify_x509_certificate = fn; }
EXPORT void csharp_set_on_logon_error_info(instance* inst, logon_cb fn) { inst->on_logon_error_info = fn; }
EXPORT void csharp_set_on_gateway_message(instance* inst, gateway_message_cb fn) { inst->on_gateway_message = fn; }

EXPORT uint32_t csharp_freerdp_channel_set_on_received_data(instance* inst, channel_data_cb fn)
{
    inst->on_channel_data = fn;
    return CHANNEL_RC_OK;
}

EXPORT void csharp_set_on_cursor_notifications(instance* inst, new_cursor_cb newCursor, free_cursor_cb freeCursor, set_cursor_cb setCursor,
    default_cursor_cb defaultCursor)
{
    inst->on_new_cursor = newCursor;
    inst->on_free_cursor = freeCursor;
    inst->on_set_cursor = setCursor;
    inst->on_default_cursor = defaultCursor;
}

/* ---- instances and the connection ---- */

EXPORT instance* csharp_freerdp_new(void)
{
    instance* inst = calloc(1, sizeof(instance));
    if (!inst)
        return NULL;
    pthread_mutexattr_t attr;
    pthread_mutexattr_init(&attr);
    pthread_mutexattr_settype(&attr, PTHREAD_MUTEX_RECURSIVE);
    pthread_mutex_init(&inst->lock, &attr);
    pthread_mutexattr_destroy(&attr);
    inst->sock = -1;
    return inst;
}

static void fail(instance* inst, uint32_t type, const char* reason)
{
    inst->last_error = ERRCONNECT(type);
    engine_log(WLOG_ERROR, "connect", "%s (0x%08X)", reason, inst->last_error);
    if (inst->on_error)
        inst->on_error(inst, (int)inst->last_error);
}

static void clear_events(instance* inst)
{
    while (inst->events) {
        event* e = inst->events;
        inst->events = e->next;
        free(e->channel);
        free(e->data);
        free(e);
    }
}

static void queue_event(instance* inst, int kind, const char* channel, const void* data, uint32_t size, int width, int height)
{
    event* e = calloc(1, sizeof(event));
    e->kind = kind;
    e->channel = copy_string(channel);
    if (data) {
        e->data = malloc(size + 1);
        memcpy(e->data, data, size);
        e->data[size] = 0;
    }
    e->size = size;
    e->width = width;
    e->height = height;
    pthread_mutex_lock(&inst->lock);
    event** tail = &inst->events;
    while (*tail)
        tail = &(*tail)->next;
    *tail = e;
    pthread_mutex_unlock(&inst->lock);
}

/* Asks the caller for credentials; buffers hold the current values and take what the callback writes back. */
static bool authenticate(instance* inst, auth_cb callback, const char* prefix, int reason)
{
    char names[3][64];
    char values[3][CREDENTIAL_LENGTH];
    const char* fields[3] = { "Username", "Password", "Domain" };
    for (int i = 0; i < 3; i++) {
        snprintf(names[i], sizeof(names[i]), "%s%s", prefix, fields[i]);
        const char* value = get_setting(inst, names[i]);
        snprintf(values[i], CREDENTIAL_LENGTH, "%s", value ? value : "");
    }
    if (*values[0] && *values[1])
        return true;
    if (!callback || !callback(inst, values[0], CREDENTIAL_LENGTH, values[1], CREDENTIAL_LENGTH, values[2], CREDENTIAL_LENGTH, reason)) {
        fail(inst, ERRCONNECT_CONNECT_CANCELLED, "authentication cancelled");
        return false;
    }
    for (int i = 0; i < 3; i++) {
        values[i][CREDENTIAL_LENGTH - 1] = '\0';
        set_string(inst, names[i], values[i]);
    }
    if (!*values[0] || !*values[1]) {
        inst->nla_error = SEC_E_NO_CREDENTIALS;
        fail(inst, ERRCONNECT_NO_OR_MISSING_CREDENTIALS, "no credentials");
        return false;
    }
    return true;
}

static int open_socket(instance* inst, const char* host, uint32_t port)
{
    char service[16];
    struct addrinfo hints = { 0 }, *addresses = NULL;
    hints.ai_family = AF_UNSPEC;
    hints.ai_socktype = SOCK_STREAM;
    snprintf(service, sizeof(service), "%u", port);
    if (getaddrinfo(host, service, &hints, &addresses) != 0 || !addresses) {
        fail(inst, ERRCONNECT_DNS_NAME_NOT_FOUND, "host name not found");
        return -1;
    }
    int sock = -1;
    for (struct addrinfo* a = addresses; a && sock < 0 && !inst->aborted; a = a->ai_next) {
        sock = socket(a->ai_family, a->ai_socktype | SOCK_NONBLOCK | SOCK_CLOEXEC, a->ai_protocol);
        if (sock < 0)
            continue;
        int result = connect(sock, a->ai_addr, a->ai_addrlen);
        if (result < 0 && errno == EINPROGRESS) {
            struct pollfd pfd = { .fd = sock, .events = POLLOUT };
            for (int waited = 0; waited < CONNECT_TIMEOUT_MS && !inst->aborted; waited += WAIT_SLICE_MS) {
                if (poll(&pfd, 1, WAIT_SLICE_MS) > 0) {
                    int error = 0;
                    socklen_t length = sizeof(error);
                    getsockopt(sock, SOL_SOCKET, SO_ERROR, &error, &length);
                    result = error ? -1 : 0;
                    break;
                }
            }
        }
        if (result != 0 || inst->aborted) {
            close(sock);
            sock = -1;
        }
    }
    freeaddrinfo(addresses);
    if (sock < 0) {
        if (inst->aborted)
            fail(inst, ERRCONNECT_CONNECT_CANCELLED, "connection aborted");
        else
            fail(inst, ERRCONNECT_CONNECT_FAILED, "connection failed");
    }
    return sock;
}

static long now_ms(void)
{
    struct timespec now;
    clock_gettime(CLOCK_MONOTONIC, &now);
    return now.tv_sec * 1000L + now.tv_nsec / 1000000L;
}

/* Waits briefly for the server's PEM certificate block and moves it to the start of pem; returns its
 * length, or 0 when none came. Other data read here is dropped, as read_socket drops it. */
static size_t read_certificate(int sock, char* pem, size_t size)
{
    static const char begin[] = "-----BEGIN CERTIFICATE-----", end[] = "-----END CERTIFICATE-----";
    size_t length = 0;
    long deadline = now_ms() + CERTIFICATE_WAIT_MS;
    while (length < size) {
        struct pollfd pfd = { .fd = sock, .events = POLLIN };
        long left = deadline - now_ms();
        if (left <= 0 || poll(&pfd, 1, (int)left) <= 0)
            return 0;
        ssize_t count = recv(sock, pem + length, size - length, MSG_DONTWAIT);
        if (count <= 0)
            return 0;
        length += (size_t)count;
        char* first = memmem(pem, length, begin, sizeof(begin) - 1);
        char* last = first ? memmem(first, length - (size_t)(first - pem), end, sizeof(end) - 1) : NULL;
        if (last) {
            size_t block = (size_t)(last - first) + sizeof(end) - 1;
            memmove(pem, first, block);
            return block;
        }
    }
    return 0;
}

static bool verify_certificate(instance* inst, const char* host, uint32_t port)
{
    char pem[8192];
    size_t length = read_certificate(inst->sock, pem, sizeof(pem));
    if (length && inst->on_verify_x509_certificate)
        return inst->on_verify_x509_certificate(inst, (const uint8_t*)pem, length, host, (short)port, 0);
    if (!inst->on_verify_certificate)
        return true;
    char subject[512];
    snprintf(subject, sizeof(subject), "CN=%s", host);
    /* No TLS runs here, so the stand-in names the host as its own certificate's subject and issuer. */
    return inst->on_verify_certificate(inst, host, (short)port, host, subject, subject, "", 0);
}

static void channel_connected(instance* inst, const char* name)
{
    engine_log(WLOG_DEBUG, "channels", "channel %s connected", name);
    if (inst->on_channel_connected)
        inst->on_channel_connected(inst, name, inst);
}

static bool has_channel(instance* inst, const char* name)
{
    for (int i = 0; i < inst->channel_count; i++)
        if (strcmp(inst->channels[i], name) == 0)
            return true;
    return false;
}

static int add_channel(instance* inst, const char* name)
{
    if (!*name || has_channel(inst, name) || inst->channel_count >= CHANNEL_MAX_COUNT)
        return 0;
    inst->channels[inst->channel_count++] = strdup(name);
    if (inst->connected)
        channel_connected(inst, name);
    return 1;
}

EXPORT bool csharp_freerdp_connect(instance* inst)
{
    if (!inst)
        return false;
    pthread_mutex_lock(&inst->lock);
    bool result = false;
    if (inst->connected) {
        result = true;
        goto out;
    }
    inst->aborted = 0;
    inst->peer_closed = false;
    inst->last_error = 0;
    inst->nla_error = 0;
    const char* host = get_setting(inst, "FreeRDP_ServerHostname");
    if (!host || !*host) {
        fail(inst, ERRCONNECT_PRE_CONNECT_FAILED, "no host name");
        goto out;
    }
    if (get_bool(inst, "FreeRDP_GatewayEnabled")
        && !authenticate(inst, inst->on_gateway_authenticate, "FreeRDP_Gateway", get_bool(inst, "FreeRDP_GatewayHttpTransport") ? GW_AUTH_HTTP : GW_AUTH_RPC))
        goto out;
    if (!authenticate(inst, inst->on_authenticate, "FreeRDP_", AUTH_NLA))
        goto out;
    char* hostname = strdup(get_setting(inst, "FreeRDP_ServerHostname"));
    uint32_t port = get_uint(inst, "FreeRDP_ServerPort", 3389);
    if (port == 0)
        port = 3389;
    engine_log(WLOG_INFO, "connect", "connecting to %s:%u", hostname, port);
    inst->sock = open_socket(inst, hostname, port);
    if (inst->sock < 0) {
        free(hostname);
        goto out;
    }
    if (!verify_certificate(inst, hostname, port)) {
        close(inst->sock);
        inst->sock = -1;
        free(hostname);
        fail(inst, ERRCONNECT_TLS_CONNECT_FAILED, "certificate refused");
        goto out;
    }
    free(hostname);
    if (get_bool(inst, "FreeRDP_RedirectClipboard"))
        add_channel(inst, "cliprdr");
    inst->connected = true;
    int width = (int)get_uint(inst, "FreeRDP_DesktopWidth", 1024);
    int height = (int)get_uint(inst, "FreeRDP_DesktopHeight", 768);
    if (inst->on_desktop_size)
        inst->on_desktop_size(inst, width, height);
    if (inst->on_default_cursor)
        inst->on_default_cursor(inst);
    for (int i = 0; i < inst->channel_count; i++)
        channel_connected(inst, inst->channels[i]);
    if (inst->on_region)
        inst->on_region(inst, 0, 0, width, height);
    result = true;
out:
    pthread_mutex_unlock(&inst->lock);
    return result;
}

EXPORT bool csharp_freerdp_abort_connect(instance* inst)
{
    if (!inst)
        return false;
    inst->aborted = 1;
    return true;
}

static void close_connection(instance* inst, bool notify)
{
    if (inst->sock >= 0)
        close(inst->sock);
    inst->sock = -1;
    inst->connected = false;
    clear_events(inst);
    for (int i = 0; i < inst->channel_count; i++) {
        if (notify && inst->on_channel_disconnected)
            inst->on_channel_disconnected(inst, inst->channels[i], inst);
        free(inst->channels[i]);
    }
    inst->channel_count = 0;
}

EXPORT bool csharp_freerdp_disconnect(instance* inst)
{
    if (!inst)
        return false;
    pthread_mutex_lock(&inst->lock);
    bool was_connected = inst->connected;
    inst->aborted = 1;
    close_connection(inst, true);
    pthread_mutex_unlock(&inst->lock);
    engine_log(WLOG_INFO, "connect", "disconnected");
    return was_connected;
}

EXPORT void csharp_freerdp_free(instance* inst)
{
    if (!inst)
        return;
    close_connection(inst, false);
    while (inst->settings) {
        setting* s = inst->settings;
        inst->settings = s->next;
        free(s->name);
        free(s->value);
        free(s);
    }
    free(inst->clipboard);
    pthread_mutex_destroy(&inst->lock);
    free(inst);
}

EXPORT uint32_t csharp_get_last_error(instance* inst) { return inst ? inst->last_error : 0; }
EXPORT uint32_t csharp_get_nla_sspi_error(instance* inst) { return inst ? inst->nla_error : 0; }

EXPORT bool csharp_shall_disconnect(instance* inst)
{
    return !inst || inst->aborted || inst->peer_closed;
}

/* Reads what the server sent; the stand-in has no protocol, so data is dropped and only a close counts. */
static void read_socket(instance* inst)
{
    char data[4096];
    while (inst->sock >= 0) {
        ssize_t count = recv(inst->sock, data, sizeof(data), MSG_DONTWAIT);
        if (count > 0)
            continue;
        if (count == 0 || (errno != EAGAIN && errno != EWOULDBLOCK && errno != EINTR)) {
            inst->peer_closed = true;
            engine_log(WLOG_INFO, "connect", "server closed the connection");
        }
        break;
    }
}

EXPORT int csharp_waitforsingleobject(instance* inst)
{
    if (!inst || !inst->connected)
        return WAIT_FAILED;
    if (inst->events || inst->peer_closed || inst->aborted)
        return WAIT_OBJECT_0;
    struct pollfd pfd = { .fd = inst->sock, .events = POLLIN };
    return poll(&pfd, 1, WAIT_SLICE_MS) > 0 || inst->events ? WAIT_OBJECT_0 : WAIT_TIMEOUT;
}

EXPORT bool csharp_check_event_handles(instance* inst, void* buffer)
{
    if (!inst)
        return false;
    if (buffer)
        inst->buffer = buffer;
    pthread_mutex_lock(&inst->lock);
    if (!inst->connected) {
        pthread_mutex_unlock(&inst->lock);
        return false;
    }
    read_socket(inst);
    event* events = inst->events;
    inst->events = NULL;
    while (events) {
        event* e = events;
        events = e->next;
        if (e->kind == EVENT_CHANNEL_DATA && inst->on_channel_data)
            inst->on_channel_data(inst, e->channel, e->data, e->size);
        else if (e->kind == EVENT_CLIPBOARD && inst->on_clipboard)
            inst->on_clipboard(inst, e->data, (int)e->size);
        else if (e->kind == EVENT_DESKTOP_SIZE) {
            if (inst->on_desktop_size)
                inst->on_desktop_size(inst, e->width, e->height);
            if (inst->on_region)
                inst->on_region(inst, 0, 0, e->width, e->height);
        }
        free(e->channel);
        free(e->data);
        free(e);
    }
    bool result = !inst->peer_closed && !inst->aborted;
    pthread_mutex_unlock(&inst->lock);
    return result;
}

/* ---- channels and clipboard ---- */

EXPORT int csharp_freerdp_create_virtual_channels(instance* inst, const char* names)
{
    if (!inst || !names)
        return 0;
    pthread_mutex_lock(&inst->lock);
    char* list = strdup(names);
    char* state = NULL;
    int created = 0;
    for (char* name = strtok_r(list, ", ", &state); name; name = strtok_r(NULL, ", ", &state))
        created += add_channel(inst, name);
    free(list);
    pthread_mutex_unlock(&inst->lock);
    return created;
}

/* The message is a BSTR: UTF-16 text with its byte length stored just before it; size counts bytes. */
EXPORT uint32_t csharp_freerdp_channel_write(instance* inst, const char* channelName, const uint16_t* message, int size)
{
    if (!message)
        return CHANNEL_RC_NULL_DATA;
    if (size <= 0)
        return CHANNEL_RC_ZERO_LENGTH;
    pthread_mutex_lock(&inst->lock);
    uint32_t result = CHANNEL_RC_OK;
    if (!inst->connected)
        result = CHANNEL_RC_NOT_CONNECTED;
    else if (!channelName || !has_channel(inst, channelName))
        result = CHANNEL_RC_UNKNOWN_CHANNEL_NAME;
    else {
        uint32_t length = ((const uint32_t*)message)[-1];
        uint32_t count = (uint32_t)size < length ? (uint32_t)size : length;
        engine_log(WLOG_TRACE, "channels", "channel %s: %u bytes written", channelName, count);
        queue_event(inst, EVENT_CHANNEL_DATA, channelName, message, count, 0, 0);
    }
    pthread_mutex_unlock(&inst->lock);
    return result;
}

static void send_clipboard(instance* inst, const char* text, size_t length)
{
    if (!inst || !text)
        return;
    pthread_mutex_lock(&inst->lock);
    free(inst->clipboard);
    inst->clipboard = strndup(text, length);
    if (inst->connected && has_channel(inst, "cliprdr"))
        queue_event(inst, EVENT_CLIPBOARD, NULL, inst->clipboard, (uint32_t)strlen(inst->clipboard), 0, 0);
    pthread_mutex_unlock(&inst->lock);
}

EXPORT void csharp_freerdp_send_clipboard_text(instance* inst, const char* text)
{
    send_clipboard(inst, text, text ? strlen(text) : 0);
}

EXPORT void csharp_freerdp_send_clipboard_data(instance* inst, const char* text, int length)
{
    send_clipboard(inst, text, length > 0 ? (size_t)length : 0);
}

EXPORT bool csharp_freerdp_send_monitor_layout(instance* inst, uint32_t width, uint32_t height)
{
    if (!inst || !inst->connected || width == 0 || height == 0)
        return false;
    engine_log(WLOG_DEBUG, "input", "monitor layout %ux%u scale %u/%u", width, height,
        get_uint(inst, "FreeRDP_DesktopScaleFactor", 100), get_uint(inst, "FreeRDP_DeviceScaleFactor", 100));
    set_uint(inst, "FreeRDP_DesktopWidth", width);
    set_uint(inst, "FreeRDP_DesktopHeight", height);
    queue_event(inst, EVENT_DESKTOP_SIZE, NULL, NULL, 0, (int)width, (int)height);
    return true;
}

/* ---- shared buffers (POSIX shared memory named by the caller) ---- */

static void shared_name(const char* name, char* out, size_t size)
{
    snprintf(out, size, "%s%s", name[0] == '/' ? "" : "/", name);
}

EXPORT bool csharp_create_shared_buffer(const char* name, int size)
{
    if (!name || size <= 0)
        return false;
    char path[256];
    shared_name(name, path, sizeof(path));
    int fd = shm_open(path, O_CREAT | O_RDWR, 0600);
    if (fd < 0)
        return false;
    bool result = ftruncate(fd, size) == 0;
    close(fd);
    return result;
}

EXPORT void csharp_destroy_shared_buffer(const char* name)
{
    if (!name)
        return;
    char path[256];
    shared_name(name, path, sizeof(path));
    shm_unlink(path);
}

EXPORT void csharp_deallocate(void* memory)
{
    free(memory);
}

/* ---- input: the stand-in has no server to send to, so each event is written to the log ---- */

/* Windows virtual keys and their scan codes (0x100 marks an extended key), with the key names. */
static const struct { uint16_t vk; uint16_t scancode; const char* name; } keys[] = {
    { 0x08, 0x0E, "BACKSPACE" }, { 0x09, 0x0F, "TAB" }, { 0x0D, 0x1C, "RETURN" }, { 0x14, 0x3A, "CAPSLOCK" },
    { 0x1B, 0x01, "ESCAPE" },
    { 0x20, 0x39, "SPACE" }, { 0x21, 0x149, "PRIOR" }, { 0x22, 0x151, "NEXT" }, { 0x23, 0x14F, "END" },
    { 0x24, 0x147, "HOME" }, { 0x25, 0x14B, "LEFT" }, { 0x26, 0x148, "UP" }, { 0x27, 0x14D, "RIGHT" },
    { 0x28, 0x150, "DOWN" }, { 0x2D, 0x152, "INSERT" }, { 0x2E, 0x153, "DELETE" },
    { 0x30, 0x0B, "KEY_0" }, { 0x31, 0x02, "KEY_1" }, { 0x32, 0x03, "KEY_2" }, { 0x33, 0x04, "KEY_3" },
    { 0x34, 0x05, "KEY_4" }, { 0x35, 0x06, "KEY_5" }, { 0x36, 0x07, "KEY_6" }, { 0x37, 0x08, "KEY_7" },
    { 0x38, 0x09, "KEY_8" }, { 0x39, 0x0A, "KEY_9" }, { 0x41, 0x1E, "KEY_A" }, { 0x42, 0x30, "KEY_B" },
    { 0x43, 0x2E, "KEY_C" }, { 0x44, 0x20, "KEY_D" }, { 0x45, 0x12, "KEY_E" }, { 0x46, 0x21, "KEY_F" },
    { 0x47, 0x22, "KEY_G" }, { 0x48, 0x23, "KEY_H" }, { 0x49, 0x17, "KEY_I" }, { 0x4A, 0x24, "KEY_J" },
    { 0x4B, 0x25, "KEY_K" }, { 0x4C, 0x26, "KEY_L" }, { 0x4D, 0x32, "KEY_M" }, { 0x4E, 0x31, "KEY_N" },
    { 0x4F, 0x18, "KEY_O" }, { 0x50, 0x19, "KEY_P" }, { 0x51, 0x10, "KEY_Q" }, { 0x52, 0x13, "KEY_R" },
    { 0x53, 0x1F, "KEY_S" }, { 0x54, 0x14, "KEY_T" }, { 0x55, 0x16, "KEY_U" }, { 0x56, 0x2F, "KEY_V" },
    { 0x57, 0x11, "KEY_W" }, { 0x58, 0x2D, "KEY_X" }, { 0x59, 0x15, "KEY_Y" }, { 0x5A, 0x2C, "KEY_Z" },
    { 0x5B, 0x15B, "LWIN" }, { 0x5C, 0x15C, "RWIN" }, { 0x5D, 0x15D, "APPS" },
    { 0x60, 0x52, "NUMPAD0" }, { 0x61, 0x4F, "NUMPAD1" }, { 0x62, 0x50, "NUMPAD2" }, { 0x63, 0x51, "NUMPAD3" },
    { 0x64, 0x4B, "NUMPAD4" }, { 0x65, 0x4C, "NUMPAD5" }, { 0x66, 0x4D, "NUMPAD6" }, { 0x67, 0x47, "NUMPAD7" },
    { 0x68, 0x48, "NUMPAD8" }, { 0x69, 0x49, "NUMPAD9" }, { 0x6A, 0x37, "MULTIPLY" }, { 0x6B, 0x4E, "ADD" },
    { 0x6D, 0x4A, "SUBTRACT" }, { 0x6E, 0x53, "DECIMAL" }, { 0x6F, 0x135, "DIVIDE" },
    { 0x70, 0x3B, "F1" }, { 0x71, 0x3C, "F2" }, { 0x72, 0x3D, "F3" }, { 0x73, 0x3E, "F4" }, { 0x74, 0x3F, "F5" },
    { 0x75, 0x40, "F6" }, { 0x76, 0x41, "F7" }, { 0x77, 0x42, "F8" }, { 0x78, 0x43, "F9" }, { 0x79, 0x44, "F10" },
    { 0x7A, 0x57, "F11" }, { 0x7B, 0x58, "F12" }, { 0x7C, 0x64, "F13" }, { 0x7D, 0x65, "F14" }, { 0x7E, 0x66, "F15" },
    { 0x7F, 0x67, "F16" }, { 0x80, 0x68, "F17" }, { 0x81, 0x69, "F18" }, { 0x82, 0x6A, "F19" }, { 0x83, 0x6B, "F20" },
    { 0x90, 0x45, "NUMLOCK" }, { 0x91, 0x46, "SCROLLLOCK" }, { 0xA0, 0x2A, "LSHIFT" }, { 0xA1, 0x36, "RSHIFT" },
    { 0xA2, 0x1D, "LCONTROL" }, { 0xA3, 0x11D, "RCONTROL" }, { 0xA4, 0x38, "LMENU" }, { 0xA5, 0x138, "RMENU" },
    { 0xAD, 0x120, "VOLUME_MUTE" }, { 0xAE, 0x12E, "VOLUME_DOWN" }, { 0xAF, 0x130, "VOLUME_UP" },
    { 0xBA, 0x27, "OEM_1" }, { 0xBB, 0x0D, "OEM_PLUS" }, { 0xBC, 0x33, "OEM_COMMA" }, { 0xBD, 0x0C, "OEM_MINUS" },
    { 0xBE, 0x34, "OEM_PERIOD" }, { 0xBF, 0x35, "OEM_2" }, { 0xC0, 0x29, "OEM_3" }, { 0xDB, 0x1A, "OEM_4" },
    { 0xDC, 0x2B, "OEM_5" }, { 0xDD, 0x1B, "OEM_6" }, { 0xDE, 0x28, "OEM_7" }, { 0xE2, 0x56, "OEM_102" },
    { 0x10, 0x2A, "LSHIFT" }, { 0x11, 0x1D, "LCONTROL" }, { 0x12, 0x38, "LMENU" },
};
#define KEY_COUNT (sizeof(keys) / sizeof(keys[0]))
#define KBDEXT 0x100u

/* macOS virtual key codes 0x00 to 0x7E and the Windows virtual key each one stands for (0: none). */
static const uint16_t apple_keys[0x7F] = {
    0x41, 0x53, 0x44, 0x46, 0x48, 0x47, 0x5A, 0x58, 0x43, 0x56, 0xE2, 0x42, 0x51, 0x57, 0x45, 0x52,
    0x59, 0x54, 0x31, 0x32, 0x33, 0x34, 0x36, 0x35, 0xBB, 0x39, 0x37, 0xBD, 0x38, 0x30, 0xDD, 0x4F,
    0x55, 0xDB, 0x49, 0x50, 0x0D, 0x4C, 0x4A, 0xDE, 0x4B, 0xBA, 0xDC, 0xBC, 0xBF, 0x4E, 0x4D, 0xBE,
    0x09, 0x20, 0xC0, 0x08, 0x00, 0x1B, 0x5C, 0x5B, 0xA0, 0x14, 0xA4, 0xA2, 0xA1, 0xA5, 0xA3, 0x00,
    0x80, 0x6E, 0x00, 0x6A, 0x00, 0x6B, 0x00, 0x90, 0xAF, 0xAE, 0xAD, 0x6F, 0x0D | KBDEXT, 0x00, 0x6D, 0x81,
    0x82, 0x00, 0x60, 0x61, 0x62, 0x63, 0x64, 0x65, 0x66, 0x67, 0x83, 0x68, 0x69, 0x00, 0x00, 0x00,
    0x74, 0x75, 0x76, 0x72, 0x77, 0x78, 0x00, 0x7A, 0x00, 0x7C, 0x7F, 0x7D, 0x00, 0x79, 0x5D, 0x7B,
    0x00, 0x7E, 0x2F, 0x24, 0x21, 0x2E, 0x73, 0x23, 0x71, 0x22, 0x70, 0x25, 0x27, 0x28, 0x26,
};

#define KEYCODE_TYPE_APPLE 1u
#define KEYCODE_TYPE_EVDEV 2u

/* Every keyboard type shares the one table; type 4 (IBM enhanced) is the one sent. */
EXPORT uint32_t csharp_get_scancode_from_vk(uint32_t vk, uint32_t keyboardType)
{
    (void)keyboardType;
    for (size_t i = 0; i < KEY_COUNT; i++)
        if (keys[i].vk == (vk & 0xFF))
            return keys[i].scancode | (vk & KBDEXT);
    return 0;
}

/* Linux evdev key codes below 0x59 are the scan codes themselves; a few extended keys follow. */
static const uint16_t evdev_extended[][2] = {
    { 96, 0x11C }, { 97, 0x11D }, { 98, 0x135 }, { 100, 0x138 }, { 102, 0x147 }, { 103, 0x148 }, { 104, 0x149 },
    { 105, 0x14B }, { 106, 0x14D }, { 107, 0x14F }, { 108, 0x150 }, { 109, 0x151 }, { 110, 0x152 }, { 111, 0x153 },
    { 125, 0x15B }, { 126, 0x15C }, { 127, 0x15D },
};

static uint32_t vk_from_scancode(uint32_t scancode)
{
    if (scancode == 0x11C)
        return 0x0D | KBDEXT;
    for (size_t i = 0; i < KEY_COUNT; i++)
        if (keys[i].scancode == scancode)
            return keys[i].vk;
    return 0;
}

EXPORT uint32_t csharp_get_vk_from_keycode(uint32_t keycode, uint32_t flags)
{
    if (flags == KEYCODE_TYPE_APPLE)
        return keycode < sizeof(apple_keys) / sizeof(apple_keys[0]) ? apple_keys[keycode] : 0;
    if (flags == KEYCODE_TYPE_EVDEV) {
        if (keycode > 0 && keycode < 0x59)
            return vk_from_scancode(keycode);
        for (size_t i = 0; i < sizeof(evdev_extended) / sizeof(evdev_extended[0]); i++)
            if (evdev_extended[i][0] == keycode)
                return vk_from_scancode(evdev_extended[i][1]);
    }
    return 0;
}

static bool input_ready(instance* inst)
{
    return inst && inst->connected;
}

EXPORT void csharp_freerdp_send_scancode(instance* inst, int flags, uint32_t scancode)
{
    if (input_ready(inst))
        engine_log(WLOG_DEBUG, "input", "keyboard flags=0x%04X scancode=0x%02X", (unsigned)flags, scancode);
}

static void send_key(instance* inst, uint32_t vk, bool down)
{
    uint32_t scancode = csharp_get_scancode_from_vk(vk, 4);
    if (scancode)
        csharp_freerdp_send_scancode(inst, (down ? 0x4000 : 0x8000) | (int)(scancode & KBDEXT), scancode & 0xFF);
}

EXPORT void csharp_freerdp_send_vkcode(instance* inst, int keycode, bool down)
{
    send_key(inst, (uint32_t)keycode, down);
}

/* The key code is a macOS virtual key code, as the host hands it over. */
EXPORT void csharp_freerdp_send_input(instance* inst, int keycode, bool down)
{
    send_key(inst, csharp_get_vk_from_keycode((uint32_t)keycode, KEYCODE_TYPE_APPLE), down);
}

EXPORT void csharp_freerdp_send_unicode(instance* inst, int unicode)
{
    if (input_ready(inst))
        engine_log(WLOG_DEBUG, "input", "unicode U+%04X", (unsigned)unicode);
}

EXPORT void csharp_freerdp_send_unicode_ex(instance* inst, uint16_t character, bool down)
{
    if (input_ready(inst))
        engine_log(WLOG_DEBUG, "input", "unicode U+%04X %s", character, down ? "down" : "up");
}

EXPORT void csharp_freerdp_send_cursor_event(instance* inst, int x, int y, int flags)
{
    if (input_ready(inst))
        engine_log(WLOG_DEBUG, "input", "mouse flags=0x%04X x=%d y=%d", (unsigned)flags, x, y);
}

EXPORT void csharp_freerdp_send_cursor_event_ex(instance* inst, int x, int y, int flags)
{
    if (input_ready(inst))
        engine_log(WLOG_DEBUG, "input", "extended mouse flags=0x%04X x=%d y=%d", (unsigned)flags, x, y);
}

EXPORT bool csharp_freerdp_input_send_focus_in_event(instance* inst, short toggleStates)
{
    if (!input_ready(inst))
        return false;
    engine_log(WLOG_DEBUG, "input", "focus in toggles=0x%X", (unsigned)toggleStates);
    return true;
}

EXPORT bool csharp_freerdp_input_send_synchronize_event(instance* inst, uint32_t flags)
{
    if (!input_ready(inst))
        return false;
    engine_log(WLOG_DEBUG, "input", "synchronize toggles=0x%X", flags);
    return true;
}

/* The stand-in has no keyboard of its own, so the toggle states it sends are all off. */
EXPORT void csharp_freerdp_sync_toggle_keys(instance* inst)
{
    csharp_freerdp_input_send_synchronize_event(inst, 0);
}

EXPORT bool csharp_freerdp_client_handle_touch(instance* inst, uint32_t flags, uint32_t finger, uint32_t pressure, int x, int y)
{
    if (!input_ready(inst))
        return false;
    engine_log(WLOG_DEBUG, "input", "touch flags=0x%X finger=%u pressure=%u x=%d y=%d", flags, finger, pressure, x, y);
    return true;
}

static pen* find_pen(instance* inst, int deviceId)
{
    for (int i = 0; i < inst->pen_count; i++)
        if (inst->pens[i].id == deviceId)
            return &inst->pens[i];
    return NULL;
}

EXPORT bool csharp_freerdp_register_pen(instance* inst, uint32_t flags, int deviceId, double maxPressure)
{
    pen* p = find_pen(inst, deviceId);
    if (!p) {
        if (inst->pen_count >= PEN_MAX)
            return false;
        p = &inst->pens[inst->pen_count++];
    }
    *p = (pen) { .id = deviceId, .flags = flags, .max_pressure = maxPressure };
    engine_log(WLOG_DEBUG, "input", "pen %d registered flags=0x%X max pressure=%g", deviceId, flags, maxPressure);
    return true;
}

EXPORT bool csharp_freerdp_is_pen(instance* inst, int deviceId)
{
    return find_pen(inst, deviceId) != NULL;
}

EXPORT bool csharp_freerdp_pen_cancel_all(instance* inst)
{
    if (!input_ready(inst))
        return false;
    for (int i = 0; i < inst->pen_count; i++) {
        if (inst->pens[i].pressed)
            engine_log(WLOG_DEBUG, "input", "pen %d released", inst->pens[i].id);
        inst->pens[i].pressed = false;
    }
    return true;
}

static bool handle_pen(instance* inst, uint32_t flags, int deviceId, int x, int y, const char* values)
{
    pen* p = input_ready(inst) ? find_pen(inst, deviceId) : NULL;
    if (!p)
        return false;
    if (flags & PEN_PRESS)
        p->pressed = true;
    if (flags & PEN_RELEASE)
        p->pressed = false;
    engine_log(WLOG_DEBUG, "input", "pen %d flags=0x%X x=%d y=%d%s", deviceId, flags, x, y, values);
    return true;
}

#define PEN_ENTRY(suffix, params, format, ...)                                                                   \
    EXPORT bool csharp_freerdp_handle_pen##suffix(instance* inst, uint32_t flags, int deviceId, int x, int y params) \
    {                                                                                                            \
        char values[128];                                                                                        \
        snprintf(values, sizeof(values), format, __VA_ARGS__);                                                   \
        return handle_pen(inst, flags, deviceId, x, y, values);                                                  \
    }
#define P(...) , __VA_ARGS__

PEN_ENTRY(, , "%s", "")
PEN_ENTRY(_pressure, P(double pressure), " pressure=%g", pressure)
PEN_ENTRY(_rotation, P(uint32_t rotation), " rotation=%u", rotation)
PEN_ENTRY(_tiltx, P(int tiltx), " tiltx=%d", tiltx)
PEN_ENTRY(_tilty, P(int tilty), " tilty=%d", tilty)
PEN_ENTRY(_pressure_rotation, P(double pressure, uint32_t rotation), " pressure=%g rotation=%u", pressure, rotation)
PEN_ENTRY(_pressure_tiltx, P(double pressure, int tiltx), " pressure=%g tiltx=%d", pressure, tiltx)
PEN_ENTRY(_pressure_tilty, P(double pressure, int tilty), " pressure=%g tilty=%d", pressure, tilty)
PEN_ENTRY(_rotation_tiltx, P(uint32_t rotation, int tiltx), " rotation=%u tiltx=%d", rotation, tiltx)
PEN_ENTRY(_rotation_tilty, P(uint32_t rotation, int tilty), " rotation=%u tilty=%d", rotation, tilty)
PEN_ENTRY(_tiltx_tilty, P(int tiltx, int tilty), " tiltx=%d tilty=%d", tiltx, tilty)
PEN_ENTRY(_pressure_rotation_tiltx, P(double pressure, uint32_t rotation, int tiltx), " pressure=%g rotation=%u tiltx=%d", pressure, rotation, tiltx)
PEN_ENTRY(_pressure_rotation_tilty, P(double pressure, uint32_t rotation, int tilty), " pressure=%g rotation=%u tilty=%d", pressure, rotation, tilty)
PEN_ENTRY(_pressure_tiltx_tilty, P(double pressure, int tiltx, int tilty), " pressure=%g tiltx=%d tilty=%d", pressure, tiltx, tilty)
PEN_ENTRY(_rotation_tiltx_tilty, P(uint32_t rotation, int tiltx, int tilty), " rotation=%u tiltx=%d tilty=%d", rotation, tiltx, tilty)
PEN_ENTRY(_pressure_rotation_tiltx_tilty, P(double pressure, uint32_t rotation, int tiltx, int tilty),
    " pressure=%g rotation=%u tiltx=%d tilty=%d", pressure, rotation, tiltx, tilty)

/* ---- keyboard layouts ---- */

typedef struct { uint32_t code; char* name; } keyboard_layout;

static const struct { uint32_t code; uint32_t type; const char* name; } layouts[] = {
    { 0x00000407, 1, "German" }, { 0x00000409, 1, "US" }, { 0x0000040C, 1, "French" }, { 0x00000410, 1, "Italian" },
    { 0x00000411, 1, "Japanese" }, { 0x00000809, 1, "United Kingdom" }, { 0x0000080C, 1, "Belgian French" },
    { 0x00000C0C, 1, "Canadian French" }, { 0x00001009, 1, "Canadian Multilingual Standard" },
    { 0x00010409, 2, "United States-Dvorak" }, { 0x00020409, 2, "United States-International" },
    { 0xE0010411, 4, "Japanese Input System (MS-IME2002)" },
};
#define LAYOUT_COUNT (sizeof(layouts) / sizeof(layouts[0]))

EXPORT keyboard_layout* freerdp_keyboard_get_layouts(uint32_t types, size_t* count)
{
    keyboard_layout* result = calloc(LAYOUT_COUNT + 1, sizeof(keyboard_layout));
    size_t found = 0;
    for (size_t i = 0; result && i < LAYOUT_COUNT; i++) {
        if (layouts[i].type & types) {
            result[found].code = layouts[i].code;
            result[found++].name = strdup(layouts[i].name);
        }
    }
    if (count)
        *count = found;
    return result;
}

EXPORT void freerdp_keyboard_layouts_free(keyboard_layout* list, size_t count)
{
    for (size_t i = 0; list && i < count; i++)
        free(list[i].name);
    free(list);
}

EXPORT const char* freerdp_keyboard_get_layout_name_from_id(uint32_t id)
{
    for (size_t i = 0; i < LAYOUT_COUNT; i++)
        if (layouts[i].code == id)
            return layouts[i].name;
    return "unknown";
}

EXPORT uint32_t freerdp_keyboard_get_layout_id_from_name(const char* name)
{
    for (size_t i = 0; name && i < LAYOUT_COUNT; i++)
        if (strcmp(layouts[i].name, name) == 0)
            return layouts[i].code;
    return 0;
}

EXPORT const char* freerdp_keyboard_scancode_name(uint32_t scancode)
{
    static __thread char name[64];
    for (size_t i = 0; i < KEY_COUNT; i++) {
        if (keys[i].scancode == scancode) {
            snprintf(name, sizeof(name), "RDP_SCANCODE_%s", keys[i].name);
            return name;
        }
    }
    return "RDP_SCANCODE_UNKNOWN";
}

/* ---- error and logon-info tables (the codes the managed NativeRdp names) ---- */

static const struct { uint32_t code; const char* name; const char* text; } errors[] = {
    { 0x00000000, "ERRBASE_SUCCESS", "Success." },
    { 0xFFFFFFFF, "ERRBASE_NONE", "No error." },
    { 0x00010001, "ERRINFO_RPC_INITIATED_DISCONNECT", NULL },
    { 0x00010002, "ERRINFO_RPC_INITIATED_LOGOFF", "The session was disconnected because an administrative tool on the server terminated the session." },
    { 0x00010003, "ERRINFO_IDLE_TIMEOUT", "The session was disconnected because the idle timeout specified via the SessionTimeoutPolicy server policy (plus one minute) was exceeded, and the client did not send any input." },
    { 0x00010004, "ERRINFO_LOGON_TIMEOUT", "The session was disconnected because the logon timeout specified via the SessionTimeoutPolicy server policy (plus one minute) was exceeded." },
    { 0x00010005, "ERRINFO_DISCONNECTED_BY_OTHER_CONNECTION", "The session was disconnected because the same user logged on to a different session owned by the client or the administrator terminated the session via an administrative tool." },
    { 0x00010006, "ERRINFO_OUT_OF_MEMORY", "The session was disconnected because the server ran out of memory." },
    { 0x00010007, "ERRINFO_SERVER_DENIED_CONNECTION", "The session was disconnected because the server denied the connection." },
    { 0x00010009, "ERRINFO_SERVER_INSUFFICIENT_PRIVILEGES", "The session was disconnected because the server denied the connection for security reasons." },
    { 0x0001000A, "ERRINFO_SERVER_FRESH_CREDENTIALS_REQUIRED", NULL },
    { 0x0001000B, "ERRINFO_RPC_INITIATED_DISCONNECT_BY_USER", NULL },
    { 0x0001000C, "ERRINFO_LOGOFF_BY_USER", "The session was disconnected because the user signed off the Terminal Services session." },
    { 0x0001000F, "ERRINFO_CLOSE_STACK_ON_DRIVER_NOT_READY", NULL },
    { 0x00010010, "ERRINFO_SERVER_DWM_CRASH", NULL },
    { 0x00010011, "ERRINFO_CLOSE_STACK_ON_DRIVER_FAILURE", NULL },
    { 0x00010012, "ERRINFO_CLOSE_STACK_ON_DRIVER_IFACE_FAILURE", NULL },
    { 0x00010017, "ERRINFO_SERVER_WINLOGON_CRASH", NULL },
    { 0x00010018, "ERRINFO_SERVER_CSRSS_CRASH", NULL },
    { 0x00010100, "ERRINFO_LICENSE_INTERNAL", NULL },
    { 0x00010101, "ERRINFO_LICENSE_NO_LICENSE_SERVER", NULL },
    { 0x00010102, "ERRINFO_LICENSE_NO_LICENSE", NULL },
    { 0x00010103, "ERRINFO_LICENSE_BAD_CLIENT_MSG", NULL },
    { 0x00010104, "ERRINFO_LICENSE_HWID_DOESNT_MATCH_LICENSE", NULL },
    { 0x00010105, "ERRINFO_LICENSE_BAD_CLIENT_LICENSE", NULL },
    { 0x00010106, "ERRINFO_LICENSE_CANT_FINISH_PROTOCOL", NULL },
    { 0x00010107, "ERRINFO_LICENSE_CLIENT_ENDED_PROTOCOL", NULL },
    { 0x00010108, "ERRINFO_LICENSE_BAD_CLIENT_ENCRYPTION", NULL },
    { 0x00010109, "ERRINFO_LICENSE_CANT_UPGRADE_LICENSE", NULL },
    { 0x0001010A, "ERRINFO_LICENSE_NO_REMOTE_CONNECTIONS", NULL },
    { 0x00010400, "ERRINFO_CB_DESTINATION_NOT_FOUND", NULL },
    { 0x00010402, "ERRINFO_CB_LOADING_DESTINATION", NULL },
    { 0x00010404, "ERRINFO_CB_REDIRECTING_TO_DESTINATION", NULL },
    { 0x00010405, "ERRINFO_CB_SESSION_ONLINE_VM_WAKE", NULL },
    { 0x00010406, "ERRINFO_CB_SESSION_ONLINE_VM_BOOT", NULL },
    { 0x00010407, "ERRINFO_CB_SESSION_ONLINE_VM_NO_DNS", NULL },
    { 0x00010408, "ERRINFO_CB_DESTINATION_POOL_NOT_FREE", NULL },
    { 0x00010409, "ERRINFO_CB_CONNECTION_CANCELLED", NULL },
    { 0x00010410, "ERRINFO_CB_CONNECTION_ERROR_INVALID_SETTINGS", NULL },
    { 0x00010411, "ERRINFO_CB_SESSION_ONLINE_VM_BOOT_TIMEOUT", NULL },
    { 0x00010412, "ERRINFO_CB_SESSION_ONLINE_VM_SESSMON_FAILED", NULL },
    { 0x000110C9, "ERRINFO_UNKNOWN_DATA_PDU_TYPE", NULL },
    { 0x000110CA, "ERRINFO_UNKNOWN_PDU_TYPE", NULL },
    { 0x000110CB, "ERRINFO_DATA_PDU_SEQUENCE", NULL },
    { 0x000110CD, "ERRINFO_CONTROL_PDU_SEQUENCE", NULL },
    { 0x000110CE, "ERRINFO_INVALID_CONTROL_PDU_ACTION", NULL },
    { 0x000110CF, "ERRINFO_INVALID_INPUT_PDU_TYPE", NULL },
    { 0x000110D0, "ERRINFO_INVALID_INPUT_PDU_MOUSE", NULL },
    { 0x000110D1, "ERRINFO_INVALID_REFRESH_RECT_PDU", NULL },
    { 0x000110D2, "ERRINFO_CREATE_USER_DATA_FAILED", NULL },
    { 0x000110D3, "ERRINFO_CONNECT_FAILED", NULL },
    { 0x000110D4, "ERRINFO_CONFIRM_ACTIVE_HAS_WRONG_SHAREID", NULL },
    { 0x000110D5, "ERRINFO_CONFIRM_ACTIVE_HAS_WRONG_ORIGINATOR", NULL },
    { 0x000110DA, "ERRINFO_PERSISTENT_KEY_PDU_BAD_LENGTH", NULL },
    { 0x000110DB, "ERRINFO_PERSISTENT_KEY_PDU_ILLEGAL_FIRST", NULL },
    { 0x000110DC, "ERRINFO_PERSISTENT_KEY_PDU_TOO_MANY_TOTAL_KEYS", NULL },
    { 0x000110DD, "ERRINFO_PERSISTENT_KEY_PDU_TOO_MANY_CACHE_KEYS", NULL },
    { 0x000110DE, "ERRINFO_INPUT_PDU_BAD_LENGTH", NULL },
    { 0x000110DF, "ERRINFO_BITMAP_CACHE_ERROR_PDU_BAD_LENGTH", NULL },
    { 0x000110E0, "ERRINFO_SECURITY_DATA_TOO_SHORT", NULL },
    { 0x000110E1, "ERRINFO_VCHANNEL_DATA_TOO_SHORT", NULL },
    { 0x000110E2, "ERRINFO_SHARE_DATA_TOO_SHORT", NULL },
    { 0x000110E3, "ERRINFO_BAD_SUPPRESS_OUTPUT_PDU", NULL },
    { 0x000110E5, "ERRINFO_CONFIRM_ACTIVE_PDU_TOO_SHORT", NULL },
    { 0x000110E7, "ERRINFO_CAPABILITY_SET_TOO_SMALL", NULL },
    { 0x000110E8, "ERRINFO_CAPABILITY_SET_TOO_LARGE", NULL },
    { 0x000110E9, "ERRINFO_NO_CURSOR_CACHE", NULL },
    { 0x000110EA, "ERRINFO_BAD_CAPABILITIES", NULL },
    { 0x000110EC, "ERRINFO_VIRTUAL_CHANNEL_DECOMPRESSION", NULL },
    { 0x000110ED, "ERRINFO_INVALID_VC_COMPRESSION_TYPE", NULL },
    { 0x000110EF, "ERRINFO_INVALID_CHANNEL_ID", NULL },
    { 0x000110F0, "ERRINFO_VCHANNELS_TOO_MANY", NULL },
    { 0x000110F3, "ERRINFO_REMOTEAPP_NOT_ENABLED", NULL },
    { 0x000110F4, "ERRINFO_CACHE_CAP_NOT_SET", NULL },
    { 0x000110F5, "ERRINFO_BITMAP_CACHE_ERROR_PDU_BAD_LENGTH2", NULL },
    { 0x000110F6, "ERRINFO_OFFSCREEN_CACHE_ERROR_PDU_BAD_LENGTH", NULL },
    { 0x000110F7, "ERRINFO_DRAWNINEGRID_CACHE_ERROR_PDU_BAD_LENGTH", NULL },
    { 0x000110F8, "ERRINFO_GDIPLUS_PDU_BAD_LENGTH", NULL },
    { 0x00011111, "ERRINFO_SECURITY_DATA_TOO_SHORT2", NULL },
    { 0x00011112, "ERRINFO_SECURITY_DATA_TOO_SHORT3", NULL },
    { 0x00011113, "ERRINFO_SECURITY_DATA_TOO_SHORT4", NULL },
    { 0x00011114, "ERRINFO_SECURITY_DATA_TOO_SHORT5", NULL },
    { 0x00011115, "ERRINFO_SECURITY_DATA_TOO_SHORT6", NULL },
    { 0x00011116, "ERRINFO_SECURITY_DATA_TOO_SHORT7", NULL },
    { 0x00011117, "ERRINFO_SECURITY_DATA_TOO_SHORT8", NULL },
    { 0x00011118, "ERRINFO_SECURITY_DATA_TOO_SHORT9", NULL },
    { 0x00011119, "ERRINFO_SECURITY_DATA_TOO_SHORT10", NULL },
    { 0x0001111A, "ERRINFO_SECURITY_DATA_TOO_SHORT11", NULL },
    { 0x0001111B, "ERRINFO_SECURITY_DATA_TOO_SHORT12", NULL },
    { 0x0001111C, "ERRINFO_SECURITY_DATA_TOO_SHORT13", NULL },
    { 0x0001111D, "ERRINFO_SECURITY_DATA_TOO_SHORT14", NULL },
    { 0x0001111E, "ERRINFO_SECURITY_DATA_TOO_SHORT15", NULL },
    { 0x0001111F, "ERRINFO_SECURITY_DATA_TOO_SHORT16", NULL },
    { 0x00011120, "ERRINFO_SECURITY_DATA_TOO_SHORT17", NULL },
    { 0x00011121, "ERRINFO_SECURITY_DATA_TOO_SHORT18", NULL },
    { 0x00011122, "ERRINFO_SECURITY_DATA_TOO_SHORT19", NULL },
    { 0x00011123, "ERRINFO_SECURITY_DATA_TOO_SHORT20", NULL },
    { 0x00011124, "ERRINFO_SECURITY_DATA_TOO_SHORT21", NULL },
    { 0x00011125, "ERRINFO_SECURITY_DATA_TOO_SHORT22", NULL },
    { 0x00011126, "ERRINFO_SECURITY_DATA_TOO_SHORT23", NULL },
    { 0x00011129, "ERRINFO_BAD_MONITOR_DATA", NULL },
    { 0x0001112A, "ERRINFO_VC_DECOMPRESSED_REASSEMBLE_FAILED", NULL },
    { 0x0001112B, "ERRINFO_VC_DATA_TOO_LONG", NULL },
    { 0x0001112C, "ERRINFO_BAD_FRAME_ACK_DATA", NULL },
    { 0x0001112D, "ERRINFO_GRAPHICS_MODE_NOT_SUPPORTED", NULL },
    { 0x0001112E, "ERRINFO_GRAPHICS_SUBSYSTEM_RESET_FAILED", NULL },
    { 0x0001112F, "ERRINFO_GRAPHICS_SUBSYSTEM_FAILED", NULL },
    { 0x00011130, "ERRINFO_TIMEZONE_KEY_NAME_LENGTH_TOO_SHORT", NULL },
    { 0x00011131, "ERRINFO_TIMEZONE_KEY_NAME_LENGTH_TOO_LONG", NULL },
    { 0x00011132, "ERRINFO_DYNAMIC_DST_DISABLED_FIELD_MISSING", NULL },
    { 0x00011133, "ERRINFO_VC_DECODING_ERROR", NULL },
    { 0x00011134, "ERRINFO_VIRTUALDESKTOPTOOLARGE", NULL },
    { 0x00011135, "ERRINFO_MONITORGEOMETRYVALIDATIONFAILED", NULL },
    { 0x00011136, "ERRINFO_INVALIDMONITORCOUNT", NULL },
    { 0x00011191, "ERRINFO_UPDATE_SESSION_KEY_FAILED", NULL },
    { 0x00011192, "ERRINFO_DECRYPT_FAILED", NULL },
    { 0x00011193, "ERRINFO_ENCRYPT_FAILED", NULL },
    { 0x00011194, "ERRINFO_ENCRYPTION_PACKAGE_MISMATCH", NULL },
    { 0x00011195, "ERRINFO_DECRYPT_FAILED2", NULL },
    { 0x00010119, "ERRINFO_PEER_DISCONNECTED", NULL },
    { 0x00020001, "ERRCONNECT_PRE_CONNECT_FAILED", "A configuration error prevented the connection from being established." },
    { 0x00020002, "ERRCONNECT_CONNECT_UNDEFINED", "An undefined connection error occurred." },
    { 0x00020003, "ERRCONNECT_POST_CONNECT_FAILED", "The connection was aborted by errors after it was established." },
    { 0x00020004, "ERRCONNECT_DNS_ERROR", "The host name could not be resolved." },
    { 0x00020005, "ERRCONNECT_DNS_NAME_NOT_FOUND", "The host name was not found." },
    { 0x00020006, "ERRCONNECT_CONNECT_FAILED", "The connection to the host failed." },
    { 0x00020007, "ERRCONNECT_MCS_CONNECT_INITIAL_ERROR", "The server rejected the connection." },
    { 0x00020008, "ERRCONNECT_TLS_CONNECT_FAILED", "The secure connection could not be established." },
    { 0x00020009, "ERRCONNECT_AUTHENTICATION_FAILED", "The authentication failed." },
    { 0x0002000A, "ERRCONNECT_INSUFFICIENT_PRIVILEGES", "The user lacks the privileges to connect." },
    { 0x0002000B, "ERRCONNECT_CONNECT_CANCELLED", "The connection was cancelled." },
    { 0x0002000C, "ERRCONNECT_SECURITY_NEGO_CONNECT_FAILED", "The security negotiation failed." },
    { 0x0002000D, "ERRCONNECT_CONNECT_TRANSPORT_FAILED", "The connection transport failed." },
    { 0x0002000E, "ERRCONNECT_PASSWORD_EXPIRED", "The password has expired." },
    { 0x0002000F, "ERRCONNECT_PASSWORD_CERTAINLY_EXPIRED", "The password has certainly expired." },
    { 0x00020010, "ERRCONNECT_CLIENT_REVOKED", "The client has been revoked." },
    { 0x00020011, "ERRCONNECT_KDC_UNREACHABLE", "The key distribution center cannot be reached." },
    { 0x00020012, "ERRCONNECT_ACCOUNT_DISABLED", "The account is disabled." },
    { 0x00020013, "ERRCONNECT_PASSWORD_MUST_CHANGE", "The password must be changed." },
    { 0x00020014, "ERRCONNECT_LOGON_FAILURE", "The logon failed." },
    { 0x00020015, "ERRCONNECT_WRONG_PASSWORD", "The password is wrong." },
    { 0x00020016, "ERRCONNECT_ACCESS_DENIED", "Access was denied." },
    { 0x00020017, "ERRCONNECT_ACCOUNT_RESTRICTION", "An account restriction prevents the logon." },
    { 0x00020018, "ERRCONNECT_ACCOUNT_LOCKED_OUT", "The account is locked out." },
    { 0x00020019, "ERRCONNECT_ACCOUNT_EXPIRED", "The account has expired." },
    { 0x0002001A, "ERRCONNECT_LOGON_TYPE_NOT_GRANTED", "The logon type is not granted." },
    { 0x0002001B, "ERRCONNECT_NO_OR_MISSING_CREDENTIALS", "No credentials were given." },
    { 0x0002001C, "ERRCONNECT_ACTIVATION_TIMEOUT", "The connection activation timed out." },
};
#define ERROR_COUNT (sizeof(errors) / sizeof(errors[0]))

static int find_error(uint32_t code)
{
    for (size_t i = 0; i < ERROR_COUNT; i++)
        if (errors[i].code == code)
            return (int)i;
    return -1;
}

EXPORT const char* freerdp_get_last_error_name(uint32_t code)
{
    int i = find_error(code);
    return i < 0 ? "ERR_UNKNOWN" : errors[i].name;
}

/* Codes the managed table leaves without a text read as their name, e.g. "License no license." */
static char error_texts[ERROR_COUNT][96];

static void fill_error_texts(void)
{
    for (size_t i = 0; i < ERROR_COUNT; i++) {
        const char* name = strchr(errors[i].name, '_') + 1;
        size_t n = 0;
        for (; name[n] && n < sizeof(error_texts[i]) - 2; n++)
            error_texts[i][n] = name[n] == '_' ? ' ' : n == 0 ? name[n] : (char)tolower((unsigned char)name[n]);
        error_texts[i][n] = '.';
    }
}

EXPORT const char* freerdp_get_last_error_string(uint32_t code)
{
    static pthread_once_t once = PTHREAD_ONCE_INIT;
    pthread_once(&once, fill_error_texts);
    int i = find_error(code);
    if (i < 0)
        return "Unknown error.";
    return errors[i].text ? errors[i].text : error_texts[i];
}

EXPORT const char* freerdp_get_last_error_category(uint32_t code)
{
    if (find_error(code) < 0)
        return "UNKNOWN";
    switch (code == 0xFFFFFFFF ? 0 : code >> 16) {
    case 0: return "ERRBASE";
    case 1: return "ERRINFO";
    default: return "ERRCONNECT";
    }
}

static const struct { uint32_t code; const char* name; } logon_types[] = {
    { 0xFFFFFFF8, "LOGON_MSG_SESSION_BUSY_OPTIONS" }, { 0xFFFFFFF9, "LOGON_MSG_DISCONNECT_REFUSED" },
    { 0xFFFFFFFA, "LOGON_MSG_NO_PERMISSION" }, { 0xFFFFFFFB, "LOGON_MSG_BUMP_OPTIONS" },
    { 0xFFFFFFFC, "LOGON_MSG_RECONNECT_OPTIONS" }, { 0xFFFFFFFD, "LOGON_MSG_SESSION_TERMINATE" },
    { 0xFFFFFFFE, "LOGON_MSG_SESSION_CONTINUE" },
};
static const struct { uint32_t code; const char* name; } logon_data[] = {
    { 0x00000000, "LOGON_FAILED_BAD_PASSWORD" }, { 0x00000001, "LOGON_FAILED_UPDATE_PASSWORD" },
    { 0x00000002, "LOGON_FAILED_OTHER" }, { 0x00000003, "LOGON_WARNING" },
};

EXPORT const char* freerdp_get_logon_error_info_type(uint32_t type)
{
    for (size_t i = 0; i < sizeof(logon_types) / sizeof(logon_types[0]); i++)
        if (logon_types[i].code == type)
            return logon_types[i].name;
    return "UNKNOWN";
}

/* Data outside the failure codes is the id of the session the server names. */
EXPORT const char* freerdp_get_logon_error_info_data(uint32_t data)
{
    for (size_t i = 0; i < sizeof(logon_data) / sizeof(logon_data[0]); i++)
        if (logon_data[i].code == data)
            return logon_data[i].name;
    return "SESSION_ID";
}
