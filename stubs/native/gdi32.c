/* Stand-in for the Windows Gdi32 DLL (FancyButton's rounded region). Only CreateRoundRectRgn,
 * which builds the rounded rectangle as a region of libgdiplus, Mono's System.Drawing engine,
 * whose Region.FromHrgn copies such a handle; and DeleteObject, which frees that handle. */
#include <dlfcn.h>
#include <stddef.h>

typedef void GpPath;
typedef void GpRegion;

/* libgdiplus, loaded once; NULL if it is missing. */
static void *Gdiplus(void)
{
    static void *gdiplus;

    if (!gdiplus && !(gdiplus = dlopen("libgdiplus.so.0", RTLD_LAZY)))
        gdiplus = dlopen("libgdiplus.so", RTLD_LAZY);
    return gdiplus;
}

void *CreateRoundRectRgn(int left, int top, int right, int bottom, int wEllipse, int hEllipse)
{
    void *gdiplus = Gdiplus();
    int (*createPath)(int, GpPath **);
    int (*addArc)(GpPath *, float, float, float, float, float, float);
    int (*closeFigure)(GpPath *);
    int (*createRegion)(GpPath *, GpRegion **);
    int (*deletePath)(GpPath *);
    GpPath *path = NULL;
    GpRegion *region = NULL;
    float x = left, y = top, w = right - left, h = bottom - top;
    float ew = wEllipse < 1 ? 1 : wEllipse, eh = hEllipse < 1 ? 1 : hEllipse;

    if (!gdiplus)
        return NULL;
    createPath = (int (*)(int, GpPath **))dlsym(gdiplus, "GdipCreatePath");
    addArc = (int (*)(GpPath *, float, float, float, float, float, float))dlsym(gdiplus, "GdipAddPathArc");
    closeFigure = (int (*)(GpPath *))dlsym(gdiplus, "GdipClosePathFigure");
    createRegion = (int (*)(GpPath *, GpRegion **))dlsym(gdiplus, "GdipCreateRegionPath");
    deletePath = (int (*)(GpPath *))dlsym(gdiplus, "GdipDeletePath");
    if (!createPath || !addArc || !closeFigure || !createRegion || !deletePath || createPath(0, &path) != 0)
        return NULL;
    addArc(path, x, y, ew, eh, 180, 90);
    addArc(path, x + w - ew, y, ew, eh, 270, 90);
    addArc(path, x + w - ew, y + h - eh, ew, eh, 0, 90);
    addArc(path, x, y + h - eh, ew, eh, 90, 90);
    closeFigure(path);
    createRegion(path, &region);
    deletePath(path);
    return region;
}

int DeleteObject(void *region)
{
    void *gdiplus = Gdiplus();
    int (*deleteRegion)(GpRegion *);

    if (!gdiplus)
        return 0;
    deleteRegion = (int (*)(GpRegion *))dlsym(gdiplus, "GdipDeleteRegion");
    return deleteRegion && deleteRegion(region) == 0;
}
