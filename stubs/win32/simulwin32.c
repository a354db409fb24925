/*
 * Stand-in du bureau Windows (user32.dll / gdi32.dll) pour Simul'Me sous Mono/X11.
 *
 * N'exporte que les fonctions Windows que le projet déclare ([DllImport] de Scenario, Tache,
 * PlatformInvokeUSER32, PlatformInvokeGDI32 et Hook) et fait le vrai travail sur l'affichage X
 * de $DISPLAY : curseur, boutons et touches par XTest, GetCursorPos par XQueryPointer, copie de
 * l'écran (XGetImage) dans un bitmap libgdiplus (Image.FromHbitmap de Mono l'accepte comme
 * HBITMAP), hooks bas niveau (WH_KEYBOARD_LL / WH_MOUSE_LL) nourris par l'extension RECORD sur
 * un thread de la bibliothèque.
 *
 * Codes de touche : code de balayage Windows (jeu 1) = keycode X (evdev) - 8, sauf les touches
 * étendues (préfixe E0) de la table toucheEtendue, qui portent le code Windows et le flag 0x01.
 */
#include <X11/Xlib.h>
#include <X11/Xutil.h>
#include <X11/keysym.h>
#include <X11/XKBlib.h>
#include <X11/extensions/XTest.h>
#include <X11/extensions/record.h>
#include <pthread.h>
#include <stdint.h>
#include <stdlib.h>
#include <string.h>
#include <sys/select.h>

#define EXPORT __attribute__((visibility("default")))

/* ---------- libgdiplus (déclarations de son API plate) ---------- */
typedef struct { int X, Y, Width, Height; } GpRect;
typedef struct { unsigned int Width, Height; int Stride; int PixelFormat; void *Scan0; uintptr_t Reserved; } BitmapData;
typedef struct { uint32_t GdiplusVersion; void *DebugEventCallback; int SuppressBackgroundThread; int SuppressExternalCodecs; } GdiplusStartupInput;
extern int GdiplusStartup(uintptr_t *token, const GdiplusStartupInput *input, void *output);
extern int GdipCreateBitmapFromScan0(int width, int height, int stride, int format, void *scan0, void **bitmap);
extern int GdipBitmapLockBits(void *bitmap, const GpRect *rect, unsigned int flags, int format, BitmapData *data);
extern int GdipBitmapUnlockBits(void *bitmap, BitmapData *data);
extern int GdipDisposeImage(void *image);

#define PixelFormat32bppARGB 0x26200A
#define ImageLockModeWrite 2
#define GdiplusNotInitialized 18

/* ---------- connexion X des appels directs ---------- */
static pthread_mutex_t verrouX = PTHREAD_MUTEX_INITIALIZER;
static Display *dpy = NULL;

static Display *affichage(void)
{
    if (dpy == NULL)
        dpy = XOpenDisplay(NULL);
    return dpy;
}

/* ---------- codes de touche ---------- */
typedef struct { int keycodeEvdev; int scan; int etendue; } ToucheEtendue;
static const ToucheEtendue toucheEtendue[] = {
    { 96, 0x1C, 1 }, { 97, 0x1D, 1 }, { 98, 0x35, 1 }, { 99, 0x37, 1 }, { 100, 0x38, 1 },
    { 102, 0x47, 1 }, { 103, 0x48, 1 }, { 104, 0x49, 1 }, { 105, 0x4B, 1 }, { 106, 0x4D, 1 },
    { 107, 0x4F, 1 }, { 108, 0x50, 1 }, { 109, 0x51, 1 }, { 110, 0x52, 1 }, { 111, 0x53, 1 },
    { 119, 0x45, 0 }, { 69, 0x45, 1 }, { 54, 0x36, 1 }, { 125, 0x5B, 1 }, { 126, 0x5C, 1 },
    { 127, 0x5D, 1 },
};
#define NB_ETENDUES (int)(sizeof(toucheEtendue) / sizeof(toucheEtendue[0]))

static void keycodeVersScan(int keycode, int *scan, int *etendue)
{
    int evdev = keycode - 8;
    for (int i = 0; i < NB_ETENDUES; i++)
        if (toucheEtendue[i].keycodeEvdev == evdev)
        {
            *scan = toucheEtendue[i].scan;
            *etendue = toucheEtendue[i].etendue;
            return;
        }
    *scan = evdev;
    *etendue = 0;
}

static int scanVersKeycode(int scan, int etendue)
{
    for (int i = 0; i < NB_ETENDUES; i++)
        if (toucheEtendue[i].scan == scan && toucheEtendue[i].etendue == etendue)
            return toucheEtendue[i].keycodeEvdev + 8;
    return scan + 8;
}

/* Touche virtuelle Windows -> keysym d'un clavier US (touche non majuscule). */
typedef struct { int vk; KeySym keysym; } ToucheVirtuelle;
static const ToucheVirtuelle toucheVirtuelle[] = {
    { 0x08, XK_BackSpace }, { 0x09, XK_Tab }, { 0x0D, XK_Return }, { 0x20, XK_space },
    { 0xA0, XK_Shift_L }, { 0xA1, XK_Shift_R }, { 0xA2, XK_Control_L }, { 0xA3, XK_Control_R },
    { 0xA4, XK_Alt_L }, { 0xA5, XK_Alt_R },
    { 0x10, XK_Shift_L }, { 0x11, XK_Control_L }, { 0x12, XK_Alt_L },
    { 0xBA, XK_semicolon }, { 0xBB, XK_equal }, { 0xBC, XK_comma }, { 0xBD, XK_minus },
    { 0xBE, XK_period }, { 0xBF, XK_slash }, { 0xC0, XK_grave }, { 0xDB, XK_bracketleft },
    { 0xDC, XK_backslash }, { 0xDD, XK_bracketright }, { 0xDE, XK_apostrophe },
};
#define NB_VIRTUELLES (int)(sizeof(toucheVirtuelle) / sizeof(toucheVirtuelle[0]))

static KeySym vkVersKeysym(int vk)
{
    if (vk >= 'A' && vk <= 'Z')
        return XK_a + (vk - 'A');
    if (vk >= '0' && vk <= '9')
        return XK_0 + (vk - '0');
    for (int i = 0; i < NB_VIRTUELLES; i++)
        if (toucheVirtuelle[i].vk == vk)
            return toucheVirtuelle[i].keysym;
    return NoSymbol;
}

static int keysymVersVk(KeySym ks)
{
    if (ks >= XK_a && ks <= XK_z)
        return 'A' + (int)(ks - XK_a);
    if (ks >= XK_0 && ks <= XK_9)
        return (int)ks;
    for (int i = 0; i < NB_VIRTUELLES; i++)
        if (toucheVirtuelle[i].keysym == ks)
            return toucheVirtuelle[i].vk;
    return 0;
}

/* ---------- user32 : curseur, souris, clavier ---------- */
typedef struct { int x; int y; } POINT;

EXPORT int SetCursorPos(int x, int y)
{
    pthread_mutex_lock(&verrouX);
    Display *d = affichage();
    XTestFakeMotionEvent(d, -1, x, y, CurrentTime);
    XSync(d, False);
    pthread_mutex_unlock(&verrouX);
    return 1;
}

EXPORT int GetCursorPos(POINT *pt)
{
    Window racine, enfant;
    int rx, ry, wx, wy;
    unsigned int masque;
    pthread_mutex_lock(&verrouX);
    Display *d = affichage();
    XQueryPointer(d, DefaultRootWindow(d), &racine, &enfant, &rx, &ry, &wx, &wy, &masque);
    pthread_mutex_unlock(&verrouX);
    pt->x = rx;
    pt->y = ry;
    return 1;
}

#define MOUSEEVENTF_MOVE 0x0001
#define MOUSEEVENTF_LEFTDOWN 0x0002
#define MOUSEEVENTF_LEFTUP 0x0004
#define MOUSEEVENTF_RIGHTDOWN 0x0008
#define MOUSEEVENTF_RIGHTUP 0x0010
#define MOUSEEVENTF_ABSOLUTE 0x8000

EXPORT void mouse_event(uint32_t flags, uint32_t dx, uint32_t dy, uint32_t data, intptr_t extra)
{
    pthread_mutex_lock(&verrouX);
    Display *d = affichage();
    if (flags & MOUSEEVENTF_MOVE)
    {
        if (flags & MOUSEEVENTF_ABSOLUTE)
            XTestFakeMotionEvent(d, -1, (int)((int64_t)dx * DisplayWidth(d, DefaultScreen(d)) / 65536),
                                 (int)((int64_t)dy * DisplayHeight(d, DefaultScreen(d)) / 65536), CurrentTime);
        else
            XTestFakeRelativeMotionEvent(d, (int)dx, (int)dy, CurrentTime);
    }
    if (flags & MOUSEEVENTF_LEFTDOWN)
        XTestFakeButtonEvent(d, 1, True, CurrentTime);
    if (flags & MOUSEEVENTF_LEFTUP)
        XTestFakeButtonEvent(d, 1, False, CurrentTime);
    if (flags & MOUSEEVENTF_RIGHTDOWN)
        XTestFakeButtonEvent(d, 3, True, CurrentTime);
    if (flags & MOUSEEVENTF_RIGHTUP)
        XTestFakeButtonEvent(d, 3, False, CurrentTime);
    XSync(d, False);
    pthread_mutex_unlock(&verrouX);
}

#define KEYEVENTF_EXTENDEDKEY 0x0001
#define KEYEVENTF_KEYUP 0x0002
#define KEYEVENTF_SCANCODE 0x0008

EXPORT void keybd_event(uint8_t vk, uint8_t scan, uint32_t flags, intptr_t extra)
{
    pthread_mutex_lock(&verrouX);
    Display *d = affichage();
    int keycode;
    if (flags & KEYEVENTF_SCANCODE)
        keycode = scanVersKeycode(scan, (flags & KEYEVENTF_EXTENDEDKEY) ? 1 : 0);
    else
    {
        KeySym ks = vkVersKeysym(vk);
        keycode = ks == NoSymbol ? 0 : XKeysymToKeycode(d, ks);
    }
    if (keycode != 0)
    {
        XTestFakeKeyEvent(d, (unsigned int)keycode, (flags & KEYEVENTF_KEYUP) ? False : True, CurrentTime);
        XSync(d, False);
    }
    pthread_mutex_unlock(&verrouX);
}

/* Caractère -> touche virtuelle (octet bas) et Maj (octet haut, 1), clavier US. */
EXPORT int16_t VkKeyScan(uint8_t ch)
{
    static const char *chiffresMaj = ")!@#$%^&*(";
    static const char *ponctuation = ";=,-./`[\\]'";
    static const char *ponctuationMaj = ":+<_>?~{|}\"";
    static const int vkPonctuation[] = { 0xBA, 0xBB, 0xBC, 0xBD, 0xBE, 0xBF, 0xC0, 0xDB, 0xDC, 0xDD, 0xDE };
    if (ch >= 'a' && ch <= 'z')
        return (int16_t)(ch - 'a' + 'A');
    if (ch >= 'A' && ch <= 'Z')
        return (int16_t)(0x100 | ch);
    if (ch >= '0' && ch <= '9')
        return (int16_t)ch;
    if (ch == ' ')
        return 0x20;
    if (ch == '\r' || ch == '\n')
        return 0x0D;
    if (ch == '\t')
        return 0x09;
    if (ch == '\b')
        return 0x08;
    if (ch == 0 || ch > 0x7F)
        return -1;
    const char *p;
    if ((p = strchr(chiffresMaj, (char)ch)) != NULL)
        return (int16_t)(0x100 | ('0' + (p - chiffresMaj)));
    if ((p = strchr(ponctuation, (char)ch)) != NULL)
        return (int16_t)vkPonctuation[p - ponctuation];
    if ((p = strchr(ponctuationMaj, (char)ch)) != NULL)
        return (int16_t)(0x100 | vkPonctuation[p - ponctuationMaj]);
    return -1;
}

EXPORT int GetSystemMetrics(int index)
{
    pthread_mutex_lock(&verrouX);
    Display *d = affichage();
    int valeur = 0;
    if (index == 0)
        valeur = DisplayWidth(d, DefaultScreen(d));
    else if (index == 1)
        valeur = DisplayHeight(d, DefaultScreen(d));
    pthread_mutex_unlock(&verrouX);
    return valeur;
}

/* ---------- user32/gdi32 : contextes et copie de l'écran ---------- */
typedef struct { int ecran; void *bitmap; } DC;
static DC dcEcran = { 1, NULL };

EXPORT void *GetDesktopWindow(void)
{
    pthread_mutex_lock(&verrouX);
    Display *d = affichage();
    Window racine = DefaultRootWindow(d);
    pthread_mutex_unlock(&verrouX);
    return (void *)racine;
}

EXPORT void *GetDC(void *hwnd)
{
    return &dcEcran;
}

EXPORT intptr_t ReleaseDC(void *hwnd, void *hdc)
{
    return 1;
}

EXPORT void *CreateCompatibleDC(void *hdc)
{
    return calloc(1, sizeof(DC));
}

EXPORT intptr_t DeleteDC(void *hdc)
{
    if (hdc != &dcEcran)
        free(hdc);
    return 1;
}

EXPORT void *CreateCompatibleBitmap(void *hdc, int largeur, int hauteur)
{
    void *bitmap = NULL;
    if (GdipCreateBitmapFromScan0(largeur, hauteur, 0, PixelFormat32bppARGB, NULL, &bitmap) == GdiplusNotInitialized)
    {
        uintptr_t jeton;
        GdiplusStartupInput entree = { 1, NULL, 0, 0 };
        GdiplusStartup(&jeton, &entree, NULL);
        GdipCreateBitmapFromScan0(largeur, hauteur, 0, PixelFormat32bppARGB, NULL, &bitmap);
    }
    return bitmap;
}

EXPORT void *SelectObject(void *hdc, void *objet)
{
    DC *dc = (DC *)hdc;
    void *ancien = dc->bitmap;
    dc->bitmap = objet;
    return ancien;
}

EXPORT intptr_t DeleteObject(void *objet)
{
    return GdipDisposeImage(objet) == 0;
}

static int decalage(unsigned long masque)
{
    int n = 0;
    while (masque != 0 && (masque & 1) == 0)
    {
        masque >>= 1;
        n++;
    }
    return n;
}

static uint32_t composante(unsigned long pixel, unsigned long masque)
{
    unsigned long v = (pixel & masque) >> decalage(masque);
    unsigned long max = masque >> decalage(masque);
    return max == 0 ? 0 : (uint32_t)(v * 255 / max);
}

EXPORT int BitBlt(void *hdcDest, int xDest, int yDest, int largeur, int hauteur, void *hdcSource, int xSrc, int ySrc, uint32_t rop)
{
    DC *dest = (DC *)hdcDest;
    if (!((DC *)hdcSource)->ecran || dest->bitmap == NULL)
        return 0;
    pthread_mutex_lock(&verrouX);
    Display *d = affichage();
    XImage *image = XGetImage(d, DefaultRootWindow(d), xSrc, ySrc, (unsigned int)largeur, (unsigned int)hauteur, AllPlanes, ZPixmap);
    pthread_mutex_unlock(&verrouX);
    if (image == NULL)
        return 0;
    GpRect rect = { xDest, yDest, largeur, hauteur };
    BitmapData donnees;
    if (GdipBitmapLockBits(dest->bitmap, &rect, ImageLockModeWrite, PixelFormat32bppARGB, &donnees) != 0)
    {
        XDestroyImage(image);
        return 0;
    }
    for (int y = 0; y < hauteur; y++)
    {
        uint32_t *ligne = (uint32_t *)((char *)donnees.Scan0 + (intptr_t)y * donnees.Stride);
        for (int x = 0; x < largeur; x++)
        {
            unsigned long p = XGetPixel(image, x, y);
            ligne[x] = 0xFF000000u | composante(p, image->red_mask) << 16 | composante(p, image->green_mask) << 8 | composante(p, image->blue_mask);
        }
    }
    GdipBitmapUnlockBits(dest->bitmap, &donnees);
    XDestroyImage(image);
    return 1;
}

/* ---------- hooks bas niveau par l'extension RECORD ---------- */
#define WH_KEYBOARD_LL 13
#define WH_MOUSE_LL 14
#define WM_KEYDOWN 0x0100
#define WM_KEYUP 0x0101
#define WM_MOUSEMOVE 0x0200
#define WM_LBUTTONDOWN 0x0201
#define WM_LBUTTONUP 0x0202
#define WM_RBUTTONDOWN 0x0204
#define WM_RBUTTONUP 0x0205
#define LLKHF_EXTENDED 0x01
#define LLKHF_ALTDOWN 0x20
#define LLKHF_UP 0x80

typedef intptr_t (*HOOKPROC)(int nCode, uintptr_t wParam, intptr_t lParam);
typedef struct { uint32_t vkCode; uint32_t scanCode; uint32_t flags; uint32_t time; uintptr_t dwExtraInfo; } KBDLLHOOKSTRUCT;
typedef struct { POINT pt; uint32_t mouseData; uint32_t flags; uint32_t time; uintptr_t dwExtraInfo; } MSLLHOOKSTRUCT;
typedef struct Crochet { int type; HOOKPROC proc; struct Crochet *suivant; } Crochet;

static pthread_mutex_t verrouCrochets;
static pthread_once_t initVerrou = PTHREAD_ONCE_INIT;
static pthread_cond_t condPret = PTHREAD_COND_INITIALIZER;
static Crochet *crochets = NULL;
static int threadActif = 0;
static int threadPret = 0;
static int altGauche = 0, altDroite = 0;

static void initVerrouCrochets(void)
{
    pthread_mutexattr_t attr;
    pthread_mutexattr_init(&attr);
    pthread_mutexattr_settype(&attr, PTHREAD_MUTEX_RECURSIVE);
    pthread_mutex_init(&verrouCrochets, &attr);
}

/* Appelle chaque hook du type ; un hook peut en poser ou en enlever pendant son appel. */
static void appelle(int type, uintptr_t message, void *structure)
{
    Crochet *liste[64];
    int n = 0;
    pthread_mutex_lock(&verrouCrochets);
    for (Crochet *c = crochets; c != NULL && n < 64; c = c->suivant)
        if (c->type == type)
            liste[n++] = c;
    for (int i = 0; i < n; i++)
        for (Crochet *c = crochets; c != NULL; c = c->suivant)
            if (c == liste[i])
            {
                c->proc(0, message, (intptr_t)structure);
                break;
            }
    pthread_mutex_unlock(&verrouCrochets);
}

/* État d'un thread RECORD : sa connexion de contrôle, et fini une fois le contexte arrêté. */
typedef struct { Display *controle; int fini; } EtatRecord;

static void evenementEnregistre(XPointer pEtat, XRecordInterceptData *donnees)
{
    EtatRecord *etat = (EtatRecord *)pEtat;
    Display *d = etat->controle;
    if (donnees->category == XRecordStartOfData)
    {
        pthread_mutex_lock(&verrouCrochets);
        threadPret = 1;
        pthread_cond_broadcast(&condPret);
        pthread_mutex_unlock(&verrouCrochets);
    }
    if (donnees->category != XRecordFromServer || etat->fini)
    {
        XRecordFreeData(donnees);
        return;
    }
    unsigned char *e = donnees->data;
    int type = e[0] & 0x7F;
    int detail = e[1];
    uint32_t temps = *(uint32_t *)(e + 4);
    int x = *(int16_t *)(e + 20);
    int y = *(int16_t *)(e + 22);
    if (type == KeyPress || type == KeyRelease)
    {
        KBDLLHOOKSTRUCT k;
        int scan, etendue;
        keycodeVersScan(detail, &scan, &etendue);
        if (detail == 64) /* Alt gauche et Alt Gr (evdev 56 et 100) : LLKHF_ALTDOWN tant qu'ils sont enfoncés */
            altGauche = type == KeyPress;
        if (detail == 108)
            altDroite = type == KeyPress;
        k.vkCode = (uint32_t)keysymVersVk(XkbKeycodeToKeysym(d, (KeyCode)detail, 0, 0));
        k.scanCode = (uint32_t)scan;
        k.flags = (etendue ? LLKHF_EXTENDED : 0) | (type == KeyRelease ? LLKHF_UP : 0) | ((altGauche || altDroite) ? LLKHF_ALTDOWN : 0);
        k.time = temps;
        k.dwExtraInfo = 0;
        appelle(WH_KEYBOARD_LL, type == KeyPress ? WM_KEYDOWN : WM_KEYUP, &k);
    }
    else if (type == MotionNotify || ((type == ButtonPress || type == ButtonRelease) && (detail == 1 || detail == 3)))
    {
        MSLLHOOKSTRUCT m;
        uintptr_t message = WM_MOUSEMOVE;
        if (type == ButtonPress)
            message = detail == 1 ? WM_LBUTTONDOWN : WM_RBUTTONDOWN;
        else if (type == ButtonRelease)
            message = detail == 1 ? WM_LBUTTONUP : WM_RBUTTONUP;
        m.pt.x = x;
        m.pt.y = y;
        m.mouseData = 0;
        m.flags = 0;
        m.time = temps;
        m.dwExtraInfo = 0;
        appelle(WH_MOUSE_LL, message, &m);
    }
    XRecordFreeData(donnees);
}

/* Le thread vit tant qu'il reste un hook posé. */
static void *threadRecord(void *arg)
{
    Display *controle = XOpenDisplay(NULL);
    Display *donnees = XOpenDisplay(NULL);
    EtatRecord etat = { controle, 0 };
    XRecordClientSpec clients = XRecordAllClients;
    XRecordRange *plage = XRecordAllocRange();
    plage->device_events.first = KeyPress;
    plage->device_events.last = MotionNotify;
    XRecordContext contexte = XRecordCreateContext(controle, 0, &clients, 1, &plage, 1);
    XSync(controle, False);
    XRecordEnableContextAsync(donnees, contexte, evenementEnregistre, (XPointer)&etat);
    XFlush(donnees);
    for (;;)
    {
        pthread_mutex_lock(&verrouCrochets);
        if (crochets == NULL)
        {
            threadActif = 0;
            threadPret = 0;
            pthread_mutex_unlock(&verrouCrochets);
            break;
        }
        pthread_mutex_unlock(&verrouCrochets);
        fd_set lecture;
        struct timeval attente = { 0, 20000 };
        FD_ZERO(&lecture);
        FD_SET(ConnectionNumber(donnees), &lecture);
        select(ConnectionNumber(donnees) + 1, &lecture, NULL, NULL, &attente);
        XRecordProcessReplies(donnees);
    }
    /* les données encore en route à l'arrêt ne vont plus aux hooks */
    etat.fini = 1;
    XRecordDisableContext(controle, contexte);
    XSync(controle, False);
    XRecordFreeContext(controle, contexte);
    XFree(plage);
    XCloseDisplay(donnees);
    XCloseDisplay(controle);
    return NULL;
}

EXPORT void *SetWindowsHookEx(int idHook, HOOKPROC proc, void *hMod, uint32_t threadId)
{
    if (idHook != WH_KEYBOARD_LL && idHook != WH_MOUSE_LL)
        return NULL;
    pthread_once(&initVerrou, initVerrouCrochets);
    Crochet *c = malloc(sizeof(Crochet));
    c->type = idHook;
    c->proc = proc;
    pthread_mutex_lock(&verrouCrochets);
    c->suivant = crochets;
    crochets = c;
    if (!threadActif)
    {
        pthread_t thread;
        threadActif = 1;
        pthread_create(&thread, NULL, threadRecord, NULL);
        pthread_detach(thread);
    }
    while (!threadPret)
        pthread_cond_wait(&condPret, &verrouCrochets);
    pthread_mutex_unlock(&verrouCrochets);
    return c;
}

EXPORT intptr_t CallNextHookEx(void *hhk, int nCode, uintptr_t wParam, intptr_t lParam)
{
    return 0;
}

EXPORT int UnhookWindowsHookEx(void *hhk)
{
    pthread_once(&initVerrou, initVerrouCrochets);
    pthread_mutex_lock(&verrouCrochets);
    for (Crochet **p = &crochets; *p != NULL; p = &(*p)->suivant)
        if (*p == hhk)
        {
            *p = ((Crochet *)hhk)->suivant;
            free(hhk);
            pthread_mutex_unlock(&verrouCrochets);
            return 1;
        }
    pthread_mutex_unlock(&verrouCrochets);
    return 0;
}
