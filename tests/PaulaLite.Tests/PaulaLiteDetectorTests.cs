using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using RuskoNieJeHanba;
using Xunit;

public class PaulaLiteDetectorTests
{
    // One polygon: its x-array, then its y-array, closed.
    private static List<float[]> Square(float left, float top, float size) => new List<float[]>
    {
        new[] { left, left + size, left + size, left, left },
        new[] { top, top, top + size, top + size, top }
    };

    // A frame: an int32 count, then (x, y) pairs.
    private static int[] Detect(PaulaLiteDetector detector, params float[] positions)
    {
        // Four bytes of count plus four per float; the count is of points, half the floats.
        byte[] frame = new byte[4 + positions.Length * 4];
        BitConverter.GetBytes(positions.Length / 2).CopyTo(frame, 0);
        Buffer.BlockCopy(positions, 0, frame, 4, positions.Length * 4);
        // Pinned so the address handed to Detect stays valid until Free.
        GCHandle handle = GCHandle.Alloc(frame, GCHandleType.Pinned);
        try
        {
            return detector.Detect(handle.AddrOfPinnedObject());
        }
        finally
        {
            handle.Free();
        }
    }

    [Fact]
    public void DetectCountsExitsThenEntriesAndASecondLoadReplacesTheFirst()
    {
        PaulaLiteDetector detector = new PaulaLiteDetector();
        Assert.Equal(DetectorMode.Cpu, detector.Mode);
        // Points (1,1) and (5,5) fall in the 0 to 10 square, (25,5) in the 20 to 30 one, and
        // (50,50) in none.
        float[] positions = { 1, 1, 5, 5, 25, 5, 50, 50 };

        detector.LoadRois(RoiType.Entry, Square(0, 0, 10));
        // Results are ordered exits, then entries.
        Assert.Equal(new[] { 0, 2 }, Detect(detector, positions));
        detector.LoadRois(RoiType.Exit, Square(20, 0, 10));
        // Loading exits drops the entry square too, so the two inner points count nowhere.
        Assert.Equal(new[] { 1, 0 }, Detect(detector, positions));

        detector.Dispose();
    }

    [Fact]
    public void LoadRoisWithAnEmptyListKeepsTheRoisLoadedBefore()
    {
        PaulaLiteDetector detector = new PaulaLiteDetector();
        detector.LoadRois(RoiType.Entry, Square(0, 0, 10));

        // An empty list loads nothing and replaces nothing.
        detector.LoadRois(RoiType.Exit, new List<float[]>());

        Assert.Equal(new[] { 0, 1 }, Detect(detector, 5, 5));
        detector.Dispose();
    }
}
