/*
 * Stand-in for Wraper.dll, the native converter that turns a LandXML file into a job of the
 * field device's database. That converter cannot be had here; this plain replacement keeps the
 * Viewer's Export working. It writes <jobLocation>/<jobName>.XCF holding the job type, the
 * tolerances, the station-shift flag and a copy of the LandXML file. It exports Convert only:
 * JobBrowseDlg is missing on purpose, so the Viewer falls back to its own save-file dialog.
 * Returns 0 when the job is written, non-zero when it is not.
 */
#include <stdio.h>
#include <string.h>
#include <unistd.h>

int Convert(int type, const char *landXmlFilename, const char *jobLocation, const char *jobName,
	int overwrite, double toleranceH, double toleranceV, int stationShiftUsed, void *hwnd)
{
	char path[4096];
	char buffer[8192];
	size_t count;
	FILE *in, *out;

	(void)hwnd;
	if (snprintf(path, sizeof(path), "%s/%s.XCF", jobLocation, jobName) >= (int)sizeof(path))
		return 1;
	if (!overwrite && access(path, F_OK) == 0)
		return 2;
	in = fopen(landXmlFilename, "rb");
	if (in == NULL)
		return 3;
	out = fopen(path, "wb");
	if (out == NULL)
	{
		fclose(in);
		return 4;
	}
	fprintf(out, "JobType %d\nToleranceH %g\nToleranceV %g\nStationShiftUsed %d\nLandXML\n",
		type, toleranceH, toleranceV, stationShiftUsed ? 1 : 0);
	while ((count = fread(buffer, 1, sizeof(buffer), in)) > 0)
		fwrite(buffer, 1, count, out);
	fclose(in);
	return fclose(out) == 0 ? 0 : 4;
}
