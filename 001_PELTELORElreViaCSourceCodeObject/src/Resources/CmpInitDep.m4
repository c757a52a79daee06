dnl {CMP_NAME}Dep.m4: static dependencies of the runtime component {CMP_NAME}.
dnl The SDK generator runs m4 on it and writes {CMP_NAME}Dep.h.
dnl USE_ITF(`XItf.m4') includes the header XItf.h of a runtime system component.
define(`USE_ITF', ``#include "'patsubst(`$1', `\.m4$', `.h')`"'')dnl
dnl DEP_IMPORT_STRINGS(A, B, ...) gives "A", "B", ... and stops at the first empty
dnl argument, so a trailing comma after the last name is accepted.
define(`DEP_IMPORT_STRINGS', `ifelse(`$1', `', `', `"$1", DEP_IMPORT_STRINGS(shift($@))')')dnl
/* {CMP_NAME}Dep.h: generated from {CMP_NAME}Dep.m4 */
#ifndef {CMP_NAME}_DEP_H
#define {CMP_NAME}_DEP_H

#ifdef _WIN32
#define DEP_EXPORT __declspec(dllexport)
#else
#define DEP_EXPORT
#endif

#define DEP_CMP_NAME "{CMP_NAME}"
#define DEP_VENDOR_ID {VENDOR_ID}

USE_ITF(`{CMP_NAME}Itf.m4')
{ADDITIONAL_ITF}
`#define DEP_IMPORT_NAMES' DEP_IMPORT_STRINGS({ADDITIONAL_IMPORTS})

#endif
