/*
 * Wraps a native CPU detector: the constructor creates an unmanaged detector and stores its
 * handle, which every later native call takes as its first argument. LoadRois replaces the regions
 * the detector evaluates, Detect runs it on one frame and returns two counts, and Dispose releases
 * the handle. A failed creation is logged and sets Mode to Disabled instead of throwing.
 */
using RuskoNieJeHanba;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

internal sealed class PaulaLiteDetector
{
	private IntPtr detectorHandle;

	private DetectorMode mode;

	[DllImport("PaulaLiteCpu.dll", CallingConvention = CallingConvention.ThisCall, EntryPoint = "CreateDetectorCPU")]
	public static extern IntPtr CreateDetectorCPU(IntPtr parameters);

	[DllImport("PaulaLiteCpu.dll", CallingConvention = CallingConvention.ThisCall, EntryPoint = "DisposeDetectorCPU")]
	public static extern void DisposeDetectorCPU(IntPtr detector);

	[DllImport("PaulaLiteCpu.dll", CallingConvention = CallingConvention.ThisCall, EntryPoint = "DetectionCPU")]
	private static extern void DetectionCPU(
		IntPtr detector,
		IntPtr frame,
		out int firstCount,
		out int secondCount);

	[DllImport("PaulaLiteCpu.dll", CallingConvention = CallingConvention.ThisCall, EntryPoint = "AddRoICPU")]
	private static extern void AddRoICPU(
		IntPtr detector,
		int pointCount,
		ref float xCoordinates,
		ref float yCoordinates,
		int roiType);

	[DllImport("PaulaLiteCpu.dll", CallingConvention = CallingConvention.ThisCall, EntryPoint = "PrecalcRoIsCPU")]
	private static extern void PrecalcRoIsCPU(IntPtr detector);

	[DllImport("PaulaLiteCpu.dll", CallingConvention = CallingConvention.ThisCall, EntryPoint = "FreeRoIsCPU")]
	private static extern void FreeRoIsCPU(IntPtr detector);

	public PaulaLiteDetector()
	{
		this.Mode = DetectorMode.Cpu;
		try
		{
			this.detectorHandle = PaulaLiteDetector.CreateDetectorCPU(IntPtr.Zero);
		}
		catch (Exception ex)
		{
			this.Mode = DetectorMode.Disabled;
			ErrorLogger.Log(ex);
		}
	}

	public DetectorMode Mode
	{
		get
		{
			return this.mode;
		}
		set
		{
			this.mode = value;
		}
	}

	public void LoadRois(RoiType roiType, List<float[]> rois)
	{
		if (rois == null || rois.Count == 0)
			return;
		// Freeing first makes each call replace the loaded regions rather than add to them.
		PaulaLiteDetector.FreeRoIsCPU(this.detectorHandle);
		int roiTypeCode = 0;
		// Exit maps to 1, while Entry and any other type map to 0.
		if (roiType == RoiType.Entry)
			roiTypeCode = 0;
		else if (roiType == RoiType.Exit)
			roiTypeCode = 1;
		// Arrays come in pairs: index i holds x coordinates and i+1 the matching y coordinates,
		// and the point count is taken from the x array, so four arrays give two regions.
		for (int i = 0; i < rois.Count<float[]>(); i += 2)
			PaulaLiteDetector.AddRoICPU(this.detectorHandle, rois[i].Count<float>(), ref rois[i][0], ref rois[i + 1][0], roiTypeCode);
		PaulaLiteDetector.PrecalcRoIsCPU(this.detectorHandle);
	}

	public int[] Detect(IntPtr frame)
	{
		int firstCount = 0;
		int secondCount = 0;
		PaulaLiteDetector.DetectionCPU(this.detectorHandle, frame, out firstCount, out secondCount);
		// The counts come back swapped: second count at index 0, first count at index 1.
		return new int[2]
		{
			secondCount,
			firstCount
		};
	}

	public void Dispose()
	{
		PaulaLiteDetector.DisposeDetectorCPU(this.detectorHandle);
	}
}
