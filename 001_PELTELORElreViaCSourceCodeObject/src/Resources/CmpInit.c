/* {CMP_NAME}.c: entry of the runtime component {CMP_NAME}.
 * Written at every build of the C code module; the name, vendor id and imported
 * functions come from {CMP_NAME}Dep.h. */
#include "{CMP_NAME}Dep.h"

static const char *const s_pszImports[] = { DEP_IMPORT_NAMES 0 };

/* Called by the runtime system once after it has loaded the component. */
DEP_EXPORT int CmpInit(const char **ppszName, unsigned long *pulVendorId, const char *const **pppszImports)
{
	if (ppszName != 0)
		*ppszName = DEP_CMP_NAME;
	if (pulVendorId != 0)
		*pulVendorId = (unsigned long)DEP_VENDOR_ID;
	if (pppszImports != 0)
		*pppszImports = s_pszImports;
	return 0;
}
