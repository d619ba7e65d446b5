/*
 * Stand-in for PaulaLiteCpu.dll, the native CPU people detector, which can't be had here.
 * It keeps the regions (ROIs) it is given and counts the positions a frame lists inside them.
 * A frame here: an int32 count n, then n (x, y) float pairs, positions in source coordinates.
 * Built with cc as libPaulaLiteCpu.so; the six functions are the ones PaulaLiteDetector imports.
 */
#include <stdlib.h>
#include <string.h>

typedef struct {
    int count;
    float *x;
    float *y;
    int type;
    float left, top, right, bottom;
} Roi;

typedef struct {
    Roi *rois;
    int count;
} Detector;

void *CreateDetectorCPU(void *parameters)
{
    return calloc(1, sizeof(Detector));
}

void FreeRoIsCPU(Detector *detector)
{
    for (int i = 0; i < detector->count; i++) {
        free(detector->rois[i].x);
        free(detector->rois[i].y);
    }
    free(detector->rois);
    detector->rois = NULL;
    detector->count = 0;
}

void DisposeDetectorCPU(Detector *detector)
{
    FreeRoIsCPU(detector);
    free(detector);
}

void AddRoICPU(Detector *detector, int pointCount, const float *x, const float *y, int roiType)
{
    detector->rois = realloc(detector->rois, (detector->count + 1) * sizeof(Roi));
    Roi *roi = &detector->rois[detector->count++];
    roi->count = pointCount;
    roi->type = roiType;
    roi->x = malloc(pointCount * sizeof(float));
    roi->y = malloc(pointCount * sizeof(float));
    memcpy(roi->x, x, pointCount * sizeof(float));
    memcpy(roi->y, y, pointCount * sizeof(float));
}

/* Each ROI's bounding box. */
void PrecalcRoIsCPU(Detector *detector)
{
    for (int i = 0; i < detector->count; i++) {
        Roi *roi = &detector->rois[i];
        roi->left = roi->right = roi->x[0];
        roi->top = roi->bottom = roi->y[0];
        for (int p = 1; p < roi->count; p++) {
            if (roi->x[p] < roi->left) roi->left = roi->x[p];
            if (roi->x[p] > roi->right) roi->right = roi->x[p];
            if (roi->y[p] < roi->top) roi->top = roi->y[p];
            if (roi->y[p] > roi->bottom) roi->bottom = roi->y[p];
        }
    }
}

/* Even-odd rule. */
static int Inside(const Roi *roi, float px, float py)
{
    int inside = 0;
    if (px < roi->left || px > roi->right || py < roi->top || py > roi->bottom)
        return 0;
    for (int i = 0, j = roi->count - 1; i < roi->count; j = i++) {
        if ((roi->y[i] > py) != (roi->y[j] > py)
            && px < (roi->x[j] - roi->x[i]) * (py - roi->y[i]) / (roi->y[j] - roi->y[i]) + roi->x[i])
            inside = !inside;
    }
    return inside;
}

/* firstCount: positions inside an entry ROI (type 0); secondCount: inside an exit ROI (type 1). */
void DetectionCPU(Detector *detector, const void *frame, int *firstCount, int *secondCount)
{
    int n;
    const float *positions = (const float *)((const char *)frame + sizeof(int));
    memcpy(&n, frame, sizeof(int));
    *firstCount = 0;
    *secondCount = 0;
    for (int p = 0; p < n; p++) {
        int inEntry = 0, inExit = 0;
        for (int i = 0; i < detector->count; i++) {
            if (!Inside(&detector->rois[i], positions[2 * p], positions[2 * p + 1]))
                continue;
            if (detector->rois[i].type == 0)
                inEntry = 1;
            else if (detector->rois[i].type == 1)
                inExit = 1;
        }
        *firstCount += inEntry;
        *secondCount += inExit;
    }
}
