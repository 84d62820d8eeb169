/* Stand-in for the maker's native library LxEncrDecr.dll (outside code, not part of this project).
 * DecryptFromFile(fileName, &errorCode) returns the text of the file as it stands: the .dd and
 * ElsterInfo files used here are written by the setup in plain, so there is nothing to decrypt.
 * The buffer is allocated per call and, like the original's, not freed by the caller.
 * errorCode: 0 on success, 1 when the file can't be read. */
#include <stdio.h>
#include <stdlib.h>

char *DecryptFromFile(const char *fileName, int *errorCode)
{
	FILE *file = fopen(fileName, "rb");
	char *text;
	long size;

	*errorCode = 1;
	if (file == NULL)
		return NULL;
	fseek(file, 0, SEEK_END);
	size = ftell(file);
	fseek(file, 0, SEEK_SET);
	text = malloc(size + 1);
	if (text != NULL && fread(text, 1, size, file) == (size_t)size)
	{
		text[size] = '\0';
		*errorCode = 0;
	}
	fclose(file);
	return *errorCode == 0 ? text : NULL;
}
