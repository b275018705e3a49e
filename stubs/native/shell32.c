/* Stand-in for the Windows shell32 DLL (MiscForm.GetDisplayName through SmartPathName).
 * Only the three functions MiscForm imports; each reports failure, so no special folder has a
 * display name here and SmartPathName returns a path as it is. */
#include <stdint.h>

#define E_FAIL ((int32_t)0x80004005)

int32_t SHGetFolderLocation(void *hwnd, int32_t nFolder, void *token, int32_t reserved, void **pidl)
{
    *pidl = 0;
    return E_FAIL;
}

int32_t SHGetFileInfo(void *pidl, uint32_t attributes, void *psfi, uint32_t cbFileInfo, uint32_t flags)
{
    return 0;
}

void ILFree(void *pidl)
{
}
