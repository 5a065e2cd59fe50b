/* A CPU replacement of the CUDAcompareEdge2 library (a CUDA edge-likelihood kernel), which is not
 * in the repository and needs a GPU. For each of the 200 particle textures it compares the texture's
 * edge map with the camera image's and gives 1000 x the share of pixels where the two agree. */
#include <stdlib.h>

#define PARTICLES 200
#define EDGE 30.0f

static int likelihood[PARTICLES];

/* grey of a pixel: the mean of its first three bytes */
static float grey(const unsigned char *pixel)
{
	return (pixel[0] + pixel[1] + pixel[2]) / 3.0f;
}

/* edges[y * width + x] is 1 where |grey right - grey| + |grey below - grey| > EDGE; a neighbour
 * outside the image counts as the pixel itself. Row y of the image starts at rows[y]. */
static void edge_map(int height, int width, const unsigned char **rows, int channels, unsigned char *edges)
{
	for (int y = 0; y < height; y++)
		for (int x = 0; x < width; x++) {
			float here = grey(rows[y] + x * channels);
			float right = x + 1 < width ? grey(rows[y] + (x + 1) * channels) : here;
			float below = y + 1 < height ? grey(rows[y + 1] + x * channels) : here;
			float change = (right > here ? right - here : here - right) + (below > here ? below - here : here - below);
			edges[y * width + x] = change > EDGE;
		}
}

/* ID: the particle textures, RGBA, bottom row first; Im_Real: the camera image, top row first,
 * widthStep bytes a row and channels bytes a pixel. ID_Real and align are not needed. */
int *CudaEdgeLikelihood(int height, int width, void **ID, void *ID_Real, unsigned char *Im_Real, int align, int widthStep, int channels)
{
	const unsigned char **rows = malloc(height * sizeof *rows);
	unsigned char *real = malloc((size_t)height * width);
	unsigned char *edges = malloc((size_t)height * width);
	for (int y = 0; y < height; y++)
		rows[y] = Im_Real + (size_t)y * widthStep;
	edge_map(height, width, rows, channels, real);
	for (int i = 0; i < PARTICLES; i++) {
		/* read the texture top row first, so that its rows meet the camera image's */
		for (int y = 0; y < height; y++)
			rows[y] = (const unsigned char *)ID[i] + (size_t)(height - 1 - y) * width * 4;
		edge_map(height, width, rows, 4, edges);
		long agree = 0;
		for (long p = 0; p < (long)height * width; p++)
			agree += edges[p] == real[p];
		likelihood[i] = (int)(1000 * agree / ((long)height * width));
	}
	free(rows);
	free(real);
	free(edges);
	return likelihood;
}
