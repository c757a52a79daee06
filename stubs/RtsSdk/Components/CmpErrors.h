/* Stand-in of the runtime-system SDK: result codes of runtime components. */
#ifndef CMPERRORS_H
#define CMPERRORS_H

#define ERR_OK 0
#define ERR_FAILED 1
#define ERR_PARAMETER 2
#define ERR_NOMEMORY 3

#endif
